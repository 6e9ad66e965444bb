// Stand-in for the TWS / IB Gateway server: it serves the TWS API stand-in (stubs/IBApi) on a
// loopback port, in that stand-in's line protocol, from state it keeps in memory for one account:
// cash, positions, working orders, executions and prices that walk while tick data is subscribed.
// Every answer is computed from the requests it got. Tests start it in-process on a free port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IBApi;

namespace TwsStandIn
{
    public class TwsServer
    {
        internal const double StartCash = 100000;
        private const double HalfSpread = 0.01;
        private readonly TcpListener listener;
        private readonly Random random = new Random();
        private Timer ticker;

        internal readonly object Gate = new object();
        internal readonly string Account;
        internal readonly List<Session> Sessions = new List<Session>();
        internal readonly Dictionary<string, Holding> Positions = new Dictionary<string, Holding>();
        internal readonly List<(Contract Contract, Execution Execution)> Executions = new List<(Contract, Execution)>();
        internal readonly Dictionary<int, WorkingOrder> WorkingOrders = new Dictionary<int, WorkingOrder>();
        private readonly Dictionary<string, double> mids = new Dictionary<string, double>();
        internal double Cash = StartCash;
        internal int MaxOrderId;
        private int lastPermId;

        public TwsServer(int port, string account = "DU1000001")
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            Account = account;
        }

        /// <summary>
        /// Starts listening and returns the port.
        /// </summary>
        public int Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            ticker = new Timer(Tick, null, 200, 200);
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Stop()
        {
            listener.Stop();
            ticker?.Dispose();
            lock (Gate)
            {
                Sessions.ToList().ForEach(session => session.Close());
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var session = new Session(this, listener.AcceptTcpClient());
                    lock (Gate)
                    {
                        Sessions.Add(session);
                    }
                    session.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The listener was stopped.
            }
        }

        internal static string Key(Contract contract) => $"{contract.Symbol}/{contract.SecType}/{contract.Currency}/{contract.Exchange}";

        /// <summary>
        /// A number fixed for a text, the same on every run.
        /// </summary>
        internal static int Hash(string text) => (int)(text.Aggregate(2166136261u, (hash, c) => (hash ^ c) * 16777619u) & 0x7fffffff);

        /// <summary>
        /// The middle price of a contract; its first price is derived from the symbol.
        /// </summary>
        internal double Mid(Contract contract)
        {
            var key = Key(contract);
            if (!mids.TryGetValue(key, out var mid))
            {
                mids[key] = mid = 50 + Hash(contract.Symbol ?? "") % 15000 / 100.0;
            }
            return mid;
        }

        internal double Bid(Contract contract) => Math.Round(Mid(contract) - HalfSpread, 2);

        internal double Ask(Contract contract) => Math.Round(Mid(contract) + HalfSpread, 2);

        internal int NextPermId() => ++lastPermId;

        /// <summary>
        /// Moves the price of every contract with ticks subscribed, sends the ticks, and fills the
        /// working orders that the new prices reach.
        /// </summary>
        private void Tick(object state)
        {
            lock (Gate)
            {
                var subscriptions = Sessions.SelectMany(session => session.TickSubscriptions.Select(tick => (Session: session, ReqId: tick.Key, Subscription: tick.Value))).ToList();
                var moved = new HashSet<string>();
                foreach (var contract in subscriptions.Select(s => s.Subscription.Contract).GroupBy(Key).Select(g => g.First()))
                {
                    var step = random.Next(-1, 2) * 0.01;
                    mids[Key(contract)] = Math.Max(1, Math.Round(Mid(contract) + step, 2));
                    if (step != 0)
                    {
                        moved.Add(Key(contract));
                    }
                }

                foreach (var (session, reqId, subscription) in subscriptions)
                {
                    if (!subscription.IgnoreSize || moved.Contains(Key(subscription.Contract)))
                    {
                        session.Send("tickByTickBidAsk", reqId, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Bid(subscription.Contract), Ask(subscription.Contract),
                            (long)random.Next(1, 10) * 100, (long)random.Next(1, 10) * 100, new TickAttribBidAsk());
                    }
                }

                WorkingOrders.Values.ToList().ForEach(TryFill);
            }
        }

        /// <summary>
        /// Fills a market order, or a limit order that the price reaches, at the current bid or ask.
        /// </summary>
        internal void TryFill(WorkingOrder working)
        {
            var order = working.Order;
            var buy = order.Action == "BUY";
            var price = buy ? Ask(working.Contract) : Bid(working.Contract);
            if (order.OrderType == "MKT" || (buy ? price <= order.LmtPrice : price >= order.LmtPrice))
            {
                Fill(working, price);
            }
        }

        private void Fill(WorkingOrder working, double price)
        {
            var order = working.Order;
            var contract = working.Contract;
            var signed = order.Action == "BUY" ? order.TotalQuantity : -order.TotalQuantity;
            var key = Key(contract);
            if (!Positions.TryGetValue(key, out var holding))
            {
                Positions[key] = holding = new Holding { Contract = contract };
            }

            var quantity = holding.Quantity + signed;
            if (quantity == 0)
            {
                holding.AverageCost = 0;
            }
            else if (Math.Sign(quantity) != Math.Sign(holding.Quantity))
            {
                holding.AverageCost = price;
            }
            else if (Math.Abs(quantity) > Math.Abs(holding.Quantity))
            {
                holding.AverageCost = (holding.AverageCost * Math.Abs(holding.Quantity) + price * Math.Abs(signed)) / Math.Abs(quantity);
            }
            holding.Quantity = quantity;
            Cash -= signed * price;

            Executions.Add((contract, new Execution
            {
                OrderId = working.OrderId,
                ClientId = working.Owner.ClientId,
                ExecId = $"{working.OrderId:D8}.{Executions.Count + 1:D4}",
                Time = DateTime.UtcNow.ToString("yyyyMMdd-HH:mm:ss", CultureInfo.InvariantCulture),
                AcctNumber = Account,
                Exchange = contract.Exchange,
                Side = signed > 0 ? "BOT" : "SLD",
                Shares = order.TotalQuantity,
                Price = price,
                PermId = working.PermId,
                CumQty = order.TotalQuantity,
                AvgPrice = price
            }));
            WorkingOrders.Remove(working.OrderId);
            working.Owner.Send("orderStatus", working.OrderId, "Filled", order.TotalQuantity, 0.0, price, working.PermId, 0, price, working.Owner.ClientId, "", 0.0);

            foreach (var session in Sessions)
            {
                if (session.PositionsSubscribed)
                {
                    session.Send("position", Account, contract, holding.Quantity, holding.AverageCost);
                }
                foreach (var summary in session.AccountSummaries)
                {
                    session.SendAccountSummary(summary.Key, summary.Value);
                }
            }
        }

        /// <summary>
        /// The value of an account summary tag, or null for a tag it does not know.
        /// </summary>
        internal string AccountValue(string tag)
        {
            var values = Positions.Values.Select(holding => holding.Quantity * Mid(holding.Contract)).ToList();
            double? value = tag switch
            {
                "NetLiquidation" => Cash + values.Sum(),
                "TotalCashValue" => Cash,
                "GrossPositionValue" => values.Sum(Math.Abs),
                _ => null
            };
            return value?.ToString("F2", CultureInfo.InvariantCulture);
        }
    }

    internal class Holding
    {
        public Contract Contract;
        public double Quantity;
        public double AverageCost;
    }

    internal class WorkingOrder
    {
        public int OrderId;
        public int PermId;
        public Contract Contract;
        public Order Order;
        public Session Owner;
    }
}
