/*
 * Carries per-client values between service and client as a data contract: identifiers, names, the
 * test procedure, the lesson kind and item, a time-out, an optional error count, a birthday and
 * several switches. ToString flattens every public property into one "Name=value;" line.
 */
using System.Runtime.Serialization;
using System;
using System.Reflection;
namespace SharedRalviDor
{
    [DataContract]
    public class ClientInfo
    {
        [DataMember]
        public String ID { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Boolean IsOk { get; set; }

        [DataMember]
        public String CategoryName { get; set; }

        [DataMember]
        public String TicketCategory { get; set; }

        [DataMember]
        public e_test_procedures TestProcedure { get; set; }

        [DataMember]
        public TimeSpan TimeOut { get; set; }

        [DataMember]
        public Boolean ShowErrors { get; set; }

        [DataMember]
        public Guid StudentId { get; set; }

        /// <summary>
        /// Nullable, so a missing count can be told apart from zero.
        /// </summary>
        [DataMember]
        public int? ErrorCount { get; set; }

        [DataMember]
        public String InspectorName { get; set; }

        [DataMember]
        public Boolean IsCanNewTicket { get; set; }

        [DataMember]
        public Boolean AllowAnswerAllQuestion { get; set; }

        [DataMember]
        public DateTime? Birthday { get; set; }

        [DataMember]
        public LessonKind LessonKind { get; set; }

        [DataMember]
        public String LessonItemName { get; set; }

        [DataMember]
        public bool IsInspector { get; set; }

        public override string ToString()
        {
            String s = String.Empty;
            // Reflection covers every public instance property, including any added later, in the
            // order GetProperties returns them, which the runtime does not guarantee.
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                // Each pass appends one pair, and a null prints as empty: a null Birthday gives
                // "Birthday=;" and a false IsOk gives "IsOk=False;".
                s = String.Format("{0}{1}={2};", s, pi.Name, (pi.GetValue(this, null) ?? String.Empty).ToString());
            }
            return s;
        }
    }
}
