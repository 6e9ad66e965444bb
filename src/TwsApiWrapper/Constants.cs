namespace TwsApiWrapper
{
    /// <summary>
    /// Constants shared by the wrapper's functions
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Marks a log record about a state that should not occur
        /// </summary>
        public const string UNEXPECTED = "Unexpected state";

        /// <summary>
        /// Format of the execution times that TWS reports and that execution filters take
        /// </summary>
        public const string ExecutionFilterDateTimeFormat = "yyyyMMdd-HH:mm:ss";
    }
}
