/*
 * Holds one queued log record and formats it as a line of UTC time, level, logger type name and
 * text, with any exception on the following lines.
 */
using System;

namespace Logging
{
    /// <summary>
    /// One log record, as queued for the appenders
    /// </summary>
    internal class LogEntry
    {
        public DateTime TimeUtc { get; set; }
        public string Level { get; set; }
        public Type LoggerType { get; set; }
        public string Text { get; set; }
        public Exception Exception { get; set; }
        //-----------------------------------------------------------------
        public override string ToString()
        {
            // A null LoggerType leaves the name blank.
            return $"{TimeUtc:yyyy-MM-dd HH:mm:ss.fff} {Level} {LoggerType?.Name}: {Text}" + (Exception == null ? "" : Environment.NewLine + Exception);
        }
    }
}
