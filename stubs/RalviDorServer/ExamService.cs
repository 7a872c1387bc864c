// Stand-in for the exam server: the service side of the client's contract, and the examiner's
// desk that commands the workplaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RalviDorClient.RalviDorSrvClient;
using SharedRalviDor;

namespace RalviDorServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class ExamService : IRalviDorService
    {
        private class Workplace
        {
            public IRalviDorServiceCallback Callback;
            public ClientInfo Candidate;
            public int TicketNumber;
            public TicketContract Ticket;
            public TicketContract BonusTicket;
        }

        private readonly QuestionBank bank;
        private readonly int workplaceCount;
        private readonly Dictionary<int, Workplace> workplaces = new Dictionary<int, Workplace>();
        private readonly Dictionary<string, Guid> studentIds = new Dictionary<string, Guid>();
        private int lastTicketNumber;

        public ExamService(QuestionBank bank, int workplaceCount)
        {
            this.bank = bank;
            this.workplaceCount = workplaceCount;
        }

        private static void Print(string id, string format, params object[] args)
        {
            Console.WriteLine("[{0:HH:mm:ss}] {1}: {2}", DateTime.Now, id, string.Format(format, args));
        }

        private Workplace Get(string id)
        {
            lock (workplaces)
            {
                int num;
                Workplace workplace;
                if (!int.TryParse(id, out num) || !workplaces.TryGetValue(num, out workplace))
                    throw new FaultException("Рабочее место " + id + " не зарегистрировано");
                return workplace;
            }
        }

        public bool Initialize(string ID)
        {
            int num;
            if (!int.TryParse(ID, out num) || num < 1 || num > workplaceCount)
            {
                Print(ID, "регистрация отклонена (рабочих мест: {0})", workplaceCount);
                return false;
            }

            lock (workplaces)
            {
                Workplace workplace;
                if (!workplaces.TryGetValue(num, out workplace))
                    workplaces[num] = workplace = new Workplace();
                workplace.Callback = OperationContext.Current.GetCallbackChannel<IRalviDorServiceCallback>();
            }
            Print(ID, "зарегистрировано");
            return true;
        }

        public void ItIsMe(ClientInfo clientInfo)
        {
            Print(clientInfo.ID, "ItIsMe {0}: {1}", clientInfo.Name, clientInfo.IsOk ? "данные подтверждены" : "отказ");
        }

        public TicketContract GetTicket(string ID)
        {
            Workplace workplace = Get(ID);
            Print(ID, "выдан {0}", workplace.Candidate.LessonItemName);
            return workplace.Ticket;
        }

        public TicketContract GetBonusTicket(string ID)
        {
            Workplace workplace = Get(ID);
            Print(ID, "выдан дополнительный билет к {0}", workplace.Candidate.LessonItemName);
            return workplace.BonusTicket;
        }

        public void SendUserAnswer(string ID, bool IsBonus, AnswerContract[] answers)
        {
            Workplace workplace = Get(ID);
            QuestionContract question = (IsBonus ? workplace.BonusTicket : workplace.Ticket).Questions.First(q => q.ID == answers[0].QuestionID);
            Print(ID, "{0}вопрос {1}: ответ {2} - {3}", IsBonus ? "дополнительный " : "", question.Num,
                string.Join(",", answers.Where(a => a.IsUserSelected).Select(a => a.Num)), bank.IsRight(answers) ? "верно" : "ошибка");
        }

        public void SendActiveBonusBlock(string ID, int[] Blocks)
        {
            Print(ID, "дополнительные блоки: {0}", string.Join(",", Blocks));
        }

        public void SendClientStatus(string ID, ClientTestiongStatus status)
        {
            Print(ID, "статус {0}", status);
        }

        /// <summary>
        /// The same candidate gets the next ticket and is asked to confirm again.
        /// </summary>
        public void Reregister(string ID)
        {
            Print(ID, "запрос нового билета");
            Workplace workplace = Get(ID);
            Assign(workplace, workplace.Candidate);
        }

        public void SetViewQuestion(string ID, Guid QuestionID, bool isBonus, bool value)
        {
            Workplace workplace = Get(ID);
            QuestionContract question = (isBonus ? workplace.BonusTicket : workplace.Ticket).Questions.First(q => q.ID == QuestionID);
            Print(ID, "{0}вопрос {1} {2}", isBonus ? "дополнительный " : "", question.Num, value ? "открыт" : "закрыт");
        }

        public TheoryChapterContract GetTheory(string ID)
        {
            throw new NotSupportedException();
        }

        public void SetViewArticle(string ID, Guid ArticleID, bool value)
        {
            throw new NotSupportedException();
        }

        public void NotifyArticleRead(string ID)
        {
            throw new NotSupportedException();
        }

        public byte[] GetImage(Guid ID)
        {
            throw new NotSupportedException();
        }

        public void NotifyLearningFinished(string ID, LessonKind kind)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// assign: the candidate's data, a ticket and its bonus ticket, then ItIsYou on the workplace.
        /// </summary>
        public void Assign(string id, e_test_procedures procedure, string name)
        {
            Guid studentId;
            lock (studentIds)
            {
                if (!studentIds.TryGetValue(name, out studentId))
                    studentIds[name] = studentId = Guid.NewGuid();
            }

            Assign(Get(id), new ClientInfo
            {
                ID = id,
                Name = name,
                StudentId = studentId,
                TestProcedure = procedure,
                TimeOut = TimeSpan.FromMinutes(20),
                // The procedure with the bonus round grades by blocks instead.
                ErrorCount = procedure == e_test_procedures.p_new ? (int?)null : 2,
                IsCanNewTicket = true,
                LessonKind = LessonKind.Test
            });
        }

        private void Assign(Workplace workplace, ClientInfo candidate)
        {
            lock (workplaces)
            {
                workplace.TicketNumber = ++lastTicketNumber;
                workplace.Ticket = bank.Ticket(workplace.TicketNumber, false);
                workplace.BonusTicket = bank.Ticket(workplace.TicketNumber, true);
                candidate.LessonItemName = "Билет " + workplace.TicketNumber;
                workplace.Candidate = candidate;
            }
            Print(candidate.ID, "{0}, {1}, {2}", candidate.Name, candidate.TestProcedure, candidate.LessonItemName);
            workplace.Callback.ItIsYou(candidate);
        }

        public void Stop(string id)
        {
            Get(id).Callback.Stop();
        }

        public void Shutdown(string id)
        {
            Get(id).Callback.Shutdown();
        }
    }
}
