using System;
using System.Collections.Generic;

namespace ELLEDEX.Framework.Common
{
    /// <summary>
    /// Text representations of dates and durations.
    /// </summary>
    public static class DateTimeString
    {
        /// <summary>
        /// Returns a duration as days, hours and minutes, such as "1 day 2 hours 5 minutes". Parts that are zero are left out; a duration under one minute gives an empty string.
        /// </summary>
        /// <param name="seconds">The duration in seconds.</param>
        /// <param name="appendAgo">If true, appends " ago" to the result.</param>
        public static string ToDayHourMinuteStringFromInt64(Int64 seconds, bool appendAgo)
        {
            TimeSpan duration = TimeSpan.FromSeconds(seconds);
            List<string> parts = new List<string>();

            AddPart(parts, duration.Days, "day");
            AddPart(parts, duration.Hours, "hour");
            AddPart(parts, duration.Minutes, "minute");

            if (parts.Count == 0) return string.Empty;

            return string.Join(" ", parts) + (appendAgo ? " ago" : string.Empty);
        }

        private static void AddPart(List<string> parts, int value, string unit)
        {
            if (value > 0)
            {
                parts.Add(value + " " + unit + (value == 1 ? string.Empty : "s"));
            }
        }
    }
}
