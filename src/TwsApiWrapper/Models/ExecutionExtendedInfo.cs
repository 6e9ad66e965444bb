/*
 * An IBApi Execution plus its receive time; ReceivedUnixTimeUtc is recomputed from ReceivedTimeUtc
 * through Extensions.ToUnixSeconds on every read.
 */
using IBApi;
using System;
using Logging;

namespace TwsApiWrapper.Models
{
    public class ExecutionExtendedInfo
        : Execution
    {
        public DateTime ReceivedTimeUtc { get; set; }
        //--------------------------------------------------------------------
        public ulong ReceivedUnixTimeUtc => Extensions.ToUnixSeconds(ReceivedTimeUtc);
        //--------------------------------------------------------------------
    }
}
