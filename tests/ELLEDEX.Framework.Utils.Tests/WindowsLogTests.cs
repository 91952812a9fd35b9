/*
 * Xunit test that writes an error, a warning and an information entry through WindowsLog and reads
 * them back, in order, from the same event log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ELLEDEX.Framework.Utils.Log;
using Xunit;

namespace ELLEDEX.Framework.Utils.Tests
{
    public class WindowsLogTests
    {
        [Fact]
        public void EntriesLandInTheEventLogWithTheirTypes()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Under Mono this variable makes EventLog keep entries as files in the given folder. A
            // new folder for each run keeps earlier entries out, and the folder is deleted
            // afterwards.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            try
            {
                using (var log = new WindowsLog("TestLog", "TestSource"))
                {
                    log.AddError("an error");
                    log.AddWarning("a warning");
                    log.AddInformation("some information");
                }

                using (var eventLog = new EventLog("TestLog"))
                {
                    var entries = eventLog.Entries.Cast<EventLogEntry>().Select(e => e.EntryType + ": " + e.Message);
                    Assert.Equal(new[] { "Error: an error", "Warning: a warning", "Information: some information" }, entries);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
