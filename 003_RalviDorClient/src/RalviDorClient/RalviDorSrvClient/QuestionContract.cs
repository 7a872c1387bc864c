/*
 * Represents one ticket question with its answer options and derives from the user's selections
 * whether it was answered, and whether correctly. As a lesson sub-item it maps Num to a block of
 * five and returns QuestionText for both texts. The serialized properties raise no notification,
 * so callers invoke UpdateState after changing them, which makes bindings re-read every property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;

namespace SharedRalviDor
{
    [DataContract]
    public class QuestionContract : INotifyPropertyChanged, ILessonSubItemContract
    {
        public QuestionContract()
        {
            // Runs only for questions built locally. DataContractSerializer calls no constructor,
            // so a deserialized question takes Answers from the message.
            Answers = new ObservableCollection<AnswerContract>();
        }

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public int Num { get; set; }

        [DataMember]
        public String QuestionText { get; set; }

        [DataMember]
        public ObservableCollection<AnswerContract> Answers { get; set; }

        [DataMember]
        public String Comments { get; set; }

        [DataMember]
        public byte[] Image { get; set; }

        [DataMember]
        public byte[] BigImage { get; set; }

        [DataMember]
        public Boolean IsViewNow { get; set; }

        public bool IsUserCommited
        {
            get
            {
                // True as soon as any answer is selected; an empty Answers list gives false.
                return Answers.Where(a => a.IsUserSelected).Count() > 0;
            }
        }

        public bool IsAnswersCurrected
        {
            get
            {
                // Counts answers that are both selected and marked correct, and is true only when
                // that count is exactly one. An unanswered question gives 0, and so false.
                return Answers.Where(a => a.IsUserSelected && a.IsCurrect).Count() == 1;
            }
        }

        public int BlockNum
        {
            get
            {
                // Groups numbers into blocks of five. For example, Num 7 falls in 6..10 and gives
                // block 2. Any Num outside 1..20, including the default 0, throws.
                if (1 <= Num && Num <= 5)
                    return 1;
                if (6 <= Num && Num <= 10)
                    return 2;
                if (11 <= Num && Num <= 15)
                    return 3;
                if (16 <= Num && Num <= 20)
                    return 4;

                throw new Exception("GetBlockNum - Нет такого блока");
            }
        }

        public bool IsCorrectAnswered
        {
            get
            {
                return IsAnswersCurrected;
            }
        }

        public string MainText
        {
            get { return QuestionText; }
        }

        public string AdditionalText
        {
            get { return QuestionText; }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void ExecutePropertyChanged(String PropName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropName));
        }

        public void UpdateState()
        {
            // Image and BigImage are skipped, so bound image views are not refreshed. Every other
            // public property, including derived ones such as IsUserCommited and
            // IsAnswersCurrected, is announced.
            List<String> exceptionProperty = new List<String>() { "Image", "BigImage" };
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                if (!exceptionProperty.Contains(pi.Name))
                {
                    ExecutePropertyChanged(pi.Name);
                }
            }
        }
        #endregion


        public ILessonItemContract LessonItem
        {
            get { return null; }
        }
    }
}
