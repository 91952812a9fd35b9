/*
 * Data contract for one DNS record in a listing, deserialized inside Records.Entries. The editor
 * matches entries against a DNSRecord by Name, Type, Value and TTL, and uses Id to delete them. It
 * does not read the other members.
 */
using System;
using System.Runtime.Serialization;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy
{
    [DataContract]
    class Record
    {
        [DataMember(Order = 0, Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Order = 1, Name = "value", IsRequired = false)]
        public string Value { get; set; }

        [DataMember(Order = 2, Name = "id", IsRequired = false)]
        public int Id { get; set; }

        /// <summary>
        /// Compared as an exact, case-sensitive string with DNSRecordType.ToString(), so it only
        /// matches if the text is the enum member's name spelled the same way.
        /// </summary>
        [DataMember(Order = 3, Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Order = 4, Name = "ttl", IsRequired = false)]
        public int TTL { get; set; }

        [DataMember(Order = 5, Name = "sourceId", IsRequired = false)]
        public int SourceId { get; set; }

        [DataMember(Order = 6, Name = "failover", IsRequired = false)]
        public bool Failover { get; set; }

        [DataMember(Order = 7, Name = "monitor", IsRequired = false)]
        public bool Monitor { get; set; }

        [DataMember(Order = 8, Name = "gtdLocation", IsRequired = false)]
        public string GtdLocation { get; set; }

        [DataMember(Order = 9, Name = "source", IsRequired = false)]
        public int Source { get; set; }

        [DataMember(Order = 10, Name = "dynamicDns", IsRequired = false)]
        public bool DynamicDns { get; set; }

        [DataMember(Order = 11, Name = "failed", IsRequired = false)]
        public bool Failed { get; set; }

        [DataMember(Order = 12, Name = "hardLink", IsRequired = false)]
        public bool HardLink { get; set; }

        [DataMember(Order = 13, Name = "title", IsRequired = false)]
        public string Title { get; set; }

        [DataMember(Order = 14, Name = "redirectType", IsRequired = false)]
        public string RedirectType { get; set; }

        [DataMember(Order = 15, Name = "keywords", IsRequired = false)]
        public string Keywords { get; set; }

        [DataMember(Order = 16, Name = "description", IsRequired = false)]
        public string Description { get; set; }
    }
}
