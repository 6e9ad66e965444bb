using System;

namespace Logging
{
    /// <summary>
    /// Writes log records of one logger type; records are queued and written by the log writer.
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);

        void Error(string message);

        void Error(string message, Exception exception);

        void LogTrace(string message);

        void LogDebug(string message);

        void LogInformation(string message);

        void LogWarning(string message);
    }
}
