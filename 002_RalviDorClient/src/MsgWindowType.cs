/*
 * Declares the two message window kinds: Informaton and Question.
 */
namespace RalviDorClient
{
    public enum MsgWindowType { Informaton, Question }
}
