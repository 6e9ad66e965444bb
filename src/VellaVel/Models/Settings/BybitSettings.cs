using System.Runtime.Serialization;

using JetBrains.Annotations;

using VellaVel.Enums;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// Bybit connection and API settings
    /// </summary>
    [DataContract]
    internal class BybitSettings : BaseHttpApiSettings<CommonEndpointType>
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
    }
}
