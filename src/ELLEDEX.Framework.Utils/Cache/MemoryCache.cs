/*
 * Implements Cache on top of a named System.Runtime.Caching.MemoryCache held for the instance's
 * lifetime and released in Dispose. Each operation goes to the underlying cache, then records a
 * call in the optional CacheStatistics, then writes a log line if a Log handler is subscribed.
 * Both public Set overloads funnel into a private Set that builds an expiration policy, and that
 * policy is where removals are routed back out as CacheEntryRemoved events. Local validity and
 * locking are accepted but not used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;

namespace ELLEDEX.Framework.Utils.Cache
{
    public class MemoryCache : Cache
    {
        #region Readonly Fields

        private readonly System.Runtime.Caching.MemoryCache memCache;
        private readonly CacheStatistics cacheStatistics;
        #endregion

        #region C'tor

        /// <summary>
        /// cacheStatistics may be null; every use below is null-conditional, so the cache then
        /// keeps no statistics.
        /// </summary>
        public MemoryCache(string name, CacheStatistics cacheStatistics = null)
        {
            this.cacheStatistics = cacheStatistics;

            memCache = new System.Runtime.Caching.MemoryCache(name);
        }
        #endregion

        #region Cache overriden methods

        public override bool Contains(string key, TimeSpan? localValidity = null)
        {
            bool result = memCache.Contains(key);
            cacheStatistics?.RecordCall();

            if (CanFireLog)
            {
                FireLog("Cache: contains key(" + key + "): " + (result ? "yes" : "no"));
            }
            
            return result;
        }

        public override object Get(string key, TimeSpan? localValidity = null, bool useStatistics = true)
        {
            object result = memCache.Get(key);
            cacheStatistics?.RecordCall();

            // With useStatistics false the call is still counted but neither a hit nor a miss is
            // recorded; the "local-" prefix in the log marks lookups that did count.
            if (useStatistics)
            {
                if (result == null)
                    cacheStatistics?.RecordMiss();
                else
                    cacheStatistics?.RecordHit();
            }

            if (CanFireLog)
            {
                FireLog("Cache: " + (useStatistics ? "local-" : String.Empty) + "get key(" + key + "): " + (result == null ? "-none-" : "-found-"));
            }
            
            return result;
        }

        public override void Set(CacheItem cacheItem, TimeSpan validity, TimeSpan? localValidity, bool locking = false)
        {
            if (cacheItem == null)
            {
                throw new ArgumentNullException("cacheItem", "cannot be null");
            }

            // Passes the item's RegionName through; the other overload always passes null.
            Set(cacheItem.Key, cacheItem.Value, validity, cacheItem.RegionName);
        }

        public override void Set(string key, object value, TimeSpan validity, TimeSpan? localValidity, bool locking = false)
        {
            Set(key, value, validity, null);
        }

        private void Set(string key, object value, TimeSpan validity, string regionName)
        {
            memCache.Set(key, value, GetCacheItemPolicy(validity), regionName);
            cacheStatistics?.RecordCall();

            if (CanFireLog)
            {
                FireLog("Cache: set value(" + (value != null ? value.ToString() : null) + ") key(" + key + ")" + (!string.IsNullOrWhiteSpace(regionName) ? " Region(" + regionName + ")" : string.Empty));
            }
        }

        public override void Evict(string key)
        {
            memCache.Remove(key);
            cacheStatistics?.RecordCall();

            if (CanFireLog)
            {
                FireLog("Cache: remove key(" + key + ")");
            }
        }

        public override CacheStatistics GetStatistics()
        {
            if (cacheStatistics == null) return null;
            
            // Refreshes Count from the underlying cache before returning the shared instance, so
            // the caller sees the count at call time.
            cacheStatistics.SetCount(memCache.GetCount());
            return cacheStatistics;
        }

        public override string[] GetPropertiesInfo()
        {
            var result = new List<string>
                {
                    "CacheMemoryLimit: " + memCache.CacheMemoryLimit.ToString(),
                    "DefaultCacheCapabilities: " + memCache.DefaultCacheCapabilities.ToString(),
                    "(Physical Memory: " + memCache.PhysicalMemoryLimit.ToString() + ")",
                    "PollingInterval: " + memCache.PollingInterval.ToString()
                };

            return result.ToArray();
        }

		public override bool IsDistributed()
		{
			return false;
		}

        public override bool IsLocked(string key)
        {
            return false;
        }

        #endregion

        #region IDisposable overriden methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                memCache.Dispose();
            }
        }

        #endregion

        #region Inner Actions

        /// <summary>
        /// Zero validity means the entry never expires and is marked not removable; otherwise it
        /// gets an absolute expiration, e.g. a 30-second validity expires 30 seconds after the Set.
        /// </summary>
        private CacheItemPolicy GetCacheItemPolicy(TimeSpan validity)
        {
            var policy = new CacheItemPolicy();

            // Check for Non-expirable
            if (validity.Equals(TimeSpan.Zero))
            {
                policy.Priority = CacheItemPriority.NotRemovable;
                policy.AbsoluteExpiration = ObjectCache.InfiniteAbsoluteExpiration;
            }
            else
            {
                policy.Priority = CacheItemPriority.Default;
                policy.AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(validity.TotalSeconds);
            }

            // Removed Handler
            if (CanFireCacheEntryRemoved)
            {
                // The callback is attached only if a CacheEntryRemoved handler exists when the
                // entry is set, so entries set before anyone subscribes never raise the event.
                policy.RemovedCallback += OnRemove;
            }

            return policy;
        }

        /// <summary>
        /// Maps the System.Runtime.Caching removal reason to this namespace's
        /// CacheEntryRemovedReason by its name; if that name does not parse, the removal is dropped
        /// without an event. The handler check is repeated because subscribers may have left since
        /// the entry was set.
        /// </summary>
        private void OnRemove(CacheEntryRemovedArguments args)
        {
            if(args == null
                || !CanFireCacheEntryRemoved)
            {
                return;
            }

            CacheEntryRemovedReason reason;
            if (!Enum.TryParse(args.RemovedReason.ToString(), out reason))
                return;

            FireCacheEntryRemoved(
                new CacheEntryRemovedArgs(this, reason, new CacheItem(args.CacheItem))
            );
        }

        #endregion
    }
}
