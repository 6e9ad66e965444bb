// Stand-in for the TWS / IB Gateway server: TwsStandIn.exe PORT [ACCOUNT] serves one account on
// 127.0.0.1:PORT until it is stopped.
using System;
using System.Threading;

namespace TwsStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = args.Length > 1 ? new TwsServer(int.Parse(args[0]), args[1]) : new TwsServer(int.Parse(args[0]));
            Console.WriteLine("TWS stand-in listening on 127.0.0.1:" + server.Start());
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
