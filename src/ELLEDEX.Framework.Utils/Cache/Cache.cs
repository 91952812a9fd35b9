using System;

namespace ELLEDEX.Framework.Utils.Cache
{
    /// <summary>
    /// Base for cache implementations. Derived classes supply storage and surface log messages and
    /// removals through the protected Fire methods, so subscribers only ever attach to these two
    /// events.
    /// </summary>
    public abstract class Cache : IDisposable
    {
        #region Events

        public event Action<LogEventArgs> Log;

        public event Action<CacheEntryRemovedArgs> CacheEntryRemoved;

        #endregion

        #region Abstract methods

		public abstract bool IsDistributed();

        /// <summary>
        /// Determines whether the cache contains the specified key.
        /// </summary>
        /// <param name="key">The cache key.</param>
        /// <param name="localValidity">Optional override of the local validity.</param>
        /// <returns>True if the cache contains the specified key, false otherwise.</returns>
        public abstract bool Contains(string key, TimeSpan? localValidity = null);

        /// <summary>
        /// Returns an object in the cache.
        /// </summary>
        /// <param name="key">The key for the object in the cache.</param>
        /// <param name="localValidity">Optional override of the local validity.</param>
        /// <param name="useStatistics">take into account statistics (means count towards cache hits)</param>
        /// <returns>Returns the object in the cache.</returns>
        public abstract object Get(string key, TimeSpan? localValidity = null, bool useStatistics = true);

        /// <summary>
        /// Set cache value.
        /// Cache could be locked such that it can be updated only by the locking entity.
        /// </summary>
        /// <param name="cacheItem">The item to be cached</param>
        /// <param name="validity">Validity for distributed cache</param>
        /// <param name="localValidity">Optional override of the local validity.</param>
        /// <param name="locking">if true, will take a lock on the cache entry for the next entity to update the cache</param>
        public abstract void Set(CacheItem cacheItem, TimeSpan validity, TimeSpan? localValidity, bool locking = false);

        /// <summary>
        /// Set cache value.
        /// Cache could be locked such that it can be updated only by the locking entity.
        /// </summary>
        /// <param name="key">The key of the cached object</param>
        /// <param name="value">The cached value</param>
        /// <param name="validity">Validity for distributed cache</param>
        /// <param name="localValidity">Optional override of the local validity.</param>
        /// <param name="locking">if true, will take a lock on the cache entry for the next entity to update the cache</param>
        public abstract void Set(string key, object value, TimeSpan validity, TimeSpan? localValidity, bool locking = false);
        
        public abstract void Evict(string key);

        /// <summary>
        /// Return if the key is locked (returns always false if locking mechanism is not supported)
        /// </summary>
        /// <param name="key">cache key</param>
        public abstract bool IsLocked(string key);

        /// <summary>
        /// Return performance statistics
        /// </summary>
        public abstract CacheStatistics GetStatistics();

        /// <summary>
        /// Get cache properties. For monitoring.
        /// </summary>
        public abstract string[] GetPropertiesInfo();

        #endregion

        #region Event Firing methods (internal)

        // Log

        protected bool CanFireLog { get { return Log != null; } }

        protected virtual void FireLog(LogEventArgs args)
        {
            // Copy the delegate to a local first, so a handler unsubscribed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var log = Log;
            if (log != null)
            {
                log(args);
            }
        }

        // CacheEntryRemoved

        protected bool CanFireCacheEntryRemoved { get { return (CacheEntryRemoved != null); } }

        protected virtual void FireCacheEntryRemoved(CacheEntryRemovedArgs obj)
        {
            // Same local-copy pattern as FireLog, for the same race between the check and the
            // invocation.
            var cacheEntryRemoved = CacheEntryRemoved;
            if (cacheEntryRemoved != null)
            {
                cacheEntryRemoved(obj);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Runs after Dispose(true), so finalization is suppressed only once cleanup has
            // finished. If Dispose(true) throws, a finalizer a derived class adds stays
            // registered.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base does nothing, so overrides need not call it. Dispose() has no guard against
        /// repeat calls, so overrides should tolerate running more than once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
