/*
 * Hands out loggers that share one blocking queue: each logging call wraps the message, the
 * current UTC time, a level word and the logger's type in a LogEntry and adds it to the queue,
 * leaving the writing to whatever consumes that queue. Debug and LogDebug both give DEBUG records,
 * and both Error overloads give ERROR.
 */
using System;
using System.Collections.Concurrent;

namespace Logging
{
    /// <summary>
    /// Makes loggers that queue their records on one queue
    /// </summary>
    internal class LoggerFactory
    {
        /// <summary>
        /// Shared by every logger this factory creates, so all their records land in one queue in
        /// the order they are added.
        /// </summary>
        private readonly BlockingCollection<LogEntry> _queue;
        //-----------------------------------------------------------------
        public LoggerFactory(BlockingCollection<LogEntry> queue)
        {
            _queue = queue;
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Returns a logger for the given type
        /// </summary>
        public ILogger CreateLogger(Type type) => new Logger(_queue, type);
        //-----------------------------------------------------------------
        private class Logger : ILogger
        {
            private readonly BlockingCollection<LogEntry> _queue;
            private readonly Type _type;

            public Logger(BlockingCollection<LogEntry> queue, Type type)
            {
                _queue = queue;
                _type = type;
            }

            public void Debug(string message) => Add("DEBUG", message, null);

            public void Error(string message) => Add("ERROR", message, null);

            public void Error(string message, Exception exception) => Add("ERROR", message, exception);

            public void LogTrace(string message) => Add("TRACE", message, null);

            public void LogDebug(string message) => Add("DEBUG", message, null);

            public void LogInformation(string message) => Add("INFO", message, null);

            public void LogWarning(string message) => Add("WARN", message, null);

            private void Add(string level, string message, Exception exception)
            {
                // Once logging has stopped the queue is completed, and records are dropped.
                try
                {
                    // The time is taken when the record is queued, not when an appender writes it.
                    _queue.Add(new LogEntry { TimeUtc = DateTime.UtcNow, Level = level, LoggerType = _type, Text = message, Exception = exception });
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
