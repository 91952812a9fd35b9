using System;
using System.Collections.Generic;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{
    using DNSMadeEasy;

    /// <summary>
    /// Creates editors by provider. Only DNSMadeEasy maps to an editor, and every other type,
    /// CloudFlare included, returns null.
    /// </summary>
    public class Factory
    {
        public Factory()
        {


        }

        /// <summary>
        /// Lookup ignores case. An unknown or null name parses to null, and the overload below then
        /// throws.
        /// </summary>
        public static Editor GetDNSEditor(string providerName)
        {
            return GetDNSEditor(DNSProviderType.Parse(providerName));
        }

        public static Editor GetDNSEditor(DNSProviderType providerType)
        {
            // DNSProviderType does not override equality, so this check and the one below compare
            // references with the static instances.
            if (providerType == null)
            {
                throw new Exception("Cannot create a DNSEditor with empty provider type.");
            }

            if (providerType == DNSProviderType.DNSMadeEasy)
            {
                return new DNSMadeEasyEditor();
            }
            
            // Callers must check for null.
            return null;
        }

        /// <summary>
        /// Represent a DNS provider unique type
        /// </summary>
        public class DNSProviderType
        {
            private string _Name;
            private string _Description;

            /// <summary>
            /// Unique name of the provider type.
            /// </summary>
            public string Name { get { return _Name; } }

            /// <summary>
            /// Description of the provider type name.
            /// </summary>
            public string Description { get { return _Description; } }

            /// <summary>
            /// A blank description falls back to the name, so CloudFlare's description is
            /// "CloudFlare".
            /// </summary>
            internal DNSProviderType(string name, string description = null)
            {
                _Name = name;
                _Description = string.IsNullOrWhiteSpace(description) ? name : description;
            }

            /// <summary>
            /// Instance of DNSMadeEasyType
            /// </summary>
            public static DNSProviderType DNSMadeEasy = new DNSProviderType("DNSMadeEasy", "DNS Made Easy");

            /// <summary>
            /// Instance of CloudFlare DNS Type
            /// </summary>
            public static DNSProviderType CloudFlare = new DNSProviderType("CloudFlare", null);

            /// <summary>
            /// List of all available DNS provider types
            /// </summary>
            public static DNSProviderType[] AllProviders = new[] { DNSMadeEasy, CloudFlare };

            /// <summary>
            /// Returns the instance of DNSProviderType with the given name, or null if there is none.
            /// </summary>
            public static DNSProviderType Parse(string providerName)
            {
                // A null providerName matches nothing, because Equals(null) is false, so it
                // returns null.
                foreach (DNSProviderType type in AllProviders)
                {
                    if (type.Name.Equals(providerName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return type;
                    }
                }
                return null;
            }
        }       
    }
}
