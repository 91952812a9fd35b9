/*
 * Xunit tests for the DNS helpers, run against a private dnsmasq on a free loopback port that
 * answers only for names under .test and holds two MX records for example.test. The fixture starts
 * the process, waits until it accepts TCP connections, then points the static
 * MXResolver.NameServers at it; Dispose clears that field again and kills the process. Because the
 * field is static, every MX lookup in the process goes to this server while the fixture lives.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ELLEDEX.Framework.Utils.Net;
using Xunit;

namespace ELLEDEX.Framework.Utils.Tests
{
    /// <summary>
    /// A dnsmasq on 127.0.0.1 that answers for *.test only, with two MX records for example.test.
    /// </summary>
    public sealed class DnsmasqFixture : IDisposable
    {
        private readonly Process dnsmasq;

        public DnsmasqFixture()
        {
            int port = FreeLoopbackPort();
            dnsmasq = Process.Start(new ProcessStartInfo("dnsmasq",
                "--no-daemon --port=" + port + " --listen-address=127.0.0.1 --bind-interfaces --no-resolv --no-hosts --user=root --local=/test/ " +
                "--mx-host=example.test,backup.example.test,20 --mx-host=example.test,mail.example.test,10")
                { UseShellExecute = false, RedirectStandardError = true });

            // The loop retries a TCP connect every 100 ms. Once i reaches 50, the exception filter
            // no longer matches and the SocketException escapes, so startup gives up after 51
            // tries, roughly five seconds.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
            MXResolver.NameServers = new[] { new IPEndPoint(IPAddress.Loopback, port) };
        }

        public static int FreeLoopbackPort()
        {
            // Binding to port 0 lets the system pick a free port. The port is read back and
            // released so that the caller can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            MXResolver.NameServers = null;
            dnsmasq.Kill();
            dnsmasq.Dispose();
        }
    }

    public class DNSTests : IClassFixture<DnsmasqFixture>
    {
        [Fact]
        public void IsValidEmailAddressChecksTheForm()
        {
            Assert.True(DNS.IsValidEmailAddress("john.doe@example.test"));
            Assert.False(DNS.IsValidEmailAddress("john.doe.example.test"));
            // The form check is expected to reject john@localhost, while the domain check in a
            // later test accepts john.doe@localhost.
            Assert.False(DNS.IsValidEmailAddress("john@localhost"));
            Assert.False(DNS.IsValidEmailAddress("john.doe@@example.test"));
            Assert.False(DNS.IsValidEmailAddress(" "));
        }

        [Fact]
        public void ExtractDomainNameDropsTheFirstLabel()
        {
            // The leading space and the capital letters are expected to be dropped along with the
            // first label. A name of two labels comes back unchanged.
            Assert.Equal("example.com", DNS.ExtractDomainName(" WWW.Example.com"));
            Assert.Equal("example.com", DNS.ExtractDomainName("example.com"));
            Assert.Equal("example.test", DNS.ExtractDomainFromEmailAddress("john@example.test"));
            Assert.Null(DNS.ExtractDomainName(null));
        }

        [Fact]
        public void LookupAndIsValidDomainResolveLocalhost()
        {
            Assert.Contains(IPAddress.Loopback, DNS.Lookup("localhost"));
            Assert.True(DNS.IsValidDomain("localhost"));
            Assert.False(DNS.IsValidDomain(""));
            Assert.True(DNS.IsValidEmailDomain("john.doe@localhost"));
        }

        [Fact]
        public void HasMXRecordsAsksTheNameServer()
        {
            Assert.True(DNS.HasMXRecords("example.test"));
            // MXResolver orders by preference, so mail (10) comes before backup (20), although
            // dnsmasq was given it second.
            Assert.Equal(new[] { "mail.example.test", "backup.example.test" }, MXResolver.GetMXRecords("example.test"));
            Assert.False(DNS.HasMXRecords("nomx.test"));
        }
    }
}
