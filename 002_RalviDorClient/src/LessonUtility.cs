/*
 * Keeps the state of one test attempt in static members: a work timer and, for the new test
 * procedure, a bonus round over extra-ticket questions from the blocks where mistakes were made.
 * NewLesson resets the round, and ValidateTryAgain decides from the main ticket whether a bonus
 * round is needed. CanNext, IsCurrect, IsEnd and LessonDelivered then judge the current round or
 * the whole attempt from SrvClient's tickets and client settings.
 */
namespace RalviDorClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using RalviDorClient.Service;
    using RalviDorClient.Settings;

    using SharedRalviDor;

    public class LessonUtility
    {
        private static DateTime startWorkTime;

        private static DateTime endWorkTime;

        private static bool tryAgain;

        /// <summary>
        /// Block numbers of the bonus round; ValidateTryAgain fills and clears it, and NewLesson
        /// clears it.
        /// </summary>
        private static List<int> bonusBlocks = new List<int>();

        /// <summary>
        /// Call this before each attempt so that a bonus round from the previous attempt does not
        /// carry over.
        /// </summary>
        public static void NewLesson()
        {
            tryAgain = false;
            bonusBlocks.Clear();
        }

        /// <summary>
        ///   Была ошибка в разных блоках и необходим ответ на дополнительные вопросы.
        /// </summary>
        public static bool TryAgain
        {
            get
            {
                return tryAgain;
            }
        }

        public static TimeSpan WorkTime
        {
            get
            {
                // Elapsed time is capped at the configured time-out plus five minutes per bonus
                // block; for example, a 20-minute limit with two bonus blocks caps 32 minutes of
                // work at 30.
                var temp = endWorkTime - startWorkTime;
                var timeOut = SrvClient.ClientInfo.TimeOut;
                if (BonusBlocks != null)
                {
                    timeOut += TimeSpan.FromMinutes(BonusBlocks.Count() * 5);
                }
                if (temp > timeOut)
                {
                    temp = timeOut;
                }

                return temp;
            }
        }

        public static void InitStartWorkTime()
        {
            // Both ends are set here, so WorkTime reads near zero until InitEndWorkTime is called.
            startWorkTime = DateTime.Now;
            endWorkTime = DateTime.Now;
        }

        public static void InitEndWorkTime()
        {
            endWorkTime = DateTime.Now;
        }

        /// <summary>
        ///   Если есть ошибки в разных блоках, то добавляется в массив для вывода вопросов дополнительных блоков из дополнительных билетов
        /// </summary>
        public static List<int> BonusBlocks
        {
            get
            {
                return bonusBlocks;
            }
        }

        /// <summary>
        /// Tells whether the user may move on. Only questions with a selected answer are judged, so
        /// unanswered questions do not count as errors here.
        /// </summary>
        public static bool CanNext()
        {
            // Если есть возможность делать много ошибок и/или ответить на все вопросы, то можно перейти дальше ("завалить), сохранив результат.
            if (SrvClient.ClientInfo.AllowAnswerAllQuestion)
            {
                return true;
            }

            IEnumerable<QuestionContract> list = null;
            if (TryAgain)
            {
                // In the bonus round, only bonus-ticket questions from the recorded blocks are
                // judged.
                list =
                    SrvClient.TicketBonus.Questions.Where(
                        q => BonusBlocks.Contains(q.BlockNum) && q.Answers.Any(a => a.IsUserSelected));
            }
            else
            {
                list = SrvClient.Ticket.Questions.Where(q => q.Answers.Any(a => a.IsUserSelected));
            }

            var errorcount = 0;
            var wrongBlocks = new List<int>();
            foreach (var item in list)
            {
                if (!item.IsAnswersCurrected)
                {
                    if (SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_new)
                    {
                        // Blocks of the wrong answers, kept in order, are used below to tell
                        // whether two errors fall in different blocks.
                        wrongBlocks.Add(item.BlockNum);
                    }

                    errorcount++;
                }
            }

            if (TryAgain)
            {
                return errorcount == 0;
            }

            if (SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_new)
            {
                if (errorcount < 2)
                {
                    return true;
                }

                // Two errors pass only when they are in different blocks: errors in blocks 3 and 5
                // give true, two errors in block 3 give false, and three or more give false.
                return errorcount == 2 && wrongBlocks[0] != wrongBlocks[1];
            }

            if (SrvClient.ClientInfo.ErrorCount == null)
            {
                return true;
            }

            return errorcount <= SrvClient.ClientInfo.ErrorCount;
        }

        /// <summary>
        /// Applies the same rules as CanNext, but over every question of the round whether answered
        /// or not, and the new procedure needs zero errors in the main ticket; returns false when
        /// neither ticket is loaded.
        /// </summary>
        public static bool IsCurrect()
        {
            IEnumerable<QuestionContract> list = null;
            if (SrvClient.Ticket == null && SrvClient.TicketBonus == null)
            {
                return false;
            }

            if (TryAgain)
            {
                list = SrvClient.TicketBonus.Questions.Where(q => BonusBlocks.Contains(q.BlockNum));
            }
            else
            {
                list = SrvClient.Ticket.Questions.Select(q => q);
            }

            var errorcount = 0;
            foreach (var item in list)
            {
                if (!item.IsAnswersCurrected)
                {
                    errorcount++;
                }
            }

            if (TryAgain)
            {
                return errorcount == 0;
            }

            if (SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_new)
            {
                return errorcount == 0;
            }

            if (SrvClient.ClientInfo.ErrorCount == null)
            {
                return true;
            }

            return errorcount <= SrvClient.ClientInfo.ErrorCount;
        }

        public static bool LessonDelivered()
        {
            var result = false;
            if (SrvClient.Ticket != null && SrvClient.Ticket.Questions != null)
            {
                if (SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_new)
                {
                    var errorcount = SrvClient.Ticket.Questions.Where(e => !e.IsAnswersCurrected).Count();
                    var bonusBlock = SrvClient.Ticket.Questions.Where(e => !e.IsAnswersCurrected).Select(e => e.BlockNum).Distinct();
                    // With one or two errors and as many bonus blocks, the bonus round decides the
                    // result: errors in blocks 1 and 4 with BonusBlocks [1, 4] pass only if no
                    // bonus question in those blocks is wrong. Two errors in one block leave
                    // BonusBlocks empty, so the check falls to the else branch and fails.
                    if (0 < errorcount && errorcount < 3 && errorcount == bonusBlocks.Count())
                    {
                        result = SrvClient.TicketBonus.Questions.Where(e => !e.IsAnswersCurrected && bonusBlock.Any(q => e.BlockNum == q)).Count() == 0;
                    }
                    else
                    {
                        result = errorcount == 0;
                    }
                }
                else
                {
                    var errorcount = SrvClient.Ticket.Questions.Where(e => !e.IsAnswersCurrected).Count();
                    // A null ErrorCount means there is no limit on errors, as in CanNext.
                    result = SrvClient.ClientInfo.ErrorCount == null || errorcount <= SrvClient.ClientInfo.ErrorCount;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs its check only while no bonus question is committed and the flag is still unset;
        /// any other call, including one made after the bonus round has started, clears the flag.
        /// </summary>
        public static void ValidateTryAgain()
        {
            if (SrvClient.Ticket != null && SrvClient.TicketBonus != null
                && SrvClient.ClientInfo.TestProcedure == e_test_procedures.p_new)
            {
                if (SrvClient.TicketBonus.Questions.Count(q => q.IsUserCommited) == 0 && !tryAgain)
                {
                    bonusBlocks.Clear();
                    // A question counts as wrong when not all of its correct answers are selected,
                    // or when some selected answer is incorrect.
                    var list =
                        SrvClient.Ticket.Questions.Where(q =>
                        q.Answers.Count(a => a.IsCurrect) != q.Answers.Count(a => a.IsCurrect && a.IsUserSelected)
                        || !(q.Answers.Count(a => a.IsCurrect && a.IsUserSelected) == q.Answers.Count(a => a.IsUserSelected))).ToList();

                    // Two errors in different blocks, or a single error, start a bonus round over
                    // those blocks; zero errors, or three or more, leave the flag false.
                    if (list.Count() == 2)
                    {
                        tryAgain = list[0].BlockNum != list[1].BlockNum;
                        if (tryAgain)
                        {
                            foreach (var item in list)
                            {
                                bonusBlocks.Add(item.BlockNum);
                            }
                        }
                    }
                    else if (list.Count() == 1)
                    {
                        tryAgain = true;
                        bonusBlocks.Add(list.First().BlockNum);
                    }

                    // Returning here skips the reset below and keeps the flag just decided.
                    return;
                }
            }

            tryAgain = false;
        }

        public static bool IsEnd()
        {
            // Returns true once every question of the current round (the bonus blocks, or else the
            // main ticket) has at least one answer selected.
            return TryAgain ? SrvClient.TicketBonus.Questions.Where(q => bonusBlocks.Contains(q.BlockNum)).Count(q => !q.Answers.Any(a => a.IsUserSelected)) == 0 : SrvClient.Ticket.Questions.Count(q => !q.Answers.Any(a => a.IsUserSelected)) == 0;
        }
    }
}
