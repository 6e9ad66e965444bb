using System;
using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// Settings for HTTP-based exchange API
    /// </summary>
    [DataContract]
    internal class BaseHttpApiSettings<TEndpointType> : BaseSettings
        where TEndpointType: Enum
    {
        /// <summary>
        /// Gets or sets API endpoint type
        /// </summary>
        [DataMember(IsRequired = true)]
        public TEndpointType EndpointType { get; set; }

        /// <summary>
        /// Gets or sets base URL for API
        /// </summary>
        [NotNull]
        [DataMember(IsRequired = true)]
        public string ApiBaseUrl { get; set; } = null;

        /// <summary>
        /// Gets or sets private API key
        /// </summary>
        [NotNull]
        [DataMember(IsRequired = true)]
        public string ApiKey { get; set; } = null;

        /// <summary>
        /// Gets or sets private API secret key
        /// </summary>
        [NotNull]
        [DataMember( IsRequired = true)]
        public string SecretKey { get; set; } = null;

        /// <summary>
        /// Gets or sets a value indicating whether positions synchronization with API server<br></br>
        /// must be performed at startup
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SyncPositionsAtStartup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to log request headers
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool LogHeaders { get; set; }
    }
}
