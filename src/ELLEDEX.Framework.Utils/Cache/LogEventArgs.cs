/*
 * Carries one cache log message as text.
 */
using System;

namespace ELLEDEX.Framework.Utils.Cache
{
    public class LogEventArgs : EventArgs
    {
        #region Fields

        private readonly string message;

        #endregion

        #region C'tor

        public LogEventArgs(string message)
        {
            // A null message is stored as the empty string, so Message and ToString never return
            // null.
            this.message = (message ?? string.Empty);
        }

        #endregion

        #region Properties

        public string Message
        {
            get
            {
                return message;
            }
        }

        #endregion

        #region Overridden Methods

        public override string ToString()
        {
            return Message;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Lets a plain string be passed wherever a LogEventArgs is expected, as MemoryCache does
        /// with FireLog("...").
        /// </summary>
        public static implicit operator LogEventArgs(string message)
        {
            return new LogEventArgs(message);
        }

        #endregion
    }
}
