/*
 * Declares the WCF REST contract for the DNS Made Easy calls: a domain lookup by name, a record
 * query, and record create, update and delete. Each template fills its braces from the matching
 * argument. The bare style makes a RecordValue the whole JSON body and turns each reply straight
 * into the returned type.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API
{
    using ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy.API.Proxy;

    /// <summary>
    /// DNS Made Easy REST API v2.0, relative to https://api.dnsmadeeasy.com/V2.0/dns
    /// </summary>
    [ServiceContract]
    internal interface IDMEAPI
    {
        [OperationContract]
        [WebGet(UriTemplate = "managed/name?domainname={domainName}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Domain GetDomain(string domainName);

        /// <summary>
        /// All ids travel as strings in the path; recordName and recordType are passed as query
        /// parameters.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "managed/{domainId}/records?recordName={recordName}&type={recordType}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Records GetRecords(string domainId, string recordName, string recordType);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "managed/{domainId}/records", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Record CreateRecord(string domainId, RecordValue value);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "managed/{domainId}/records/{recordId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void UpdateRecord(string domainId, string recordId, RecordValue value);

        /// <summary>
        /// Having no RecordValue argument, this call and both GETs are sent without a body by the
        /// endpoint's request formatter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "managed/{domainId}/records/{recordId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void DeleteRecord(string domainId, string recordId);
    }
}
