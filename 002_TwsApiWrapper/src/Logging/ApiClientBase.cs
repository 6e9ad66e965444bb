using IBApi;

namespace Logging
{
    /// <summary>
    /// Base for API services: holds the client and logger and hands out request ids.
    /// </summary>
    internal abstract class ApiClientBase
    {
        /// <summary>
        /// Static, so all services draw ids from one counter that starts at 1.
        /// </summary>
        private static readonly RequestIdCounter ReqIdCounter = new RequestIdCounter(1);
        //-------------------------------------------
        protected readonly TwsEventAdapter Client;
        protected readonly ILogger Logger;
        //-------------------------------------------
        protected int GetNextRequestId() => ReqIdCounter.Get();
        //-------------------------------------------
        protected void SetNextRequestId(int value) => ReqIdCounter.Set(value);
        //-------------------------------------------
        protected ApiClientBase(TwsEventAdapter client, ILogger logger)
        {
            Client = client;
            Logger = logger;
        }
        //-------------------------------------------
        protected static Contract CreateContract(string symbol, string currency, string secType, string exchange)
        {
            var ibContract = new Contract
            {
                SecType = secType,
                Symbol = symbol,
                Exchange = exchange,
                Currency = currency
            };
            return ibContract;
        }
        //-------------------------------------------
    }
}
