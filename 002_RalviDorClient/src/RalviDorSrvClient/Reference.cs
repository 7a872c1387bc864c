namespace RalviDorClient.RalviDorSrvClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RalviDorSrvClient.IRalviDorService", CallbackContract=typeof(RalviDorClient.RalviDorSrvClient.IRalviDorServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IRalviDorService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRalviDorService/Initialize", ReplyAction="http://tempuri.org/IRalviDorService/InitializeResponse")]
        bool Initialize(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/ItIsMe", ReplyAction="http://tempuri.org/IRalviDorService/ItIsMeResponse")]
        void ItIsMe(SharedRalviDor.ClientInfo clientInfo);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/GetTicket", ReplyAction="http://tempuri.org/IRalviDorService/GetTicketResponse")]
        SharedRalviDor.TicketContract GetTicket(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/GetBonusTicket", ReplyAction="http://tempuri.org/IRalviDorService/GetBonusTicketResponse")]
        SharedRalviDor.TicketContract GetBonusTicket(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/SendUserAnswer", ReplyAction="http://tempuri.org/IRalviDorService/SendUserAnswerResponse")]
        void SendUserAnswer(string ID, bool IsBonus, SharedRalviDor.AnswerContract[] answers);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/SendActiveBonusBlock", ReplyAction="http://tempuri.org/IRalviDorService/SendActiveBonusBlockResponse")]
        void SendActiveBonusBlock(string ID, int[] Blocks);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/SendClientStatus", ReplyAction="http://tempuri.org/IRalviDorService/SendClientStatusResponse")]
        void SendClientStatus(string ID, SharedRalviDor.ClientTestiongStatus status);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsInitiating=false, Action="http://tempuri.org/IRalviDorService/Reregister")]
        void Reregister(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsInitiating=false, Action="http://tempuri.org/IRalviDorService/SetViewQuestion")]
        void SetViewQuestion(string ID, System.Guid QuestionID, bool isBonus, bool value);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/GetTheory", ReplyAction="http://tempuri.org/IRalviDorService/GetTheoryResponse")]
        SharedRalviDor.TheoryChapterContract GetTheory(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsInitiating=false, Action="http://tempuri.org/IRalviDorService/SetViewArticle")]
        void SetViewArticle(string ID, System.Guid ArticleID, bool value);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/NotifyArticleRead", ReplyAction="http://tempuri.org/IRalviDorService/NotifyArticleReadResponse")]
        void NotifyArticleRead(string ID);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://tempuri.org/IRalviDorService/GetImage", ReplyAction="http://tempuri.org/IRalviDorService/GetImageResponse")]
        byte[] GetImage(System.Guid ID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsInitiating=false, Action="http://tempuri.org/IRalviDorService/NotifyLearningFinished")]
        void NotifyLearningFinished(string ID, SharedRalviDor.LessonKind kind);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IRalviDorServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IRalviDorService/ItIsYou")]
        void ItIsYou(SharedRalviDor.ClientInfo clientInfo);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IRalviDorService/Stop")]
        void Stop();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IRalviDorService/Shutdown")]
        void Shutdown();
    }
}
