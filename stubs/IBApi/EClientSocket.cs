// Stand-in for the TWS API client library: the client socket, its reader and the reader signals.
// It talks to the TWS stand-in (stubs/TwsStandIn) over TCP in the line protocol of Wire.cs.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace IBApi
{
    public interface EReaderSignal
    {
        void issueSignal();

        void waitForSignal();
    }

    /// <summary>
    /// A signal that wakes one wait per issue; an issue with nobody waiting is kept for the next wait.
    /// </summary>
    public class EReaderMonitorSignal : EReaderSignal
    {
        private readonly object gate = new object();
        private bool issued;

        public void issueSignal()
        {
            lock (gate)
            {
                issued = true;
                Monitor.PulseAll(gate);
            }
        }

        public void waitForSignal()
        {
            lock (gate)
            {
                while (!issued)
                {
                    Monitor.Wait(gate);
                }
                issued = false;
            }
        }
    }

    public class EClientSocket
    {
        private readonly object writeLock = new object();
        private TcpClient tcpClient;
        private StreamWriter writer;
        private volatile bool connected;
        private int clientId;

        internal DefaultEWrapper Wrapper { get; }

        internal StreamReader Reader { get; private set; }

        /// <summary>
        /// When set, eConnect leaves starting the API to the caller, once connectAck arrives.
        /// </summary>
        public bool AsyncEConnect { get; set; }

        public EClientSocket(DefaultEWrapper wrapper, EReaderSignal signal)
        {
            Wrapper = wrapper;
        }

        /// <summary>
        /// Connects to the TWS (a null host means 127.0.0.1) and hands over the client id. A failed
        /// connection is reported through the wrapper's error, error code 502, and leaves the socket
        /// disconnected.
        /// </summary>
        public void eConnect(string host, int port, int clientId)
        {
            this.clientId = clientId;
            try
            {
                tcpClient = new TcpClient();
                tcpClient.Connect(host ?? "127.0.0.1", port);
            }
            catch (SocketException e)
            {
                Wrapper.error(-1, 502, "Couldn't connect to TWS: " + e.Message);
                return;
            }

            var stream = tcpClient.GetStream();
            Reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            connected = true;
            Send("connect", clientId);
            if (!AsyncEConnect)
            {
                startApi();
            }
        }

        /// <summary>
        /// False before eConnect, after eDisconnect and once the TWS has closed the connection.
        /// </summary>
        public bool IsConnected() => connected;

        internal void ConnectionLost() => connected = false;

        public void startApi() => Send(nameof(startApi));

        public void eDisconnect(bool resetState = true)
        {
            connected = false;
            tcpClient?.Close();
        }

        public void reqCurrentTime() => Send(nameof(reqCurrentTime));

        public void reqAccountSummary(int reqId, string group, string tags) => Send(nameof(reqAccountSummary), reqId, group, tags);

        public void cancelAccountSummary(int reqId) => Send(nameof(cancelAccountSummary), reqId);

        public void reqTickByTickData(int reqId, Contract contract, string tickType, int numberOfTicks, bool ignoreSize) => Send(nameof(reqTickByTickData), reqId, contract, tickType, numberOfTicks, ignoreSize);

        public void cancelTickByTickData(int reqId) => Send(nameof(cancelTickByTickData), reqId);

        public void reqContractDetails(int reqId, Contract contract) => Send(nameof(reqContractDetails), reqId, contract);

        public void reqMarketRule(int marketRuleId) => Send(nameof(reqMarketRule), marketRuleId);

        public void placeOrder(int id, Contract contract, Order order) => Send(nameof(placeOrder), id, contract, order);

        public void cancelOrder(int orderId) => Send(nameof(cancelOrder), orderId);

        public void reqAllOpenOrders() => Send(nameof(reqAllOpenOrders));

        public void reqExecutions(int reqId, ExecutionFilter filter) => Send(nameof(reqExecutions), reqId, filter);

        public void reqPositions() => Send(nameof(reqPositions));

        public void cancelPositions() => Send(nameof(cancelPositions));

        /// <summary>
        /// Writes one message; nothing is sent while disconnected, and a failed write disconnects.
        /// </summary>
        private void Send(string name, params object[] fields)
        {
            if (!connected)
            {
                return;
            }

            try
            {
                lock (writeLock)
                {
                    writer.WriteLine(Wire.Encode(name, fields));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                connected = false;
            }
        }
    }

    /// <summary>
    /// Reads the TWS's messages on a thread of its own and signals each; processMsgs hands them to
    /// the wrapper. When the connection closes, a TWS that went away is reported through the
    /// wrapper's error(Exception), the socket turns disconnected and one more signal wakes whoever waits.
    /// </summary>
    public class EReader
    {
        private readonly EClientSocket socket;
        private readonly EReaderSignal signal;
        private readonly ConcurrentQueue<string> messages = new ConcurrentQueue<string>();

        public EReader(EClientSocket socket, EReaderSignal signal)
        {
            this.socket = socket;
            this.signal = signal;
        }

        public void Start() => new Thread(Read) { IsBackground = true }.Start();

        public void processMsgs()
        {
            while (messages.TryDequeue(out var line))
            {
                Wire.Dispatch(socket.Wrapper, line);
            }
        }

        private void Read()
        {
            Exception lost = null;
            try
            {
                string line;
                while ((line = socket.Reader.ReadLine()) != null)
                {
                    messages.Enqueue(line);
                    signal.issueSignal();
                }
                lost = new IOException("The TWS closed the connection");
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                lost = e;
            }

            if (socket.IsConnected())
            {
                socket.Wrapper.error(lost);
            }
            socket.ConnectionLost();
            signal.issueSignal();
        }
    }
}
