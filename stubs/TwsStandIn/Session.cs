// Stand-in for the TWS / IB Gateway server: one client connection. Its public methods are the
// requests the TWS API stand-in sends, each called by name from a message line; it answers with the
// callbacks of IBApi.DefaultEWrapper, in the same protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IBApi;

namespace TwsStandIn
{
    internal class Session
    {
        private readonly TwsServer server;
        private readonly TcpClient client;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        internal int ClientId { get; private set; }

        internal readonly Dictionary<int, (Contract Contract, bool IgnoreSize)> TickSubscriptions = new Dictionary<int, (Contract, bool)>();

        /// <summary>
        /// Request id to the tags asked for.
        /// </summary>
        internal readonly Dictionary<int, string> AccountSummaries = new Dictionary<int, string>();

        internal bool PositionsSubscribed { get; private set; }

        internal Session(TwsServer server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            var stream = client.GetStream();
            reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        }

        internal void Start() => new Thread(Read) { IsBackground = true }.Start();

        internal void Close() => client.Close();

        internal void Send(string name, params object[] fields)
        {
            try
            {
                lock (writer)
                {
                    writer.WriteLine(Wire.Encode(name, fields));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Close();
            }
        }

        private void Read()
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (server.Gate)
                    {
                        Wire.Dispatch(this, line);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }

            lock (server.Gate)
            {
                server.Sessions.Remove(this);
            }
            Close();
        }

        public void connect(int clientId)
        {
            ClientId = clientId;
            Send("connectAck");
        }

        /// <summary>
        /// Answers startApi with nextValidId alone, whereas the TWS also reports the managed
        /// accounts at this point.
        /// </summary>
        public void startApi() => Send("nextValidId", server.MaxOrderId + 1);

        public void reqCurrentTime() => Send("currentTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        /// <summary>
        /// Answers error 200 for a contract with no symbol, as the TWS does for one it cannot find;
        /// true when it did.
        /// </summary>
        private bool Undefined(int reqId, Contract contract)
        {
            if (!string.IsNullOrEmpty(contract?.Symbol))
            {
                return false;
            }
            Send("error", reqId, 200, "No security definition has been found for the request");
            return true;
        }

        public void reqContractDetails(int reqId, Contract contract)
        {
            if (Undefined(reqId, contract))
            {
                return;
            }

            // Contract id, minimum tick and market rule ids are derived from the contract here
            // instead of looked up as in the TWS: a stock whose conId comes out as 123 gets rule
            // 20 + 123 % 50 = 43 and MarketRuleIds "43,44".
            var conId = TwsServer.Hash(TwsServer.Key(contract));
            var rule = 20 + conId % 50;
            Send("contractDetails", reqId, new ContractDetails
            {
                Contract = new Contract { ConId = conId, Symbol = contract.Symbol, SecType = contract.SecType, Currency = contract.Currency, Exchange = contract.Exchange },
                MinTick = contract.SecType == "CASH" ? 0.00005 : 0.01,
                MarketRuleIds = contract.SecType == "STK" ? rule + "," + (rule + 1) : rule.ToString()
            });
            Send("contractDetailsEnd", reqId);
        }

        public void reqMarketRule(int marketRuleId)
        {
            // Every rule gets the same two bands, unlike the TWS's own tables: rule 43 gives 43 %
            // 5 = 3, a step of about 0.04 from 0 and about 0.4 from 1000.
            var step = 0.01 * (1 + marketRuleId % 5);
            Send("marketRule", marketRuleId, new[]
            {
                new PriceIncrement { LowEdge = 0, Increment = step },
                new PriceIncrement { LowEdge = 1000, Increment = step * 10 }
            });
        }

        public void reqTickByTickData(int reqId, Contract contract, string tickType, int numberOfTicks, bool ignoreSize)
        {
            // The TWS also serves Last, AllLast and MidPoint tick-by-tick data; this stub answers
            // all but BidAsk with an error.
            if (tickType != "BidAsk")
            {
                Send("error", reqId, 10189, "Only BidAsk tick-by-tick data is served");
                return;
            }
            if (Undefined(reqId, contract))
            {
                return;
            }
            TickSubscriptions[reqId] = (contract, ignoreSize);
        }

        public void cancelTickByTickData(int reqId) => TickSubscriptions.Remove(reqId);

        /// <summary>
        /// Places a new order, or modifies the working order with that id.
        /// </summary>
        public void placeOrder(int id, Contract contract, Order order)
        {
            // Only MKT and LMT orders pass here; the TWS accepts many other order types, which
            // this stub rejects with error 201.
            if (contract == null || order == null || order.TotalQuantity <= 0 || (order.Action != "BUY" && order.Action != "SELL")
                || (order.OrderType != "MKT" && (order.OrderType != "LMT" || order.LmtPrice <= 0)))
            {
                Send("error", id, 201, "Order rejected - reason: the quantity, the action or the order type is not valid");
                return;
            }

            server.MaxOrderId = Math.Max(server.MaxOrderId, id);
            order.OrderId = id;
            order.Account = string.IsNullOrEmpty(order.Account) ? server.Account : order.Account;
            if (!server.WorkingOrders.TryGetValue(id, out var working))
            {
                server.WorkingOrders[id] = working = new WorkingOrder { OrderId = id, PermId = server.NextPermId(), Owner = this };
            }
            working.Contract = contract;
            working.Order = order;
            Send("openOrder", id, contract, order, new OrderState { Status = "Submitted" });
            Send("orderStatus", id, "Submitted", 0.0, order.TotalQuantity, 0.0, working.PermId, 0, 0.0, ClientId, "", 0.0);
            server.TryFill(working);
        }

        public void cancelOrder(int orderId)
        {
            if (!server.WorkingOrders.TryGetValue(orderId, out var working))
            {
                Send("error", orderId, 135, "Can't find order with id = " + orderId);
                return;
            }
            server.WorkingOrders.Remove(orderId);
            Send("orderStatus", orderId, "Cancelled", 0.0, working.Order.TotalQuantity, 0.0, working.PermId, 0, 0.0, working.Owner.ClientId, "", 0.0);
        }

        public void reqAllOpenOrders()
        {
            foreach (var working in server.WorkingOrders.Values)
            {
                Send("openOrder", working.OrderId, working.Contract, working.Order, new OrderState { Status = "Submitted" });
            }
            Send("openOrderEnd");
        }

        public void reqExecutions(int reqId, ExecutionFilter filter)
        {
            filter ??= new ExecutionFilter();
            bool Matches(string wanted, string value) => string.IsNullOrEmpty(wanted) || wanted == value;
            foreach (var (contract, execution) in server.Executions)
            {
                if ((filter.ClientId == 0 || filter.ClientId == execution.ClientId) && Matches(filter.AcctCode, execution.AcctNumber)
                    && (string.IsNullOrEmpty(filter.Time) || string.CompareOrdinal(execution.Time, filter.Time) >= 0)
                    && Matches(filter.Symbol, contract.Symbol) && Matches(filter.SecType, contract.SecType)
                    && Matches(filter.Exchange, contract.Exchange) && Matches(filter.Side, execution.Side))
                {
                    Send("execDetails", reqId, contract, execution);
                }
            }
            Send("execDetailsEnd", reqId);
        }

        public void reqPositions()
        {
            PositionsSubscribed = true;
            foreach (var holding in server.Positions.Values)
            {
                Send("position", server.Account, holding.Contract, holding.Quantity, holding.AverageCost);
            }
            Send("positionEnd");
        }

        public void cancelPositions() => PositionsSubscribed = false;

        /// <summary>
        /// The group argument is ignored and every value is reported in USD, whereas the TWS
        /// applies the account group and reports the account's own currency.
        /// </summary>
        public void reqAccountSummary(int reqId, string group, string tags)
        {
            AccountSummaries[reqId] = tags;
            SendAccountSummary(reqId, tags);
        }

        public void cancelAccountSummary(int reqId) => AccountSummaries.Remove(reqId);

        /// <summary>
        /// A row per known tag asked for, then the end.
        /// </summary>
        internal void SendAccountSummary(int reqId, string tags)
        {
            foreach (var tag in (tags ?? "").Split(',').Select(tag => tag.Trim()))
            {
                var value = server.AccountValue(tag);
                if (value != null)
                {
                    Send("accountSummary", reqId, server.Account, tag, value, "USD");
                }
            }
            Send("accountSummaryEnd", reqId);
        }
    }
}
