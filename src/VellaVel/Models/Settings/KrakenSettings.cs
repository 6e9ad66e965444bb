using System.Runtime.Serialization;

using JetBrains.Annotations;

using VellaVel.Enums;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// Kraken connection and API settings
    /// </summary>
    [DataContract]
    internal class KrakenSettings : BaseHttpApiSettings<CommonEndpointType>
    {
        /// <summary>
        /// Gets or sets one-time password for 2FA/MFA authentication
        /// </summary>
        [DataMember(IsRequired = false)]
        public string OneTimePassword { get; set; }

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
