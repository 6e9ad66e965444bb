using System;
using System.IO;

namespace Logging
{
    /// <summary>
    /// Writes log records somewhere
    /// </summary>
    internal interface IAppender
    {
        void Write(LogEntry entry);
    }

    /// <summary>
    /// Writes log records to the standard output
    /// </summary>
    internal class ConsoleAppender : IAppender
    {
        public void Write(LogEntry entry) => Console.Out.WriteLine(entry);
    }

    /// <summary>
    /// Writes log records to a file that it creates under its directory
    /// </summary>
    internal class FileAppender : IAppender
    {
        private readonly string _directory;
        private readonly object _lockObj = new object();
        private StreamWriter _writer;
        //-----------------------------------------------------------------
        public FileAppender(string directory)
        {
            _directory = directory;
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Opens the file, creating the directory when needed
        /// </summary>
        public void Open()
        {
            Directory.CreateDirectory(_directory);
            _writer = new StreamWriter(Path.Combine(_directory, $"TwsApiWrapper_{DateTime.UtcNow:yyyyMMdd}.log"), true) { AutoFlush = true };
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Flushes what was written to the file
        /// </summary>
        public void Flush()
        {
            lock (_lockObj)
            {
                _writer?.Flush();
            }
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// Closes the file
        /// </summary>
        public void Close()
        {
            lock (_lockObj)
            {
                _writer?.Dispose();
                _writer = null;
            }
        }
        //-----------------------------------------------------------------
        public void Write(LogEntry entry)
        {
            lock (_lockObj)
            {
                _writer?.WriteLine(entry);
            }
        }
    }
}
