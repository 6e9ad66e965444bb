/*
 * An open order as received: its contract, order and order state together.
 */
using IBApi;

namespace TwsApiWrapper.Models.Messages
{
    public class OpenOrderMessage
    {
        public Contract Contract { get; set; }
        public Order Order { get; set; }
        public OrderState OrderState { get; set; }
    }
}
