/*
 * A reply wrapping one tick-by-tick bid/ask message together with its errors.
 */
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models.WrapperResponses
{
    public class TickByTickBidAskDataResponse : BaseWrapperResponse
    {
        public TickByTickBidAskMessage Data { get; set; }
    }
}
