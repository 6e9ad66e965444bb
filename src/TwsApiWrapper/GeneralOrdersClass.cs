/*
 * Places, modifies and cancels orders through the TWS socket, taking order ids from a counter that
 * the next-valid-id event raises. It keeps three stores: the orders sent in this session by id,
 * the open orders from the last open-orders request, and the newest status with errors for each
 * order. The first next-valid-id event also releases WaitTillConnectionActive. The connection is
 * checked and the order JSON read before an id is taken, so failures consume no id. Status and
 * error handlers update the per-order record under a shared lock that the status serialization
 * also takes.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Logging;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperRequests;

namespace TwsApiWrapper
{
    /// <summary>
    /// Places, modifies and cancels orders, and keeps the open orders and the order statuses with
    /// the errors of each order.
    /// </summary>
    internal class GeneralOrdersClass
        : ApiClientBase
    {
        /// <summary>
        /// How long to wait for the first valid order id, the sign that the connection is active.
        /// </summary>
        private static readonly TimeSpan ConnectionWaitTime = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Guards the order-id counter against the next-valid-id event, and guards the per-order
        /// status records.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Set by the first next-valid-id event and never reset in this class, so later waits
        /// return at once.
        /// </summary>
        private readonly ManualResetEventSlim _connectionActive = new ManualResetEventSlim();
        /// <summary>
        /// Next id to hand out; the next-valid-id event can raise it but never lowers it.
        /// </summary>
        private int _nextOrderId;
        /// <summary>
        /// False from the start of an open-orders request until its end notice arrives.
        /// </summary>
        private bool _allOpenOrdersReceived;
        //-------------------------------------------
        /// <summary>
        /// Orders placed in this session, to be modified or cancelled by id.
        /// </summary>
        private readonly ConcurrentDictionary<int, OrderRequest> _orders = new ConcurrentDictionary<int, OrderRequest>();
        /// <summary>
        /// Open orders by order id, holding the newest message per id; filled or cancelled orders
        /// are taken out.
        /// </summary>
        private readonly ConcurrentDictionary<int, OpenOrderMessage> _openOrders = new ConcurrentDictionary<int, OpenOrderMessage>();
        /// <summary>
        /// Newest status and collected errors per order id; an entry can exist from an error alone.
        /// </summary>
        private readonly ConcurrentDictionary<int, OrderData<OrderStatusMessage>> _ordersStatuses = new ConcurrentDictionary<int, OrderData<OrderStatusMessage>>();
        //-------------------------------------------
        public GeneralOrdersClass(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.NextValidId += NextValidIdReceived;
            Client.OpenOrder += OpenOrderReceived;
            Client.OpenOrderEnd += OpenOrderEnded;
            Client.OrderStatus += OrderStatusReceived;
            Client.Error += ErrorReceived;
        }
        //-------------------------------------------
        /// <summary>
        /// Waits a bounded time for the first valid order id; false when it did not come.
        /// </summary>
        public bool WaitTillConnectionActive() => _connectionActive.Wait(ConnectionWaitTime);
        //-------------------------------------------
        /// <summary>
        /// Places the order that the JSON describes under the next order id and returns that id, or
        /// 0 when not connected or the JSON can't be read.
        /// </summary>
        public int RequestOrderPlacement(string orderRequestJson)
        {
            var request = ReadOrderRequest(orderRequestJson);
            if (request == null)
            {
                return 0;
            }

            // Increment returns the new value, so subtracting one hands out the old one: with the
            // counter at 5 this order gets 5 and the next gets 6.
            var orderId = Interlocked.Increment(ref _nextOrderId) - 1;
            return PlaceOrder(orderId, request);
        }
        //-------------------------------------------
        /// <summary>
        /// Sends the order again with the JSON's values; returns its id, or 0 for an order not
        /// placed in this session.
        /// </summary>
        public int RequestOrderModification(int orderId, string orderRequestJson)
        {
            // Only orders placed in this session can be modified; placeOrder is sent again under
            // the same id, which TWS treats as a change to that order.
            if (!_orders.ContainsKey(orderId))
            {
                Logger?.LogWarning($"No order with id {orderId} to modify");
                return 0;
            }

            var request = ReadOrderRequest(orderRequestJson);
            return request == null ? 0 : PlaceOrder(orderId, request);
        }
        //-------------------------------------------
        /// <summary>
        /// True when the cancellation was sent; false when not connected or the order is unknown.
        /// </summary>
        public bool RequestOrderCancellation(int orderId)
        {
            if (!IsConnected() || !_orders.ContainsKey(orderId))
            {
                Logger?.LogWarning($"Order {orderId} can't be cancelled: not connected or no such order");
                return false;
            }

            Client.ClientSocket.cancelOrder(orderId);
            Logger?.LogTrace($"Cancellation of order {orderId} requested");
            return true;
        }
        //-------------------------------------------
        public bool RequestAllOpenOrders()
        {
            if (!IsConnected())
            {
                Logger?.LogWarning("Not connected, open orders are not requested");
                return false;
            }

            // Cleared first so the list and the done flag reflect only the answer to this request.
            ClearAllOpenOrdersData();
            Client.ClientSocket.reqAllOpenOrders();
            return true;
        }
        //-------------------------------------------
        public bool AllOpenOrdersReceived() => _allOpenOrdersReceived;
        //-------------------------------------------
        public bool GetOpenOrdersJson(out string json)
        {
            // Gives the current set even while replies are still arriving; AllOpenOrdersReceived
            // tells whether it is complete.
            json = JsonSerializer.Serialize(_openOrders.Values.ToList());
            return true;
        }
        //-------------------------------------------
        public bool ClearAllOpenOrdersData()
        {
            _allOpenOrdersReceived = false;
            _openOrders.Clear();
            return true;
        }
        //-------------------------------------------
        public bool GetOrderStatus(int orderId, out OrderData<OrderStatusMessage> data) => _ordersStatuses.TryGetValue(orderId, out data);
        //-------------------------------------------
        public bool GetOrdersStatusesJson(out string json)
        {
            lock (_lockObj)
            {
                json = JsonSerializer.Serialize(_ordersStatuses.Values.ToList());
            }
            return true;
        }
        //-------------------------------------------
        public bool RemoveOrderStatusData(int orderId)
        {
            if (_ordersStatuses.TryRemove(orderId, out _))
            {
                return true;
            }

            Logger?.LogWarning($"No order status stored for order {orderId}");
            return false;
        }
        //-------------------------------------------
        public bool ClearAllOrdersStatusesData()
        {
            _ordersStatuses.Clear();
            return true;
        }
        //-------------------------------------------
        private OrderRequest ReadOrderRequest(string orderRequestJson)
        {
            if (!IsConnected())
            {
                Logger?.LogWarning("Not connected, the order is not sent");
                return null;
            }

            try
            {
                var request = JsonSerializer.Deserialize<OrderRequest>(orderRequestJson);
                // A JSON literal null, or a request lacking either the contract or the order,
                // falls through to the warning below.
                if (request?.Contract != null && request.Order != null)
                {
                    return request;
                }
            }
            catch (Exception ex)
            {
                Logger?.Error("Order request can't be read", ex);
                return null;
            }

            Logger?.LogWarning("Order request has no contract or no order");
            return null;
        }
        //-------------------------------------------
        private int PlaceOrder(int orderId, OrderRequest request)
        {
            // The order object carries the id it is sent under; for a modification the stored
            // request is overwritten.
            request.Order.OrderId = orderId;
            _orders[orderId] = request;
            Client.ClientSocket.placeOrder(orderId, request.Contract, request.Order);
            Logger?.LogTrace($"Order {orderId} sent");
            return orderId;
        }
        //-------------------------------------------
        private OrderData<OrderStatusMessage> OrderData(int orderId) => _ordersStatuses.GetOrAdd(orderId, id => new OrderData<OrderStatusMessage> { OrderId = id });
        //-------------------------------------------
        #region Events

        private void NextValidIdReceived(int orderId)
        {
            lock (_lockObj)
            {
                // Max keeps ids already handed out from being reused: with 8 due next and TWS
                // reporting 7, the counter stays at 8.
                _nextOrderId = Math.Max(_nextOrderId, orderId);
            }
            // Every event sets it, but only the first one changes anything.
            _connectionActive.Set();
        }
        //-------------------------------------------
        private void OpenOrderReceived(int orderId, OpenOrderMessage message)
        {
            _openOrders[orderId] = message;
        }
        //-------------------------------------------
        private void OpenOrderEnded()
        {
            _allOpenOrdersReceived = true;
        }
        //-------------------------------------------
        /// <summary>
        /// Keeps the newest status; a filled or cancelled order is no longer open.
        /// </summary>
        private void OrderStatusReceived(int orderId, OrderStatusMessage message)
        {
            // A finished order leaves the open orders before its status tells that it finished.
            if (message.Status == "Filled" || message.Status == "Cancelled")
            {
                _openOrders.TryRemove(orderId, out _);
            }

            lock (_lockObj)
            {
                // The whole message replaces the previous one, so only the newest status is kept,
                // beside the errors.
                OrderData(orderId).Data = message;
            }
        }
        //-------------------------------------------
        private void ErrorReceived(ErrorMessage error)
        {
            // Only errors whose id belongs to an order sent in this session are kept; the record
            // is created if no status has come yet.
            if (error.RequestId.HasValue && _orders.ContainsKey(error.RequestId.Value))
            {
                lock (_lockObj)
                {
                    var data = OrderData(error.RequestId.Value);
                    data.Errors = AddError(data.Errors, error);
                }
            }
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
