/*
 * Shows the candidate's data from the server by making the given ClientInfo the page's
 * DataContext, and labels the fields from the current language. Both buttons set IsOk on that same
 * ClientInfo object and then call SrvClient.ItIsMe. Confirming then asks the main window to
 * prepare the lesson, and cancelling returns it to its default view.
 */
using System.Windows;
using RalviDorClient.Service;
using RalviDorClient.Settings;
using SharedRalviDor;

namespace RalviDorClient
{
    /// <summary>
    /// The candidate's personal data, sent by the server, for the candidate to confirm.
    /// </summary>
    public partial class ItIsYou
    {
        /// <summary>
        /// Kept so that the button handlers set IsOk on the same object the bindings show.
        /// </summary>
        private readonly ClientInfo clientInfo;

        public ItIsYou(ClientInfo clientInfo)
        {
            this.clientInfo = clientInfo;
            InitializeComponent();
            DataContext = clientInfo;
            txName.Text = Settings.Language.Instance.Get("ItIsYou.Name", "Кандидат: ");
            txBirthday.Text = Settings.Language.Instance.Get("ItIsYou.Birthday", "Дата рождения: ");
            txCategory.Text = Settings.Language.Instance.Get("ItIsYou.Category", "Категория: ");
            txInspector.Text = Settings.Language.Instance.Get("ItIsYou.Inspector", "Экзаменатор: ");
            txLessonItem.Text = Settings.Language.Instance.Get("ItIsYou.LessonItem", "Билет: ");
            BtnOk.Content = Settings.Language.Instance.Get("ItIsYou.Ok", "Подтвердить данные");
            BtnCancel.Content = Settings.Language.Instance.Get("ItIsYou.Cancel", "Отмена");
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // IsOk is set before ItIsMe, because ItIsMe takes no argument here and is called only
            // after the flag on the kept ClientInfo has changed.
            clientInfo.IsOk = true;
            SrvClient.ItIsMe();
            MainWindow.Current.GetPreparedToLesson(true);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            clientInfo.IsOk = false;
            SrvClient.ItIsMe();
            MainWindow.Current.ExecuteDefault();
        }
    }
}
