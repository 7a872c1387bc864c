/*
 * A WPF dialog that edits the client's connection settings through a binding group. Its labels
 * come from Language.Instance, with Russian fallbacks. Save and the connection test both validate
 * the text boxes and then commit the binding group, so the test uses the values the user typed.
 * Save then writes the settings file and closes the dialog. Cancel closes without committing or
 * saving, and the window can be dragged by its border.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RalviDorClient.Service;

namespace RalviDorClient.Settings
    {

    /// <summary>
    /// Interaction logic for ServiceSettingsForm.xaml
    /// </summary>
    public partial class ServiceSettingsForm
        {
        public ServiceSettingsForm()
            {
            // Added before InitializeComponent, so the entry is already in the window's resources
            // while the markup loads.
            this.Resources.Add("ServiceSettingsForm.ConnectionEstablished",
                 Settings.Language.Instance.Get("ServiceSettingsForm.ConnectionEstablished", "Подключение установлено"));

            InitializeComponent();
         
  
            // The named controls exist only after InitializeComponent, so labels are set here.
            txNumber.Text = Settings.Language.Instance.Get("ServiceSettingsForm.Servername", "Имя или сетевой адрес сервера:");
            txPort.Text = Settings.Language.Instance.Get("ServiceSettingsForm.Port", "Порт:");
            txNumberplace.Text = Settings.Language.Instance.Get("ServiceSettingsForm.Numberplace", "Номер рабочего места:");

            tbTestResult.Text = Settings.Language.Instance.Get("ServiceSettingsForm.TestResult", "Для проверки подключения нажмите на кнопку «Проверка подключения»");
            btBtnTryConnect.Content = Settings.Language.Instance.Get("ServiceSettingsForm.Btn", "Проверка подключения");
            txSetup.Text = Settings.Language.Instance.Get("ServiceSettingsForm.Setup", "Настройки клиента");
            btOk.Content = Settings.Language.Instance.Get("ServiceSettingsForm.Ok", "Ok");
            btCancel.Content = Settings.Language.Instance.Get("ServiceSettingsForm.Cancel", "Отмена");
            Title = MainWindow.MainWindowTitle;
            }



        private bool Validate()
            {
            // A server name that is empty or only whitespace is rejected.
            if (string.IsNullOrWhiteSpace(tbServerName.Text))
                {
                MsgWindow.Show(this,
                               Settings.Language.Instance.Get("ServiceSettingsForm.Number", 
                                                     "Введите имя сервера."), string.Empty,
                               MsgWindowType.Informaton);

                return false;
                }

            int tmp;
            // The workplace number must parse and be at least 1. For example, "abc" fails
            // TryParse, so Parse is never reached, while "0" parses but is rejected. The default
            // workplace 0 therefore cannot be saved unchanged.
            if (!int.TryParse(tbWorkPlaceNum.Text, out tmp) || int.Parse(tbWorkPlaceNum.Text) < 1)
                {
                MsgWindow.Show(this,
                               string.Format(Settings.Language.Instance.Get("ServiceSettingsForm.OneTwo", "Номер рабочего места введен неверно. Введите значение от 1 до максимально допустимого для вашей лицензии.")),
                               string.Empty, MsgWindowType.Informaton);
                return false;
                }
            // The port only has to parse as an integer; no range is checked here.
            if (!int.TryParse(tbPort.Text, out tmp))
                {
                MsgWindow.Show(this,
                               Settings.Language.Instance.Get("ServiceSettingsForm.WrongPort",
                                                     "Номер порта введен неверно."),
                               string.Empty, MsgWindowType.Informaton);
                return false;
                }

            return true;
            }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
            {
            if (!Validate())
                {
                return;
                }

            // Validation checks the raw text, and only afterwards are the edits pushed into the
            // bound source.
            bindGroup.CommitEdit();
            ServiceSettings.Current.SaveSettings();
            Close();
            }



        private void BtnTryConnect(object sender, RoutedEventArgs e)
            {
            if (!Validate())
                {
                return;
                }

            // Once committed, the values stay in the bound source even if the dialog is then
            // closed with Cancel, although they are not written to the file.
            bindGroup.CommitEdit();
            try
                {
                // Any exception from opening is caught below and shown in red with its message.
                SrvClient.Open();
                tbTestResult.Text =
                    Settings.Language.Instance.Get("ServiceSettingsForm.Connected",
                                          "Подключение установлено");
                // The test connection is closed again so the dialog leaves no open connection.
                if (SrvClient.IsOpen)
                    {
                    SrvClient.Close();
                    }

                tbTestResult.Foreground = Brushes.Green;
                }
            catch (Exception ex)
                {
                tbTestResult.Foreground = Brushes.Red;
                tbTestResult.Text =
                    Settings.Language.Instance.Get("ServiceSettingsForm.NoConnected",
                                          "Подключение не установлено: ") + ex.Message;
                }
            }



        private void BtnClose_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event guarantees.
            DragMove();
        }
        }
    }
