/*
 * Wraps a WCF channel to the provider's REST API. The constructor attaches web-HTTP behavior and a
 * behavior built from the two keys to the endpoint, and each method passes its arguments unchanged
 * to the channel. Any failure is rethrown as a plain Exception whose message names the operation
 * and appends the original message, with the original kept as InnerException. The editor creates
 * one client per operation and disposes it when that operation ends.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API
{
    using ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy;

    internal class DNSMadeEasyClient : ClientBase<IDMEAPI>, IDMEAPI
    {
        public DNSMadeEasyClient(Binding binding, EndpointAddress remoteAddress, string apiKey, string secretKey)
            : base(binding, remoteAddress)
        {
            // WebHttpBehavior makes the contract's operations go out as plain HTTP requests rather
            // than SOAP messages.
            Endpoint.Behaviors.Add(new WebHttpBehavior());
            // The two keys are handed to DMEAPIBehavior here and are not stored anywhere else in
            // this class.
            Endpoint.Behaviors.Add(new DMEAPIBehavior(apiKey, secretKey));
        }

        public Domain GetDomain(string domainName)
        {
            try
            {
                return Channel.GetDomain(domainName);
            }
            catch (Exception ex)
            {
                // The wrapping hides the specific exception type, so a caller that must tell a
                // communication failure from a server fault has to inspect InnerException.
                throw new Exception("Cannot get domain. Error: " + ex.Message, ex);
            }
        }

        public Records GetRecords(string domainId, string recordName, string recordType)
        {
            try
            {
                return Channel.GetRecords(domainId, recordName, recordType);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot get domain records. Error: " + ex.Message, ex);
            }
        }

        public void UpdateRecord(string domainId, string recordId, RecordValue value)
        {
            try
            {
                Channel.UpdateRecord(domainId, recordId, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot update record. Error: " + ex.Message, ex);
            }
        }

        public Record CreateRecord(string domainId, RecordValue value)
        {
            try
            {
                return Channel.CreateRecord(domainId, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot create record. Error: " + ex.Message, ex);
            }
        }

        public void DeleteRecord(string domainId, string recordId)
        {
            try
            {
                Channel.DeleteRecord(domainId, recordId);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot delete record. Error: " + ex.Message, ex);
            }
        }
    }
}
