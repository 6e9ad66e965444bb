using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Logging
{
    /// <summary>
    /// Takes the queued log records to every appender on a thread of its own
    /// </summary>
    internal class LogWriter
    {
        private readonly BlockingCollection<LogEntry> _queue;
        private readonly IReadOnlyCollection<IAppender> _appenders;
        private Thread _thread;
        //-----------------------------------------------------------------
        public LogWriter(BlockingCollection<LogEntry> queue, IReadOnlyCollection<IAppender> appenders)
        {
            _queue = queue;
            _appenders = appenders;
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Starts writing
        /// </summary>
        public void Start()
        {
            _thread = new Thread(Write) { IsBackground = true };
            _thread.Start();
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Writes what is queued and stops, waiting at most the given time
        /// </summary>
        public void Stop(TimeSpan timeout)
        {
            _queue.CompleteAdding();
            _thread?.Join(timeout);
        }
        //-----------------------------------------------------------------
        private void Write()
        {
            foreach (var entry in _queue.GetConsumingEnumerable())
            {
                foreach (var appender in _appenders)
                {
                    appender.Write(entry);
                }
            }
        }
    }
}
