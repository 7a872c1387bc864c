/*
 * Introduces the bonus round by showing how many bonus-ticket questions fall in LessonUtility's
 * bonus blocks, then counting down on a background timer. When the count runs out, or when the
 * user presses the button, it stops the timer and asks the main window, on the UI thread, to start
 * the bonus lesson.
 */
namespace RalviDorClient
{
    using System;
    using System.Linq;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;

    using RalviDorClient.Service;
    using RalviDorClient.Settings;

    using SharedRalviDor;

    using Timer = System.Timers.Timer;

    /// <summary>
    /// Логика взаимодействия для TicketBonusInfo.xaml
    /// </summary>
    public partial class TicketBonusInfo
    {
        /// <summary>
        /// Holds the most recently constructed page, exposed through Current.
        /// </summary>
        private static TicketBonusInfo thisPage;

        private Timer timer = new Timer(1000);

        /// <summary>
        /// Seconds left: ticks 1 to 10 bring it from 10 down to zero, and the eleventh tick starts
        /// the lesson, so the wait is about eleven seconds.
        /// </summary>
        private TimeSpan TimeOut = TimeSpan.FromSeconds(10);

        public TicketBonusInfo()
        {
            // These messages go into Resources before InitializeComponent so the markup can
            // resolve them while it loads.
            this.Resources.Add(
                "TicketBonusInfo.Answer10Questions", 
                Settings.Language.Instance.Get(
                    "TicketBonusInfo.Answer10Questions", 
                    "Вы допустили 2 ошибки в разных блоках. Ответьте на 10 дополнительных вопросов."));
            this.Resources.Add(
                "TicketBonusInfo.Answer5Questions", 
                Settings.Language.Instance.Get(
                    "TicketBonusInfo.Answer5Questions", 
                    "Вы допустили 1 ошибку. Ответьте на 5 дополнительных вопросов"));
            this.InitializeComponent();
            this.txStart.Text = Settings.Language.Instance.Get("TicketBonusInfo.Start", "Тестирование начнется через ");
            this.txSecond.Text = Settings.Language.Instance.Get("TicketBonusInfo.Second", " секунд");
            this.BtnOk.Content = Settings.Language.Instance.Get(
                "TicketBonusInfo.Ok", 
                "Ответить на дополнительные вопросы");
            // SrvClient.TicketBonus and LessonUtility.BonusBlocks must be set up before this page
            // is built.
            this.tbQuestionCount.Text =
                SrvClient.TicketBonus.Questions.Where(q => LessonUtility.BonusBlocks.Contains(q.BlockNum)).Count()
                    .ToString();
            this.timer.Elapsed += this.timer_Elapsed;
            this.timer.Enabled = true;

            thisPage = this;
        }

        public static TicketBonusInfo Current
        {
            get
            {
                return thisPage;
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.TimeOut == TimeSpan.Zero)
            {
                this.BtnOk_Click(this, null);
            }
            else
            {
                this.TimeOut = this.TimeOut.Add(-TimeSpan.FromSeconds(1));
            }

            // Elapsed runs on a thread-pool thread, so the text is updated through the dispatcher.
            this.Dispatcher.Invoke(
                (Action)delegate
                    {
                        this.tbTimeOut.Text = this.TimeOut.Seconds.ToString();
                    });
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.timer.Enabled = false;
            // The click can arrive from the timer thread, so starting the bonus lesson is
            // marshalled to the UI thread.
            this.Dispatcher.Invoke((Action)delegate { MainWindow.Current.ExecureStartBonusLesson(); });
        }

        public void Abort()
        {
            // A second call does nothing, because the timer is already null.
            if (this.timer != null)
            {
                this.timer.Enabled = false;
                this.timer = null;
            }
        }
    }
}
