/*
 * Shows one question with its answers. Testing mode lets the user pick and confirm an answer by
 * mouse or digit keys, while Preview mode shows the comment read-only. Accept sends the selected
 * answers through SrvClient, then hides the preview and asks LessonPage to validate; Go Back
 * clears the selections and hides the preview. Both actions disable the buttons, and a DataContext
 * change re-enables them when the page opens a question.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalviDorClient.Settings;
using SharedRalviDor;

namespace RalviDorClient
{
    /// <summary>
    /// Логика взаимодействия для QuestionPreview.xaml
    /// </summary>
    public partial class LessonQuestionPreview : UserControl
    {
        private LessonQuestionPreviewMode _lessonQuestionPreviewMode { get; set; }
        public LessonQuestionPreviewMode LessonQuestionPreviewMode
        {
            get { return _lessonQuestionPreviewMode; }
            // Each assignment reapplies button visibility, comment visibility and answer
            // hit-testing. An unlisted mode leaves the controls unchanged.
            set
            {
                _lessonQuestionPreviewMode = value;
                switch (_lessonQuestionPreviewMode)
                {
                    case LessonQuestionPreviewMode.Testing:
                        BtnAccept.Visibility = Visibility.Visible;
                        comment.Visibility = Visibility.Hidden;
                        lbAnswers.IsHitTestVisible = true;
                        break;
                    case LessonQuestionPreviewMode.Preview:
                        BtnAccept.Visibility = Visibility.Hidden;
                        comment.Visibility = Visibility.Visible;
                        lbAnswers.IsHitTestVisible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        public LessonQuestionPreview()
        {
            InitializeComponent();
            BtnAccept.Content = Settings.Language.Instance.Get("LessonQuestionPreview.Accept", "Принять ответ");
            BtnGoBack.Content = Settings.Language.Instance.Get("LessonQuestionPreview.GoBack", "Вернуться к списку вопросов");
        }

        private void BtnGoBack_Click(object sender, RoutedEventArgs e)
        {
            // Disables the buttons first, so a repeated click or Escape cannot run the handler
            // again.
            EnabledControls(false);
            if (LessonQuestionPreviewMode == LessonQuestionPreviewMode.Testing)
            {
                // In Testing mode, unconfirmed selections are cleared so the question reopens with
                // no answer selected.
                var windows = lbAnswers.ItemsSource as ICollection<AnswerContract>;
                foreach (var item in windows)
                {
                    item.IsUserSelected = false;
                }
            }
            LessonPage.Current.QuestionPreviewHide();
        }

        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            if (!BtnAccept.IsEnabled)
                return;
            var answers = lbAnswers.ItemsSource as ObservableCollection<AnswerContract>;
            // The ticket references are captured before sending. This lets the code detect whether
            // the send replaced either ticket.
            var newTicket = Service.SrvClient.Ticket;
            var newTicketBonus = Service.SrvClient.TicketBonus;
            if (newTicket == null || answers == null)
                return;
            // Nothing is sent when no answer is selected, and the buttons stay enabled.
            if (answers.Any(a => a.IsUserSelected))
            {
                if (!Service.SrvClient.SendAnswer(answers))
                    return;

                // If SendAnswer changed either ticket reference, the method stops without hiding
                // the preview or validating against the old ticket.
                if (newTicket != Service.SrvClient.Ticket || newTicketBonus != Service.SrvClient.TicketBonus)
                    return;
                LessonPage.Current.QuestionPreviewHide();
                LessonPage.Current.ValidateLesson();

                // QuestionPreviewHide sets DataContext to null, which re-enables the buttons. This
                // line runs after that and leaves them disabled until the next question is
                // assigned.
                EnabledControls(false);
            }
        }

        private void EnabledControls(bool isEnabled)
        {
            BtnAccept.IsEnabled = isEnabled;
            BtnGoBack.IsEnabled = isEnabled;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            EnabledControls(true);
        }

        public void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Escape act only when the matching button is enabled and Opacity is
            // exactly 1. Digits 1–9 map to answer indexes 0–8.
            switch (e.Key)
            {
                case Key.Return:
                    if (BtnAccept.IsEnabled &&
                        this.Opacity == 1 &&
                        LessonPage.Current.LoadQuestionType != LoadQuestionType.ViewErrors)
                        BtnAccept_Click(null, null);
                    break;
                case Key.Escape:
                    if (BtnGoBack.IsEnabled &&
                        this.Opacity == 1)
                        BtnGoBack_Click(null, null);
                    break;
                case Key.D1:
                case Key.NumPad1:
                    SetSelectAnswer(0);
                    break;
                case Key.D2:
                case Key.NumPad2:
                    SetSelectAnswer(1);
                    break;
                case Key.D3:
                case Key.NumPad3:
                    SetSelectAnswer(2);
                    break;
                case Key.D4:
                case Key.NumPad4:
                    SetSelectAnswer(3);
                    break;
                case Key.D5:
                case Key.NumPad5:
                    SetSelectAnswer(4);
                    break;
                case Key.D6:
                case Key.NumPad6:
                    SetSelectAnswer(5);
                    break;
                case Key.D7:
                case Key.NumPad7:
                    SetSelectAnswer(6);
                    break;
                case Key.D8:
                case Key.NumPad8:
                    SetSelectAnswer(7);
                    break;
                case Key.D9:
                case Key.NumPad9:
                    SetSelectAnswer(8);
                    break;
                default: break;
            }
        }

        private void SetSelectAnswer(int num)
        {
            var answers = lbAnswers.ItemsSource as ObservableCollection<AnswerContract>;
            // Out-of-range keys are ignored. For example, key 5 gives index 4, and with 3 answers
            // 3 > 4 is false.
            if (BtnAccept.IsEnabled
                && this.Opacity == 1
                && LessonPage.Current.LoadQuestionType != LoadQuestionType.ViewErrors
                && answers.Count > num)
            {
                lbAnswers.BeginInit();
                // Pressing the digit of the already-selected answer confirms it. Any other digit
                // makes that answer the only one selected.
                if (answers[num].IsUserSelected)
                {
                    BtnAccept_Click(this, new System.Windows.RoutedEventArgs());
                }
                else
                {
                    answers.ToList().ForEach(i => i.IsUserSelected = false);
                    answers[num].IsUserSelected = true;
                }
                lbAnswers.EndInit();
            }
        }

        private void rbAnswer_Checked(object sender, RoutedEventArgs e)
        {
            var answerC = (sender as RadioButton).DataContext as AnswerContract;
            if (answerC == null)
                return;
            // The RadioButton routes both PreviewMouseLeftButtonDown and Checked here. The mouse
            // press comes before the click checks the answer, so a press on an answer that was
            // already selected confirms it. Checked, raised when a click selects a new answer,
            // clears every other answer so only one stays selected.
            if (e.RoutedEvent.Name == "PreviewMouseLeftButtonDown")
            {
                if (answerC.IsUserSelected)
                {
                    BtnAccept_Click(this, new RoutedEventArgs());
                }
            }
            else
            {
                // Matches answers by Num to deselect every other answer, and keeps this one.
                int num = answerC.Num;
                lbAnswers.BeginInit();
                (lbAnswers.ItemsSource as ICollection<AnswerContract>).ToList().ForEach(i => { if (i.Num != num) i.IsUserSelected = false; });
                lbAnswers.EndInit();
            }
        }
    }
}
