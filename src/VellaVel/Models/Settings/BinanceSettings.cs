/*
 * Declares serializable settings that add no members to their HTTP API base type.
 */
using System.Runtime.Serialization;

namespace VellaVel.Models.Settings {
    [DataContract]
    class BinanceSettings : BaseHttpApiSettings<Enums.CommonEndpointType>
    {

    }
}
