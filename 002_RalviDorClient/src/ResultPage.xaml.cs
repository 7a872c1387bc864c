/*
 * Displays the outcome of a test. Setting ResultPageType fills in the reason and the passed or
 * failed word from localized strings, and the show-errors button hands control back to the main
 * window.
 */
namespace RalviDorClient
{
    using System.Windows;
    using System.Windows.Controls;

    using RalviDorClient.Settings;

    /// <summary>
    /// Логика взаимодействия для ResultPage.xaml
    /// </summary>
    public partial class ResultPage
    {
        private ResultPageType resultPageType;

        /// <summary>
        /// Sets the fixed labels and a default reason caption, which the ResultPageType setter
        /// later overwrites.
        /// </summary>
        public ResultPage()
        {
            this.InitializeComponent();
            this.tbFactor.Text = Settings.Language.Instance.Get("ResultPage.Factor", "Причина");
            this.txOcenka.Text = Settings.Language.Instance.Get("ResultPage.Ocenka", "Оценка: ");
            this.BtnShowErrors.Content = Settings.Language.Instance.Get("ResultPage.ShowErrors", "Посмотреть ошибки");
        }

        /// <summary>
        /// Assign this after construction, because the setter writes into controls that
        /// InitializeComponent creates.
        /// </summary>
        public ResultPageType ResultPageType
        {
            get
            {
                return this.resultPageType;
            }

            set
            {
                this.resultPageType = value;
                // AnswersCorrect is the only case reported as passed; time-out and too many errors
                // share the failed word, and any other value leaves the previous texts in place.
                switch (this.resultPageType)
                {
                    case ResultPageType.AnswersCorrect:
                        this.tbFactor.Text = Settings.Language.Instance.Get(
                            "ResultPage.AnswersCorrect", 
                            "Вы ответили правильно.");
                        this.tbResult.Text = Settings.Language.Instance.Get("ResultPage.Done", "сдал");
                        break;
                    case ResultPageType.AnswerErrors:
                        this.tbFactor.Text = Settings.Language.Instance.Get(
                            "ResultPage.AnswerErrors", 
                            "Вы превысили допустимое количество ошибок.");
                        this.tbResult.Text = Settings.Language.Instance.Get("ResultPage.Undone", "не сдал");
                        break;
                    case ResultPageType.TimeOut:
                        this.tbFactor.Text = Settings.Language.Instance.Get(
                            "ResultPage.TimeOut", 
                            "Закончилось отведенное для ответов время.");
                        this.tbResult.Text = Settings.Language.Instance.Get("ResultPage.Undone", "не сдал");
                        break;
                }
            }
        }

        private void BtnShowErrors_Click(object sender, RoutedEventArgs e)
        {
            // Viewing the errors is left to the main window's ExecureViewErrors.
            MainWindow.Current.ExecureViewErrors();
        }
    }
}
