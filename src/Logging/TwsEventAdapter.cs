/*
 * Turns the Interactive Brokers TWS API callbacks into C# events. The adapter extends
 * DefaultEWrapper and builds its own EClientSocket with itself as the wrapper, so every callback
 * the socket's message processing raises comes back into these overrides. Each handled callback
 * wraps its arguments in a message object, or passes ids straight through, and raises the matching
 * event. The null-conditional invoke skips building the message when nobody subscribed, so data
 * arriving before handlers are attached is dropped, not queued. Subscribers should be attached
 * before requests are sent through ClientSocket.
 */
using System;
using IBApi;
using TwsApiWrapper.Models.Messages;

namespace Logging
{
    /// <summary>
    /// Implementation of TWSAPI DefaultEWrapper, that will parse all messages into additional events.
    /// </summary>
    internal class TwsEventAdapter : DefaultEWrapper
    {
        /// <summary>
        /// TickByTickBidAsk event.
        /// </summary>
        public event Action<TickByTickBidAskMessage>? TickByTickBidAsk;

        /// <summary>
        /// ContractDetails event.
        /// </summary>
        public event Action<ContractDetailsMessage>? ContractDetails;

        /// <summary>
        /// ContractDetailsEnd event.
        /// </summary>
        public event Action<int>? ContractDetailsEnd;

        /// <summary>
        /// MarketRule event.
        /// </summary>
        public event Action<MarketRuleMessage>? MarketRule;

        /// <summary>
        /// NextValidId event.
        /// </summary>
        public event Action<int>? NextValidId;

        /// <summary>
        /// OpenOrder event.
        /// </summary>
        public event Action<int, OpenOrderMessage>? OpenOrder;

        /// <summary>
        /// OpenOrderEnd event.
        /// </summary>
        public event Action? OpenOrderEnd;

        /// <summary>
        /// OrderStatus event.
        /// </summary>
        public event Action<int, OrderStatusMessage>? OrderStatus;

        /// <summary>
        /// Position event.
        /// </summary>
        public event Action<string, PositionMessage>? Position;

        /// <summary>
        /// PositionEnd event.
        /// </summary>
        public event Action? PositionEnd;

        /// <summary>
        /// AccountSummary event.
        /// </summary>
        public event Action<int, AccountSummaryMessage>? AccountSummary;

        /// <summary>
        /// AccountSummaryEnd event.
        /// </summary>
        public event Action<int>? AccountSummaryEnd;

        /// <summary>
        /// ExecDetails event.
        /// </summary>
        public event Action<int, ExecutionDetailsMessage>? ExecDetails;

        /// <summary>
        /// ExecDetailsEnd event.
        /// </summary>
        public event Action<int>? ExecDetailsEnd;

        /// <summary>
        /// Error event.
        /// </summary>
        public event Action<ErrorMessage>? Error;

        /// <summary>
        /// The used EClientSocket, created on construction.
        /// </summary>
        public EClientSocket ClientSocket { get; private set; }

        /// <summary>
        /// Creates the wrapper and its client socket.
        /// </summary>
        /// <param name="signal">The reader signal for the client socket.</param>
        public TwsEventAdapter(EReaderSignal signal)
        {
            // The socket keeps a reference to this adapter as its callback target. The adapter and
            // ClientSocket therefore share one lifetime, and the socket can't be swapped later
            // because the setter is private.
            ClientSocket = new EClientSocket(this, signal);
        }

        /// <inheritdoc />
        public override void tickByTickBidAsk(int reqId, long time, double bidPrice, double askPrice, long bidSize, long askSize, TickAttribBidAsk tickAttribBidAsk)
        {
            // Passes the bid and ask values through unchanged. The attribute object is handed on
            // as the same instance, not copied.
            TickByTickBidAsk?.Invoke(new TickByTickBidAskMessage
            {
                ReqId = reqId,
                Time = time,
                BidPrice = bidPrice,
                AskPrice = askPrice,
                BidSize = bidSize,
                AskSize = askSize,
                TickAttribBidAsk = tickAttribBidAsk,
            });
        }

        /// <inheritdoc />
        public override void contractDetails(int reqId, ContractDetails contractDetails)
        {
            // The request id is kept with each detail so subscribers can tell apart results from
            // several contract-details requests running at once. The matching ContractDetailsEnd
            // carries the same id.
            ContractDetails?.Invoke(new ContractDetailsMessage
            {
                RequestId = reqId,
                ContractDetails = contractDetails,
            });
        }

        /// <inheritdoc />
        public override void contractDetailsEnd(int reqId)
        {
            // Marks the end of the contract-details results for this request id.
            ContractDetailsEnd?.Invoke(reqId);
        }

        /// <inheritdoc />
        public override void marketRule(int marketRuleId, PriceIncrement[] priceIncrements)
        {
            // The price increment array is handed over as is, so subscribers share it with the
            // caller of this callback.
            MarketRule?.Invoke(new MarketRuleMessage
            {
                MarketRuleId = marketRuleId,
                PriceIncrements = priceIncrements,
            });
        }

        /// <inheritdoc />
        public override void nextValidId(int orderId)
        {
            // Raised with the order id reported by the connection.
            NextValidId?.Invoke(orderId);
        }

        /// <inheritdoc />
        public override void openOrder(int orderId, Contract contract, Order order, OrderState orderState)
        {
            // openOrder is the one override that runs the DefaultEWrapper base handling first. The
            // event fires only after that call returns.
            base.openOrder(orderId, contract, order, orderState);
            // The order id travels as a separate event argument, not inside OpenOrderMessage.
            OpenOrder?.Invoke(orderId, new OpenOrderMessage
            {
                Contract = contract,
                Order = order,
                OrderState = orderState,
            });
        }

        /// <inheritdoc />
        public override void openOrderEnd()
        {
            // Carries no arguments. It only tells subscribers that the stream of open orders has
            // finished.
            OpenOrderEnd?.Invoke();
        }

        /// <inheritdoc />
        public override void orderStatus(
            int orderId,
            string status,
            double filled,
            double remaining,
            double avgFillPrice,
            int permId,
            int parentId,
            double lastFillPrice,
            int clientId,
            string whyHeld,
            double mktCapPrice)
        {
            // ReceivedTimeUtc is stamped here with the local clock when the callback runs, not
            // taken from the server. Repeated status updates for one order can be ordered by this
            // time.
            OrderStatus?.Invoke(orderId, new OrderStatusMessage
            {
                Status = status,
                Filled = filled,
                Remaining = remaining,
                AvgFillPrice = avgFillPrice,
                PermId = permId,
                ParentId = parentId,
                LastFillPrice = lastFillPrice,
                ClientId = clientId,
                WhyHeld = whyHeld,
                MktCapPrice = mktCapPrice,
                ReceivedTimeUtc = DateTime.UtcNow,
            });
        }

        /// <inheritdoc />
        public override void position(string account, Contract contract, double pos, double avgCost)
        {
            // The account travels as its own argument, so one handler can group positions per
            // account.
            Position?.Invoke(account, new PositionMessage
            {
                Contract = contract,
                Position = pos,
                AverageCost = avgCost,
            });
        }

        /// <inheritdoc />
        public override void positionEnd()
        {
            // Signals that the position stream has finished. No request id is given, unlike the
            // end events for contract details, account summary and executions.
            PositionEnd?.Invoke();
        }

        /// <inheritdoc />
        public override void accountSummary(int reqId, string account, string tag, string value, string currency)
        {
            // The value stays a string, as received. Any numeric parsing for a given tag is left
            // to the subscriber.
            AccountSummary?.Invoke(reqId, new AccountSummaryMessage
            {
                Account = account,
                Tag = tag,
                Value = value,
                Currency = currency,
            });
        }

        /// <inheritdoc />
        public override void accountSummaryEnd(int reqId)
        {
            // Ends the account summary stream for the given request id.
            AccountSummaryEnd?.Invoke(reqId);
        }

        /// <inheritdoc />
        public override void execDetails(int reqId, Contract contract, Execution execution)
        {
            // The Contract is passed on as the same instance, but the Execution is copied field by
            // field into the message's own execution type. That type also gets a ReceivedTimeUtc
            // stamp from the local clock. A field added to the library's Execution reaches
            // subscribers only if it is added to this copy as well.
            ExecDetails?.Invoke(reqId, new ExecutionDetailsMessage
            {
                Contract = contract, Execution = new()
                {
                    OrderId = execution.OrderId,
                    ClientId = execution.ClientId,
                    ExecId = execution.ExecId,
                    Time = execution.Time,
                    AcctNumber = execution.AcctNumber,
                    Exchange = execution.Exchange,
                    Side = execution.Side,
                    Shares = execution.Shares,
                    Price = execution.Price,
                    PermId = execution.PermId,
                    Liquidation = execution.Liquidation,
                    CumQty = execution.CumQty,
                    AvgPrice = execution.AvgPrice,
                    OrderRef = execution.OrderRef,
                    EvRule = execution.EvRule,
                    EvMultiplier = execution.EvMultiplier,
                    ModelCode = execution.ModelCode,
                    LastLiquidity = execution.LastLiquidity,
                    ReceivedTimeUtc = DateTime.UtcNow,
                },
            });
        }

        /// <inheritdoc />
        public override void execDetailsEnd(int reqId)
        {
            // Ends the execution stream for the given request id.
            ExecDetailsEnd?.Invoke(reqId);
        }

        /// <inheritdoc />
        public override void error(Exception e)
        {
            // All three error overloads feed the single Error event. This one fills only
            // Exception, so RequestId, ErrorCode and ErrorDescription keep their default values.
            Error?.Invoke(new ErrorMessage
            {
                Exception = e,
            });
        }

        /// <inheritdoc />
        public override void error(string str)
        {
            // Only the description is set here. RequestId and ErrorCode keep their defaults, which
            // subscribers must not read as a real request or code.
            Error?.Invoke(new ErrorMessage
            {
                ErrorDescription = str,
            });
        }

        /// <inheritdoc />
        public override void error(int id, int errorCode, string errorMsg)
        {
            // The id and code come from the server message. Subscribers can match the id to a
            // request they made earlier.
            Error?.Invoke(new ErrorMessage
            {
                RequestId = id,
                ErrorCode = errorCode,
                ErrorDescription = errorMsg,
            });
        }

        /// <inheritdoc />
        public override void connectAck()
        {
            // The API start call is sent on acknowledgment only when the socket was set for
            // asynchronous connect. Otherwise this callback does nothing.
            if (ClientSocket.AsyncEConnect)
            {
                // Sends the start request over the same socket that raised the acknowledgment.
                ClientSocket.startApi();
            }
        }
    }
}
