/*
 * Base for messages that record when they were created: the constructor stamps the current UTC
 * time both as DateTime ticks and through Extensions.ToUnixSeconds.
 */
using System;
using System.Diagnostics;
using Logging;

namespace TwsApiWrapper.Models.Messages
{
    public abstract class MessageWithTimestamp
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _timestamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ulong _unixTime;
        //-----------------------------------------------------------------
        public long Timestamp
        {
            get => _timestamp;
            set => _timestamp = value;
        }
        //-----------------------------------------------------------------
        public ulong UnixTime
        {
            get => _unixTime;
            set => _unixTime = value;
        }
        //-----------------------------------------------------------------
        public MessageWithTimestamp()
        {
            // Both values come from one UtcNow read, so at construction they describe the same
            // instant; the setters can later overwrite either one on its own.
            var utcNow = DateTime.UtcNow;
            Timestamp = utcNow.Ticks;
            UnixTime = Extensions.ToUnixSeconds(utcNow);
        }
        //-----------------------------------------------------------------
    }
}
