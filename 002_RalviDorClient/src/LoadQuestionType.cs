/*
 * Declares four question-loading kinds: Ticket, TicketBonus, ViewErrors and Theory.
 */
namespace RalviDorClient
{
    public enum LoadQuestionType { Ticket, TicketBonus, ViewErrors, Theory};
}
