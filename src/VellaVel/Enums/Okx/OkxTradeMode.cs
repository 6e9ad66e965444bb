namespace VellaVel.Enums.Okx
{
    using System.ComponentModel;

    /// <summary>
    /// Режим маржи для API-методов ордеров Okx.
    /// </summary>
    internal enum OkxTradeMode
    {
        /// <summary>
        /// Descriptions hold display text only; the numeric values stay 0, 1, 2 by order.
        /// </summary>
        [Description("Cash")]
        Cash,

        [Description("Isolated margin")]
        IsolatedMargin,

        [Description("Cross-margin")]
        CrossMargin
    }
}
