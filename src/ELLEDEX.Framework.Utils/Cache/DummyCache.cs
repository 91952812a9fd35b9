/*
 * A Cache that stores nothing: sets and evictions are ignored, lookups report the key absent or
 * return null, and no key is ever locked.
 */
using System;

namespace ELLEDEX.Framework.Utils.Cache
{
    public class DummyCache : Cache
    {
        public DummyCache() { }

		public override bool IsDistributed()
		{
			return false;
		}

        public override bool Contains(string key, TimeSpan? localValidity = default(TimeSpan?))
        {
            return false;
        }

        public override object Get(string key, TimeSpan? localValidity = default(TimeSpan?), bool useStatistics = true)
        {
            return null;
        }

        public override void Set(CacheItem cacheItem, TimeSpan validity, TimeSpan? localValidity, bool locking = false)
        {
        }

        public override void Set(string key, object value, TimeSpan validity, TimeSpan? localValidity, bool locking = false)
        {
        }

        public override void Evict(string key)
        {
        }

        public override bool IsLocked(string key)
        {
            return false;
        }

        /// <summary>
        /// Builds a fresh CacheStatistics on every call, with sampling and operation statistics
        /// off, so no counts carry over between calls and no timer runs.
        /// </summary>
        public override CacheStatistics GetStatistics()
        {
            return new CacheStatistics("Dummy");
        }

        public override string[] GetPropertiesInfo()
        {
            return new string[] { };
        }
    }
}
