/*
 * Checks the shared exam contracts on small questions built here: how question numbers are grouped
 * into blocks, when a question counts as answered right, and how a ticket takes a sent set of
 * answers and recounts its errors.
 */
using System;
using System.Linq;
using SharedRalviDor;
using Xunit;

namespace RalviDor.Tests
{
    public class ContractTests
    {
        /// <summary>
        /// Builds three answers, numbered 1 to 3, each carrying the question's ID, with only answer
        /// number right marked correct.
        /// </summary>
        private static QuestionContract Question(int num, int right)
        {
            var question = new QuestionContract { ID = Guid.NewGuid(), Num = num };
            for (int i = 1; i <= 3; i++)
                question.Answers.Add(new AnswerContract { Num = i, IsCurrect = i == right, QuestionID = question.ID });
            return question;
        }

        [Fact]
        public void BlockNumGroupsQuestionsInFivesUpToTwenty()
        {
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 3, 4, 4 },
                new[] { 1, 5, 6, 10, 11, 15, 16, 20 }.Select(n => Question(n, 1).BlockNum));
            // Numbers outside 1 to 20 must throw exactly Exception and not a subclass, because
            // xUnit's Assert.Throws checks the exact type.
            Assert.Throws<Exception>(() => Question(21, 1).BlockNum);
            Assert.Throws<Exception>(() => Question(0, 1).BlockNum);
        }

        [Fact]
        public void AQuestionIsRightOnlyWithItsRightAnswerSelected()
        {
            var question = Question(1, 2);
            Assert.False(question.IsAnswersCurrected);

            question.Answers[0].IsUserSelected = true;
            Assert.False(question.IsAnswersCurrected);

            question.Answers[0].IsUserSelected = false;
            question.Answers[1].IsUserSelected = true;
            Assert.True(question.IsAnswersCurrected);
        }

        [Fact]
        public void TicketAcceptsTheAnswersOfOneQuestionAndCountsErrors()
        {
            var ticket = new TicketContract();
            ticket.Questions.Add(Question(1, 1));
            ticket.Questions.Add(Question(2, 3));
            Assert.Equal(2, ticket.ErrorCount);

            // The sent copies refer to the question only through QuestionID and select answer 3,
            // the right one. So after AcceptAnswer the ticket's error count drops from 2 to 1, and
            // the first question stays unselected.
            var sent = ticket.Questions[1].Answers
                .Select(a => new AnswerContract { Num = a.Num, QuestionID = a.QuestionID, IsUserSelected = a.Num == 3 })
                .ToArray();
            ticket.AcceptAnswer(sent);

            Assert.True(ticket.Questions[1].Answers[2].IsUserSelected);
            Assert.DoesNotContain(ticket.Questions[0].Answers, a => a.IsUserSelected);
            Assert.Equal(1, ticket.ErrorCount);
        }
    }
}
