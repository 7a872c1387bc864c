using System.Windows;
using RalviDorClient.Settings;

namespace RalviDorClient
{
    /// <summary>
    /// The waiting page: shows a message while the workplace waits for a candidate.
    /// </summary>
    public partial class DefaultPage
    {
        public DefaultPage()
        {
            InitializeComponent();
            BtnQuit.Content = Settings.Language.Instance.Get("DefaultPage.Quit", "Выход");
        }

        public string MessageText
        {
            get { return tbMessage.Text; }
            set { tbMessage.Text = value; }
        }

        private void BtnQuit_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Current.Close();
        }
    }
}
