/*
 * An order status update with fill quantities and prices; unlike messages derived from
 * MessageWithTimestamp, its receive time must be set by whoever creates it.
 */
using System;
using Logging;

namespace TwsApiWrapper.Models.Messages
{
    public class OrderStatusMessage
    {
        public string Status { get; set; }
        public double Filled { get; set; }
        public double Remaining { get; set; }
        public double AvgFillPrice { get; set; }
        public int PermId { get; set; }
        public int ParentId { get; set; }
        public double LastFillPrice { get; set; }
        public int ClientId { get; set; }
        public string WhyHeld { get; set; }
        public double MktCapPrice { get; set; }
        /// <summary>
        /// If it is left unset it stays DateTime.MinValue; ReceivedUnixTimeUtc below is derived
        /// from it on each read.
        /// </summary>
        public DateTime ReceivedTimeUtc { get; set; }
        //--------------------------------------------------------------------
        public ulong ReceivedUnixTimeUtc => Extensions.ToUnixSeconds(ReceivedTimeUtc);
        //--------------------------------------------------------------------
    }
}
