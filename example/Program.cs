/*
 * Reads eight command-line arguments and sets up a DNS editor obtained by the name "DNSMadeEasy"
 * with an API URL, an API key and a secret key. It builds one DNS record from the arguments, adds
 * it, then deletes it, printing a line after each step. It then makes one set, one get for the
 * stored name and one get for an absent key on an in-memory cache, and prints the cache
 * statistics. Last, it prints NamesValidator.CorrectField for the eighth argument. Any exception,
 * including too few arguments, prints its message and gives exit code 1.
 */
using System;
using System.Collections.Generic;
using ELLEDEX.Framework.Utils;
using ELLEDEX.Framework.Utils.Cache;
using ELLEDEX.Framework.Utils.Net.DNSEditor;
using ELLEDEX.Framework.Utils.Net.DNSEditor.DNSMadeEasy;

// Example: Example.exe <apiUrl> <apiKey> <secretKey> <domain> <name> <type> <value> <fieldName>
class Program
{
    static int Main(string[] args)
    {
        try
        {
            Editor editor = Factory.GetDNSEditor("DNSMadeEasy");
            editor.SetProperties(new List<DNSPropertyValue>
            {
                new DNSPropertyValue(DNSMadeEasyEditor.APIURL, args[0]),
                new DNSPropertyValue(DNSMadeEasyEditor.APIKEY, args[1]),
                new DNSPropertyValue(DNSMadeEasyEditor.SECRETKEY, args[2])
            });
            // Enum.Parse matches the type name as written, such as A; an unknown name throws and
            // ends in the catch below.
            var record = new DNSRecord { Domain = args[3], Name = args[4], Type = (DNSRecordType)Enum.Parse(typeof(DNSRecordType), args[5]), Value = args[6] };

            editor.AddRecord(record);
            Console.WriteLine("Added " + record.Type + " record " + record.Name + "." + record.Domain + " = " + record.Value);
            editor.DeleteRecord(record);
            Console.WriteLine("Deleted " + record.Type + " record " + record.Name + "." + record.Domain);

            using (var cache = new MemoryCache("example", new CacheStatistics("example")))
            {
                cache.Set(record.Name, record.Value, TimeSpan.FromMinutes(1), null);
                cache.Get(record.Name);
                cache.Get("missing");
                CacheStatistics statistics = cache.GetStatistics();
                Console.WriteLine("Cache: " + statistics.Calls + " calls, " + statistics.Hits + " hits, " + statistics.Misses + " misses, " + statistics.Count + " items, started " + statistics.StartedSince);
            }

            Console.WriteLine("CorrectField(\"" + args[7] + "\") = " + NamesValidator.CorrectField(args[7]));
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return 1;
        }
    }
}
