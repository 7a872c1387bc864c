using System;
using System.ComponentModel;
using System.Windows;

namespace RalviDorClient
{
    /// <summary>
    /// What the main window's header shows: the lesson item's name, the questions left and the
    /// "new ticket" button. One shared instance, reached through Current or ViewModelLocator.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        private static readonly MainViewModel current = new MainViewModel();

        private int questionCount;
        private int remainingNumberOfQuestions;
        private Visibility newLessonItemButtonVisibility = Visibility.Collapsed;
        private string lessonItemName;

        public static MainViewModel Current
        {
            get { return current; }
        }

        /// <summary>
        /// Questions in the set just loaded; a new set starts with all of them remaining.
        /// </summary>
        public int QuestionCount
        {
            get { return questionCount; }
            set
            {
                questionCount = value;
                ExecutePropertyChanged("QuestionCount");
                RemainingNumberOfQuestions = value;
            }
        }

        public int RemainingNumberOfQuestions
        {
            get { return remainingNumberOfQuestions; }
            set
            {
                remainingNumberOfQuestions = value;
                ExecutePropertyChanged("RemainingNumberOfQuestions");
            }
        }

        public Visibility NewLessonItemButtonVisibility
        {
            get { return newLessonItemButtonVisibility; }
            set
            {
                newLessonItemButtonVisibility = value;
                ExecutePropertyChanged("NewLessonItemButtonVisibility");
            }
        }

        public string LessonItemName
        {
            get { return lessonItemName; }
            set
            {
                lessonItemName = value;
                ExecutePropertyChanged("LessonItemName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void ExecutePropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
