using System;
using System.Net;
using System.Net.Mail;

namespace ELLEDEX.Framework.Utils.Net
{
    public class DNS
    {
        public DNS()
        {
        }

        /// <summary>
        /// Returns whether the email address is a valid email address
        /// </summary>
        /// <param name="emailAddress">Email address to check for validity</param>
        public static bool IsValidEmailAddress(string emailAddress)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
                return false;

            if (!emailAddress.Contains("@"))
                return false;

            if (!emailAddress.Contains("."))
                return false;

            try
            {
                new MailAddress(emailAddress);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the email address is a valid email address, and that it contains a valid domain
        /// </summary>
        /// <param name="emailAddress">Email address to check for validity</param>
        public static bool IsValidEmailDomain(string emailAddress, bool checkForMxRecords = true)
        {
            if (!DNS.IsValidEmailAddress(emailAddress))
            {
                return false;
            }
            string domain = DNS.ExtractDomainFromEmailAddress(emailAddress);
            if (DNS.IsValidDomain(domain))
            {
                return true;
            }
            if (DNS.IsValidDomain(string.Concat("mail.", domain)))
            {
                return true;
            }
            if (DNS.IsValidDomain(string.Concat("mx.", domain)))
            {
                return true;
            }
            if (checkForMxRecords && DNS.HasMXRecords(domain))
            {
                return true;
            }
            if (DNS.IsValidDomain(string.Concat("smtp.", domain)))
            {
                return true;
            }
            return DNS.IsValidDomain(string.Concat("pop3.", domain));
        }

        /// <summary>
        /// Returns whether the domain name has valid MX records
        /// </summary>
        /// <param name="domainName">Domain name to check for MX records</param>
        public static bool HasMXRecords(string domainName)
        {
            // Any resolver failure is treated as having no MX records.
            try
            {
                return MXResolver.GetMXRecords(domainName).Length != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the domain name is a valid domain by checking for any DNS records that exist
        /// </summary>
        /// <param name="domainName">Domain name to check for validity</param>        
        public static bool IsValidDomain(string domainName)
        {
            if (string.IsNullOrWhiteSpace(domainName))
                return false;

            // Lookup returns null on failure, and null and empty both mean invalid.
            IPAddress[] list = Lookup(domainName);
            return list != null && list.Length != 0;
        }

        /// <summary>
        /// Returns the the domain name that resides in an email address
        /// </summary>
        /// <param name="emailAddress">Email address</param>
        public static string ExtractDomainFromEmailAddress(string emailAddress)
        {
            // Everything after the first "@". Without an "@", IndexOf gives -1, so the whole
            // string is returned.
            return emailAddress.Substring(emailAddress.IndexOf("@") + 1);
        }

        /// <summary>
        /// Executes a DNS lookup of an IP address or hostname
        /// </summary>
        /// <param name="hostNameOrAddress">A string that contains an IP address in dotted-quad notation for IPv4, in colon-hexadecimal notation for IPv6. Also a a string that contains the host name which can be resolved to an IP address, using DNS.</param>        
        public static IPAddress[] Lookup(string hostNameOrAddress)
        {
            try
            {
                // Any exception, including a name that does not resolve, becomes null.
                return Dns.GetHostEntry(hostNameOrAddress).AddressList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a valid domain name from a fully qualifed domain name.
        /// </summary>
        public static string ExtractDomainName(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] labels = name.ToLower().Trim().Split(new char[] { '.' });
            if (labels.Length <= 2)
            {
                return name;
            }
            string domainName = string.Empty;
            for (int i = labels.Length - 1; i >= 1; i--)
            {
                if (domainName.Length > 0)
                {
                    domainName = string.Concat(".", domainName);
                }
                domainName = string.Concat(labels[i], domainName);
            }
            return domainName;
        }
    }
}
