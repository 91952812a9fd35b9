/*
 * One page of a record listing: Entries binds to the JSON key "data", the other members give the
 * page position and totals, and the editor reads only Entries.
 */
using System.Runtime.Serialization;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy
{
    [DataContract]
    class Records
    {
        [DataMember(Order = 0, Name = "data", IsRequired = false)]
        public Record[] Entries { get; set; }

        [DataMember(Order = 1, Name = "page", IsRequired = false)]
        public int Page { get; set; }

        [DataMember(Order = 2, Name = "totalPages", IsRequired = false)]
        public int TotalPages { get; set; }

        [DataMember(Order = 3, Name = "totalRecords", IsRequired = false)]
        public int TotalRecords { get; set; }
    }
}
