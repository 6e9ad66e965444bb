/*
 * Sends contract-detail requests to TWS and collects the replies under each request id.
 * ContractDetailsReceived adds each contract, and ContractDetailsEnded marks the details complete.
 * When market rules were asked for, ContractDetailsEnded also sends one market-rule request per
 * distinct rule id that the contracts name, and MarketRuleReceived attaches each arriving rule
 * until none is outstanding. An error carrying the request id ends the request at once. Callers
 * poll GetContractDataJson with the returned id and remove the entry themselves, while every
 * change to a stored response, and its serialization, happens under one shared lock.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Logging;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper
{
    /// <summary>
    /// Requests contract details and, when wanted, the market rules they name, and keeps them per
    /// request until a caller removes them.
    /// </summary>
    internal class ContractsClass
        : ApiClientBase
    {
        /// <summary>
        /// Guards the contents of every stored response, since the event handlers add contracts,
        /// rules and errors while callers serialize them.
        /// </summary>
        private readonly object _lockObj = new object();
        //-------------------------------------------
        private readonly ConcurrentDictionary<int, ContractDataResponse> _requestData = new ConcurrentDictionary<int, ContractDataResponse>();
        //-------------------------------------------
        public ContractsClass(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.ContractDetails += ContractDetailsReceived;
            Client.ContractDetailsEnd += ContractDetailsEnded;
            Client.MarketRule += MarketRuleReceived;
            Client.Error += ErrorReceived;
        }
        //-------------------------------------------
        /// <summary>
        /// Returns the request id, or 0 when not connected.
        /// </summary>
        public int RequestContractData(string symbol, string currency, string secType, string exchange, bool marketRulesDataRequired)
        {
            var contractDescription = $"{symbol}/{currency}/{secType}/{exchange}";
            if (!IsConnected())
            {
                Logger?.LogWarning($"Not connected, contract data for {contractDescription} is not requested");
                return 0;
            }

            // Takes the next id and moves the shared counter on by one, so the following request
            // of any kind gets the next number.
            int reqId = GetNextRequestId();
            SetNextRequestId(reqId + 1);
            // Stored before the request goes out, so replies that arrive at once find the entry;
            // the handlers ignore ids that are not stored.
            _requestData[reqId] = new ContractDataResponse
            {
                RequestId = reqId,
                ContractDescription = contractDescription,
                MarketRulesDataRequired = marketRulesDataRequired
            };
            Client.ClientSocket.reqContractDetails(reqId, CreateContract(symbol, currency, secType, exchange));
            Logger?.LogTrace($"Contract data for {contractDescription} requested, request id {reqId}");
            return reqId;
        }
        //-------------------------------------------
        /// <summary>
        /// True with the JSON once the details, and the market rules if asked for, have all arrived
        /// or an error ended the request.
        /// </summary>
        public bool GetContractDataJson(int reqId, out string json)
        {
            json = null;
            if (!_requestData.TryGetValue(reqId, out var data))
            {
                Logger?.LogWarning($"No contract data request with id {reqId}");
                return false;
            }

            lock (_lockObj)
            {
                // Not ready while details are still coming, or while rules were asked for and some
                // are outstanding; an error sets both flags, so a failed request is returned with
                // its errors.
                if (!data.ContractsDataReady || (data.MarketRulesDataRequired && !data.MarketRulesDataReady))
                {
                    return false;
                }

                // Serialized inside the lock so no handler adds contracts or rules part way
                // through.
                json = JsonSerializer.Serialize(data);
                return true;
            }
        }
        //-------------------------------------------
        public bool RemoveContractData(int reqId)
        {
            // Besides ClearAllData this is the only way an entry leaves; replies that arrive later
            // for this id are dropped by the handlers.
            if (_requestData.TryRemove(reqId, out _))
            {
                return true;
            }

            Logger?.LogWarning($"No contract data request with id {reqId}");
            return false;
        }
        //-------------------------------------------
        public bool ClearAllData()
        {
            _requestData.Clear();
            return true;
        }
        //-------------------------------------------
        private static IEnumerable<int> MarketRuleIds(ContractExtendedInfo contract)
        {
            // Reads the comma-separated rule ids, skipping parts that are not integers and any
            // repeats: "26,26,x,240" gives 26 and 240, and a missing list becomes the single part
            // "", which fails to parse and yields nothing.
            return (contract.ContractDetails?.MarketRuleIds ?? "").Split(',')
                .Select(id => int.TryParse(id, out var ruleId) ? ruleId : (int?)null)
                .Where(id => id.HasValue).Select(id => id.Value).Distinct();
        }
        //-------------------------------------------
        #region Events

        private void ContractDetailsReceived(ContractDetailsMessage message)
        {
            if (_requestData.TryGetValue(message.RequestId, out var data))
            {
                lock (_lockObj)
                {
                    data.Contracts.Add(new ContractExtendedInfo
                    {
                        ContractDetails = message.ContractDetails,
                        MarketRules = new List<MarketRuleMessage>()
                    });
                }
            }
        }
        //-------------------------------------------
        /// <summary>
        /// With market rules wanted, asks once for each distinct rule id that the contracts name.
        /// </summary>
        private void ContractDetailsEnded(int reqId)
        {
            if (!_requestData.TryGetValue(reqId, out var data))
            {
                return;
            }

            int[] ruleIds;
            lock (_lockObj)
            {
                data.ContractsDataReady = true;
                if (!data.MarketRulesDataRequired)
                {
                    return;
                }

                // Example: two contracts naming "26,240" and "240" give ids 26 and 240, so two
                // rule requests go out and the request waits on both.
                ruleIds = data.Contracts.SelectMany(MarketRuleIds).Distinct().ToArray();
                data.MarketRuleIdsToRequest = new HashSet<int>(ruleIds);
                // With no rule ids named, no rule will arrive, so the request counts as complete
                // at once.
                data.MarketRulesDataReady = ruleIds.Length == 0;
            }

            // Sent outside the lock, from the copied array, so the lock is not held while calling
            // the socket.
            foreach (var ruleId in ruleIds)
            {
                Client.ClientSocket.reqMarketRule(ruleId);
                Logger?.LogTrace($"Market rule {ruleId} requested for request id {reqId}");
            }
        }
        //-------------------------------------------
        /// <summary>
        /// Puts the rule on every waiting contract that names it.
        /// </summary>
        private void MarketRuleReceived(MarketRuleMessage message)
        {
            lock (_lockObj)
            {
                foreach (var data in _requestData.Values)
                {
                    // A rule answers every request still waiting for that id; requests not waiting
                    // for it are skipped, and the same rule arriving again changes nothing once
                    // its id is removed.
                    if (!data.MarketRuleIdsToRequest.Remove(message.MarketRuleId))
                    {
                        continue;
                    }

                    // Only contracts whose own list names the rule get it; with 26 and 240
                    // outstanding, receiving 26 leaves {240} and the request stays not ready.
                    foreach (var contract in data.Contracts.Where(c => MarketRuleIds(c).Contains(message.MarketRuleId)))
                    {
                        contract.MarketRules.Add(message);
                    }
                    data.MarketRulesDataReady = data.MarketRuleIdsToRequest.Count == 0;
                }
            }
        }
        //-------------------------------------------
        /// <summary>
        /// An error for the request ends it.
        /// </summary>
        private void ErrorReceived(ErrorMessage error)
        {
            if (error.RequestId.HasValue && _requestData.TryGetValue(error.RequestId.Value, out var data))
            {
                lock (_lockObj)
                {
                    data.Errors = AddError(data.Errors, error);
                    // Both flags are set so the next poll returns the data gathered so far with
                    // the error, instead of waiting for further replies.
                    data.ContractsDataReady = true;
                    data.MarketRulesDataReady = true;
                }
            }
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
