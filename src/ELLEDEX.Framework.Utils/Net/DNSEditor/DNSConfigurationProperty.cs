namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{    
    /// <summary>
    /// Describes one configuration key an editor accepts, as listed by GetConfigurationProperties.
    /// It holds only the key's metadata, never the configured value.
    /// </summary>
    public class DNSConfigurationProperty
    {
        private string _Key;
        private string _Description;
        private string _DefaultValue;

        /// <summary>
        /// The key of the configuration property
        /// </summary>
        public string Key
        {
            get
            {
                return _Key;
            }
        }

        /// <summary>
        /// The description of the configuration property
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
        }

        /// <summary>
        /// The default value of the configuration property
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
        }

        /// <summary>
        /// Internal, so only editors in this assembly declare their keys. A null defaultValue means
        /// the key has no default.
        /// </summary>
        internal DNSConfigurationProperty(string key, string description, string defaultValue = null)
        {
            _Key = key;
            _Description = description;
            _DefaultValue = defaultValue;
        }
    }
}
