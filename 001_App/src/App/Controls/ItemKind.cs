namespace App.Controls
{
    using System;

    /// <summary>
    /// The first argument is a Byte, so it holds only 0 through 255.
    /// </summary>
    internal delegate void StateChangeHandler(Byte p0, Polarity p1, ItemKind p2, Priority p3);

    internal enum ItemKind
    {
        Primary,

        Secondary
    }
}
