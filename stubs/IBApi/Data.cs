// Stand-in for the TWS API client library: the data classes that the wrapper reads and sends, with
// the members it uses. Plain get/set properties, so they travel as plain JSON.
namespace IBApi
{
    public class Contract
    {
        public int ConId { get; set; }
        public string Symbol { get; set; }
        public string SecType { get; set; }
        public string Exchange { get; set; }
        public string Currency { get; set; }
    }

    public class ContractDetails
    {
        public Contract Contract { get; set; }
        public double MinTick { get; set; }
        /// <summary>
        /// Market rule ids, one per exchange, separated by commas ("26,26").
        /// </summary>
        public string MarketRuleIds { get; set; }
    }

    public class PriceIncrement
    {
        public double LowEdge { get; set; }
        public double Increment { get; set; }
    }

    public class TickAttribBidAsk
    {
        public bool BidPastLow { get; set; }
        public bool AskPastHigh { get; set; }
    }

    public class Order
    {
        public int OrderId { get; set; }
        /// <summary>
        /// BUY or SELL.
        /// </summary>
        public string Action { get; set; }
        public double TotalQuantity { get; set; }
        /// <summary>
        /// MKT or LMT.
        /// </summary>
        public string OrderType { get; set; }
        public double LmtPrice { get; set; }
        public string Account { get; set; }
    }

    public class OrderState
    {
        public string Status { get; set; }
    }

    public class Execution
    {
        public int OrderId { get; set; }
        public int ClientId { get; set; }
        public string ExecId { get; set; }
        /// <summary>
        /// yyyyMMdd-HH:mm:ss
        /// </summary>
        public string Time { get; set; }
        public string AcctNumber { get; set; }
        public string Exchange { get; set; }
        /// <summary>
        /// BOT or SLD.
        /// </summary>
        public string Side { get; set; }
        public double Shares { get; set; }
        public double Price { get; set; }
        public int PermId { get; set; }
        public int Liquidation { get; set; }
        public double CumQty { get; set; }
        public double AvgPrice { get; set; }
        public string OrderRef { get; set; }
        public string EvRule { get; set; }
        public double EvMultiplier { get; set; }
        public string ModelCode { get; set; }
        public int LastLiquidity { get; set; }
    }

    /// <summary>
    /// Set fields narrow the executions asked for; ClientId 0 and empty strings match all.
    /// </summary>
    public class ExecutionFilter
    {
        public int ClientId { get; set; }
        public string AcctCode { get; set; }
        /// <summary>
        /// Executions at or after this time (yyyyMMdd-HH:mm:ss).
        /// </summary>
        public string Time { get; set; }
        public string Symbol { get; set; }
        public string SecType { get; set; }
        public string Exchange { get; set; }
        public string Side { get; set; }
    }
}
