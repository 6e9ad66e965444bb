/*
 * Four levels declared in rank order, so Lowest is zero through Highest three.
 */
namespace App.Controls
{
    internal enum Priority
    {
        Lowest,

        Low,

        High,

        Highest
    }
}
