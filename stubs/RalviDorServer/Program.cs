// Stand-in for the exam server, which can't be had: it hosts the client's service contract over
// net.tcp and takes the examiner's commands at its console.
using System;
using System.IO;
using System.ServiceModel;
using RalviDorClient.RalviDorSrvClient;
using SharedRalviDor;

namespace RalviDorServer
{
    public static class Program
    {
        private const string Usage =
            "Команды: assign <место> <методика> <ФИО> | stop <место> | shutdown <место> | exit\n" +
            "Методики: p_old, p_new (с дополнительными вопросами), p_dopog, p_excavator, p_crane, p_dopog_cistern, p_dopog_class1, p_dopog_class7";

        /// <summary>
        /// Arguments: [port, 5555 by default] [licensed workplaces, 3 by default].
        /// </summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5555;
            int workplaceCount = args.Length > 1 ? int.Parse(args[1]) : 3;
            var bank = new QuestionBank(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "questions.txt"));
            var service = new ExamService(bank, workplaceCount);

            // SrvParams.SrvBinding's counterpart: Windows transport security, large quotas, sessions that wait
            // for the examiner as long as it takes.
            var binding = new NetTcpBinding(SecurityMode.Transport)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReceiveTimeout = TimeSpan.MaxValue
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IRalviDorService), binding, string.Format("net.tcp://localhost:{0}/{1}", port, SrvParams.SrvName));
            host.Open();
            Console.WriteLine("Сервер: net.tcp://localhost:{0}/{1}, рабочих мест: {2}", port, SrvParams.SrvName, workplaceCount);
            Console.WriteLine(Usage);

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    e_test_procedures procedure;
                    if (words.Length == 4 && words[0] == "assign" && Enum.TryParse(words[2], out procedure))
                        service.Assign(words[1], procedure, words[3]);
                    else if (words.Length == 2 && words[0] == "stop")
                        service.Stop(words[1]);
                    else if (words.Length == 2 && words[0] == "shutdown")
                        service.Shutdown(words[1]);
                    else if (words.Length > 0)
                        Console.WriteLine(Usage);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ошибка: " + ex.Message);
                }
            }

            host.Close();
            return 0;
        }
    }
}
