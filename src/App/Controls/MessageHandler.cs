/*
 * Callback type receiving a byte code and its text description.
 */
namespace App.Controls
{
    internal delegate void MessageHandler(byte code, string description);
}
