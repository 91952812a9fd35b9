using System;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{    
    public class DNSRecord
    {
        /// <summary>
        /// Name of the record. ej 'www'
        /// </summary>
        public string Name;

        /// <summary>
        /// Value of the record. ej 10.10.10.10
        /// </summary>
        public string Value;

        /// <summary>
        /// Domain name where the record will be created.
        /// </summary>
        public string Domain;

        /// <summary>
        /// Type of record. ej A:Internet Address or CNAME:Canonical Name
        /// </summary>
        public DNSRecordType Type;

        /// <summary>
        /// Time To Live of the register in seconds. Default value is 24 hours. Used to specify the length of time a record is active and stored in DNS servers around the world before it expires. ej 86400
        /// </summary>
        public int TTL = 86400;           
    }
}
