namespace ELLEDEX.Framework.Utils.Net.DNSEditor
{    
    /// <summary>
    /// A configured value for one editor key, supplied through Editor.SetProperties. The key is
    /// matched ignoring case, and Value may be null or blank; editors check it themselves.
    /// </summary>
    public class DNSPropertyValue
    {
        private string _Key;
        private string _Value;

        /// <summary>
        /// The key of the DNS record property
        /// </summary>
        public string Key
        {
            get
            {
                return _Key;
            }
        }

        /// <summary>
        /// The value of the DNS record property
        /// </summary>
        public string Value
        {
            get
            {
                return _Value;
            }
        }

        public DNSPropertyValue(string key, string value)
        {
            _Key = key;
            _Value = value;
        }
    }
}
