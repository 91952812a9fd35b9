namespace ELLEDEX.Framework.Utils.Cache
{
    /// <summary>
    /// Mutable holder. No constructor validates key, so Key may be null or empty unless the cache
    /// implementation checks it.
    /// </summary>
    public class CacheItem
    {
        #region C'tor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The cache key</param>
        public CacheItem(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The cache key</param>
        /// <param name="value">The value to be cached</param>
        public CacheItem(string key, object value) : this(key)
        {
            Value = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The cache key</param>
        /// <param name="value">The value to be cached</param>
        /// <param name="regionName">The region (for distributed cache)</param>
        public CacheItem(string key, object value, string regionName)
            : this(key, value)
        {
            // The shorter constructors leave RegionName null, and the single-argument one also
            // leaves Value null.
            RegionName = regionName;
        }

        /// <summary>
        /// internal constructor
        /// </summary>
        internal CacheItem(System.Runtime.Caching.CacheItem c)
        {
            // Only the three fields are copied. Value keeps the same object reference, so changes
            // to that object show through both items.
            if (c == null)
            {
                throw new System.ArgumentNullException("c", "cannot be null");
            }

            Key = c.Key;
            Value = c.Value;
            RegionName = c.RegionName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The cache key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The cached object.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The region (for distributed cache).
        /// </summary>
        public string RegionName { get; set; }

        #endregion
    }
}
