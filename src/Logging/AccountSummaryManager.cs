/*
 * Tracks account summary requests sent through the IBApi client socket and holds their replies
 * until a caller collects them. RequestAccountSummary reuses an existing request for the same
 * group and tags, or sends a new one and records it in two maps that stay in step: key to request
 * id, and request id to its AccountSummaryData. The handlers wired in the constructor append
 * incoming rows and errors under one lock. TryGetResponse serializes and clears the gathered data
 * under the same lock.
 */
using System.Collections.Concurrent;
using Localization;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperResponses;

namespace Logging
{
    internal class AccountSummaryManager
        : ApiClientBase
    {
        private const int AccountDataLimit = 100;
        /// <summary>
        /// Cap given to every CappedList this class creates, for summary rows and errors alike.
        /// </summary>
        private const int AccountDataLimitDefault = 100;
        /// <summary>
        /// Static, so one lock is shared by every instance; it guards the Response objects that the
        /// handlers fill and TryGetResponse reads and resets.
        /// </summary>
        private static readonly object _lockObj = new object();
        /// <summary>
        /// Set by an end message for any request id and not cleared in this class, so after the
        /// first end message TryGetResponse stops waiting for every request.
        /// </summary>
        private bool _accountSummaryIsReady;
        //-------------------------------------------
        private readonly ConcurrentDictionary<string, int> _paramsSummaryReqIds = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Paired with _paramsSummaryReqIds, so a live request has an entry in both maps; the
        /// handlers consult only this map, so messages for ids missing here are dropped.
        /// </summary>
        private readonly ConcurrentDictionary<int, AccountSummaryData> _requestData = new ConcurrentDictionary<int, AccountSummaryData>();
        //-------------------------------------------
        public AccountSummaryManager(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.AccountSummary += AccountSummaryReceived;
            Client.AccountSummaryEnd += AccountSummaryEnded;
            Client.Error += ErrorReceived;
        }
        //-------------------------------------------
        public int RequestAccountSummary(string group, string tags)
        {
            // Failure is reported as 0 throughout this method, and nothing is sent in that case.
            if (string.IsNullOrEmpty(group) || string.IsNullOrEmpty(tags))
            {
                Logger?.LogWarning(StringTable.ResourceString49());
                return 0;
            }

            // The key wraps group and tags in fixed resource strings, so equal pairs give equal
            // keys and share one request.
            var paramsSummary = StringTable.ResourceString50() + group
                             + StringTable.ResourceString51() + tags
                             + StringTable.ResourceString40();

            // Example: the first call for a pair while the counter holds 5 sends request 5 and
            // moves the counter to 6; a repeat call for that pair returns 5 here without
            // contacting the server.
            if (_paramsSummaryReqIds.TryGetValue(paramsSummary, out var existingReqId))
            {
                Logger?.LogDebug(StringTable.ResourceString52() + string.Format(StringTable.ResourceString53(), paramsSummary, existingReqId));
                return existingReqId;
            }
            //-------------------------------------------
            if (Client?.ClientSocket?.IsConnected() == true)
            {
                // request new data from IB
                int reqId = GetNextRequestId();
                // Advancing the shared counter right after reading it keeps later requests from
                // any ApiClientBase subclass off this id.
                SetNextRequestId(reqId + 1);
                Client.ClientSocket.reqAccountSummary(reqId, group, tags);
                Logger?.LogTrace(StringTable.ResourceString54() + string.Format(StringTable.ResourceString55(), reqId, paramsSummary));
                // create new request data
                if (!_paramsSummaryReqIds.TryAdd(paramsSummary, reqId))
                {
                    // The add fails if the same key was added after the lookup above, for example
                    // by a concurrent call.
                    Logger?.LogWarning(StringTable.ResourceString64() + string.Format(StringTable.ResourceString65(), paramsSummary, reqId));
                    return 0;
                }
                Logger?.LogTrace(StringTable.ResourceString56() + string.Format(StringTable.ResourceString57(), paramsSummary, reqId));

                var accountSummaryData = new AccountSummaryData
                {
                    ParamsSummary = paramsSummary
                };
                if (!_requestData.TryAdd(reqId, accountSummaryData))
                {
                    Logger?.LogWarning(StringTable.ResourceString60() + string.Format(StringTable.ResourceString61(), reqId));
                    // Removing the key keeps the two maps paired, so a later call for the same
                    // pair can try again.
                    if (!_paramsSummaryReqIds.TryRemove(paramsSummary, out _))
                    {
                        Logger?.LogWarning(StringTable.ResourceString62() + string.Format(StringTable.ResourceString63(), paramsSummary, reqId));
                    }
                    return 0;
                }
                Logger?.LogTrace(StringTable.ResourceString58() + string.Format(StringTable.ResourceString59(), reqId));
                return reqId;
            }

            Logger?.LogWarning(StringTable.ResourceString66());
            return 0;
            //-------------------------------------------
        }
        //-------------------------------------------
        public bool CancelAccountSummaryRequest(int reqId)
        {
            // stop the request
            if (_requestData.TryGetValue(reqId, out var requestData))
            {
                // The cancel is sent only for tracked ids; an unknown id falls through to the
                // warning and returns false.
                Client?.ClientSocket?.cancelAccountSummary(reqId);
                Logger?.LogTrace(StringTable.ResourceString67() + string.Format(StringTable.ResourceString68(), reqId));

                // Stays true only if both map entries are removed; the cancel has been sent either
                // way.
                bool requestDeleted = true;
                // delete req id from list of requests
                if (requestData.ParamsSummary != null && _paramsSummaryReqIds.TryRemove(requestData.ParamsSummary, out _))
                {
                    Logger?.LogTrace(StringTable.ResourceString69() + string.Format(StringTable.ResourceString63(), requestData.ParamsSummary, reqId));
                }
                else
                {
                    requestDeleted = false;
                    Logger?.LogWarning(StringTable.ResourceString70() + requestData.ParamsSummary + StringTable.ResourceString40());
                }
                // delete data from request list
                if (!_requestData.TryRemove(reqId, out _))
                {
                    requestDeleted = false;
                    Logger?.LogWarning(string.Format(StringTable.ResourceString71(), reqId));
                }
                // end of job
                return requestDeleted;
            }
            
            Logger?.LogWarning(StringTable.ResourceString72() + string.Format(StringTable.ResourceString73(), reqId));
            return false;
        }
        //-------------------------------------------
        public void CancelAllRequests()
        {
            // Each id held in the key map is cancelled, then both maps are emptied, so the
            // handlers ignore later events for those ids.
            foreach (var reqId in _paramsSummaryReqIds.Values)
            {
                Client?.ClientSocket?.cancelAccountSummary(reqId);
                Logger?.LogTrace(StringTable.ResourceString67() + string.Format(StringTable.ResourceString68(), reqId));
            }
            _paramsSummaryReqIds.Clear();
            _requestData.Clear();
        }
        //-------------------------------------------
        public bool TryGetResponse(int reqId, out string result)
        {
            // Returns false before any end message or for an unknown id; returns true for a
            // tracked id, with result null when nothing new has arrived since the last read.
            result = null;

            if (!_accountSummaryIsReady)
            {
                Logger?.LogTrace(StringTable.ResourceString74());
                return false;
            }
            
            if (_requestData.TryGetValue(reqId, out var requestData))
            {
                lock (_lockObj)
                {
                    // the request was finished and data still exists
                    if (requestData.Response != null)
                    {
                        result = JsonSerializer.Serialize(requestData.Response);
                        // Clearing Response hands out each batch once, and the next row or error
                        // starts a fresh Response. Doing it inside the lock stops a handler adding
                        // a row between serializing and clearing.
                        requestData.Response = null;
                    }
                    else
                    {
                        Logger?.LogInformation(StringTable.ResourceString75() + string.Format(StringTable.ResourceString76(), reqId));
                    }
                    return true;
                }
            }
            
            Logger?.LogWarning(StringTable.ResourceString77() + string.Format(StringTable.ResourceString78(), reqId));
            return false;
        }
        //-------------------------------------------
        #region Events

        private void AccountSummaryReceived(int reqId, AccountSummaryMessage accountSummary)
        {
            Logger?.LogInformation(string.Format(StringTable.ResourceString79(), reqId));
            // Rows for untracked ids, such as after a cancel, are logged and then dropped.
            if (_requestData.TryGetValue(reqId, out var requestData))
            {
                lock (_lockObj)
                {
                    // Response is null at the start and after each read, and DataList is null when
                    // an error created Response first; each case builds what is missing around
                    // this row.
                    if (requestData.Response == null)
                    {
                        requestData.Response = new AccountSummaryDataResponse
                        {
                            DataList = new CappedList<AccountSummaryMessage>(
                                AccountDataLimitDefault,
                                accountSummary)
                        };
                    }
                    else if (requestData.Response.DataList == null)
                    {
                        requestData.Response.DataList = new CappedList<AccountSummaryMessage>(
                            AccountDataLimitDefault,
                            accountSummary);
                    }
                    else
                    {
                        requestData.Response.DataList.Add(accountSummary);
                    }
                }
            }
        }
        //-------------------------------------------
        private void AccountSummaryEnded(int reqId)
        {
            _accountSummaryIsReady = true;
            Logger?.LogInformation(StringTable.ResourceString80());
        }
        //-------------------------------------------
        private void ErrorReceived(ErrorMessage error)
        {
            // Only errors carrying the id of a tracked request are stored.
            if (error.RequestId.HasValue 
                && _requestData.TryGetValue(error.RequestId.Value, out var requestData))
            {
                lock (_lockObj)
                {
                    // Mirrors the row handler, so the rows and errors for one id end up in the
                    // same Response.
                    if (requestData.Response == null)
                    {
                        requestData.Response = new AccountSummaryDataResponse
                        {
                            Errors = new CappedList<ErrorMessage>(
                                AccountDataLimitDefault,
                                error)
                        };
                    }
                    else if (requestData.Response.Errors == null)
                    {
                        requestData.Response.Errors = new CappedList<ErrorMessage>(
                            AccountDataLimitDefault,
                            error);
                    }
                    else
                    {
                        requestData.Response.Errors.Add(error);
                    }
                }
            }
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
