/*
 * Runs the exam client's main window: a frame whose page follows the exam stage, from a waiting
 * page to personal-data confirmation, instructions, ticket, bonus or error-review questions, and
 * the result. Most stage methods first check the server connection through SrvClient. They then
 * set the hint text tbInfo, navigate mainFrame and report a ClientTestiongStatus to the server, on
 * the window's dispatcher where the method marshals. The last constructed window is kept in a
 * static field and exposed as Current, through which the constructor itself calls ExecuteDefault.
 * UpdateInfo fills the header fields from SrvClient.ClientInfo and ClearInfo empties them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using RalviDorClient.Service;
using SharedRalviDor;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Web;
using Forward.Toolkit.WPF;
using Application = System.Windows.Application;
using RalviDorClient.Settings;

namespace RalviDorClient
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared copy of the client's test procedure, refreshed each time UpdateInfo runs.
        /// </summary>
        public static e_test_procedures TestProcedure;
        /// <summary>
        /// Set in the constructor and read through Current.
        /// </summary>
        private static MainWindow _current;

        public static string MainWindowTitle
        {
            get { return Settings.Language.Instance.Get("MainWindow.MainWindowTitleDOPOG", "Теоретический экзамен. Сетевая версия. Опасные грузы. Клиент"); }
        }

        /// <summary>
        /// Set to true by Window_Closed just before the service client is closed.
        /// </summary>
        public static bool IsClosing { get; set; }

        public static MainWindow Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Localizes the labels and sets the title and Current, then checks the workplace number
        /// and the connection; any exception in that block shows the connection-settings message
        /// and shuts the application down.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            txStudent.Text = Settings.Language.Instance.Get("MainWindow.Student", "Кандидат: ");
            txTeacherInspector.Text = Settings.Language.Instance.Get("MainWindow.TeacherInspector", "Преподаватель / Экзаменатор: ");
            Btn_GetNewQuestion.Content = Settings.Language.Instance.Get("MainWindow.GetNewQuestion", "Новый билет");
            txCategoryTS.Text = Settings.Language.Instance.Get("MainWindow.CategoryTS", "Категория ТС: ");
            txLeftQuestion.Text = Settings.Language.Instance.Get("MainWindow.LeftQuestion", "Осталось вопросов: ");


            this.Title = MainWindowTitle;
            // Must run before Current.ExecuteDefault below, which would otherwise throw and be
            // reported as a connection-settings error.
            _current = this;

            try
            {
                // For example, a WorkPlaceNum of 0 shows the message, shuts down and returns
                // before the window is styled.
                if (ServiceSettings.Current.WorkPlaceNum < 1)
                {
                    MsgWindow.Show(string.Format(Settings.Language.Instance.Get("MainWindow.NumberWorkPlace", "Номер рабочего места введен неверно. Введите значение от 1 до максимально допустимого для вашей лицензии.")),"",MsgWindowType.Informaton);
                    Application.Current.Shutdown();
                    return;
                }

                Current.ExecuteDefault();
                // Only an exception from this call leads to shutdown; its return value is ignored
                // here.
                SrvClient.ValidateConnection();
            }
            catch
            {

                MsgWindow.Show(Settings.Language.Instance.Get("MainWindow.WrongConnectSettings", "Параметры подключения введены неверно."), "", MsgWindowType.Informaton);
                Application.Current.Shutdown();
                return;

            }

            // Reached only when setup succeeded, making the window borderless and full screen.
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;


        }

        /// <summary>
        /// Marshals Close onto the window's dispatcher, so it can be called from another thread;
        /// Invoke waits until Close has run.
        /// </summary>
        public void Shutdown()
        {
            this.Dispatcher.Invoke(new Action(() => { this.Close(); }));
        }


        /// <summary>
        /// Exceptions from closing the service client are swallowed, so a failed close does not
        /// surface while the window shuts down.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {

            try
            {
                IsClosing = true;

                SrvClient.Close();
            }
            catch
            {

            }


        }

        /// <summary>
        /// Returns the window to its waiting state. When msg is null or empty the hint shows the
        /// default wait text. ShowCloseButton set to false hides the quit button on the default
        /// page, as Btn_GetNewQuestion_Click does.
        /// </summary>
        public void ExecuteDefault(string msg = "", bool ShowCloseButton = true)
        {
            ServiceSettings.LoggerWrite("Окно - картинка по умолчанию (ExecuteDefault)");

            // Reset on the calling thread, before the dispatcher work below.
            MainViewModel.Current.QuestionCount = 0;

            this.Dispatcher.Invoke(new Action(() =>
                {

                    if (string.IsNullOrEmpty(msg))
                        tbInfo.Text = Settings.Language.Instance.Get("MainWindow.WaitLoadPersonalInfo", "Дождитесь появления на экране Ваших персональных данных.");
                    else
                    {
                        tbInfo.Text = msg;
                    }

                    // Any running lesson page is aborted before the header is cleared and the page
                    // is replaced.
                    if (LessonPage.Current != null)
                        LessonPage.Current.Abort();

                    MainViewModel.Current.NewLessonItemButtonVisibility = Visibility.Collapsed;

                    this.ClearInfo();

                    if (LessonPage.Current != null) LessonPage.Current.Abort();

                    // The status is only reported while the connection is open. If the server
                    // refuses None, the default page is not shown and the previous page stays in
                    // the frame.
                    if (SrvClient.IsOpen)
                    if (!SrvClient.SetClientStatus(ClientTestiongStatus.None))
                            return;

                    DefaultPage page = new DefaultPage();
                    page.BtnQuit.Visibility = ShowCloseButton ? Visibility.Visible : Visibility.Collapsed;
                    // Receives msg as passed, even when it is empty and tbInfo shows the default
                    // text instead.
                    page.MessageText = msg;

                    mainFrame.Navigate(page);
                }));

        }


        /// <summary>
        /// Shows the personal-data confirmation page for clientInfo; when ValidateConnection
        /// returns false nothing is shown.
        /// </summary>
        public void ExecuteItIsYou(ClientInfo clientInfo)
        {

            ServiceSettings.LoggerWrite("Окно - запрос на подтверждение (ExecuteItIsYou)");

            if (SrvClient.ValidateConnection())
            {
                this.Dispatcher.Invoke(new Action(() =>
                {

                    tbInfo.Text = Settings.Language.Instance.Get("MainWindow.AcceptPersonalInfo", "Подтвердите правильность Ваших персональных данных, нажав кнопку «Подтвердить данные». Если данные не верны, нажмите кнопку «Отмена».");
                    ItIsYou page = new ItIsYou(clientInfo);
                    this.mainFrame.Navigate(page);
                    // The WaitItIsYou status is sent after the confirmation page has been navigated
                    // to. Its result is ignored.
                    SrvClient.SetClientStatus(ClientTestiongStatus.WaitItIsYou);

                }));
            }
        }


        /// <summary>
        /// With executeInfo false the hint and InfoPage are skipped, and only the header is
        /// refreshed and ViewInfo reported.
        /// </summary>
        public void GetPreparedToLesson(bool executeInfo)
        {
            ServiceSettings.LoggerWrite("Окно - обучающая картинка (ExecuteInfo)");

            if (SrvClient.ValidateConnection())
            {
                this.Dispatcher.Invoke(new Action(() =>
                {


                    if (executeInfo)
                        tbInfo.Text = Settings.Language.Instance.Get("MainWindow.ReadHelp", "Прочитайте инструкцию. Когда будете готовы, нажмите кнопку «Начать тестирование».");

                    UpdateInfo();
                    // The status is reported before the instruction page is shown. If the server
                    // refuses ViewInfo, the InfoPage is not opened, although the header has
                    // already been filled in.
                    if (!SrvClient.SetClientStatus(ClientTestiongStatus.ViewInfo))
                        return;

                    if (executeInfo)
                        mainFrame.Navigate(new InfoPage());

                }));
            }
        }

        /// <summary>
        /// True once ExecuteStartLesson has shown the ticket questions; cleared when a final result
        /// is shown or a new ticket is requested.
        /// </summary>
        public Boolean IsLessonStarted { get; private set; }

        /// <summary>
        /// Needs both a ticket and a valid connection. It sets tbInfo and navigates without the
        /// dispatcher, so it must be called on the window's thread.
        /// </summary>
        public void ExecuteStartLesson()
        {
            ServiceSettings.LoggerWrite("ExecuteStartLesson: вход. " + SrvClient.DiagnosticState);

            if (SrvClient.Ticket != null && SrvClient.ValidateConnection())
            {


                tbInfo.Text = Settings.Language.Instance.Get("MainWindow.SelectQuestionByPicture", "Выберите интересующий Вас вопрос, нажав на его изображение.");

                ServiceSettings.LoggerWrite("Окно - основные вопросы (ExecuteStartLesson)");
                LessonPage page = new LessonPage();

                ServiceSettings.LoggerWrite("ExecuteStartLesson: перед LoadQuestions. " + SrvClient.DiagnosticState);

                // Questions are loaded before navigation, so the page already holds the ticket
                // when it appears.
                page.LoadQuestions(LoadQuestionType.Ticket);

                ServiceSettings.LoggerWrite("ExecuteStartLesson: после LoadQuestions. " + SrvClient.DiagnosticState);

                this.mainFrame.Navigate(page);



                IsLessonStarted = true;
            }
        }

        /// <summary>
        /// The hint is changed before the connection check, so it changes even when no bonus page
        /// is shown; no ticket check is made here.
        /// </summary>
        public void ExecureStartBonusLesson()
        {
            tbInfo.Text = Settings.Language.Instance.Get("MainWindow.SelectQuestionByPicture", "Выберите интересующий Вас вопрос, нажав на его изображение.");

            ServiceSettings.LoggerWrite("Окно - дополнительные вопросы (ExecureStartBonusLesson)");


            if (SrvClient.ValidateConnection())
            {

                LessonPage page = new LessonPage();
                page.LoadQuestions(LoadQuestionType.TicketBonus);

                this.mainFrame.Navigate(page);

            }
        }
        /// <summary>
        /// Needs only a ticket; unlike the other lesson stages it makes no connection check.
        /// </summary>
        public void ExecureViewErrors()
        {
            if (SrvClient.Ticket != null)
            {
                tbInfo.Text = Settings.Language.Instance.Get("MainWindow.SelectQuestionByPicture", "Выберите интересующий Вас вопрос, нажав на его изображение.");

                ServiceSettings.LoggerWrite("Окно - просморт ошибок (ExecureViewErrors)");
                LessonPage page = new LessonPage();
                page.LoadQuestions(LoadQuestionType.ViewErrors);
                this.mainFrame.Navigate(page);
            }
        }

        /// <summary>
        /// Entry point for callers off the window's thread; ExecuteResult touches controls
        /// directly.
        /// </summary>
        internal void ExecuteResultInUIThread(ResultPageType ResultType)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                ExecuteResult(ResultType);
            }));
        }

        /// <summary>
        /// If LessonUtility.TryAgain is set after ValidateTryAgain, the bonus-question offer is
        /// shown; the lesson stays started and no status is sent. Otherwise the result page is
        /// shown, the lesson ends and Success or Fail is reported.
        /// </summary>
        internal void ExecuteResult(ResultPageType ResultType)
        {
            ServiceSettings.LoggerWrite("Окно - показать результат (ExecuteResult) ResultType = " + ResultType.ToString());

            if (SrvClient.ValidateConnection())
            {

                // Taken before ValidateTryAgain runs, and used for both the final hint and the
                // reported status.
                Boolean isCorrect = LessonUtility.IsCurrect();

                LessonUtility.ValidateTryAgain();



                if (LessonUtility.TryAgain)
                {

                    mainFrame.Navigate(new TicketBonusInfo());
                    tbInfo.Text = Settings.Language.Instance.Get("MainWindow.AdvancedQuestion", "В процессе тестирования Вами были допущены ошибки. В соответствии с методикой тестирования Вам предложено ответить на дополнительные вопросы за дополнительное время. Нажмите кнопку «Ответить на дополнительные вопросы».");
                }
                else
                {
                    var page = new ResultPage();
                    page.ResultPageType = ResultType;
                    this.mainFrame.Navigate(page);

                    // The two hints use separate language keys with the same fallback text, so
                    // only a language file can make them differ.
                    if (isCorrect)
                        tbInfo.Text = Settings.Language.Instance.Get("MainWindow.ExamCompleteCorrect", "Экзамен завершен. Чтобы прочесть комментарии к вопросам и проверить правильность Ваших ответов, нажмите кнопку «Посмотреть ошибки».");
                    else
                        tbInfo.Text = Settings.Language.Instance.Get("MainWindow.ExamCompleteUnCorrect", "Экзамен завершен. Чтобы прочесть комментарии к вопросам и проверить правильность Ваших ответов, нажмите кнопку «Посмотреть ошибки».");

                    this.IsLessonStarted = false;

                    // The status call goes through RalviDorHelper.callFunctionFromThread rather
                    // than inline, after the result page has been navigated to.
                    RalviDorHelper.callFunctionFromThread(new Action(() =>
                    {
                        if (isCorrect)
                        {
                            SrvClient.SetClientStatus(ClientTestiongStatus.Success);
                        }
                        else
                        {
                            if (!isCorrect)
                                SrvClient.SetClientStatus(ClientTestiongStatus.Fail);
                        }
                    }));
                }

            }
        }

        /// <summary>
        /// Copies the session data from SrvClient.ClientInfo into the header and the view model and
        /// stores the procedure in TestProcedure.
        /// </summary>
        private void UpdateInfo()
        {
            this.tbWorkPlaceNum.Text = ServiceSettings.Current.WorkPlaceNum.ToString();
            this.tbInsperctorName.Text = SrvClient.ClientInfo.InspectorName;
            TestProcedure = SrvClient.ClientInfo.TestProcedure;

            String[] StrMethodic = { "ПДД: Старая методика", "ПДД: Действующая методика", "ОГ: базовый курс", "Машинист экскаватора", "Машинист крана", "ОГ: Cпец. курс по перевозке грузов в цистернах", "ОГ: Cпец. курс по перевозке грузов класса 1", "ОГ: Cпец. курс по перевозке грузов класса 7" };
            // The fallback label is picked by the procedure's integer value, so this array
            // follows the order of e_test_procedures, one label for each procedure.
            tbMetodik.Text = Settings.Language.Instance.Get("TestProcedure_" + SrvClient.ClientInfo.TestProcedure.ToString(), StrMethodic[(int)SrvClient.ClientInfo.TestProcedure]);
            this.tbStudentName.Text = SrvClient.ClientInfo.Name;
            this.tbCategoryName.Text = SrvClient.ClientInfo.CategoryName;
            // For the four p_dopog procedures the vehicle category label and value are hidden;
            // ClearInfo makes them visible again.
            if (SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_dopog || SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_dopog_cistern || SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_dopog_class1 || SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_dopog_class7)
            {
                txCategoryTS.Visibility = tbCategoryName.Visibility = System.Windows.Visibility.Collapsed;
            }


            MainViewModel.Current.LessonItemName = SrvClient.ClientInfo.LessonItemName;
            // The new-ticket button appears only when the server allows a new ticket for this
            // client.
            MainViewModel.Current.NewLessonItemButtonVisibility = SrvClient.ClientInfo.IsCanNewTicket ? Visibility.Visible : Visibility.Collapsed;
            // Formats the time limit as zero-padded mm:ss from the Minutes and Seconds components,
            // e.g. 7 min 5 s gives "07:05"; hours are not shown, so 1:05:00 gives "05:00".
            this.tbTimeOut.Text = string.Format("{0}:{1}",
                (SrvClient.ClientInfo.TimeOut.Minutes < 10 ? "0" + SrvClient.ClientInfo.TimeOut.Minutes.ToString() : SrvClient.ClientInfo.TimeOut.Minutes.ToString()),
                (SrvClient.ClientInfo.TimeOut.Seconds < 10 ? "0" + SrvClient.ClientInfo.TimeOut.Seconds.ToString() : SrvClient.ClientInfo.TimeOut.Seconds.ToString()));

            this.tbResultOut.Text = string.Empty;
            this.tbSpentTime.Text = string.Empty;
        }

        /// <summary>
        /// Empties every header field except the workplace number, which comes from local settings.
        /// </summary>
        private void ClearInfo()
        {
            this.tbWorkPlaceNum.Text = ServiceSettings.Current.WorkPlaceNum.ToString();
            this.tbInsperctorName.Text = string.Empty;
            this.tbMetodik.Text = string.Empty;
            this.tbStudentName.Text = string.Empty;
            this.tbCategoryName.Text = string.Empty;
            this.tbTimeOut.Text = string.Empty;

            this.tbResultOut.Text = string.Empty;
            this.tbSpentTime.Text = string.Empty;

            txCategoryTS.Visibility = tbCategoryName.Visibility = System.Windows.Visibility.Visible; //Для возвращения категории вправо-влево             
        }

        private void Window_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Re-registers with the server, marks the lesson as not started and shows the waiting page
        /// without a close button.
        /// </summary>
        private void Btn_GetNewQuestion_Click(object sender, RoutedEventArgs e)
        {
            SrvClient.Reregister();
            IsLessonStarted = false;
            Current.ExecuteDefault(Settings.Language.Instance.Get("MainWindow.WaitNewBilet", "Ожидание нового билета"), false);
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Key presses are forwarded only while the lesson page shows a question preview; otherwise
        /// they are ignored here.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (LessonPage.Current != null && LessonPage.Current.IsQuestionPreviewShown)
                // Pass the keyboard input to a control with focused question.
                LessonPage.Current.questionPerview.UserControl_KeyDown(sender, e);
        }
    }
}
