/*
 * A market rule id with its table of price increments.
 */
using IBApi;

namespace TwsApiWrapper.Models.Messages
{
    public class MarketRuleMessage
    {
        public int MarketRuleId { get; set; }
        public PriceIncrement[] PriceIncrements { get; set; }
    }
}
