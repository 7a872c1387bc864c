/*
 * Carries one answer option across the service as a data contract. QuestionID links it to its
 * question, and Num identifies it within that question. Only IsUserSelected raises
 * PropertyChanged; the other properties are plain auto-properties that raise no change
 * notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace SharedRalviDor
{
    [DataContract]
    public class AnswerContract : INotifyPropertyChanged
    {
        private Boolean isUserSelected;

        [DataMember]
        public int Num { get; set; }

        [DataMember]
        public String AnswerText { get; set; }

        [DataMember]
        public Boolean IsCurrect { get; set; }

        [DataMember]
        public Boolean IsUserSelected
        {
            get { return isUserSelected; }
            set
            {
                isUserSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsUserSelected"));
            }
        }

        [DataMember]
        public Guid QuestionID { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
