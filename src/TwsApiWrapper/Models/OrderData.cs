/*
 * Per-order record: the order id, a generic message payload and the errors collected for that
 * order.
 */
using Logging;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models
{
    public class OrderData<TMessageData>
    {
        public int OrderId { get; set; }
        public TMessageData Data { get; set; }
        public CappedList<ErrorMessage> Errors { get; set; }
    }
}
