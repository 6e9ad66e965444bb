namespace VellaVel
{
    /// <summary>
    /// Тип сообщения диалогового окна.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values run 0 to 3 in declared order, so reordering members changes their numbers.
        /// </summary>
        Info,
        Question,
        Warn,
        Error
    }
}
