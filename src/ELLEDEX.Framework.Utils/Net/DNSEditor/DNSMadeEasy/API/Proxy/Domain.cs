/*
 * Data contracts for the domain object the provider's API returns. Each DataMember Name is the
 * JSON key it binds to. IsRequired = false means a missing key leaves the property at its default
 * (0, false or null) instead of failing deserialization.
 */
using System.Runtime.Serialization;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy
{
    [DataContract(Name = "domain")]
    class Domain
    {
        [DataMember(Order = 0, Name = "name", IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// The editor turns this number into a string with ToString and passes it as domainId to
        /// every record call.
        /// </summary>
        [DataMember(Order = 1, Name = "id", IsRequired = false)]
        public int Id { get; set; }

        [DataMember(Order = 2, Name = "gtdEnabled", IsRequired = false)]
        public bool GtdEnabled { get; set; }

        [DataMember(Order = 3, Name = "nameServers", IsRequired = false)]
        public NameServer[] NameServers { get; set; }

        [DataMember(Order = 4, Name = "pendingActionId", IsRequired = false)]
        public int PendingActionId { get; set; }

        [DataMember(Order = 5, Name = "folderId", IsRequired = false)]
        public int FolderId { get; set; }

        [DataMember(Order = 6, Name = "created", IsRequired = false)]
        public long Created { get; set; }

        [DataMember(Order = 7, Name = "delegateNameServers", IsRequired = false)]
        public object[] DelegateNameServers { get; set; }

        [DataMember(Order = 8, Name = "updated", IsRequired = false)]
        public long Updated { get; set; }
    }

    /// <summary>
    /// Element type of Domain.NameServers; all three values are kept as raw strings without
    /// parsing.
    /// </summary>
    [DataContract(Name = "nameServer")]
    class NameServer
    {
        [DataMember(Order = 0, Name = "ipv4", IsRequired = false)]
        public string IPv4 { get; set; }

        [DataMember(Order = 1, Name = "fqdn", IsRequired = false)]
        public string FQDN { get; set; }

        [DataMember(Order = 2, Name = "ipv6", IsRequired = false)]
        public string IPv6 { get; set; }
    }
}
