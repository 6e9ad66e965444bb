/*
 * One tick-by-tick bid/ask update for a request: its time, bid and ask prices and sizes, and tick
 * attributes, kept as received.
 */
using IBApi;
namespace TwsApiWrapper.Models.Messages
{
    public class TickByTickBidAskMessage
    {
        public int ReqId { get; set; }
        public long Time { get; set; }
        public double BidPrice { get; set; }
        public double AskPrice { get; set; }
        public long BidSize { get; set; }
        public long AskSize { get; set; }
        public TickAttribBidAsk TickAttribBidAsk { get; set; }
    }
}
