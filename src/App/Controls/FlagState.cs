namespace App.Controls
{
    /// <summary>
    /// Holds a flag together with an associated text
    /// </summary>
    internal class FlagState
    {
        /// <summary>
        /// Gets or sets a value indicating whether the flag is set
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Gets or sets the text associated with the flag
        /// </summary>
        public string Tag { get; set; }
    }
}
