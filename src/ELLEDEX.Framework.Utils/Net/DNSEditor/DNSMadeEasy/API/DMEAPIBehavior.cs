/*
 * Attaches to a WCF client endpoint to shape and sign calls to the DNS Made Easy REST API.
 * ApplyClientBehavior registers the instance as a message inspector and wraps every operation's
 * formatter. Each request is first serialized by JsonRequestFormatter and then gets its
 * authentication headers in BeforeSendRequest. All requests on the endpoint share one key pair;
 * the API key is sent as a header, while the secret key serves only as the HMAC key.
 */
using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API
{
    using ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy;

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

            foreach (ClientOperation operation in clientRuntime.Operations)
            {
                operation.Formatter = new JsonRequestFormatter(operation.Formatter);
            }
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
            // Reuses the HTTP property already on the message, such as the one the formatter set
            // with the method, so its settings stay; a new one is added only when there is none.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                httpRequest = (HttpRequestMessageProperty)property;
            }
            else
            {
                httpRequest = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
            }

            // The date is taken once and used both as a header and as the HMAC input, so the two
            // always agree; "r" gives the RFC 1123 form.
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
        /// Writes the RecordValue of a request as its JSON body with DataContractJsonSerializer, and sends other requests without a body, since Mono's formatter writes JSON bodies with the XML serializer and fails.
        /// </summary>
        private class JsonRequestFormatter : IClientMessageFormatter
        {
            private readonly IClientMessageFormatter _Inner;

            public JsonRequestFormatter(IClientMessageFormatter inner)
            {
                _Inner = inner;
            }

            public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
            {
                RecordValue value = parameters.OfType<RecordValue>().FirstOrDefault();
                // Nulling the RecordValue keeps the inner formatter from writing it as a body,
                // while it still builds the URI and HTTP properties from the other arguments.
                Message inner = _Inner.SerializeRequest(messageVersion, parameters.Select(t => t is RecordValue ? null : t).ToArray());
                // Calls without a RecordValue, such as GET and DELETE, are sent with no body; this
                // relies on the inner formatter having set the HTTP property.
                if (value == null)
                {
                    ((HttpRequestMessageProperty)inner.Properties[HttpRequestMessageProperty.Name]).SuppressEntityBody = true;
                    return inner;
                }

                Message result = Message.CreateMessage(messageVersion, null, value, new DataContractJsonSerializer(typeof(RecordValue)));
                // The new message has no address or HTTP settings of its own, so the target URI
                // and the properties, including the HTTP method, are copied from the inner
                // message.
                result.Headers.To = inner.Headers.To;
                result.Properties.CopyProperties(inner.Properties);
                return result;
            }

            public object DeserializeReply(Message message, object[] parameters)
            {
                return _Inner.DeserializeReply(message, parameters);
            }
        }

        /// <summary>
        /// Returns the HMAC-SHA1 of a text keyed with the secret key, in lowercase hex.
        /// </summary>
        private static string ComputeHMAC(string secretKey, string text)
        {
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
            {
                // Each of the 20 hash bytes becomes two hex digits, giving 40 characters; the byte
                // 0x0A becomes "0a".
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
