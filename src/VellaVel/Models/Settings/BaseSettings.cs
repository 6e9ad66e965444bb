using System.Runtime.Serialization;

namespace VellaVel.Models.Settings
{
    /// <summary>
    /// Settings that are applicable to any kind of exchange API
    /// </summary>
    [DataContract]
    internal abstract class BaseSettings
    {
        /// <summary>
        /// Default number of seconds for positions synchronization with API<br/>
        /// (if enabled by <see cref="BaseHttpApiSettings{TEndpointType}.SyncPositionsAtStartup"/>)
        /// </summary>
        public const uint DefaultSyncIntervalValue = 180u;

        /// <summary>
        /// Gets or sets interval in seconds for positions syncronization with API server<br/>
        /// (makes sense only if <see cref="BaseHttpApiSettings{TEndpointType}.SyncPositionsAtStartup"/> is enabled)
        /// </summary>
        [DataMember(IsRequired = false)]
        public uint? PositionsSyncIntervalSeconds { get; set; }
    }
}
