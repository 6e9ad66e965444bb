/*
 * Two-member sign enum where Negative, declared first, is the zero default.
 */
namespace App.Controls
{
    internal enum Polarity
    {
        Negative,

        Positive
    }
}
