namespace ELLEDEX.Framework.Utils.Cache
{
    /// <summary>
    /// The reason why a cache entry was removed. The member names are those of System.Runtime.Caching.CacheEntryRemovedReason.
    /// </summary>
    public enum CacheEntryRemovedReason
    {
        /// <summary>
        /// The entry was removed explicitly.
        /// </summary>
        Removed,

        /// <summary>
        /// The entry expired.
        /// </summary>
        Expired,

        /// <summary>
        /// The entry was evicted to free memory.
        /// </summary>
        Evicted,

        /// <summary>
        /// A change monitor of the entry changed.
        /// </summary>
        ChangeMonitorChanged,

        /// <summary>
        /// The entry was evicted for a reason specific to the cache implementation.
        /// </summary>
        CacheSpecificEviction
    }
}
