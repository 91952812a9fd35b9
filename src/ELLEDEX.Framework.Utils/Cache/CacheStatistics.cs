/*
 * Keeps in-memory counters for one cache instance: total calls, hits, misses and failed sets, a
 * calls-per-second rate sampled by a timer, and optional per-key operation counts. A cache calls
 * the Record methods as it works, and readers take derived rates from the properties and ranked
 * counts from GetTopOperations. Sampling and operation statistics are each switched on in the
 * constructor; when off, the timer or the operation store is never created, so the rates stay 0
 * and GetTopOperations returns null.
 */
using System;
using System.Collections.Generic;
using Timer = System.Timers.Timer;
using ELLEDEX.Framework.Common;

namespace ELLEDEX.Framework.Utils.Cache
{
    /// <summary>
    /// This mechanism is working in memory. Each cache instance will have its own statistics.
    /// </summary>
    public class CacheStatistics
    {
        #region Nested Types

        public class OperationCount
        {
            public string Key;

            public int Count;

            #region ovverriden methods

            /// <summary>
            /// Equality compares only Key, ignoring case, so List.Contains in GetTopOperations
            /// treats two entries for the same label as one whatever their counts.
            /// </summary>
            public override bool Equals(object obj)
            {
                var op = obj as OperationCount;
                if (op == null) return false;

                return Key.Equals(op.Key, StringComparison.InvariantCultureIgnoreCase);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            #endregion ovverriden methods
        }

        #endregion Nested Types

        #region Fields

        private readonly Timer callsSamplingTimer;

        #endregion Fields

        #region Properties

        public string Description { get; private set; }

        public DateTime? StartDateTime { get; private set; }

        /// <summary>
        /// Time since construction as text; when the formatter returns blank text it reports "less
        /// than a minute ago" instead.
        /// </summary>
        public string StartedSince
        {
            get
            {
                if(StartDateTime == null) return "never started";

                var elapsed = DateTime.UtcNow - StartDateTime.Value;
                var timeString = DateTimeString.ToDayHourMinuteStringFromInt64((Int64)elapsed.TotalSeconds, true);

                if(String.IsNullOrWhiteSpace(timeString)) return "less than a minute ago";

                return timeString;
            }
        }

        public Int64 Calls { get; private set; }

        /// <summary>
        /// Calls seen in the last completed 5-second sample divided by 5, e.g. 100 calls in the
        /// interval gives 20; stays 0 when sampling is off.
        /// </summary>
        public decimal CallsPerSecond { get { return (decimal)callsDiffCounter / CacheStatistics.ellapsedCallsTimerSecondsInterval; } }

        public decimal MaxCallsPerSecond { get { return (decimal)maxCallsDiffCounter / CacheStatistics.ellapsedCallsTimerSecondsInterval; } }

        /// <summary>
        /// Uses whole seconds since construction, so it returns 0 during the first second; Reset
        /// does not move StartDateTime, so after a reset the new call count is still divided by the
        /// full age.
        /// </summary>
        public decimal AverageCallsPerSecond
        {
            get
            {
                if(StartDateTime == null) return 0;

                var elapsed = DateTime.UtcNow - StartDateTime.Value;
                Int64 elapsedSeconds = (Int64)elapsed.TotalSeconds;
                if (elapsedSeconds <= 0) return 0;

                return (decimal)Calls / elapsedSeconds;
            }
        }

        public Int64 Hits { get; private set; }

        public Int64 Misses { get; private set; }

        /// <summary>
        /// Hit rate as a percentage: 3 hits and 1 miss give 300 / 4 = 75; 0 when nothing has been
        /// recorded.
        /// </summary>
        public decimal Effectiveness
        {
            get
            {
                Int64 totalCacheScan = Hits + Misses;
                if (totalCacheScan <= 0) return 0;

                return ((decimal)Hits*100) / totalCacheScan;
            }
        }

        public Int64? Count { get; private set; }

        public Int64 FailedSets { get; private set; }

        public bool SupportDataSampling { get; private set; }

        public bool SupportOperationStatistics { get; private set; }

        #endregion Properties

        #region C'tor

        public CacheStatistics(string description, bool supportCallsSampling = false, bool supportOperationStatistics = false)
        {
            StartDateTime = DateTime.UtcNow;
            this.Description = description;
            this.SupportDataSampling = supportCallsSampling;
            this.SupportOperationStatistics = supportOperationStatistics;

            // The interval is given in milliseconds, so the timer fires every 5 seconds; AutoReset
            // keeps it repeating and it starts at once, so sampling runs from construction.
            if (supportCallsSampling)
            {
                callsSamplingTimer = new Timer(ellapsedCallsTimerSecondsInterval * 1000);
                callsSamplingTimer.AutoReset = true;

                callsSamplingTimer.Elapsed += EllapsedCallsSampling;

                // Start sampling
                callsSamplingTimer.Start();
            }

            if (supportOperationStatistics)
            {
                operationsStatistics = new ConcurrentList<string, object>();
            }
        }
        #endregion C'tor

        #region Call Sampling

        #region Fields

        private Int64 callsCounter;
        private Int64 callsDiffCounter;
        private Int64 maxCallsDiffCounter;
        private const int ellapsedCallsTimerSecondsInterval = 5;
        #endregion Fields

        public void RecordCall()
        {
            // At the Int64 limit Calls wraps to 0 together with the sampling counters, so the next
            // sample never sees Calls below callsCounter and a negative rate.
            if (Calls == Int64.MaxValue)
            {
                // Reset (Calls Counter, Max Calls Diff)
                Calls = 0;
                callsCounter = 0;
                callsDiffCounter = 0;
                maxCallsDiffCounter = 0;
            }
            Calls++;
        }

        public void RecordHit()
        {
            // Hits, Misses and FailedSets each restart at 0 on their own when they reach
            // Int64.MaxValue instead of overflowing.
            if (Hits == Int64.MaxValue)
            {
                Hits = 0;
            }
            Hits++;
        }

        public void RecordMiss()
        {
            if (Misses == Int64.MaxValue)
            {
                Misses = 0;
            }
            Misses++;
        }

        public void RecordFailedSet()
        {
            if (FailedSets == Int64.MaxValue)
            {
                FailedSets = 0;
            }
            FailedSets++;
        }

        /// <summary>
        /// Runs on each timer tick: the change since the last tick becomes the current rate, the
        /// peak is kept, and the current total becomes the new baseline, e.g. Calls at 250 now and
        /// 150 last tick gives 100. Exceptions are swallowed so a tick raises nothing.
        /// </summary>
        private void EllapsedCallsSampling(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Measure CallsPerSecond
                callsDiffCounter = Calls - callsCounter;

                // Measure MaxCallsPerSecond
                if (callsDiffCounter > maxCallsDiffCounter)
                    maxCallsDiffCounter = callsDiffCounter;

                // Store CallCounter
                callsCounter = Calls;
            }
            catch
            {
            }
        }

        #endregion Call Sampling

        /// <summary>
        /// Clears every counter and the operation counts but keeps StartDateTime, the running timer
        /// and the feature flags.
        /// </summary>
        public void Reset()
        {
            Calls = 0;
            callsCounter = 0;
            callsDiffCounter = 0;
            maxCallsDiffCounter = 0;
            Hits = 0;
            Misses = 0;
            FailedSets = 0;

            if (operationsStatistics != null)
            {
                operationsStatistics.Clear();
            }
        }

        public void SetCount(Int64? count)
        {
            Count = count;
        }

        #region Operations Statistics

        // Record a set operation
        public void RecordSet(string key)
        {
            RecordOperation("set", key);
        }

        // Record a get operation
        public void RecordGet(string key)
        {
            RecordOperation("get", key);
        }

        // Record a contains operation
        public void RecordContains(string key)
        {
            RecordOperation("contains", key);
        }

        // Record an evict operation
        public void RecordEvict(string key)
        {
            RecordOperation("evict", key);
        }

        /// <summary>
        /// Finds the largest count, then walks maxCount down to 1, on each pass adding every label
        /// whose count is at least maxCount and not yet listed, so each label enters once, when
        /// maxCount equals its own count. Counts a:3, b:1 give passes 3, 2, 1 and the list [a:3,
        /// b:1], in descending order. The result limit is checked only between passes.
        /// </summary>
        public List<OperationCount> GetTopOperations()
        {
            if (!this.SupportOperationStatistics || operationsStatistics == null) { return null; }

            var topOperations = new List<OperationCount>();
            int maxCount = 0;
            var op_keys = operationsStatistics.GetKeys();
            foreach (var key in op_keys)
            {
                // Values are written by RecordOperation as int? counters; a null value is skipped.
                int? count = (int?)operationsStatistics.GetValueSafely(key);
                if (count != null && (int)count > maxCount)
                    maxCount = (int)count;
            }
            int resultCounter = 200; // Max 200 results
            for (; maxCount > 0 && resultCounter >= 0; maxCount--)
            {
                foreach (var key in op_keys)
                {
                    int? count = (int?)operationsStatistics.GetValueSafely(key);
                    if (count != null && count >= maxCount)
                    {
                        var opCount = new OperationCount() { Key = key, Count = maxCount };
                        if (!topOperations.Contains(opCount))
                        {
                            topOperations.Add(opCount);
                            resultCounter--;
                        }
                    }
                }
            }

            return topOperations;
        }

        #region Fields

        private ConcurrentList<string, object> operationsStatistics;

        #endregion Fields

        #region Inner Actions

        /// <summary>
        /// Counts one operation under "operation: key", e.g. RecordGet("user1") twice leaves "get:
        /// user1" at 2. Does nothing when statistics are off or the key is blank, and leaves a
        /// present entry alone if its stored value is null.
        /// </summary>
        private void RecordOperation(string operation, string key)
        {
            if (!this.SupportOperationStatistics || operationsStatistics == null || String.IsNullOrWhiteSpace(key)) { return; }

            int? counter = null;
            if (operationsStatistics.ContainsKey(operation + ": " + key))
            {
                counter = (int?)operationsStatistics.GetValueSafely(operation + ": " + key);
                if (counter == null) { return; }
            }

            if (counter != null)
            {
                counter += 1;
            }
            else
            {
                counter = 1;
            }

            operationsStatistics[operation + ": " + key] = counter;
        }

        #endregion Inner Actions

        #endregion Operations Statistics
    }
}
