/*
 * Pairs IBApi contract details with the market rules listed for that contract.
 */
using IBApi;
using System.Collections.Generic;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models
{
    public class ContractExtendedInfo
    {
        public ContractDetails ContractDetails { get; set; }
        public IList<MarketRuleMessage> MarketRules { get; set; }
    }
}
