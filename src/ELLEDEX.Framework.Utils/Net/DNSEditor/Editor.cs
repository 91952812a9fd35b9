using System;
using System.Collections.Generic;

namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{
    /// <summary>
    /// Base class for provider editors. Configuration is a key/value list set after construction,
    /// and Factory returns editors with no properties set.
    /// </summary>
    public abstract class Editor
    {
        private List<DNSPropertyValue> _Properties = new List<DNSPropertyValue>();        

        protected Editor()
        {
        }

        /// <summary>
        /// Sets list of configuration properties. Used when in a dependency injection context.
        /// </summary>
        /// <param name="properties">List of properties.</param>
        public void SetProperties(List<DNSPropertyValue> properties)
        {
            // The list is kept by reference, so later changes made by the caller are seen. It must
            // not be null and must not hold null entries or null keys, or GetProperty throws.
            _Properties = properties;
        }

        /// <summary>
        /// Returns list of DNS editor property values.
        /// </summary>                
        protected List<DNSPropertyValue> GetProperties()
        {
            return _Properties;
        }

        /// <summary>
        /// Returns a DNS editor property value.
        /// </summary>
        /// <param name="key">Key of the property to retrieve.</param>
        protected DNSPropertyValue GetProperty(string key)
        {            
            // Keys are compared ignoring case under the invariant culture. The first match wins,
            // so of two keys that differ only in case, the earlier one is used.
            foreach (DNSPropertyValue  dnsProperty in _Properties)
            {
                if (dnsProperty.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                {
                    return dnsProperty;
                }
            }
            // A missing key gives null rather than an error, and each caller decides whether the
            // key is required.
            return null;
        }

        /// <summary>
        /// Adds a DNS resource record
        /// </summary>
        /// <param name="record">DNS resource record</param>        
        public abstract void AddRecord(DNSRecord record);

        /// <summary>
        /// Deletes a DNS resource record
        /// </summary>
        /// <param name="record">DNS resource record</param>
        public abstract void DeleteRecord(DNSRecord record);

        /// <summary>
        /// Returns list of configuration properties required in order for the editor to work properly.
        /// </summary>
        public abstract List<DNSConfigurationProperty> GetConfigurationProperties();
    }
}
