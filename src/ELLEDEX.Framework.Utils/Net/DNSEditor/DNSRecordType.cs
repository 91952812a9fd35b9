namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{
    /// <summary>
    /// Type of a DNS resource record, named as DNS Made Easy names it.
    /// </summary>
    public enum DNSRecordType
    {
        /// <summary>
        /// Internet (IPv4) address
        /// </summary>
        A,

        /// <summary>
        /// IPv6 address
        /// </summary>
        AAAA,

        /// <summary>
        /// Alias at the zone apex
        /// </summary>
        ANAME,

        /// <summary>
        /// Canonical name
        /// </summary>
        CNAME,

        /// <summary>
        /// HTTP redirection
        /// </summary>
        HTTPRED,

        /// <summary>
        /// Mail exchanger
        /// </summary>
        MX,

        /// <summary>
        /// Name server
        /// </summary>
        NS,

        /// <summary>
        /// Pointer
        /// </summary>
        PTR,

        /// <summary>
        /// Service locator
        /// </summary>
        SRV,

        /// <summary>
        /// Text
        /// </summary>
        TXT,

        /// <summary>
        /// Sender Policy Framework
        /// </summary>
        SPF
    }
}
