/*
 * Lists client testing states exchanged over the service. EnumMember marks each value for
 * serialization, and the numeric values follow declaration order from zero.
 */
using System.Runtime.Serialization;

namespace SharedRalviDor
{
    [DataContract]
    public enum ClientTestiongStatus
    {
        [EnumMember]None,
        [EnumMember]WaitItIsYou,
        [EnumMember]ViewInfo,
        [EnumMember]ProcessingTicket,
        [EnumMember]Success,
        [EnumMember]Fail,
        [EnumMember]ProcessingTicketBonus,
        [EnumMember]ViewErrors,
        [EnumMember]ReadTheoryArticles,
        [EnumMember]WithoutMark
    }
}
