/*
 * Base for API clients such as AccountSummaryManager. It holds the event adapter and logger that
 * subclasses work through and hands out request ids from one counter. It also offers helpers to
 * build an IBApi Contract, to append to a capped error list and to check the socket connection.
 */
using IBApi;
using TwsApiWrapper.Models.Messages;

namespace Logging
{
    internal abstract class ApiClientBase
    {
        /// <summary>
        /// Static, so every subclass and instance draws ids from one counter; callers must follow
        /// GetNextRequestId with SetNextRequestId, as AccountSummaryManager does, or the next
        /// caller gets the same id.
        /// </summary>
        private static readonly RequestIdCounter ReqIdCounter = new RequestIdCounter(1);
        /// <summary>
        /// How many errors are kept per request or order.
        /// </summary>
        protected const int ErrorsLimit = 100;
        //-------------------------------------------
        protected readonly TwsEventAdapter Client;
        protected readonly ILogger Logger;
        //-------------------------------------------
        protected int GetNextRequestId() => ReqIdCounter.Value;
        //-------------------------------------------
        protected void SetNextRequestId(int value) => ReqIdCounter.Value = value;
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
        /// <summary>
        /// Adds the error to the list and returns the list, made on the first error.
        /// </summary>
        protected static CappedList<ErrorMessage> AddError(CappedList<ErrorMessage> errors, ErrorMessage error)
        {
            // A null list means no error has been stored yet; the caller must keep the returned
            // list, because the first error creates a new one capped at ErrorsLimit.
            if (errors == null)
            {
                return new CappedList<ErrorMessage>(ErrorsLimit, error);
            }

            errors.Add(error);
            return errors;
        }
        //-------------------------------------------
        protected bool IsConnected() => Client?.ClientSocket?.IsConnected() == true;
        //-------------------------------------------
    }
}
