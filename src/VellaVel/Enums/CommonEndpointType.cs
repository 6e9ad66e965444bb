namespace VellaVel.Enums
{
    /// <summary>
    /// Тип эндпоинта биржи.
    /// </summary>
    internal enum CommonEndpointType
    {
        /// <summary>
        /// Numbering starts at 1, so Spot is 2 and default zero matches no member.
        /// </summary>
        Futures = 1,

        Spot
    }
}
