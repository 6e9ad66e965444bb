/*
 * An order status reply with fill amounts and prices as decimals, plus the receive time as a Unix
 * value.
 */
namespace TwsApiWrapper.Models.WrapperResponses
{
    public class OrderStatusDataResponse : BaseWrapperResponse
    {
        public string Status { get; set; }
        public decimal Filled { get; set; }
        public decimal Remaining { get; set; }
        public decimal AvgFillPrice { get; set; }
        public ulong ReceivedUnixTimeUtc { get; set; }
    }
}
