using System;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API
{
    /// <summary>
    /// Signs each request to the DNS Made Easy REST API with the account's API key and secret key.
    /// </summary>
    internal class DMEAPIBehavior : IEndpointBehavior, IClientMessageInspector
    {
        private readonly string _APIKey;
        private readonly string _SecretKey;

        public DMEAPIBehavior(string apiKey, string secretKey)
        {
            _APIKey = apiKey;
            _SecretKey = secretKey;
        }

        #region IEndpointBehavior

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion

        #region IClientMessageInspector

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            object property;
            HttpRequestMessageProperty httpRequest;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                httpRequest = (HttpRequestMessageProperty)property;
            }
            else
            {
                httpRequest = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
            }

            string requestDate = DateTime.UtcNow.ToString("r");

            httpRequest.Headers["x-dnsme-apiKey"] = _APIKey;
            httpRequest.Headers["x-dnsme-requestDate"] = requestDate;
            httpRequest.Headers["x-dnsme-hmac"] = ComputeHMAC(_SecretKey, requestDate);

            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        #endregion

        /// <summary>
        /// Returns the HMAC-SHA1 of a text keyed with the secret key, in lowercase hex.
        /// </summary>
        internal static string ComputeHMAC(string secretKey, string text)
        {
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
