/*
 * Keeps one static duplex WCF proxy to the testing server and wraps each outgoing call in logging
 * and UI error handling. Connect builds a new proxy around the single callback object and a
 * net.tcp address from ServiceSettings. Open closes or aborts the old proxy, builds a new one and
 * calls Initialize, while TryConnect loops once a second, calling Open whenever the channel is not
 * open. The outgoing wrappers first go through ValidateConnection, which starts that loop when
 * needed, then run the call through MeasureServerCall. Server callbacks (ItIsYou, Stop, Shutdown)
 * update the shared static ticket and client state and hand window work to RalviDorHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using RalviDorClient.Settings;
using RalviDorClient.RalviDorSrvClient;
using SharedRalviDor;

namespace RalviDorClient.Service;

/// <summary>
/// Callbacks from the server are posted to the synchronization context captured when the client is
/// built, and several may run at once, so the handlers hand UI work to RalviDorHelper rather than
/// touching windows directly.
/// </summary>
[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = true)]
public class SrvClient : IRalviDorServiceCallback
{
    /// <summary>
    /// Replaced by every Connect; IsOpen, Close and each outgoing call read whichever proxy is
    /// current.
    /// </summary>
    private static RalviDorServiceClient client;
    /// <summary>
    /// One callback object shared by every proxy that Connect builds. As a static field initializer
    /// it is set before the static constructor body runs, so Connect never wraps a null instance.
    /// </summary>
    private static SrvClient callbackInstance = new SrvClient();

    /// <summary>
    /// Set when the server refuses the workplace. Nothing here clears it, so the TryConnect loop
    /// ends and any later run of it exits without trying again.
    /// </summary>
    private static bool isConnectionDenied = false;
    /// <summary>
    /// Guards against a second TryConnect loop: ValidateConnection sets it before starting the
    /// loop, and TryConnect clears it when its loop ends.
    /// </summary>
    private static bool TryConnectRuning = false;
    static SrvClient()
    {
        // The proxy is only built here; its channel is opened later by the first call in Open.
        Connect();
    }

    private static void Connect()
    {
        // A WCF proxy cannot be reopened after it closes or faults, so each connection attempt
        // builds a new one.
        client = new RalviDorServiceClient(new InstanceContext(callbackInstance), SrvParams.SrvBinding, new EndpointAddress(AddressString));
        // The behavior is added before RegisterChannelDiagnostics touches InnerChannel, which
        // creates the channel from the endpoint as it is configured at that moment.
        client.Endpoint.Behaviors.Add(new WcfClientDiagnosticsBehavior());
        RegisterChannelDiagnostics(client);
    }

    private static void RegisterChannelDiagnostics(RalviDorServiceClient serviceClient)
    {
        // The handlers capture this channel instance, so events from an old proxy are still logged
        // after Connect has replaced client.
        IClientChannel channel = serviceClient.InnerChannel;
        channel.Opened += (sender, args) => LogChannelEvent("Opened", channel);
        channel.Closing += (sender, args) => LogChannelEvent("Closing", channel);
        channel.Closed += (sender, args) => LogChannelEvent("Closed", channel);
        channel.Faulted += (sender, args) => LogChannelEvent("Faulted", channel);
    }

    private static void LogChannelEvent(string eventName, IClientChannel channel)
    {
        // Writes one log line per state change, using the channel state as read when the handler
        // runs; a null RemoteAddress is logged as an empty string.
        ServiceSettings.LoggerWrite(
            string.Format(
                "CLIENT WCF CHANNEL Event={0}; State={1}; WorkPlace={2}; RemoteAddress={3}; ThreadId={4}",
                eventName,
                channel.State,
                ServiceSettings.Current.WorkPlaceNum,
                channel.RemoteAddress == null ? string.Empty : channel.RemoteAddress.Uri.ToString(),
                Thread.CurrentThread.ManagedThreadId));
    }
    /// <summary>
    /// Server callback asking the workplace to confirm who is sitting at it; the answer goes back
    /// later through the static ItIsMe.
    /// </summary>
    public void ItIsYou(ClientInfo clientInfo)
    {   
        ServiceSettings.LoggerWrite("Запрос на подтверждение с сервера (ItIsYou). argument=" + DescribeClientInfo(clientInfo) + "; before=" + DiagnosticState);
        // If the same student is already confirmed, this is treated as a re-registration: the
        // confirmation window is skipped and the lesson instructions are shown again.
        if (_clientInfo != null
            && _clientInfo.StudentId == clientInfo.StudentId
            && _clientInfo.IsOk)
        {
            // The new object from the server replaces the stored one, but IsOk is forced to true
            // so the earlier confirmation carries over.
            _clientInfo = clientInfo;
            _clientInfo.IsOk = true;
            ServiceSettings.LoggerWrite("Повторная регистрация :" + _clientInfo);
            RalviDorHelper.callFunctionFromThread(() =>
            {
                // Pauses 500 ms before the window call; the same delay is used before each
                // main-window call in these callbacks.
                Thread.Sleep(500);

                ServiceSettings.LoggerWrite("ItIsYou: показ инструкции после повторной регистрации. " + DiagnosticState);
                MainWindow.Current.GetPreparedToLesson(true);
            });

            return;          
        }

        // Any other case, including no stored info or a different student, stores the argument and
        // asks for confirmation.
        _clientInfo = clientInfo;
        ServiceSettings.LoggerWrite("Новая регистрация :" + _clientInfo);
        RalviDorHelper.callFunctionFromThread(() =>
        {
            Thread.Sleep(500);
            ServiceSettings.LoggerWrite("ItIsYou: показ окна подтверждения. argument=" + DescribeClientInfo(clientInfo) + "; current=" + DiagnosticState);
            // Reads the static ClientInfo when the delegate runs, not the captured argument, so if
            // another callback replaced it in the meantime the newer value is shown.
            MainWindow.Current.ExecuteItIsYou(ClientInfo);
        });
    }
     
    /// <summary>
    /// Server callback that ends the current test remotely: tickets are dropped, any open lesson
    /// and bonus pages are aborted, and the result is shown.
    /// </summary>
    public void Stop() 
    {
        // The delivered flag is read here, before the tickets are cleared and the UI work is
        // queued, and the delegate uses this snapshot.
        bool isDelivered = LessonUtility.LessonDelivered();
        Ticket = null;        
        TicketBonus = null;

        RalviDorHelper.callFunctionFromThread(()=> 
        {
            if (LessonPage.Current != null )
                LessonPage.Current.Abort();

            if (TicketBonusInfo.Current != null)
                TicketBonusInfo.Current.Abort();

            Thread.Sleep(500);
            // Chooses between the passed and not-passed message; each is localized with the inline
            // text as fallback and also written to the log.
            if (isDelivered)
            {
                MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.TestCorruptDelivered", "Тестирование было удаленно прервано. Оценка: Сдан"), true);
                ServiceSettings.LoggerWrite("Тестирование было удаленно прервано. Оценка: Сдан");
            }
            else
            {
                MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.TestCorruptUnDelivered", "Тестирование было удаленно прервано. Оценка: Не сдан"), true);
                ServiceSettings.LoggerWrite("Тестирование было удаленно прервано. Оценка: Не сдан");
            }

        });
        GC.Collect();

    }
    public void Shutdown() 
    {
        // Server callback; closing is left entirely to the main window.
        MainWindow.Current.Shutdown();
    }

    /// <summary>
    /// Runs one server call with BEGIN, ERROR and END log lines, so slow or failing calls can be
    /// matched in the log by operation name and thread.
    /// </summary>
    private static void MeasureServerCall(string operation, Action call)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        bool completed = false;
        ServiceSettings.LoggerWrite(
            string.Format(
                "CLIENT RPC BEGIN Operation={0}; WorkPlace={1}; ThreadId={2}",
                operation,
                ServiceSettings.Current.WorkPlaceNum,
                Thread.CurrentThread.ManagedThreadId));

        try
        {
            // completed stays false if call throws, so the END line shows whether the call
            // returned.
            call();
            completed = true;
        }
        catch (Exception ex)
        {
            // Logs the exception type, message and proxy state at the time of failure, then
            // rethrows with throw; so callers still get the original exception and stack.
            ServiceSettings.LoggerWrite(
                string.Format(
                    "CLIENT RPC ERROR Operation={0}; WorkPlace={1}; ExceptionType={2}; Message={3}; ChannelState={4}; ThreadId={5}",
                    operation,
                    ServiceSettings.Current.WorkPlaceNum,
                    ex.GetType().FullName,
                    ex.Message,
                    client == null ? "null" : client.State.ToString(),
                    Thread.CurrentThread.ManagedThreadId));
            throw;
        }
        finally
        {
            // The finally block logs END on success and failure alike. For example, a call that
            // throws after 120 ms gives an ERROR line, then END with ElapsedMs=120 and
            // Completed=False, and then the exception propagates.
            stopwatch.Stop();
            ServiceSettings.LoggerWrite(
                string.Format(
                    "CLIENT RPC END Operation={0}; WorkPlace={1}; ElapsedMs={2}; Completed={3}; ThreadId={4}",
                    operation,
                    ServiceSettings.Current.WorkPlaceNum,
                    stopwatch.ElapsedMilliseconds,
                    completed,
                    Thread.CurrentThread.ManagedThreadId));
        }
    }

    /// <summary>
    /// Same as the Action overload but returns the call's result; completed is set only after call
    /// has returned a value.
    /// </summary>
    private static T MeasureServerCall<T>(string operation, Func<T> call)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        bool completed = false;
        ServiceSettings.LoggerWrite(
            string.Format(
                "CLIENT RPC BEGIN Operation={0}; WorkPlace={1}; ThreadId={2}",
                operation,
                ServiceSettings.Current.WorkPlaceNum,
                Thread.CurrentThread.ManagedThreadId));

        try
        {
            T result = call();
            completed = true;
            return result;
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite(
                string.Format(
                    "CLIENT RPC ERROR Operation={0}; WorkPlace={1}; ExceptionType={2}; Message={3}; ChannelState={4}; ThreadId={5}",
                    operation,
                    ServiceSettings.Current.WorkPlaceNum,
                    ex.GetType().FullName,
                    ex.Message,
                    client == null ? "null" : client.State.ToString(),
                    Thread.CurrentThread.ManagedThreadId));
            throw;
        }
        finally
        {
            stopwatch.Stop();
            ServiceSettings.LoggerWrite(
                string.Format(
                    "CLIENT RPC END Operation={0}; WorkPlace={1}; ElapsedMs={2}; Completed={3}; ThreadId={4}",
                    operation,
                    ServiceSettings.Current.WorkPlaceNum,
                    stopwatch.ElapsedMilliseconds,
                    completed,
                    Thread.CurrentThread.ManagedThreadId));
        }
    }

    /// <summary>
    /// Every second, while the window stays open and the server has not refused, calls Open if the
    /// channel is not open. It keeps looping after a success, so a later drop is also reconnected.
    /// </summary>
    public static void TryConnect()
    {
        // bFlag limits the failure message and lesson abort to the first failure of a streak; a
        // success sets it back, so the next outage is reported once again.
        bool bFlag = true;
        while (!MainWindow.IsClosing && !isConnectionDenied)
        {
            if ( !IsOpen)
            {
                try
                {
                    Open();
                    ServiceSettings.LoggerWrite("Подключение установлено");
                    bFlag = true;
                    MainWindow.Current.ExecuteDefault("", true);
                }
                catch (ConnectionDeclinedException)
                {
                    // A refusal releases the proxy, shows the not-registered message and sets the
                    // flag that ends this loop after the sleep below.
                    Close();
                    MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.NoRegister", "Сервер не подтвердил регистрацию рабочего места."), true);
                    isConnectionDenied = true;
                }
                catch (Exception ex)
                {
                    // Other failures, such as an unreachable server, are retried silently once the
                    // first failure of the streak has been logged and shown.
                    if (bFlag)
                    {
                        ServiceSettings.LoggerWrite("Подключение не установленно - " + ex);


                        if (LessonPage.Current != null)
                            LessonPage.Current.Abort();

                        MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.NoConnectServer", "Нет подключения к серверу."), true);
                        bFlag = false;
                    }
                }
            }
            Thread.Sleep(1000);

        }
        // Cleared only when the loop ends, so ValidateConnection cannot start a second loop while
        // this one is still running.
        TryConnectRuning = false;
    }

    /// <summary>
    /// Set by the ItIsYou callback and cleared by ValidateConnection whenever the channel is found
    /// not open, so an ItIsYou after a drop takes the new-registration branch.
    /// </summary>
    private static ClientInfo _clientInfo { get; set; }
    public static ClientInfo ClientInfo { get { return _clientInfo; } }

    /// <summary>
    /// Log form of a client info; only whether the name is blank is logged, not the name itself.
    /// </summary>
    private static string DescribeClientInfo(ClientInfo value)
    {
        if (value == null)
        {
            return "null";
        }

        return string.Format(
            "StudentId={0}, NameEmpty={1}, Birthday={2}, TestProcedure={3}, IsOk={4}",
            value.StudentId,
            string.IsNullOrWhiteSpace(value.Name),
            value.Birthday,
            value.TestProcedure,
            value.IsOk);
    }

    public static string DiagnosticState
    {
        get
        {
            // The count is shown as "null" when either the ticket or its question list is missing,
            // so the format call never dereferences null.
            string questionsCount = Ticket == null || Ticket.Questions == null ? "null" : Ticket.Questions.Count.ToString();
            return string.Format(
                "WorkPlace={0}, Thread={1}, IsOpen={2}, ClientInfo=[{3}], TicketNull={4}, QuestionsCount={5}",
                ServiceSettings.Current.WorkPlaceNum,
                Thread.CurrentThread.ManagedThreadId,
                IsOpen,
                DescribeClientInfo(ClientInfo),
                Ticket == null,
                questionsCount);
        }
    }
    public static TicketContract Ticket { get; private set; } = null;
    public static TicketContract TicketBonus { get; private set; } = null;




    public static string AddressString
    {

        get
        {
            return string.Format("net.tcp://{0}:{1}/{2}", ServiceSettings.Current.ServerName, ServiceSettings.Current.Port, SrvParams.SrvName);
        }
    }
    
    /// <summary>
    /// True only in the Opened state; Created, Opening, Faulted, Closing and Closed all count as
    /// not open.
    /// </summary>
    public static bool IsOpen { get {return ((client.State == CommunicationState.Opened)); } }   

    /// <summary>
    /// Fetches a fresh main ticket and, for the new test procedure, a bonus ticket, calling the
    /// proxy directly without ValidateConnection.
    /// </summary>
    public static void LoadTicket()
    {
        ServiceSettings.LoggerWrite("LoadTicket: начало. " + DiagnosticState);
        // Both tickets are cleared and a new lesson is started before the request, so a failed
        // fetch leaves Ticket null rather than the previous ticket.
        Ticket = null;
        TicketBonus = null;
        GC.Collect();
        LessonUtility.NewLesson();

        try
        {
            ServiceSettings.LoggerWrite("Получение основного билета - попытка");
            Ticket = MeasureServerCall("GetTicket", () => client.GetTicket(ServiceSettings.Current.WorkPlaceNum.ToString()));
            ServiceSettings.LoggerWrite("Получение основного билета - успешно. " + DiagnosticState);
        }
        catch (System.ServiceModel.CommunicationException)
        {
            // A communication error is shown and swallowed, leaving Ticket null; other exceptions
            // are logged and rethrown to the caller.
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("Получение основного вызвало исключение: " + ex);
            throw ex;
        }

        // Only the p_new test procedure uses a bonus ticket.
        if (ClientInfo.TestProcedure == e_test_procedures.p_new)
        {

            try
            {
                ServiceSettings.LoggerWrite("Получение дополнительного билета - попытка");
                TicketBonus = MeasureServerCall("GetBonusTicket", () => client.GetBonusTicket(ServiceSettings.Current.WorkPlaceNum.ToString()));
                ServiceSettings.LoggerWrite("Получение дополнительного билета - успешно");
            }
            catch (System.ServiceModel.CommunicationException)
            {
                MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
            }
            catch (Exception ex)
            {
                ServiceSettings.LoggerWrite("Получение дополнительного билета вызвало исключение :" + ex.Message);
                throw ex;
            }

        }

        GC.Collect();
    }
    

    /// <summary>
    /// Close runs first so the old proxy is closed or aborted before Connect replaces the static
    /// field; Initialize is then the first call on the new proxy, which opens its channel.
    /// </summary>
    internal static void Open()
    {
        Close();
        Connect();
        // A false answer means the server refused this workplace number, and the exception carries
        // that number to TryConnect.
        if ( !MeasureServerCall("Initialize", () => client.Initialize(ServiceSettings.Current.WorkPlaceNum.ToString())))
           throw new ConnectionDeclinedException(ServiceSettings.Current.WorkPlaceNum);
    }

    /// <summary>
    /// Checks the channel and, when it is not open, drops the stored client info and starts the
    /// TryConnect loop unless one is already running.
    /// </summary>
    public static bool ValidateConnection()
    {

        if (!IsOpen)
        {
            ServiceSettings.LoggerWrite("ValidateConnection - нет подключения; ClientInfo будет сброшен. " + DiagnosticState);
            _clientInfo = null;
            if (!TryConnectRuning)
            {
                ServiceSettings.LoggerWrite("ValidateConnection - Запуск подключения callFunctionFromThread(TryConnect)");
                // The flag is set before the loop is handed off, so a second ValidateConnection
                // arriving meanwhile does not start another loop.
                TryConnectRuning = true;
                RalviDorHelper.callFunctionFromThread(TryConnect);
            }
        }            
        else
            ServiceSettings.LoggerWrite("ValidateConnection - подключен");
        GC.Collect();
        // Reads the state again at this point, so callers make their call only if the channel is
        // open at that moment.
        return IsOpen;
    }   
    
    /// <summary>
    /// Only an open channel is closed gracefully; a faulted or never-opened proxy is aborted, so
    /// its channel is released before Connect replaces it.
    /// </summary>
    internal static void Close()
    {
        if (SrvClient.IsOpen)
        {
            ServiceSettings.LoggerWrite("Закрытие клиента client.Close()");
            // client.Close is passed as a method group, so it is timed and logged like any server
            // call.
            MeasureServerCall("Close", client.Close);
        }
        else
            client.Abort();
    }
    /// <summary>
    /// Sends the confirmed ClientInfo back to the server, skipping the call while not connected;
    /// failures are reported in the UI, not thrown.
    /// </summary>
    internal static void ItIsMe()
    {
        try
        {
            if (SrvClient.ValidateConnection())
            {                
                ServiceSettings.LoggerWrite("ItIsMe - попытка");
                MeasureServerCall("ItIsMe", () => client.ItIsMe(SrvClient.ClientInfo));
                ServiceSettings.LoggerWrite("ItIsMe - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }       
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("ItIsMeAsync вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
        }
    }

    /// <summary>
    /// Pattern shared by the send and set wrappers: returns true when the call succeeded, was
    /// skipped because the channel was not open, or failed with a CommunicationException that was
    /// shown to the user. It returns false only for other exceptions.
    /// </summary>
    internal static bool SendAnswer(IEnumerable<AnswerContract> Answers)
    {
        try
        {
            if (SrvClient.ValidateConnection())
            {
                ServiceSettings.LoggerWrite(string.Format("SendAnswer( TryAgain = {0}) - попытка ", LessonUtility.TryAgain));
                // LessonUtility.TryAgain fills the service's IsBonus parameter, and the answers
                // are copied into an array when the delegate runs.
                MeasureServerCall("SendUserAnswer", () => client.SendUserAnswer(ServiceSettings.Current.WorkPlaceNum.ToString(), LessonUtility.TryAgain, Answers.ToArray()));
                ServiceSettings.LoggerWrite("SendAnswer - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("SendAnswer вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
            return false;
        }
        return true;
    }

    internal static bool SendActiveBlocks()
    {
        try 
        {
            if (SrvClient.ValidateConnection())
            {
                ServiceSettings.LoggerWrite(string.Format("SendActiveBlocks({0}, {1}) - попытка", ServiceSettings.Current.WorkPlaceNum.ToString(), LessonUtility.BonusBlocks.ToArray()));
                // The bonus block list is read from LessonUtility when the call runs and is sent
                // as an int array.
                MeasureServerCall("SendActiveBonusBlock", () => client.SendActiveBonusBlock(ServiceSettings.Current.WorkPlaceNum.ToString(), LessonUtility.BonusBlocks.ToArray()));
                ServiceSettings.LoggerWrite("SendActiveBlocks - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("SendActiveBlocks вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
            return false;
        }
        return true;
    }
    internal static bool SetClientStatus(ClientTestiongStatus status)
    {
        try 
        {
            if (SrvClient.ValidateConnection())
            {
                ServiceSettings.LoggerWrite("SendClientStatus " + status.ToString() + "- попытка");
                MeasureServerCall("SendClientStatus", () => client.SendClientStatus(ServiceSettings.Current.WorkPlaceNum.ToString(), status));
                ServiceSettings.LoggerWrite("SendClientStatus " + status.ToString() + "- успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("SendClientStatusAsync - вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
            return false;
        }
        return true;
    }
    internal static void Reregister()
    {
        try
        {
            // Skipped unless a main ticket is loaded. Unlike the other wrappers it returns
            // nothing, and every failure ends in a UI message.
            if (SrvClient.ValidateConnection() && SrvClient.Ticket != null)
            {
                ServiceSettings.LoggerWrite("Reregister - попытка");
                MeasureServerCall("Reregister", () => client.Reregister(ServiceSettings.Current.WorkPlaceNum.ToString()));
                ServiceSettings.LoggerWrite("Reregister - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("Reregister - вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
        }
    }

    internal static bool SetViewQuestion(QuestionContract question, bool value)
    {
        try 
        {            
            if (SrvClient.ValidateConnection())
            {
                ServiceSettings.LoggerWrite(string.Format("SetViewQuestion({0}, {1}, {2}, {3}) - попытка", ServiceSettings.Current.WorkPlaceNum.ToString(), question.ID, LessonUtility.TryAgain, value));
                // TryAgain is sent as the isBonus argument, as in SendAnswer.
                MeasureServerCall("SetViewQuestion", () => client.SetViewQuestion(ServiceSettings.Current.WorkPlaceNum.ToString(), question.ID, LessonUtility.TryAgain, value));
                ServiceSettings.LoggerWrite("SetViewQuestion - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("SetViewQuestion - вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
            return false;
        }
        return true;
    }

    internal static bool SetViewArticle(TheoryArticleContract theory, bool value)
    {
        try
        {
            if (SrvClient.ValidateConnection())
            {                
                ServiceSettings.LoggerWrite(string.Format("SetViewArticle({0}, {1}, {2}) - попытка", ServiceSettings.Current.WorkPlaceNum.ToString(), theory.ID, value));
                // Sends the article's ID with the workplace number; the result follows the same
                // pattern as SendAnswer.
                MeasureServerCall("SetViewArticle", () => client.SetViewArticle(ServiceSettings.Current.WorkPlaceNum.ToString(), theory.ID, value));
                ServiceSettings.LoggerWrite("SetViewArticle - успешно");
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            MsgWindow.Show("Ошибка взаимодействия с сервером", "", MsgWindowType.Informaton);
        }
        catch (Exception ex)
        {
            ServiceSettings.LoggerWrite("SetViewArticle - вызвало исключение: " + ex.Message);
            MainWindow.Current.ExecuteDefault(Language.Instance.Get("SrvClient.RemoteError", "Ошибка при попытке обратиться к удаленному серверу."), true);
            return false;
        }
        return true;
    }
}

/// <summary>
/// Endpoint behavior that installs itself as a client message inspector. It logs each request when
/// it is ready to send and, when a reply comes back, the reply with the time elapsed since the
/// request.
/// </summary>
internal sealed class WcfClientDiagnosticsBehavior : IEndpointBehavior, IClientMessageInspector
{
    /// <summary>
    /// Per-request state handed from BeforeSendRequest to AfterReceiveReply; its stopwatch starts
    /// when the state is created, just before the request log line.
    /// </summary>
    private sealed class ClientCallState
    {
        public readonly string Action;
        public readonly string MessageId;
        public readonly Stopwatch Stopwatch = Stopwatch.StartNew();

        public ClientCallState(string action, string messageId)
        {
            Action = action ?? string.Empty;
            MessageId = messageId ?? string.Empty;
        }
    }

    public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
    {
        ClientCallState state = new ClientCallState(request.Headers.Action, GetMessageId(request));
        ServiceSettings.LoggerWrite(
            string.Format(
                "CLIENT WCF REQUEST READY Action={0}; MessageId={1}; ChannelState={2}; RemoteAddress={3}; ThreadId={4}",
                state.Action,
                state.MessageId,
                channel.State,
                channel.RemoteAddress == null ? string.Empty : channel.RemoteAddress.Uri.ToString(),
                Thread.CurrentThread.ManagedThreadId));
        // WCF passes this object back as correlationState to AfterReceiveReply for the same
        // request, which is how the reply is matched to its timing.
        return state;
    }

    public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
    {
        // Anything other than this type's own state is ignored, so only replies whose timing
        // started here are logged.
        ClientCallState state = correlationState as ClientCallState;
        if (state == null)
        {
            return;
        }

        state.Stopwatch.Stop();
        // A null reply is logged with an empty action, empty IDs and IsFault false.
        ServiceSettings.LoggerWrite(
            string.Format(
                "CLIENT WCF REPLY RECEIVED Action={0}; RequestMessageId={1}; ReplyAction={2}; ReplyMessageId={3}; RelatesTo={4}; IsFault={5}; ElapsedMs={6}; ThreadId={7}",
                state.Action,
                state.MessageId,
                reply == null ? string.Empty : reply.Headers.Action,
                GetMessageId(reply),
                GetRelatesTo(reply),
                reply != null && reply.IsFault,
                state.Stopwatch.ElapsedMilliseconds,
                Thread.CurrentThread.ManagedThreadId));
    }

    public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
    {
    }

    /// <summary>
    /// The only hook that does anything; the other three interface methods are empty.
    /// </summary>
    public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
    {
        clientRuntime.MessageInspectors.Add(this);
    }

    public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
    {
    }

    public void Validate(ServiceEndpoint endpoint)
    {
    }

    /// <summary>
    /// A missing message or header gives an empty string rather than null in the log.
    /// </summary>
    private static string GetMessageId(System.ServiceModel.Channels.Message message)
    {
        return message != null && message.Headers.MessageId != null ? message.Headers.MessageId.ToString() : string.Empty;
    }

    private static string GetRelatesTo(System.ServiceModel.Channels.Message message)
    {
        return message != null && message.Headers.RelatesTo != null ? message.Headers.RelatesTo.ToString() : string.Empty;
    }
}



/// <summary>
/// Thrown by SrvClient.Open when Initialize returns false; TryConnect catches it and stops
/// retrying.
/// </summary>
public class ConnectionDeclinedException : Exception
{
    private int workPlaceNumber;
    public int  WorkPlaceNumber
    {
        get { return workPlaceNumber; }
        set { workPlaceNumber = value; }
    }


    public ConnectionDeclinedException(int wPlNumber)
    {
        this.workPlaceNumber = wPlNumber;
    }
}
