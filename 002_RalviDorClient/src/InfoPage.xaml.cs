/*
 * Fills the instruction text and the start button's label from the current language, or from the
 * built-in Russian texts when the language has none. The start click asks SrvClient to load the
 * ticket, then has the main window start the lesson.
 */
using System.Windows;
using RalviDorClient.Service;
using RalviDorClient.Settings;

namespace RalviDorClient
{
    /// <summary>
    /// The instruction shown before the ticket; «Начать тестирование» loads the ticket and starts it.
    /// </summary>
    public partial class InfoPage
    {
        public InfoPage()
        {
            InitializeComponent();
            tbInstruction.Text = Settings.Language.Instance.Get("InfoPage.Instruction",
                "Ответьте на все вопросы билета. Время на ответы ограничено, оставшееся время показано вверху экрана.\n\n" +
                "Чтобы открыть вопрос, нажмите на его изображение. Выберите ответ, кликнув на нем левой кнопкой мыши, либо нажав соответствующую цифру на клавиатуре. " +
                "Подтвердите ответ повторным нажатием, клавишей Enter либо кнопкой «Принять ответ». Клавиша Esc или кнопка «Вернуться к списку вопросов» отменяет неподтвержденный выбор.");
            BtnStart.Content = Settings.Language.Instance.Get("InfoPage.Start", "Начать тестирование");
        }

        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            // The two calls run in sequence, so ExecuteStartLesson is reached only after
            // LoadTicket returns.
            SrvClient.LoadTicket();
            MainWindow.Current.ExecuteStartLesson();
        }
    }
}
