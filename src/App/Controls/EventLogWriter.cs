using System;
using System.Diagnostics;

using StringTables;

namespace App.Controls
{
    /// <summary>
    /// Writes messages to the Windows event log
    /// </summary>
    internal class EventLogWriter
    {
        /// <summary>
        /// Writes a message and optional exception details to the event log, creating the event source if needed
        /// </summary>
        /// <param name="entryType">Type of the event log entry</param>
        /// <param name="message">Message to write</param>
        /// <param name="exception">Optional exception to append to the message</param>
        public static void WriteLog(EventLogEntryType entryType, string message, Exception exception = null)
        {
            var source = EncodedStrings.ResourceString17();
            try
            {
                // Checking for or creating the source can throw when the process lacks rights.
                // That failure, like any failure while writing, lands in the empty catch, so the
                // entry is lost and the caller never sees an exception.
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(new EventSourceCreationData(source, EncodedStrings.ResourceString18()));
                }

                var eventLog = new EventLog(EncodedStrings.ResourceString18());
                // WriteEntry needs Source to be set; without it the write throws and the exception
                // is swallowed.
                eventLog.Source = source;
                using (eventLog)
                {
                    eventLog.WriteEntry(FormatMessage(message, exception), entryType);
                }
            }
            catch
            {
                // Failures to write to the event log are ignored
            }
        }

        /// <summary>
        /// Appends formatted exception details (if any) to the message
        /// </summary>
        /// <param name="message">Message text</param>
        /// <param name="exception">Optional exception</param>
        /// <returns>Message followed by the exception details</returns>
        public static string FormatMessage(string message, Exception exception = null)
        {
            // Inner exceptions are formatted at most 30 levels deep.
            var details = exception == null
                ? EncodedStrings.ResourceString1()
                : EncodedStrings.ResourceString19() + exception.Format(EncodedStrings.ResourceString20(), 30);
            return message + details;
        }
    }
}
