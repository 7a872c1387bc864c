/*
 * Duplex WCF client proxy for the service contract. Every operation passes its arguments unchanged
 * to base.Channel and returns what the channel returns. The InstanceContext given to each
 * constructor holds the object that receives the server's callbacks over the same connection.
 * Faults and communication errors reach callers as exceptions thrown by the channel.
 */
namespace RalviDorClient.RalviDorSrvClient {
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RalviDorServiceClient : System.ServiceModel.DuplexClientBase<RalviDorClient.RalviDorSrvClient.IRalviDorService>, RalviDorClient.RalviDorSrvClient.IRalviDorService {
        
        /// <summary>
        /// Each constructor hands its arguments straight to DuplexClientBase. The overloads differ
        /// only in where the binding and address come from: an endpoint configuration looked up by
        /// name, or objects the caller supplies.
        /// </summary>
        public RalviDorServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public RalviDorServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public RalviDorServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public RalviDorServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// SrvClient.Connect uses this overload, building the binding and a net.tcp address in code
        /// instead of reading an endpoint from configuration.
        /// </summary>
        public RalviDorServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        /// <summary>
        /// Returns the server's answer for the workplace ID, and SrvClient.Open treats false as a
        /// refused registration.
        /// </summary>
        public bool Initialize(string ID) {
            return base.Channel.Initialize(ID);
        }
        
        public void ItIsMe(SharedRalviDor.ClientInfo clientInfo) {
            base.Channel.ItIsMe(clientInfo);
        }
        
        /// <summary>
        /// Most operations take the workplace identifier string as ID first; SrvClient supplies the
        /// workplace number converted with ToString.
        /// </summary>
        public SharedRalviDor.TicketContract GetTicket(string ID) {
            return base.Channel.GetTicket(ID);
        }
        
        public SharedRalviDor.TicketContract GetBonusTicket(string ID) {
            return base.Channel.GetBonusTicket(ID);
        }
        
        public void SendUserAnswer(string ID, bool IsBonus, SharedRalviDor.AnswerContract[] answers) {
            base.Channel.SendUserAnswer(ID, IsBonus, answers);
        }
        
        public void SendActiveBonusBlock(string ID, int[] Blocks) {
            base.Channel.SendActiveBonusBlock(ID, Blocks);
        }
        
        public void SendClientStatus(string ID, SharedRalviDor.ClientTestiongStatus status) {
            base.Channel.SendClientStatus(ID, status);
        }
        
        public void Reregister(string ID) {
            base.Channel.Reregister(ID);
        }
        
        public void SetViewQuestion(string ID, System.Guid QuestionID, bool isBonus, bool value) {
            base.Channel.SetViewQuestion(ID, QuestionID, isBonus, value);
        }
        
        public SharedRalviDor.TheoryChapterContract GetTheory(string ID) {
            return base.Channel.GetTheory(ID);
        }
        
        public void SetViewArticle(string ID, System.Guid ArticleID, bool value) {
            base.Channel.SetViewArticle(ID, ArticleID, value);
        }
        
        public void NotifyArticleRead(string ID) {
            base.Channel.NotifyArticleRead(ID);
        }
        
        /// <summary>
        /// Unlike the other operations, the image is looked up by a Guid and comes back as raw
        /// bytes.
        /// </summary>
        public byte[] GetImage(System.Guid ID) {
            return base.Channel.GetImage(ID);
        }
        
        public void NotifyLearningFinished(string ID, SharedRalviDor.LessonKind kind) {
            base.Channel.NotifyLearningFinished(ID, kind);
        }
    }
}
