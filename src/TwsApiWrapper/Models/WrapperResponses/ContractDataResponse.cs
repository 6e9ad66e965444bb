/*
 * Reply to a contract lookup, holding a request id, contracts with their market rules, and errors.
 * Members marked IgnoreDataMember are skipped by serializers that honor that attribute; they track
 * internal progress in gathering contracts and market rules.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace TwsApiWrapper.Models.WrapperResponses
{
    public class ContractDataResponse : BaseWrapperResponse
    {
        public int RequestId { get; set; }
        public ICollection<ContractExtendedInfo> Contracts { get; set; }
        //-------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contractDescription;
        [IgnoreDataMember]
        public string ContractDescription
        {
            get => _contractDescription;
            set => _contractDescription = value;
        }
        //-------------------------------------------
        [IgnoreDataMember]
        internal bool MarketRulesDataRequired { get; set; }
        [IgnoreDataMember]
        internal bool ContractsDataReady { get; set; }
        [IgnoreDataMember]
        internal bool MarketRulesDataReady { get; set; }
        [IgnoreDataMember]
        internal ISet<int> MarketRuleIdsToRequest { get; set; }
        //-------------------------------------------
        public ContractDataResponse()
        {
            Contracts = new List<ContractExtendedInfo>();
            MarketRulesDataRequired = false;
            ContractsDataReady = false;
            MarketRulesDataReady = false;
            // The constructor starts with empty collections and every flag false, so code can add
            // to Contracts and MarketRuleIdsToRequest at once; the set stores each rule id only
            // once, however often it is added.
            MarketRuleIdsToRequest = new HashSet<int>();
        }
    }
}
