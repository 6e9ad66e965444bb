/*
 * Sets up and tears down one process-wide logging pipeline held in static fields. Initialize
 * builds a queue, a logger factory over that queue, a file appender, an optional console appender,
 * and a writer started over the queue and appenders. Shutdown, or a re-initialization with a
 * different type or directory, stops that pipeline through StopLogging. A mutex serializes
 * Initialize and Shutdown. Logging is on only while a non-empty directory is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Logging
{
    public class LogManager
    {
        private const int ShutdownTimeoutSeconds = 5;
        /// <summary>
        /// Shared by the factory and the writer; a new one is created on each enabled
        /// initialization.
        /// </summary>
        private static BlockingCollection<LogEntry> entryQueue;
        private static LoggerFactory loggerFactory;
        private static ConsoleAppender consoleAppender;
        private static FileAppender fileAppender;
        private static LogWriter logWriter;
        private static Type loggerType;
        private static string currentLogDirectory;
        /// <summary>
        /// Taken by Initialize and Shutdown only; GetLogger and FlushFileAppender read the fields
        /// without it.
        /// </summary>
        private static readonly Mutex syncMutex = new Mutex();
        protected static ILogger rootLogger;
        /// <summary>
        /// Null or "" for the directory means disabled.
        /// </summary>
        private static bool IsEnabled() => !string.IsNullOrEmpty(currentLogDirectory);

        protected static ILogger GetLogger(Type type)
        {
            // Yields null when disabled or before any enabled Initialize.
            return (IsEnabled() ? loggerFactory?.CreateLogger(type) : null);
        }

        protected static void Initialize(Type type, string logDirectory, bool logToConsole)
        {
            syncMutex.WaitOne();
            try
            {
                if (loggerFactory != null)
                {
                    // Any change of type or directory stops the running pipeline first, and errors
                    // from stopping are swallowed so setup still proceeds.
                    if (type != loggerType || logDirectory != currentLogDirectory)
                    {
                        try
                        {
                            StopLogging();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Same type and directory: the running pipeline is kept and logToConsole
                        // is ignored.
                        return;
                    }
                }
                currentLogDirectory = logDirectory;
                loggerType = type;
                if (IsEnabled())
                {
                    entryQueue = new BlockingCollection<LogEntry>();
                    loggerFactory = new LoggerFactory(entryQueue);
                    fileAppender = new FileAppender(logDirectory);
                    // The file is opened before the writer starts draining the queue.
                    fileAppender.Open();
                    List<IAppender> appenders = new List<IAppender>(2) { fileAppender };
                    if (logToConsole)
                    {
                        consoleAppender = new ConsoleAppender();
                        appenders.Add(consoleAppender);
                    }

                    logWriter = new LogWriter(entryQueue, appenders);
                    logWriter.Start();
                    rootLogger = loggerFactory.CreateLogger(type);
                }
                else
                {
                    loggerFactory = null;
                    rootLogger = null;
                }
            }
            finally
            {
                syncMutex.ReleaseMutex();
            }
        }

        protected static void FlushFileAppender()
        {
            fileAppender?.Flush();
        }
        
        protected static void Shutdown()
        {
            syncMutex.WaitOne();
            try
            {
                try
                {
                    StopLogging();
                }
                catch
                {
                }
            }
            finally
            {
                syncMutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// rootLogger and consoleAppender are not cleared here.
        /// </summary>
        private static void StopLogging()
        {
            // The queue stops accepting entries before the writer is stopped, waiting at most
            // ShutdownTimeoutSeconds.
            entryQueue?.CompleteAdding();
            logWriter?.Stop(TimeSpan.FromSeconds(ShutdownTimeoutSeconds));
            fileAppender?.Close();
            // Nulling the directory makes IsEnabled false, so GetLogger returns null afterwards.
            loggerType = null;
            currentLogDirectory = null;
            fileAppender = null;
            entryQueue = null;
            logWriter = null;
            loggerFactory = null;
        }
    }
}
