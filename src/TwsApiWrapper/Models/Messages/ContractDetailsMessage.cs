/*
 * Contract details received, tagged with the request id they answer.
 */
using IBApi;

namespace TwsApiWrapper.Models.Messages
{
    public class ContractDetailsMessage
    {
        public int RequestId { get; set; }
        public ContractDetails ContractDetails { get; set; }
    }
}
