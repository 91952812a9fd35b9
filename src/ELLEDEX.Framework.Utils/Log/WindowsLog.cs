using System;
using System.Diagnostics;

namespace ELLEDEX.Framework.Utils.Log
{
	/// <summary>
	/// Writes to the Windows Event Log. Every failure is swallowed, so logging never throws to
	/// callers.
	/// </summary>
	public sealed class WindowsLog : IDisposable
	{
		private EventLog windowsEventlog;

		public WindowsLog(string logName, string source)
		{
			try
			{
				// If creating the source or the log fails, windowsEventlog stays null. Each Add
				// call then fails inside its own try, and nothing is written. "." is the local
				// machine.
				if (!EventLog.SourceExists(source))
				{
					EventLog.CreateEventSource(source, logName);
				}
				this.windowsEventlog = new EventLog(logName, ".", source);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds an error description to the Windows Event Viewer log.
		/// </summary>
		/// <param name="message">Message to log.</param>
		public void AddError(string message)
		{
			try
			{
				this.windowsEventlog.WriteEntry(message, EventLogEntryType.Error);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds an information description to the Windows Event Viewer log.
		/// </summary>
		/// <param name="message">Message to log.</param>
		public void AddInformation(string message)
		{
			try
			{
				this.windowsEventlog.WriteEntry(message, EventLogEntryType.Information);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds a warning description to the Windows Event Viewer log.
		/// </summary>
		/// <param name="message">Message to log.</param>
		public void AddWarning(string message)
		{
			try
			{
				this.windowsEventlog.WriteEntry(message, EventLogEntryType.Warning);
			}
			catch
			{
			}
		}

		public void Dispose()
		{
			try
			{
				if (this.windowsEventlog != null)
				{
					this.windowsEventlog.Dispose();
				}
			}
			catch
			{
			}
		}
	}
}
