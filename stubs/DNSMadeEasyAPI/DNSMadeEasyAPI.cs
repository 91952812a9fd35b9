// Stand-in for the DNS Made Easy REST API v2.0 (https://api.dnsmadeeasy.com/V2.0/dns), which these machines
// cannot reach. It is not the real service: it keeps the managed domains and their records in memory and serves
// the five calls that ELLEDEX.Framework.Utils makes, over plain http on loopback.
// Usage: DNSMadeEasyAPI.exe <http prefix on 127.0.0.1> <apiKey> <secretKey> <domain>...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DNSMadeEasyAPI
{
    [DataContract]
    public class Domain
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "id")]
        public int Id { get; set; }
    }

    [DataContract]
    public class Record
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }

        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "ttl")]
        public int TTL { get; set; }
    }

    [DataContract]
    public class Records
    {
        [DataMember(Name = "data")]
        public Record[] Entries { get; set; }

        [DataMember(Name = "page")]
        public int Page { get; set; }

        [DataMember(Name = "totalPages")]
        public int TotalPages { get; set; }

        [DataMember(Name = "totalRecords")]
        public int TotalRecords { get; set; }
    }

    public class API : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string apiKey;
        private readonly string secretKey;
        private readonly List<Domain> domains;
        private readonly Dictionary<int, List<Record>> records;
        private int lastId;

        public API(string prefix, string apiKey, string secretKey, params string[] domainNames)
        {
            this.apiKey = apiKey;
            this.secretKey = secretKey;
            domains = domainNames.Select(t => new Domain { Name = t, Id = ++lastId }).ToList();
            records = domains.ToDictionary(t => t.Id, t => new List<Record>());
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: DNSMadeEasyAPI.exe <http prefix on 127.0.0.1> <apiKey> <secretKey> <domain>...");
                Environment.Exit(2);
            }
            new API(args[0], args[1], args[2], args.Skip(3).ToArray()).Start();
            Console.WriteLine("Serving on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts serving requests on a background thread.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Returns the records that the domain holds now.
        /// </summary>
        public Record[] GetRecords(string domainName)
        {
            lock (records)
            {
                return records[domains.Single(t => t.Name == domainName).Id].ToArray();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerRequest request = context.Request;
                int status;
                object body = null;
                try
                {
                    lock (records)
                    {
                        status = IsSigned(request) ? Handle(request, out body) : 403;
                    }
                }
                catch (SerializationException)
                {
                    status = 400;
                }
                Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);

                // A failure returns only the status code, with no body. The DNS Made Easy service
                // sends a JSON body that lists the error messages.
                context.Response.StatusCode = status;
                if (body != null)
                {
                    context.Response.ContentType = "application/json";
                    new DataContractJsonSerializer(body.GetType()).WriteObject(context.Response.OutputStream, body);
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// Only the API key and a lowercase hex HMAC-SHA1 of the x-dnsme-requestDate header under
        /// the secret key are checked. The date is never compared with the clock, whereas the DNS
        /// Made Easy service rejects a request whose date is too far from its own time.
        /// </summary>
        private bool IsSigned(HttpListenerRequest request)
        {
            string requestDate = request.Headers["x-dnsme-requestDate"] ?? string.Empty;
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
            {
                string expected = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(requestDate)).Select(b => b.ToString("x2")));
                return request.Headers["x-dnsme-apiKey"] == apiKey && request.Headers["x-dnsme-hmac"] == expected;
            }
        }

        private int Handle(HttpListenerRequest request, out object body)
        {
            body = null;
            string path = request.Url.AbsolutePath;
            Match match;

            if (request.HttpMethod == "GET" && path.EndsWith("/managed/name"))
            {
                body = domains.FirstOrDefault(t => t.Name == request.QueryString["domainname"]);
                return body == null ? 404 : 200;
            }

            match = Regex.Match(path, @"/managed/(\d+)/records(?:/(\d+))?$");
            List<Record> held;
            if (!match.Success || !records.TryGetValue(int.Parse(match.Groups[1].Value), out held)) return 404;

            if (!match.Groups[2].Success)
            {
                if (request.HttpMethod == "GET")
                {
                    string name = request.QueryString["recordName"], type = request.QueryString["type"];
                    Record[] found = held.Where(t => (name == null || t.Name == name) && (type == null || t.Type == type)).ToArray();
                    // All matching records come back as a single page. The DNS Made Easy service
                    // splits long record lists over several pages.
                    body = new Records { Entries = found, Page = 0, TotalPages = 1, TotalRecords = found.Length };
                    return 200;
                }
                if (request.HttpMethod == "POST")
                {
                    Record record = ReadRecord(request);
                    record.Id = ++lastId;
                    held.Add(record);
                    body = record;
                    return 201;
                }
                return 405;
            }

            int index = held.FindIndex(t => t.Id == int.Parse(match.Groups[2].Value));
            if (index < 0) return 404;

            if (request.HttpMethod == "PUT")
            {
                Record record = ReadRecord(request);
                record.Id = held[index].Id;
                held[index] = record;
                return 200;
            }
            if (request.HttpMethod == "DELETE")
            {
                held.RemoveAt(index);
                return 200;
            }
            return 405;
        }

        private static Record ReadRecord(HttpListenerRequest request)
        {
            return (Record)new DataContractJsonSerializer(typeof(Record)).ReadObject(request.InputStream);
        }
    }
}
