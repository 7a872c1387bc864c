using System;
using System.Runtime.Serialization;

namespace SharedRalviDor
{
    [DataContract]
    public class AnswerContract
    {
        [DataMember]
        public int Num { get; set; }

        [DataMember]
        public String AnswerText { get; set; }

        [DataMember]
        public Boolean IsCurrect { get; set; }

        [DataMember]
        public Boolean IsUserSelected { get; set; }

        [DataMember]
        public Guid QuestionID { get; set; }
    }
}
