/*
 * Calls StaticAccessor the way the platform does, against an in-process TwsServer bound to port 0
 * so a free port is used. Its answers arrive asynchronously, so the tests poll its getters through
 * Until. That server keeps one account in memory with 100000 in cash, starts each price from a
 * hash of the symbol, and fills working orders on a 200 ms tick. StaticAccessor is static state,
 * so Dispose disconnects it before stopping the server and deleting the log folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TwsApiWrapper;
using TwsStandIn;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Goes through StaticAccessor as the platform does, against the TWS stand-in on a free port.
    /// </summary>
    public class StaticAccessorTests : IDisposable
    {
        /// <summary>
        /// The contract part of an order request. The order JSON is appended after it, and
        /// PlaceOrder adds the closing brace.
        /// </summary>
        private const string Aapl = "{\"Contract\":{\"Symbol\":\"AAPL\",\"SecType\":\"STK\",\"Currency\":\"USD\",\"Exchange\":\"SMART\"},\"Order\":";
        /// <summary>
        /// Port 0 lets the listener take any free port; Start returns the port actually bound.
        /// </summary>
        private readonly TwsServer server = new TwsServer(0);
        private readonly int port;
        /// <summary>
        /// The accessor writes its logs under a subfolder named by client id, for example
        /// logDir/11.
        /// </summary>
        private readonly string logDir = Path.Combine(Path.GetTempPath(), "twslog-" + Guid.NewGuid().ToString("N"));

        public StaticAccessorTests()
        {
            port = server.Start();
        }

        public void Dispose()
        {
            StaticAccessor.Disconnect(true);
            server.Stop();
            if (Directory.Exists(logDir)) Directory.Delete(logDir, true);
        }

        private void Connect(int clientId = 7, bool console = false)
        {
            // The description becomes the failure message. A code of 0 means the connection
            // succeeded.
            Assert.True(StaticAccessor.Connect("localhost", port, clientId, logDir, console, out var code, out var description), description);
            Assert.Equal(0, code);
        }

        /// <summary>
        /// Polls until the call gives true, and returns what it gave out.
        /// </summary>
        private static string Until(Func<Tuple<bool, string>> call)
        {
            // 100 tries 100 ms apart, about ten seconds in all. The first result whose flag is
            // true ends the loop, and its text is returned.
            for (var i = 0; i < 100; i++)
            {
                var result = call();
                if (result.Item1) return result.Item2;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no answer");
        }

        private static int PlaceOrder(string order)
        {
            // A return of 0 means the order was not placed, so every call through here must get a
            // real id.
            var orderId = StaticAccessor.RequestOrderPlacement(Aapl + order + "}");
            Assert.NotEqual(0, orderId);
            return orderId;
        }

        private static string OrderStatus(int orderId) => Until(() =>
        {
            string json = null;
            // The getter may report true before it has any JSON, so a null text is treated as no
            // answer yet.
            return Tuple.Create(StaticAccessor.GetOrderStatusJson(orderId, null, ref json) && json != null, json);
        });

        /// <summary>
        /// Polls until the order's status holds the given part.
        /// </summary>
        private static string UntilStatus(int orderId, string part) =>
            Until(() => { var j = OrderStatus(orderId); return Tuple.Create(j.Contains(part), j); });

        [Fact]
        public void ConnectsLogsAndDisconnects()
        {
            var console = new StringWriter();
            var stdout = Console.Out;
            // Console output is captured to check the console logging, and restored in finally so
            // later tests write to the real console.
            Console.SetOut(console);
            try
            {
                Connect(11, console: true);
                Assert.True(StaticAccessor.IsConnected());
                StaticAccessor.Disconnect(true);
                Assert.False(StaticAccessor.IsConnected());
                // "Closing session" can be written after Disconnect returns, so the check polls.
                Until(() => Tuple.Create(console.ToString().Contains("Closing session"), ""));
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("Connection is active.", console.ToString());
            // Client 11 gets its own log folder, holding exactly one file.
            var log = Directory.GetFiles(Path.Combine(logDir, "11")).Single();
            Until(() => Tuple.Create(File.ReadAllText(log).Contains("Connection is active."), ""));
        }

        [Fact]
        public void ConnectWithNothingListeningFails()
        {
            // With the server stopped, nothing listens on the port. Connect must fail with code 3
            // and leave a 502 entry in the error queue.
            server.Stop();
            Assert.False(StaticAccessor.Connect("localhost", port, 3, logDir, false, out var code, out var description));
            Assert.Equal(3, code);
            Assert.NotNull(description);
            Assert.Contains("502", StaticAccessor.GetErrorMessagesJson(100));
        }

        [Fact]
        public void LosingTheTwsClosesTheSession()
        {
            Connect();
            // Stop closes every server session, so the accessor sees the connection drop. It must
            // record an exception message and refuse a new subscription with 0.
            server.Stop();
            Until(() => Tuple.Create(!StaticAccessor.IsConnected(), ""));
            Assert.Contains("\"ExceptionMessage\":\"", StaticAccessor.GetErrorMessagesJson(100));
            Assert.Equal(0, StaticAccessor.SubscribeToTickByTickData("AAPL", "USD", "STK", "SMART", false));
            Until(() => Tuple.Create(File.ReadAllText(Directory.GetFiles(Path.Combine(logDir, "7")).Single()).Contains("Closing session"), ""));
        }

        [Fact]
        public void TickByTickBidAskArrivesUntilUnsubscribed()
        {
            Connect();
            var reqId = StaticAccessor.SubscribeToTickByTickData("EUR", "USD", "CASH", "IDEALPRO", false);
            Assert.NotEqual(0, reqId);
            // A second subscription to the same contract must return the same request id instead
            // of opening a new one.
            Assert.Equal(reqId, StaticAccessor.SubscribeToTickByTickData("EUR", "USD", "CASH", "IDEALPRO", false));
            var json = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetLastTickByTickDataJson(reqId, ref j), j); });
            Assert.Contains("\"BidPrice\"", json);
            Assert.True(StaticAccessor.UnsubscribeFromTickByTickData(reqId));
            string after = null;
            // After unsubscribing, no data is kept, and a second unsubscribe must return false.
            Assert.False(StaticAccessor.GetLastTickByTickDataJson(reqId, ref after));
            Assert.False(StaticAccessor.UnsubscribeFromTickByTickData(reqId));

            // An empty symbol must yield a data entry carrying error 200 and no prices.
            var bad = StaticAccessor.SubscribeToTickByTickData("", "USD", "STK", "SMART", false);
            var error = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetLastTickByTickDataJson(bad, ref j), j); });
            Assert.Contains("\"ErrorCode\":200", error);
            Assert.DoesNotContain("\"BidPrice\"", error);
        }

        [Fact]
        public void ContractDataComesWithMarketRulesOrAnError()
        {
            Connect();
            var reqId = StaticAccessor.RequestContractData("AAPL", "USD", "STK", "SMART", true);
            var json = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetContractDataJson(reqId, ref j), j); });
            Assert.Contains("\"MarketRuleIds\"", json);
            // Splitting on the key gives one more piece than the key occurs, so this counts
            // exactly two market rule ids.
            Assert.Equal(2, json.Split(new[] { "\"MarketRuleId\":" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("\"Increment\"", json);
            // The stored data can be removed once; a second removal must return false.
            Assert.True(StaticAccessor.RemoveContractData(reqId));
            Assert.False(StaticAccessor.RemoveContractData(reqId));

            var bad = StaticAccessor.RequestContractData("", "USD", "STK", "SMART", true);
            var error = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetContractDataJson(bad, ref j), j); });
            Assert.Contains("\"ErrorCode\":200", error);
        }

        [Fact]
        public void MarketOrderFillsAndMovesPositionAndAccountSummary()
        {
            Connect();
            Assert.True(StaticAccessor.SubscribeToPositions());
            var summaryId = StaticAccessor.SubscribeToAccountSummary("All", "NetLiquidation,TotalCashValue,GrossPositionValue");
            var before = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetAccountSummaryDataJson(summaryId, ref j) && j != null, j); });
            // Before any trade, cash is the server's starting 100000, formatted with two decimals
            // as "100000.00".
            Assert.Contains("\"Value\":\"100000.00\"", before);
            Until(() => Tuple.Create(StaticAccessor.AllInitialPositionsReceived(), ""));

            // A market order fills at the ask on the server's next tick at the latest, so the
            // status is polled until it reads Filled.
            var orderId = PlaceOrder("{\"Action\":\"BUY\",\"TotalQuantity\":10,\"OrderType\":\"MKT\"}");
            UntilStatus(orderId, "\"Status\":\"Filled\"");

            // DU1000001 is the account the server uses by default.
            var position = Until(() => Tuple.Create(StaticAccessor.GetPositionDataJson("DU1000001", "AAPL", "USD", "STK", out var j), j));
            Assert.Contains("\"Volume\":10", position);
            string updates = null;
            // Position updates are drained on reading: the second call gets an empty list.
            Assert.True(StaticAccessor.GetPositionsUpdatesJson(ref updates));
            Assert.Contains("AAPL", updates);
            Assert.True(StaticAccessor.GetPositionsUpdatesJson(ref updates));
            Assert.Equal("[]", updates);

            // The cash value leaves 100000.00 once the fill reaches the summary.
            Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetAccountSummaryDataJson(summaryId, ref j) && j != null && !j.Substring(j.IndexOf("TotalCashValue")).Contains("\"Value\":\"100000.00\""), j); });

            // Client 7 is the id Connect uses, so its filter must find the BOT execution. Client
            // 99 matches nothing.
            var execReq = StaticAccessor.RequestExecutions("{\"ClientId\":7}");
            var executions = Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetExecutionsDataJson(execReq, ref j), j); });
            Assert.Contains("\"Side\":\"BOT\"", executions);
            Assert.Contains("\"OrderId\":" + orderId, executions);
            var none = StaticAccessor.RequestExecutions("{\"ClientId\":99}");
            Assert.DoesNotContain("BOT", Until(() => { string j = null; return Tuple.Create(StaticAccessor.GetExecutionsDataJson(none, ref j), j); }));
        }

        [Fact]
        public void LimitOrderIsModifiedListedAndCancelled()
        {
            Connect();
            // The limit of 9000 lies far above any price here, since a first mid lies between
            // 50.00 and 199.99 and moves one cent per tick. The sell order therefore stays
            // working.
            var orderId = PlaceOrder("{\"Action\":\"SELL\",\"TotalQuantity\":5,\"OrderType\":\"LMT\",\"LmtPrice\":9000}");
            // A modification returns the order's id. For an id that was never placed, it returns
            // 0.
            Assert.Equal(orderId, StaticAccessor.RequestOrderModification(orderId, Aapl + "{\"Action\":\"SELL\",\"TotalQuantity\":7,\"OrderType\":\"LMT\",\"LmtPrice\":9500}}"));
            Assert.Equal(0, StaticAccessor.RequestOrderModification(orderId + 100, Aapl + "{\"Action\":\"SELL\"}}"));

            Assert.True(StaticAccessor.RequestOpenOrders());
            // The open-order list is read only once its end has been reported.
            Until(() => Tuple.Create(StaticAccessor.AllOpenOrdersReceived(), ""));
            string open = null;
            Assert.True(StaticAccessor.GetOpenOrdersJson(ref open));
            Assert.Contains("\"LmtPrice\":9500", open);
            Assert.Contains("\"TotalQuantity\":7", open);

            Assert.True(StaticAccessor.RequestOrderCancellation(orderId));
            // After the cancel, the order must show Cancelled and the open-order list must be
            // empty.
            UntilStatus(orderId, "\"Status\":\"Cancelled\"");
            Assert.True(StaticAccessor.GetOpenOrdersJson(ref open));
            Assert.Equal("[]", open);
        }

        [Fact]
        public void RejectedAndUnknownOrdersReportErrors()
        {
            Connect();
            // Errors of earlier sessions are read off first.
            StaticAccessor.GetErrorMessagesJson(100);
            Assert.False(StaticAccessor.RequestOrderCancellation(12345));
            // Text that is not JSON is refused at once with 0, without reaching the server.
            Assert.Equal(0, StaticAccessor.RequestOrderPlacement("not json"));
            // A zero quantity still gets an id, but the server rejects it with 201. The error
            // names the order id as RequestId.
            var rejected = PlaceOrder("{\"Action\":\"BUY\",\"TotalQuantity\":0,\"OrderType\":\"MKT\"}");
            var errors = Until(() => { var j = StaticAccessor.GetErrorMessagesJson(10); return Tuple.Create(j != null && j.Contains("201"), j); });
            Assert.Contains("\"RequestId\":" + rejected, errors);
            // Reading errors drains them, so a second read finds nothing and returns null.
            Assert.Null(StaticAccessor.GetErrorMessagesJson(10));
            UntilStatus(rejected, "\"ErrorCode\":201");

            // The filled order is no longer working, so the TWS refuses to cancel it.
            var filled = PlaceOrder("{\"Action\":\"BUY\",\"TotalQuantity\":1,\"OrderType\":\"MKT\"}");
            UntilStatus(filled, "\"Status\":\"Filled\"");
            // The cancel request is accepted locally, but the server answers with error 135, which
            // the status then carries.
            Assert.True(StaticAccessor.RequestOrderCancellation(filled));
            UntilStatus(filled, "\"ErrorCode\":135");
        }

        [Fact]
        public void OrderStatusFallsBackToExecutions()
        {
            Connect();
            var orderId = PlaceOrder("{\"Action\":\"SELL\",\"TotalQuantity\":3,\"OrderType\":\"MKT\"}");
            UntilStatus(orderId, "\"Status\":\"Filled\"");
            // Clearing drops the stored status of the filled order. The status asked for after the
            // reconnect must then be built from an executions request, showing 3 filled.
            Assert.True(StaticAccessor.ClearOrderData(orderId));
            // A poll still waiting when the session closes asks again in the next session.
            string pending = null;
            StaticAccessor.GetOrderStatusJson(orderId, null, ref pending);
            StaticAccessor.Disconnect(false);
            Connect();
            var json = OrderStatus(orderId);
            Assert.Contains("reqExecutions", json);
            Assert.Contains("\"Filled\":3", json);
            string unknown = null;
            // For an order the server never saw, the getter eventually returns true with no JSON.
            Until(() => Tuple.Create(StaticAccessor.GetOrderStatusJson(orderId + 50, null, ref unknown), ""));
            Assert.Null(unknown);
        }

        [Fact]
        public void CommissionReportsOfOneExecutionAreOneKey()
        {
            var reports = new System.Collections.Generic.HashSet<IBApi.CommissionReport> { new IBApi.CommissionReport { ExecId = "e1", Commission = 1 } };
            // A report with the same ExecId but another commission is found in the set, so reports
            // are equal by ExecId alone.
            Assert.Contains(new IBApi.CommissionReport { ExecId = "e1", Commission = 2 }, reports);
        }

        [Fact]
        public void VersionIsTheAssemblys()
        {
            // The version reported must be the assembly's version, 1.0.0.0.
            Assert.Equal("1.0.0.0", StaticAccessor.GetVersion());
        }
    }
}
