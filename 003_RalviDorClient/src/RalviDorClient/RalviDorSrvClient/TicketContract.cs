/*
 * Holds a ticket's questions, applies the user's answers to them and counts the questions not
 * answered correctly.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedRalviDor
{
    [DataContract]
    public class TicketContract : ILessonItemContract
    {
        public TicketContract()
        {
            Questions = new ObservableCollection<QuestionContract>();
        }

        [DataMember]
        public ObservableCollection<QuestionContract> Questions { get; set; }

        public void AcceptAnswer(IEnumerable<AnswerContract> answers)
        {
            // The question is found by the first answer's QuestionID, so all passed answers must
            // belong to one question. An empty list, an unknown ID or an unmatched Num makes First
            // throw InvalidOperationException.
            QuestionContract question = Questions.Where(q => q.ID == answers.First().QuestionID).First();
            foreach (AnswerContract usrAnswer in answers)
            {
                // Setting IsUserSelected on the ticket's own answer raises its PropertyChanged.
                question.Answers.Where(a => a.Num == usrAnswer.Num).First().IsUserSelected = usrAnswer.IsUserSelected;
            }
        }

        public int ErrorCount
        {
            get
            {
                // Unanswered questions count too: 20 questions with 18 correct, one wrong and one
                // skipped give 2.
                return Questions.Where(q => !q.IsAnswersCurrected).Count();
            }
        }

        public IEnumerable<ILessonSubItemContract> SubItems
        {
            get { return Questions; }
        }
    }
}
