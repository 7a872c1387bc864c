using System.Xml.Serialization;

namespace RalviDorClient
{
    // Category of the current exam result
    public enum ResultPageType { TimeOut, AnswerErrors, AnswersCorrect }
}
