using System.Linq;
using System.Net;
using DnsClient;

namespace ELLEDEX.Framework.Utils.Net
{
    public class MXResolver
    {
        /// <summary>
        /// Name servers to ask. When null, the system's name servers are asked.
        /// </summary>
        public static IPEndPoint[] NameServers;

        /// <summary>
        /// Returns the mail exchanger host names of a domain, most preferred first. Empty when the domain has none.
        /// </summary>
        /// <param name="domainName">Domain name to look up</param>
        public static string[] GetMXRecords(string domainName)
        {
            // A new client is created per call. Query errors are not caught here; HasMXRecords
            // turns them into false.
            LookupClient client = NameServers == null ? new LookupClient() : new LookupClient(NameServers);

            // Lower preference values come first. The trailing root dot is removed, so
            // "mx.example.com." becomes "mx.example.com".
            return client.Query(domainName, QueryType.MX).Answers.MxRecords()
                .OrderBy(t => t.Preference)
                .Select(t => t.Exchange.Value.TrimEnd('.'))
                .ToArray();
        }
    }
}
