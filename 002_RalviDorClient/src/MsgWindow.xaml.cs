/*
 * Shows a modal, draggable message box with localized Yes, No and OK buttons, hiding the buttons
 * that do not fit the chosen type. It returns the dialog result: true for Yes or OK, false for No
 * or close.
 */
namespace RalviDorClient
{
    using System.Windows;
    using System.Windows.Input;
    using RalviDorClient.Settings;

    public partial class MsgWindow
    {
        public MsgWindow()
        {
            this.InitializeComponent();
            this.btn_yes.Content = Settings.Language.Instance.Get("MsgWindow.Yes", "Да");
            this.btn_no.Content = Settings.Language.Instance.Get("MsgWindow.No", "Нет");
            this.btn_ok.Content = Settings.Language.Instance.Get("MsgWindow.Ok", "OK");
        }

        public static bool? Show(
            Window Owner, 
            string Msg, 
            string Title = "", 
            MsgWindowType MsgType = MsgWindowType.Informaton)
        {
            var msgWnd = new MsgWindow();

            // A null Owner falls back to the application's main window.
            msgWnd.Owner = Owner == null ? App.Current.MainWindow : Owner;
            msgWnd.Title = Title;
            msgWnd.tbText.Text = Msg;
            // Information hides Yes and No, and Question hides OK; any other type leaves all three
            // buttons visible.
            switch (MsgType)
            {
                case MsgWindowType.Informaton:
                    msgWnd.btn_yes.Visibility = msgWnd.btn_no.Visibility = Visibility.Hidden;
                    break;
                case MsgWindowType.Question:
                    msgWnd.btn_ok.Visibility = Visibility.Hidden;
                    break;
            }

            // ShowDialog blocks until a button handler sets DialogResult, which also closes the
            // window.
            return msgWnd.ShowDialog();
        }

        public static bool? Show(string Msg, string Title = "", MsgWindowType MsgType = MsgWindowType.Informaton)
        {
            var msgWnd = new MsgWindow();

            // The main window becomes the owner only when it exists and is visible, so this
            // overload also works before the main window is shown.
            if (App.Current.MainWindow != null && App.Current.MainWindow.Visibility == Visibility.Visible)
            {
                msgWnd.Owner = App.Current.MainWindow;
            }

            msgWnd.Title = Title;
            msgWnd.tbText.Text = Msg;
            switch (MsgType)
            {
                case MsgWindowType.Informaton:
                    msgWnd.btn_yes.Visibility = msgWnd.btn_no.Visibility = Visibility.Hidden;
                    break;
                case MsgWindowType.Question:
                    msgWnd.btn_ok.Visibility = Visibility.Hidden;
                    break;
            }

            return msgWnd.ShowDialog();
        }

        /// <summary>
        /// Pressing the left button anywhere on the window starts a drag; DragMove needs that
        /// button held, which this event provides.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btn_yes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btn_no_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
