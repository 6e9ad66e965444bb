/*
 * Tick-by-tick subscription state: its contract description and the last response kept.
 */
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper.Models
{
    public class TickByTickBidAskData
    {
        public string ContractDescription { get; set; }
        public TickByTickBidAskDataResponse LastMessage { get; set; }
    }
}
