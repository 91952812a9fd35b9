/*
 * Xunit tests that drive the DNS Made Easy editor against the in-memory service from stubs,
 * started on a free loopback port and holding the single domain example.test. The fixture is
 * shared by every test of the class, so records that one test adds stay visible to the next; each
 * test therefore ends with the domain empty. The tests check adding and deleting through the
 * service's own record list, the configuration properties, and the messages of the exceptions that
 * the editor and the factory throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.Framework.Utils.Net.DNSEditor;
using ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy;
using Xunit;

namespace ELLEDEX.Framework.Utils.Tests
{
    /// <summary>
    /// The DNS Made Easy stand-in (stubs/DNSMadeEasyAPI) on a free loopback port, managing example.test.
    /// </summary>
    public sealed class DNSMadeEasyAPIFixture : IDisposable
    {
        public readonly DNSMadeEasyAPI.API API;
        public readonly string Url;

        public DNSMadeEasyAPIFixture()
        {
            int port = DnsmasqFixture.FreeLoopbackPort();
            // The editor's base URL carries the /V2.0/dns path while the service listens at the
            // root. This works because the service matches request paths by how they end.
            Url = "http://127.0.0.1:" + port + "/V2.0/dns";
            API = new DNSMadeEasyAPI.API("http://127.0.0.1:" + port + "/", "key", "secret", "example.test");
            API.Start();
        }

        public Editor GetEditor(string secretKey = "secret")
        {
            Editor editor = Factory.GetDNSEditor("DNSMadeEasy");
            var properties = new List<DNSPropertyValue> { new DNSPropertyValue(DNSMadeEasyEditor.APIKEY, "key"), new DNSPropertyValue(DNSMadeEasyEditor.APIURL, Url) };
            // Passing null leaves the secret key unset, so that a test can reach the editor's
            // check for it.
            if (secretKey != null) properties.Add(new DNSPropertyValue(DNSMadeEasyEditor.SECRETKEY, secretKey));
            editor.SetProperties(properties);
            return editor;
        }

        public void Dispose()
        {
            API.Dispose();
        }
    }

    public class DNSMadeEasyEditorTests : IClassFixture<DNSMadeEasyAPIFixture>
    {
        private readonly DNSMadeEasyAPIFixture fixture;

        public DNSMadeEasyEditorTests(DNSMadeEasyAPIFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AddRecordOnceThenDeleteRecord()
        {
            Editor editor = fixture.GetEditor();
            var record = new DNSRecord { Name = "www", Domain = "example.test", Type = DNSRecordType.A, Value = "10.0.0.1", TTL = 300 };

            editor.AddRecord(record);
            // The same record is added twice but only one record is expected to remain, so the
            // editor must look for an existing record before it posts.
            editor.AddRecord(record);

            var held = Assert.Single(fixture.API.GetRecords("example.test"));
            Assert.Equal(new[] { "www", "A", "10.0.0.1", "300" }, new[] { held.Name, held.Type, held.Value, held.TTL.ToString() });

            editor.DeleteRecord(record);

            Assert.Empty(fixture.API.GetRecords("example.test"));

            editor.AddRecord(record);
            // A record given only by name and type, without value or TTL, is expected to be enough
            // to find and delete it.
            editor.DeleteRecord(new DNSRecord { Name = "www", Domain = "example.test", Type = DNSRecordType.A });

            Assert.Empty(fixture.API.GetRecords("example.test"));
        }

        [Fact]
        public void GetConfigurationPropertiesListsKeysAndAPIUrl()
        {
            var properties = Factory.GetDNSEditor(Factory.DNSProviderType.DNSMadeEasy).GetConfigurationProperties();

            Assert.Equal(new[] { "APIKey", "SecretKey", "APIUrl" }, properties.Select(t => t.Key));
            // Index 2 is APIUrl, whose default points at the public DNS Made Easy service.
            Assert.Equal("https://api.dnsmadeeasy.com/V2.0/dns", properties[2].DefaultValue);
            Assert.Null(Factory.GetDNSEditor("CloudFlare"));
        }

        [Fact]
        public void ErrorsSurfaceWithTheirMessages()
        {
            var record = new DNSRecord { Name = "www", Domain = "example.test", Type = DNSRecordType.A, Value = "10.0.0.1" };

            Assert.Equal("Cannot create a DNSEditor with empty provider type.", Assert.Throws<Exception>(() => Factory.GetDNSEditor("Unknown")).Message);
            Assert.Equal("Invalid configuration value. Missing SECRETKEY", Assert.Throws<Exception>(() => fixture.GetEditor(null).AddRecord(record)).Message);
            // A wrong secret key makes the service answer 403 to the domain lookup. A domain it
            // does not manage gets 404 on the next line. Both surface with the same message
            // prefix.
            Assert.StartsWith("Cannot get domain. Error: ", Assert.Throws<Exception>(() => fixture.GetEditor("wrong").AddRecord(record)).Message);
            Assert.StartsWith("Cannot get domain. Error: ", Assert.Throws<Exception>(() => fixture.GetEditor().DeleteRecord(new DNSRecord { Name = "www", Domain = "other.test" })).Message);
            // A record without a name is expected to be refused before anything is sent. The final
            // check of an empty domain confirms that none of these calls added a record.
            Assert.Equal("Invalid DNS record. Missing or invalid name", Assert.Throws<Exception>(() => fixture.GetEditor().AddRecord(new DNSRecord { Domain = "example.test", Value = "10.0.0.1" })).Message);
            Assert.Empty(fixture.API.GetRecords("example.test"));
        }
    }
}
