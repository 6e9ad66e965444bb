using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// Interactive Brokers TWS / IB Gateway connection settings
    /// </summary>
    [DataContract]
    internal class IbSettings : BaseSettings
    {
        /// <summary>
        /// Gets or sets host name or IP address of TWS or IB Gateway
        /// </summary>
        [NotNull]
        [DataMember(IsRequired = true)]
        public string Host { get; set; } = null;

        /// <summary>
        /// Gets or sets port TWS or IB Gateway listens on
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets unique number of this connection
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ClientId { get; set; }

        /// <summary>
        /// Gets or sets account (if empty, the connection's own)
        /// </summary>
        [CanBeNull]
        [DataMember(IsRequired = false)]
        public string Account { get; set; }

        /// <summary>
        /// Gets or sets mode, one of the modes the settings form offers
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Mode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether log records are written to the standard output
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool WriteLogToStdOut { get; set; }

        /// <summary>
        /// Gets or sets seconds to wait for a connection
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ConnectTimeoutSeconds { get; set; }

        /// <summary>
        /// Gets or sets seconds between reconnection attempts
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ReconnectIntervalSeconds { get; set; }

        /// <summary>
        /// Gets or sets how many error messages are kept
        /// </summary>
        [DataMember(IsRequired = true)]
        public int MaxErrorMessages { get; set; }
    }
}
