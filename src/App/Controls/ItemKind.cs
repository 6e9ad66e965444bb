/*
 * Defines a two-member item kind and a callback carrying a byte state alongside it.
 */
namespace App.Controls
{
    internal delegate void StateChangeHandler(byte state, Polarity polarity, ItemKind kind, Priority priority);

    internal enum ItemKind
    {
        Primary,

        Secondary
    }
}
