/*
 * Subscribes to TWS tick-by-tick bid/ask data and keeps one subscription per contract, mapped both
 * ways: from the contract description to its request id, and from the request id to its newest
 * tick and errors. Asking again for a subscribed contract returns the existing id. Unsubscribing
 * removes both entries and then cancels at TWS. Tick and error handlers write the shared response
 * object under one lock, which the JSON reader also takes.
 */
using System.Collections.Concurrent;
using Logging;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper
{
    /// <summary>
    /// Keeps tick-by-tick bid/ask subscriptions, one per contract, with the newest tick and the
    /// errors of each.
    /// </summary>
    internal class TickerClass
        : ApiClientBase
    {
        /// <summary>
        /// Guards the newest-tick object of every subscription between the handlers and the reader.
        /// </summary>
        private readonly object _lockObj = new object();
        //-------------------------------------------
        private readonly ConcurrentDictionary<string, int> _contractReqIds = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Maps the request id to its newest data.
        /// </summary>
        private readonly ConcurrentDictionary<int, TickByTickBidAskData> _requestData = new ConcurrentDictionary<int, TickByTickBidAskData>();
        //-------------------------------------------
        public TickerClass(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.TickByTickBidAsk += TickByTickBidAskReceived;
            Client.Error += ErrorReceived;
        }
        //-------------------------------------------
        /// <summary>
        /// Subscribes to the contract's bid/ask ticks; the same contract asked again gets the same
        /// request id. Returns 0 when not connected.
        /// </summary>
        public int SubscribeToLastTickByTickData(string symbol, string currency, string secType, string exchange, bool ignoreSizeChange)
        {
            var contractDescription = $"{symbol}/{currency}/{secType}/{exchange}";
            // Checked before the connection, so an existing id comes back even while disconnected;
            // the exchange is part of the key, so the same symbol on two exchanges gets two
            // subscriptions.
            if (_contractReqIds.TryGetValue(contractDescription, out var existingReqId))
            {
                Logger?.LogDebug($"Tick-by-tick data for {contractDescription} is already subscribed, request id {existingReqId}");
                return existingReqId;
            }

            if (!IsConnected())
            {
                Logger?.LogWarning($"Not connected, tick-by-tick data for {contractDescription} is not requested");
                return 0;
            }

            int reqId = GetNextRequestId();
            SetNextRequestId(reqId + 1);
            // Both maps are filled before the request goes out, so ticks that arrive at once are
            // kept.
            _requestData[reqId] = new TickByTickBidAskData { ContractDescription = contractDescription };
            _contractReqIds[contractDescription] = reqId;
            // Asks for no past ticks, so only live bid/ask ticks follow.
            Client.ClientSocket.reqTickByTickData(reqId, CreateContract(symbol, currency, secType, exchange), "BidAsk", 0, ignoreSizeChange);
            Logger?.LogTrace($"Tick-by-tick data for {contractDescription} requested, request id {reqId}");
            return reqId;
        }
        //-------------------------------------------
        public bool UnsubscribeFromLastTickByTickData(int reqId)
        {
            if (!_requestData.TryRemove(reqId, out var data))
            {
                Logger?.LogWarning($"No tick-by-tick subscription with request id {reqId}");
                return false;
            }

            // The contract's mapping is dropped too, so the contract can be subscribed afresh
            // under a new id.
            _contractReqIds.TryRemove(data.ContractDescription, out _);
            Client?.ClientSocket?.cancelTickByTickData(reqId);
            Logger?.LogTrace($"Tick-by-tick data for request id {reqId} cancelled");
            return true;
        }
        //-------------------------------------------
        /// <summary>
        /// Gives the newest tick and the errors of the subscription; false before anything arrived.
        /// </summary>
        public bool GetLastTickByTickDataJson(int reqId, out string json)
        {
            json = null;
            if (!_requestData.TryGetValue(reqId, out var data))
            {
                Logger?.LogWarning($"No tick-by-tick subscription with request id {reqId}");
                return false;
            }

            lock (_lockObj)
            {
                // An error alone also creates this object, so the call can return true with errors
                // and no tick.
                if (data.LastMessage == null)
                {
                    return false;
                }

                json = JsonSerializer.Serialize(data.LastMessage);
                return true;
            }
        }
        //-------------------------------------------
        /// <summary>
        /// Cancels every subscription.
        /// </summary>
        public void Dispose()
        {
            // Keys is a snapshot, so removing entries inside the loop does not disturb it.
            foreach (var reqId in _requestData.Keys)
            {
                UnsubscribeFromLastTickByTickData(reqId);
            }
        }
        //-------------------------------------------
        #region Events

        private void TickByTickBidAskReceived(TickByTickBidAskMessage message)
        {
            if (_requestData.TryGetValue(message.ReqId, out var data))
            {
                lock (_lockObj)
                {
                    // Created on the first tick or error; later ticks replace only the data and
                    // keep the errors gathered so far.
                    data.LastMessage ??= new TickByTickBidAskDataResponse();
                    data.LastMessage.Data = message;
                }
            }
        }
        //-------------------------------------------
        private void ErrorReceived(ErrorMessage error)
        {
            if (error.RequestId.HasValue && _requestData.TryGetValue(error.RequestId.Value, out var data))
            {
                lock (_lockObj)
                {
                    data.LastMessage ??= new TickByTickBidAskDataResponse();
                    data.LastMessage.Errors = AddError(data.LastMessage.Errors, error);
                }
            }
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
