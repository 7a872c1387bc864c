// Stand-in for the exam server: its question bank, read from questions.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharedRalviDor;

namespace RalviDorServer
{
    /// <summary>
    /// The bank's questions in file order. A block of lines is one question: "? text", then one
    /// line an answer ("+ " the right one, "- " a wrong one), then "# comment".
    /// </summary>
    public class QuestionBank
    {
        public const int TicketSize = 20;

        private readonly List<QuestionContract> questions = new List<QuestionContract>();

        public QuestionBank(string path)
        {
            QuestionContract question = null;
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 1))
            {
                string text = line.Substring(1).Trim();
                switch (line[0])
                {
                    case '?':
                        question = new QuestionContract { ID = Guid.NewGuid(), QuestionText = text };
                        questions.Add(question);
                        break;
                    case '+':
                    case '-':
                        question.Answers.Add(new AnswerContract
                        {
                            Num = question.Answers.Count + 1,
                            AnswerText = text,
                            IsCurrect = line[0] == '+',
                            QuestionID = question.ID
                        });
                        break;
                    case '#':
                        question.Comments = text;
                        break;
                }
            }

            if (questions.Count < 2 * TicketSize)
                throw new InvalidDataException(string.Format("{0}: {1} questions, at least {2} wanted", path, questions.Count, 2 * TicketSize));
        }

        /// <summary>
        /// Ticket number n (from 1) takes 20 questions in a row from the bank, going round at its
        /// end, and numbers them 1 to 20, so that BlockNum groups them in fives. The bonus ticket
        /// of ticket n takes the 20 that follow.
        /// </summary>
        public TicketContract Ticket(int number, bool bonus)
        {
            int first = (number - 1 + (bonus ? 1 : 0)) * TicketSize;
            var ticket = new TicketContract();
            for (int i = 0; i < TicketSize; i++)
            {
                QuestionContract source = questions[(first + i) % questions.Count];
                var question = new QuestionContract
                {
                    ID = source.ID,
                    Num = i + 1,
                    QuestionText = source.QuestionText,
                    Comments = source.Comments
                };
                foreach (AnswerContract answer in source.Answers)
                    question.Answers.Add(new AnswerContract { Num = answer.Num, AnswerText = answer.AnswerText, IsCurrect = answer.IsCurrect, QuestionID = answer.QuestionID });
                ticket.Questions.Add(question);
            }
            return ticket;
        }

        /// <summary>
        /// Right when exactly one answer is chosen and it is the bank's right answer.
        /// </summary>
        public bool IsRight(IEnumerable<AnswerContract> answers)
        {
            var chosen = answers.Where(a => a.IsUserSelected).ToList();
            if (chosen.Count != 1)
                return false;
            QuestionContract question = questions.First(q => q.ID == chosen[0].QuestionID);
            return question.Answers.Single(a => a.IsCurrect).Num == chosen[0].Num;
        }
    }
}
