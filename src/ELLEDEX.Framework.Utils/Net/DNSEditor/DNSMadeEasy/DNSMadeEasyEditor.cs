/*
 * Implements the abstract Editor for a hosted DNS provider's REST API. AddRecord and DeleteRecord
 * first validate the DNSRecord, then pass a lambda to UsingClient. UsingClient turns the
 * properties given to SetProperties into keys and a URL, opens a DNSMadeEasyClient, runs the
 * lambda and disposes the client. Each lambda looks up the domain to get its numeric id, lists the
 * records with the requested name and type, and compares them with the request before it creates
 * or deletes anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy
{
    using API;
    using API.Proxy;

    /// <summary>
    /// DNSMadeEasy DNS editor. https://cp.dnsmadeeasy.com/user/services/restDoc
    /// </summary>
    public class DNSMadeEasyEditor : Editor
    {
        /// <summary>
        /// Configuration property used to map the value of the API Key of an account. Required value.
        /// </summary>
        public const string APIKEY = "APIKey";

        /// <summary>
        /// Configuration property used to map the value of the Secret Key of an account. Required value.
        /// </summary>
        public const string SECRETKEY = "SecretKey";

        /// <summary>
        /// Configuration property used to map the address of the REST API. Optional value, the real API by default.
        /// </summary>
        public const string APIURL = "APIUrl";

        /// <summary>
        /// Used when APIUrl is missing or blank, and reported as that property's default.
        /// </summary>
        private const string DefaultAPIUrl = "https://api.dnsmadeeasy.com/V2.0/dns";

        public DNSMadeEasyEditor()
        {


        }

        /// <summary>
        /// Creates the record only if no equal one exists, so repeating the call with the same
        /// record leaves one copy instead of adding a duplicate.
        /// </summary>
        public override void AddRecord(DNSRecord record)
        {
            ValidateRecord(record, false);
            // Exceptions raised inside the lambda are captured here and rethrown after UsingClient
            // returns, by which time the client has been disposed.
            Exception ex = null;

            Action<DNSMadeEasyClient> action =
                (client) =>
                {
                    try
                    {
                        Domain domain = client.GetDomain(record.Domain);

                        Records records = client.GetRecords(domain.Id.ToString(), record.Name, record.Type.ToString());

                        if (records.Entries.Any(t => (t.Name == record.Name || t.Name + "." + record.Domain == record.Name) && t.Type == record.Type.ToString() && t.Value == record.Value && t.TTL == record.TTL))
                        {
                            return;
                        }

                        RecordValue value = new RecordValue();
                        value.Name = record.Name;
                        value.Value = record.Value;
                        value.Type = record.Type.ToString();
                        value.TTL = record.TTL;

                        client.CreateRecord(domain.Id.ToString(), value);
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }
                };
            UsingClient(action);

            if (ex != null) throw ex;
        }

        public override void DeleteRecord(DNSRecord record)
        {
            ValidateRecord(record, true);
            Exception ex = null;

            Action<DNSMadeEasyClient> action =
                (client) =>
                {
                    try
                    {
                        Domain domain = client.GetDomain(record.Domain);

                        Records records = client.GetRecords(domain.Id.ToString(), record.Name, record.Type.ToString());

                        //Removes records
                        foreach (Record r in records.Entries.Where(t =>
                            (t.Name == record.Name || t.Name + "." + record.Domain == record.Name) &&
                            t.Type == record.Type.ToString() && (string.IsNullOrWhiteSpace(record.Value) || (t.Value == record.Value && t.TTL == record.TTL))))
                        {
                            // A blank Value deletes every listed record with that name and type,
                            // whatever its value or TTL. Otherwise only entries equal in both
                            // Value and TTL are deleted. Deletions run one at a time, so a failure
                            // midway leaves the earlier deletions in place.
                            client.DeleteRecord(domain.Id.ToString(), r.Id.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }
                };
            UsingClient(action);

            if (ex != null) throw ex;
        }

        public override List<DNSConfigurationProperty> GetConfigurationProperties()
        {
            // Only APIUrl has a default; both keys must be supplied through SetProperties before
            // AddRecord or DeleteRecord can run.
            List<DNSConfigurationProperty> result =
                new List<DNSConfigurationProperty> 
                { 
                    new DNSConfigurationProperty(APIKEY, "API Key of the account's profile.", null),
                    new DNSConfigurationProperty(SECRETKEY, "Secret key of the account.", null),
                    new DNSConfigurationProperty(APIURL, "Address of the REST API.", DefaultAPIUrl)
                };

            return result;
        }

        /// <summary>
        /// Reads configuration on every call, builds a fresh client and disposes it whether the
        /// action returns or throws. Configuration errors are thrown from here directly, not
        /// through the exception the callers capture.
        /// </summary>
        private void UsingClient(Action<DNSMadeEasyClient> action)
        {
            // A null action returns before configuration is read, so no error is raised even when
            // the keys are missing.
            if (action == null) return;

            DnsProperties properties = GetDnsProperties();

            using (DNSMadeEasyClient client = new DNSMadeEasyClient(BuildBinding(properties.APIUrl), BuildEndpointAddress(properties.APIUrl), properties.APIKey, properties.SecretKey))
            {
                action(client);
            }
        }

        #region private methods

        struct DnsProperties
        {
            public string APIKey;
            public string SecretKey;
            public string APIUrl;
        }

        /// <summary>
        /// Keys are found through Editor.GetProperty, which ignores case, so a property keyed
        /// "apikey" also satisfies APIKEY.
        /// </summary>
        private DnsProperties GetDnsProperties()
        {
            DNSPropertyValue apikey = GetProperty(APIKEY);

            if (apikey == null) throw new Exception("Invalid configuration value. Missing APIKEY");

            if (string.IsNullOrWhiteSpace(apikey.Value)) throw new Exception("Invalid configuration value. Missing or invalid APIKEY");

            DNSPropertyValue secretkey = GetProperty(SECRETKEY);

            if (secretkey == null) throw new Exception("Invalid configuration value. Missing SECRETKEY");

            if (string.IsNullOrWhiteSpace(secretkey.Value)) throw new Exception("Invalid configuration value. Missing or invalid SECRETKEY");

            // A missing APIUrl property and a blank value both fall back to DefaultAPIUrl through
            // the null-conditional check below.
            DNSPropertyValue apiurl = GetProperty(APIURL);

            return 
                new DnsProperties 
                { 
                    APIKey = apikey.Value, 
                    SecretKey = secretkey.Value,
                    APIUrl = string.IsNullOrWhiteSpace(apiurl?.Value) ? DefaultAPIUrl : apiurl.Value
                };
        }

        /// <summary>
        /// Name and Domain are always required. Value and a non-negative TTL are required only when
        /// adding, and a TTL of 0 passes.
        /// </summary>
        private static void ValidateRecord(DNSRecord record, bool ignoreValue)
        {            
            if (record == null) throw new ArgumentNullException("record", "Invalid DNS record.");

            if (string.IsNullOrWhiteSpace(record.Name)) throw new Exception("Invalid DNS record. Missing or invalid name");
            if (string.IsNullOrWhiteSpace(record.Domain)) throw new Exception("Invalid DNS record. Missing or invalid domain");

            if (!ignoreValue)
            {
                if (string.IsNullOrWhiteSpace(record.Value)) throw new Exception("Invalid DNS record. Missing or invalid value");
                if (record.TTL < 0) throw new Exception("Invalid DNS record. Invalid TTL.");
            }
        }

        private static EndpointAddress BuildEndpointAddress(string apiUrl)
        {
            return new EndpointAddress(apiUrl);
        }

        private static WebHttpBinding BuildBinding(string apiUrl)
        {
            WebHttpBinding result = new WebHttpBinding(apiUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? WebHttpSecurityMode.Transport : WebHttpSecurityMode.None);
            result.Namespace = string.Empty;
            return result;
        }

        #endregion
    }
}
