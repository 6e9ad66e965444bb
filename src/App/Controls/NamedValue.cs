using System.Runtime.Serialization;

namespace App.Controls
{
    /// <summary>
    /// Container for storing any custom <see cref="Value"/> and associate it with a string <see cref="Name"/>.
    /// Used in collections
    /// </summary>
    [DataContract]
    internal class NamedValue<TValue>
    {
        /// <summary>
        /// Value stored
        /// </summary>
        /// <remarks>Use carefully since <see langword="null"/> values can be stored as well</remarks>
        [DataMember]
        public TValue Value { get; set; }

        /// <summary>
        /// Gets or sets a string key
        /// </summary>
        /// <remarks>Not unique in purpose to allow for "multi-dictionary" implementation</remarks>
        [DataMember]
        public string Name { get; set; }
    }
}
