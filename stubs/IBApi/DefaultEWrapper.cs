// Stand-in for the TWS API client library: the callbacks that EReader.processMsgs hands each
// message from the TWS to. Every one does nothing until overridden.
using System;

namespace IBApi
{
    /// <summary>
    /// Unlike the TWS API's DefaultEWrapper, which implements the EWrapper interface and declares
    /// every callback, this stub has no interface and only the callbacks listed here.
    /// </summary>
    public class DefaultEWrapper
    {
        public virtual void connectAck() { }
        public virtual void nextValidId(int orderId) { }
        public virtual void currentTime(long time) { }
        public virtual void error(Exception e) { }
        public virtual void error(string str) { }
        public virtual void error(int id, int errorCode, string errorMsg) { }
        public virtual void tickByTickBidAsk(int reqId, long time, double bidPrice, double askPrice, long bidSize, long askSize, TickAttribBidAsk tickAttribBidAsk) { }
        public virtual void contractDetails(int reqId, ContractDetails contractDetails) { }
        public virtual void contractDetailsEnd(int reqId) { }
        public virtual void marketRule(int marketRuleId, PriceIncrement[] priceIncrements) { }
        public virtual void openOrder(int orderId, Contract contract, Order order, OrderState orderState) { }
        public virtual void openOrderEnd() { }
        public virtual void orderStatus(int orderId, string status, double filled, double remaining, double avgFillPrice, int permId, int parentId, double lastFillPrice, int clientId, string whyHeld, double mktCapPrice) { }
        public virtual void position(string account, Contract contract, double pos, double avgCost) { }
        public virtual void positionEnd() { }
        public virtual void accountSummary(int reqId, string account, string tag, string value, string currency) { }
        public virtual void accountSummaryEnd(int reqId) { }
        public virtual void execDetails(int reqId, Contract contract, Execution execution) { }
        public virtual void execDetailsEnd(int reqId) { }
    }
}
