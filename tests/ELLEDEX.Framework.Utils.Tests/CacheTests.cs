/*
 * Xunit tests that pin down what the cache types are expected to do: MemoryCache reads, writes,
 * evictions, removal events and log lines, a DummyCache that keeps nothing, and CacheStatistics
 * counters, top operations and reset. Each test builds its own cache or statistics object, so no
 * state passes from one test to another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.Framework.Utils.Cache;
using Xunit;

namespace ELLEDEX.Framework.Utils.Tests
{
    public class CacheTests
    {
        [Fact]
        public void MemoryCacheSetsGetsAndEvictsWithStatistics()
        {
            var statistics = new CacheStatistics("test");
            using (var cache = new MemoryCache("set-get-evict", statistics))
            {
                cache.Set("key", "value", TimeSpan.FromMinutes(5), null);

                Assert.True(cache.Contains("key"));
                Assert.Equal("value", cache.Get("key"));
                Assert.Equal(1L, cache.GetStatistics().Count);

                cache.Evict("key");

                Assert.False(cache.Contains("key"));
                Assert.Null(cache.Get("key"));
                Assert.Null(cache.Get("key", null, false));

                CacheStatistics result = cache.GetStatistics();
                // Seven matches one count for each cache operation made above: Set, Contains, Get,
                // Evict, Contains, Get and Get. The GetStatistics reads are not counted.
                Assert.Equal(7, result.Calls);
                Assert.Equal(1, result.Hits);
                // Two reads after the eviction found nothing, yet only one miss is expected, so
                // the read with false as its third argument is expected not to be recorded. The
                // effectiveness of 50 is then 1 hit out of 1 hit plus 1 miss, times 100.
                Assert.Equal(1, result.Misses);
                Assert.Equal(50m, result.Effectiveness);
                Assert.Equal(0L, result.Count);
            }
        }

        [Fact]
        public void MemoryCacheFiresCacheEntryRemovedAndLog()
        {
            using (var cache = new MemoryCache("events"))
            {
                var removed = new List<CacheEntryRemovedArgs>();
                var log = new List<string>();
                cache.CacheEntryRemoved += removed.Add;
                cache.Log += e => log.Add(e.Message);

                // Even with a zero timespan, the entry is expected to stay long enough to be
                // evicted explicitly, so the removal reason is Removed rather than Expired.
                cache.Set(new CacheItem("key", 42), TimeSpan.Zero, null);
                cache.Evict("key");

                CacheEntryRemovedArgs args = Assert.Single(removed);
                Assert.Same(cache, args.Source);
                Assert.Equal(CacheEntryRemovedReason.Removed, args.Reason);
                Assert.Equal("key", args.CacheItem.Key);
                Assert.Equal(42, args.CacheItem.Value);
                Assert.Equal(new[] { "Cache: set value(42) key(key)", "Cache: remove key(key)" }, log);
                // A cache built without a CacheStatistics object is expected to report no
                // statistics at all, rather than zeros.
                Assert.Null(cache.GetStatistics());
            }
        }

        [Fact]
        public void DummyCacheHoldsNothing()
        {
            var cache = new DummyCache();
            cache.Set("key", "value", TimeSpan.Zero, null);

            Assert.False(cache.Contains("key"));
            Assert.Null(cache.Get("key"));
            // Statistics are still expected from this cache, with zero calls, even though the Set
            // above was made.
            Assert.Equal(0, cache.GetStatistics().Calls);
        }

        [Fact]
        public void CacheStatisticsCountsOperationsMostFrequentFirst()
        {
            // The third argument switches on the per-key tally that GetTopOperations reads. The
            // last assertion shows that without it the result is null rather than empty.
            var statistics = new CacheStatistics("operations", false, true);
            statistics.RecordGet("a");
            statistics.RecordSet("b");
            statistics.RecordSet("b");
            statistics.RecordGet("a");
            statistics.RecordGet("a");
            statistics.RecordEvict("c");
            statistics.RecordContains(" ");

            var top = statistics.GetTopOperations();

            // Keys are expected as operation name and key, ordered by count: a has 3 gets, b has 2
            // sets and c has 1 evict. The contains on a blank key is left out.
            Assert.Equal(new[] { "get: a", "set: b", "evict: c" }, top.Select(t => t.Key));
            Assert.Equal(new[] { 3, 2, 1 }, top.Select(t => t.Count));
            Assert.Null(new CacheStatistics("none").GetTopOperations());
        }

        [Fact]
        public void CacheStatisticsResetClearsCountersAndOperations()
        {
            var statistics = new CacheStatistics("reset", false, true);
            statistics.RecordCall();
            statistics.RecordHit();
            statistics.RecordMiss();
            statistics.RecordFailedSet();
            statistics.RecordGet("a");

            statistics.Reset();

            Assert.Equal(0, statistics.Calls + statistics.Hits + statistics.Misses + statistics.FailedSets);
            Assert.Empty(statistics.GetTopOperations());
            // Reset is expected to restart the start time as well, so the age reads as under a
            // minute.
            Assert.Equal("less than a minute ago", statistics.StartedSince);
        }
    }
}
