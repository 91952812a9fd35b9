/*
 * Request body sent to create or update a record; the editor fills Name, Value, Type and TTL and
 * leaves the rest unset.
 */
using System;
using System.Runtime.Serialization;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy
{
    [DataContract]
    class RecordValue
    {
        [DataMember(Order = 0, Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Order = 1, Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Order = 2, Name = "value", IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// EmitDefaultValue = false drops a null Id from the serialized body, so a new record is
        /// sent without an id.
        /// </summary>
        [DataMember(Order = 3, Name = "id", EmitDefaultValue = false, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Order = 4, Name = "gtdLocation", IsRequired = false)]
        public string GtdLocation { get; set; }

        [DataMember(Order = 5, Name = "ttl", IsRequired = false)]
        public int TTL { get; set; }
    }
}
