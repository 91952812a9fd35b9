/*
 * Immutable payload for the CacheEntryRemoved event: the cache that removed an entry, the reason,
 * and the removed item, as built by MemoryCache when its underlying store reports a removal.
 */
using System;

namespace ELLEDEX.Framework.Utils.Cache
{
    public class CacheEntryRemovedArgs
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; the properties below only return them.
        /// </summary>
        private readonly Cache source;
        private readonly CacheEntryRemovedReason reason;
        private readonly CacheItem cacheItem;

        #endregion

        #region C'tor

        /// <summary>
        /// Source and cacheItem must be non-null or ArgumentNullException is thrown; reason is an
        /// enum value and is stored as given.
        /// </summary>
        public CacheEntryRemovedArgs(Cache source, CacheEntryRemovedReason reason, CacheItem cacheItem)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source", "cannot be null");
            }

            if (cacheItem == null)
            {
                throw new ArgumentNullException("cacheItem", "cannot be null");
            }

            this.source = source;
            this.reason = reason;
            this.cacheItem = cacheItem;
        }

        #endregion

        #region Properties

        public Cache Source
        {
            get
            {
                return source;
            }
        }

        public CacheEntryRemovedReason Reason
        {
            get
            {
                return reason;
            }
        }

        public CacheItem CacheItem
        {
            get
            {
                return cacheItem;
            }
        }

        #endregion
    }
}
