/*
 * Sends execution requests with a filter, given directly or as JSON, and gathers the execution
 * reports under each request id. A request becomes ready on the end notice or on an error for its
 * id. Callers poll with the returned id through GetExecutionDetails or GetExecutionsJson and drop
 * the entry with CancelExecutionDetailsRequest or ClearAllData. Handlers add executions under a
 * shared lock that the JSON serialization also takes.
 */
using System;
using System.Collections.Concurrent;
using IBApi;
using Logging;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper
{
    /// <summary>
    /// Requests executions and gathers them per request until a caller removes them.
    /// </summary>
    internal class ExecutionsClass
        : ApiClientBase
    {
        /// <summary>
        /// Held while executions or errors are added and while a response is serialized, so the
        /// list does not change during serialization.
        /// </summary>
        private readonly object _lockObj = new object();
        //-------------------------------------------
        private readonly ConcurrentDictionary<int, ExecutionsDataResponse> _requestData = new ConcurrentDictionary<int, ExecutionsDataResponse>();
        //-------------------------------------------
        public ExecutionsClass(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.ExecDetails += ExecDetailsReceived;
            Client.ExecDetailsEnd += ExecDetailsEnded;
            Client.Error += ErrorReceived;
        }
        //-------------------------------------------
        /// <summary>
        /// Returns the request id, or 0 when not connected.
        /// </summary>
        public int RequestOrderExecutions(ExecutionFilter filter)
        {
            if (!IsConnected())
            {
                Logger?.LogWarning("Not connected, executions are not requested");
                return 0;
            }

            int reqId = GetNextRequestId();
            SetNextRequestId(reqId + 1);
            // Stored before reqExecutions so reports arriving at once find it; the handlers drop
            // reports for unknown ids.
            _requestData[reqId] = new ExecutionsDataResponse { RequestId = reqId };
            Client.ClientSocket.reqExecutions(reqId, filter);
            Logger?.LogTrace($"Executions requested, request id {reqId}");
            return reqId;
        }
        //-------------------------------------------
        /// <summary>
        /// Requests the executions that the filter's JSON describes; 0 for JSON it can't read.
        /// </summary>
        public int RequestOrderExecutions(string filterJson)
        {
            ExecutionFilter filter;
            try
            {
                // Any failure to read the JSON, including malformed text, is logged and turns into
                // 0, the same value as not connected.
                filter = JsonSerializer.Deserialize<ExecutionFilter>(filterJson);
            }
            catch (Exception ex)
            {
                Logger?.Error("Execution filter can't be read", ex);
                return 0;
            }

            return RequestOrderExecutions(filter);
        }
        //-------------------------------------------
        /// <summary>
        /// False until the request has ended; true with null data for an unknown request.
        /// </summary>
        public bool GetExecutionDetails(int reqId, out ExecutionsDataResponse data)
        {
            // An unknown id reports true with null data, so a poller stops waiting;
            // GetExecutionsJson tells that case apart by the null.
            if (!_requestData.TryGetValue(reqId, out data))
            {
                Logger?.LogWarning($"No executions request with id {reqId}");
                return true;
            }

            if (!data.DataIsReady)
            {
                // Data is withheld until the request is ready, so a caller never gets a partly
                // filled list.
                data = null;
                return false;
            }

            return true;
        }
        //-------------------------------------------
        public bool GetExecutionsJson(int reqId, out string json)
        {
            json = null;
            // False both while the request is still open and for an unknown id.
            if (!GetExecutionDetails(reqId, out var data) || data == null)
            {
                return false;
            }

            lock (_lockObj)
            {
                json = JsonSerializer.Serialize(data);
            }
            return true;
        }
        //-------------------------------------------
        public bool CancelExecutionDetailsRequest(int reqId)
        {
            // Only forgets the stored reports; nothing is sent to TWS.
            if (_requestData.TryRemove(reqId, out _))
            {
                return true;
            }

            Logger?.LogWarning($"No executions request with id {reqId}");
            return false;
        }
        //-------------------------------------------
        public bool ClearAllData()
        {
            _requestData.Clear();
            return true;
        }
        //-------------------------------------------
        #region Events

        private void ExecDetailsReceived(int reqId, ExecutionDetailsMessage message)
        {
            if (_requestData.TryGetValue(reqId, out var data))
            {
                lock (_lockObj)
                {
                    data.Executions.Add(message);
                }
            }
        }
        //-------------------------------------------
        private void ExecDetailsEnded(int reqId)
        {
            if (_requestData.TryGetValue(reqId, out var data))
            {
                // From here on GetExecutionDetails hands out the gathered data.
                data.DataIsReady = true;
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
                    // Marks the request ready, so the poller gets the executions gathered so far
                    // along with the error.
                    data.DataIsReady = true;
                }
            }
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
