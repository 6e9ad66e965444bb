using System.Runtime.Serialization;
using JetBrains.Annotations;

using VellaVel.Enums;
using VellaVel.Enums.Okx;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// OKX connection and API settings
    /// </summary>
    [DataContract]
    internal class OkxSettings : BaseHttpApiSettings<CommonEndpointType>
    {
        /// <summary>
        /// Gets or sets quote currency<br/>
        /// Currency by which bases are quoted
        /// </summary>
        [NotNull]
        [DataMember(IsRequired = true)]
        public string QuoteCurrency { get; set; } = null;

        /// <summary>
        /// Gets or sets mtprofit currency (if different from the quote one)
        /// </summary>
        [CanBeNull]
        [DataMember(IsRequired = false)]
        public string MtProfitCurrency { get; set; } = null;

        /// <summary>
        /// Passphrase that was set along with API keys
        /// </summary>
        [NotNull]
        [DataMember(IsRequired = true)]
        public string Passphrase { get; set; } = null;

        /// <summary>
        /// Gets or sets type of trade mode for positions/orders created<br/>
        /// If <see langword="null"/> then it is being determined automatically
        /// </summary>
        [DataMember(IsRequired = false)]
        public OkxTradeMode? TradeMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating wheter this connection is for demo mode
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsDemo { get; set; }
    }
}
