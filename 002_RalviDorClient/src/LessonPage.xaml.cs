/*
 * Shows the questions of the current ticket, the bonus ticket, or an error review as a grid.
 * Selecting a question opens it in a preview panel. During testing a one-second countdown runs,
 * and the page decides when the lesson ends. LoadQuestions must run first: it creates the timer,
 * sets LoadQuestionType, fills the list from SrvClient and reports the status to the server before
 * the countdown starts. ValidateLesson runs when the countdown reaches zero and after each answer
 * the preview control accepts; it opens a result page once LessonUtility reports the end. Current
 * gives the preview control and the layout helpers access to the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RalviDorClient.Controls;
using RalviDorClient.Service;
using RalviDorClient.Settings;
using SharedRalviDor;
using System.Windows.Media.Animation;

namespace RalviDorClient
{
    /// <summary>
    /// Логика взаимодействия для LessonPage.xaml
    /// </summary>
    public partial class LessonPage : Page
    {
        /// <summary>
        /// Remaining test time. LoadQuestions sets it, and each tick lowers it by one second after
        /// it is displayed, so it can drop below zero.
        /// </summary>
        private TimeSpan TimeOut;

        private System.Timers.Timer timer;

        /// <summary>
        /// Assigned in the constructor, so Current returns the most recently constructed page.
        /// </summary>
        private static LessonPage thisPage = null;

        public bool IsTimeConsidering { get; set; }
        public static LessonPage Current { get { return thisPage; } }

        public bool IsQuestionPreviewShown { get; private set; }

        /// <summary>
        /// Called from SelectionChanged whenever a question becomes selected.
        /// </summary>
        public void QuestionPreviewShow()
        {
            // In testing modes the server must accept that the question is being viewed. If that
            // call fails, the preview stays closed and the selection is left as it is.
            if (LoadQuestionType != LoadQuestionType.ViewErrors
                && !SrvClient.SetViewQuestion(QuestionsView.SelectedItem as QuestionContract, true))
                return;
            if (LoadQuestionType == LoadQuestionType.ViewErrors)
                MainWindow.Current.tbInfo.Text = Settings.Language.Instance.Get("LessonPage.ViewErrors", "Выбранный вами вопрос отмечен галочкой. Правильный ответ выделен зеленым цветом, неправильный - красным. В правой части окна находится подробный комментарий к вопросу.");
            else
                MainWindow.Current.tbInfo.Text = Settings.Language.Instance.Get("LessonPage.Ticket", "Выберите ответ, кликнув на нем левой кнопкой мыши, либо нажав соответствующую цифру на клавиатуре. Подтвердите ответ повторным нажатием, либо нажмите на кнопку «Принять ответ».");
            // Setting the preview's DataContext raises its DataContextChanged handler, which
            // re-enables the Accept and Go Back buttons.
            questionPerview.DataContext = QuestionsView.SelectedItem;
            questionPerview.Visibility = Visibility.Visible;
            IsQuestionPreviewShown = true;
        }

        public void QuestionPreviewHide()
        {
            // In testing modes the question state is refreshed and the server is told viewing has
            // ended. If that call fails, the preview stays open.
            if (LoadQuestionType != LoadQuestionType.ViewErrors)
            {
                (QuestionsView.SelectedItem as QuestionContract).UpdateState();

                if (!SrvClient.SetViewQuestion(QuestionsView.SelectedItem as QuestionContract, false))
                    return;
            }
            if (SrvClient.ClientInfo == null)
                return;
            MainWindow.Current.tbInfo.Text = Settings.Language.Instance.Get("LessonPage.Select", "Выберите интересующий вас вопрос, нажав на его изображение.");
            questionPerview.DataContext = null;

            // Clearing the selection lets the same question be picked again later.
            // SelectionChanged ignores index -1, so this does not reopen the preview.
            QuestionsView.SelectedIndex = -1;
            questionPerview.Visibility = Visibility.Hidden;
            IsQuestionPreviewShown = false;
        }

        public LessonPage()
        {
            thisPage = this;
            InitializeComponent();
            NextTicketButton.Content = Settings.Language.Instance.Get("LessonPage.NextTicket", "Следующий билет");
        }

        /// <summary>
        /// Registered as a dependency property that XAML can bind to. The setter is protected, and
        /// only LoadQuestions sets it.
        /// </summary>
        public static readonly DependencyProperty LoadQuestionTypeProperty = DependencyProperty.Register("LoadQuestionType", typeof(LoadQuestionType), typeof(LessonPage), new UIPropertyMetadata());
        public LoadQuestionType LoadQuestionType { get { return (LoadQuestionType)GetValue(LoadQuestionTypeProperty); } protected set { SetValue(LoadQuestionTypeProperty, value); } }

        public void LoadQuestions(LoadQuestionType questionType)
        {
            ServiceSettings.LoggerWrite(string.Format("LessonPage.LoadQuestions({0}): вход. {1}", questionType, SrvClient.DiagnosticState));
            // A new timer is built on every call. Its one-second Elapsed events drive the
            // countdown in timer_Elapsed.
            timer = new System.Timers.Timer();
            timer.Elapsed += timer_Elapsed;
            timer.Interval = 1000.0;

            MainWindow.Current.tbResultOut.Text = string.Empty;
            MainWindow.Current.tbSpentTime.Text = string.Empty;
            LoadQuestionType = questionType;
            switch (questionType)
            {
                case LoadQuestionType.Ticket:

                    ServiceSettings.LoggerWrite("LessonPage.LoadQuestions(Ticket): перед InitStartWorkTime. " + SrvClient.DiagnosticState);


                    // Records the start of work before the ticket questions are shown.
                    LessonUtility.InitStartWorkTime();

                    ServiceSettings.LoggerWrite("LessonPage.LoadQuestions(Ticket): перед ItemsSource. " + SrvClient.DiagnosticState);


                    QuestionsView.ItemsSource = SrvClient.Ticket.Questions;

                    ServiceSettings.LoggerWrite("LessonPage.LoadQuestions(Ticket): перед TimeOut. " + SrvClient.DiagnosticState);


                    // In ticket mode the time limit comes from the client info sent by the server.
                    TimeOut = SrvClient.ClientInfo.TimeOut;


                    questionPerview.LessonQuestionPreviewMode = LessonQuestionPreviewMode.Testing;

                    MainViewModel.Current.QuestionCount = SrvClient.Ticket.Questions.Count;


                    ServiceSettings.LoggerWrite("LessonPage.LoadQuestions(Ticket): данные UI заполнены. " + SrvClient.DiagnosticState);


                    // If the status change is refused, the method returns before the timer is
                    // enabled, so the countdown never starts.
                    if (!SrvClient.SetClientStatus(ClientTestiongStatus.ProcessingTicket))
                        return;


                    timer.Enabled = true;

                    break;
                case LoadQuestionType.TicketBonus:
                    // Только вопросы из бонусных блоков
                    QuestionsView.ItemsSource = (from q in SrvClient.TicketBonus.Questions where LessonUtility.BonusBlocks.Contains(q.BlockNum) select q) as IEnumerable;
                    // Тайм-аут 5 минут на каждый бонусный блок
                    TimeOut = TimeSpan.FromMinutes(LessonUtility.BonusBlocks.Count() * 5);


                    questionPerview.LessonQuestionPreviewMode = LessonQuestionPreviewMode.Testing;

                    // Uses the same block filter as the list, so the count matches the shown
                    // items. For example, 3 bonus blocks give a 15-minute limit.
                    MainViewModel.Current.QuestionCount = SrvClient.TicketBonus.Questions.Count(q => LessonUtility.BonusBlocks.Contains(q.BlockNum));

                    // The active bonus blocks go to the server before the status changes to
                    // ProcessingTicketBonus. If that send fails, the status is not changed and the
                    // timer stays off.
                    if (!SrvClient.SendActiveBlocks())
                        return;

                    if (!SrvClient.SetClientStatus(ClientTestiongStatus.ProcessingTicketBonus))
                        return;


                    timer.Enabled = true;
                    break;
                // Review mode merges the main ticket questions with the bonus-block questions into
                // one list. No timer is enabled here, so no countdown runs.
                case LoadQuestionType.ViewErrors:
                    var tempList = new List<QuestionContract>();
                    foreach (var q in SrvClient.Ticket.Questions)
                        tempList.Add(q);
                    if (SrvClient.TicketBonus != null)
                        foreach (var q in SrvClient.TicketBonus.Questions.Where(q => LessonUtility.BonusBlocks.Contains(q.BlockNum)))
                            tempList.Add(q);

                    QuestionsView.ItemsSource = tempList;

                    if (LessonUtility.LessonDelivered())
                    {
                        MainWindow.Current.tbResultOut.Text = Settings.Language.Instance.Get("LessonPage.Delivered", "СДАН");
                        MainWindow.Current.tbResultOut.Foreground = Brushes.Green;
                    }
                    else
                    {
                        MainWindow.Current.tbResultOut.Text = Settings.Language.Instance.Get("LessonPage.UnDelivered", "НЕ СДАН");
                        MainWindow.Current.tbResultOut.Foreground = Brushes.DarkRed;
                    }

                    // Formatted as minutes and seconds only. For example, 4 min 7 s shows "04:07",
                    // and any whole hours are not shown.
                    MainWindow.Current.tbSpentTime.Text = Settings.Language.Instance.Get("LessonPage.TimeSpent", "Затрачено времени:") + LessonUtility.WorkTime.ToString(@"mm\:ss");
                    MainWindow.Current.tbTimeOut.Text = string.Empty;

                    questionPerview.LessonQuestionPreviewMode = LessonQuestionPreviewMode.Preview;
                    break;
            }
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so all UI work goes through
        /// Dispatcher.Invoke.
        /// </summary>
        void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                if (!QuestionsView.IsInitialized)
                {
                    ServiceSettings.LoggerWrite("QuestionsView.IsInitialized == false");
                    return;
                }
                // Shows two-digit minutes and seconds, and a negative component is shown as 00.
                // For example, 1 min 5 s shows "01:05", while 65 minutes shows "05" because hours
                // are dropped.
                MainWindow.Current.tbTimeOut.Text = string.Format("{0}:{1}", TimeOut.Minutes < 0 ? "00" : TimeOut.Minutes < 10 ? ("0" + TimeOut.Minutes.ToString()) : TimeOut.Minutes.ToString(), TimeOut.Seconds < 0 ? "00" : TimeOut.Seconds < 10 ? ("0" + TimeOut.Seconds.ToString()) : TimeOut.Seconds.ToString());
                // At zero, timing stops before validation. TimeOut still equals zero at that
                // moment, so ValidateLesson's time-out branch can apply.
                if (TimeOut <= TimeSpan.Zero)
                {
                    Abort();
                    ValidateLesson();
                }

                TimeOut = TimeOut.Add(-TimeSpan.FromSeconds(1));
            }));
        }

        /// <summary>
        /// Прервать тестирование
        /// </summary>
        public void Abort()
        {
            // timer is null until LoadQuestions has run. The end of work is recorded even in that
            // case.
            if (timer != null)
                timer.Enabled = false;
            LessonUtility.InitEndWorkTime();
        }

        /// <summary>
        /// Проверяет правильность ответов в урока и переходит к следующему шагу
        /// </summary>
        public void ValidateLesson()
        {
            // Review mode has nothing to grade.
            if (LoadQuestionType == LoadQuestionType.ViewErrors)
                return;

            if (!SrvClient.ValidateConnection())
                return;

            // && binds tighter than ||, so the retry case requires only the bonus ticket in
            // addition to the client info and ticket.
            if (SrvClient.ClientInfo == null || SrvClient.Ticket == null || LessonUtility.TryAgain && SrvClient.TicketBonus == null)
                return;

            // In retry mode the remaining count is the bonus-block questions minus the committed
            // questions across the whole bonus ticket. For example, 10 bonus-block questions with
            // 3 committed leave 7.
            if (LessonUtility.TryAgain)
                MainViewModel.Current.RemainingNumberOfQuestions = SrvClient.TicketBonus.Questions.Where(q => LessonUtility.BonusBlocks.Contains(q.BlockNum)).Count() - SrvClient.TicketBonus.Questions.Where(q => q.IsUserCommited).Count();
            else
                MainViewModel.Current.RemainingNumberOfQuestions = SrvClient.Ticket.Questions.Count - SrvClient.Ticket.Questions.Count(q => q.IsUserCommited);



            // Если все вопросы правильные, либо нет вопросов с ошибками из материалов...
            if (LessonUtility.IsEnd())
            {
                // The countdown is stopped before navigating so a later tick cannot validate
                // again.
                Abort();
                MainWindow.Current.ExecuteResult(LessonUtility.IsCurrect() ? ResultPageType.AnswersCorrect : ResultPageType.AnswerErrors);
            }
            else if (!LessonUtility.CanNext()) // Если оставшиеся вопросы с ошибками из материалов нельзя исправить...
            {
                Abort();
                MainWindow.Current.ExecuteResult(ResultPageType.AnswerErrors);
            }
            else if (TimeOut == TimeSpan.Zero)
            {
                // Reached only when TimeOut is exactly zero, as in the tick at zero. An
                // all-correct result still takes priority over the time-out page.
                Abort();
                MainWindow.Current.ExecuteResult(LessonUtility.IsCurrect() ? ResultPageType.AnswersCorrect : ResultPageType.TimeOut);
            }
        }

        private void QuestionsView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 comes from QuestionPreviewHide clearing the selection.
            if (QuestionsView.SelectedIndex != -1)
            {
                QuestionPreviewShow();
            }
        }

        /// <summary>
        /// Ширина ItemTemplate
        /// </summary>
        public int ItemWidth { get { return ((int)(QuestionsView.ActualWidth - 5)) / ColumnCount; } }

        /// <summary>
        /// Число столбцов
        /// </summary>
        public int ColumnCount { get { return 5; } }

        /// <summary>
        /// Число строк
        /// </summary>
        public int RowCount { get { int r = QuestionsView.Items.Count / ColumnCount; return r == 0 ? 1 : r; } }


        /// <summary>
        /// RowCount uses integer division with a minimum of 1. For example, 12 items give 2 rows, 3
        /// items give 1, and a partial last row is not counted. ItemWidth works the same way: a
        /// 505-pixel list gives 100 per column.
        /// </summary>
        public int ItemHeight { get { return ((int)QuestionsView.ActualHeight) / RowCount; } }

        /// <summary>
        /// Selecting the clicked item's data raises SelectionChanged, which opens the preview.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            QuestionsView.SelectedItem = ((FrameworkElement)sender).DataContext;
        }

        /// <summary>
        /// Gives the hovered item a new ScaleTransform with scale 1, centred on a point chosen by
        /// ConvertX and ConvertY. Items in an edge column or row get a centre on their outer edge.
        /// </summary>
        private void ListBoxItem_MouseEnter(object sender, MouseEventArgs e)
        {
            var transform = new System.Windows.Media.ScaleTransform(1, 1);
            
            transform.CenterX = ConvertX(sender as ListBoxItem);
            transform.CenterY = ConvertY(sender as ListBoxItem);
            ((ListBoxItem)sender).RenderTransform = null;
            ((ListBoxItem)sender).RenderTransform = transform;

            GC.Collect();
        }
        

        /// <summary>
        /// Finds the item's list index. First-column indexes (0, 5, …, 25) return 0 and last-column
        /// indexes (4, 9, …, 29) return ItemWidth. Any other index, including those above 29,
        /// returns ItemWidth / 2 by integer division; for example, index 7 gives the middle.
        /// </summary>
        public double ConvertX(ListBoxItem value)
        {
            var qID = new Int32[] { 0, 5, 10, 15, 20, 25 };

            var qEDs = new Int32[] { 4, 9, 14, 19, 24, 29 };

            var question = value.DataContext as QuestionContract;

            int qNum = LessonPage.Current.QuestionsView.Items.IndexOf(question);
            if (qID.Contains(qNum))
                return 0;
            else if (qEDs.Contains(qNum))
                return LessonPage.Current.ItemWidth;
            return LessonPage.Current.ItemWidth / 2;
        }
        /// <summary>
        /// A single row of exactly five items returns the vertical middle. Otherwise the bottom
        /// check comes first, so with 8 items index 3 (3 ≥ 8 − 5) returns ItemHeight rather than 0.
        /// </summary>
        public double ConvertY(ListBoxItem value)
        {
            var question = value.DataContext as QuestionContract;

            if (LessonPage.Current.QuestionsView.Items.Count == 5)
                return LessonPage.Current.ItemHeight / 2;
            var qNum = LessonPage.Current.QuestionsView.Items.IndexOf(question);

            if (qNum >= LessonPage.Current.QuestionsView.Items.Count - 5)
                return LessonPage.Current.ItemHeight;
            else if (qNum <= 4)// <- номера верхнего ряда
                return 0;
            return LessonPage.Current.ItemHeight / 2;
        }

        /// <summary>
        /// After re-registering, the main window shows the waiting screen and no longer shows this
        /// lesson.
        /// </summary>
        private void NextTicketButton_Click(object sender, RoutedEventArgs e)
        {
            // При нажатии на кнопку "следующий билет" клиент перерегистрируется и ожидает новый билет
            SrvClient.Reregister();
            MainWindow.Current.ExecuteDefault(Settings.Language.Instance.Get("ResultPage.WaitNewBilet", "Ожидание нового билета"), false);
        }
    }
}
