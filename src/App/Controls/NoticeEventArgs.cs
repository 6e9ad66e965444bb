/*
 * Carries a one-byte code and a text description for a notice event, read and written through get
 * and set methods.
 */
using System;

namespace App.Controls
{
    internal class NoticeEventArgs : EventArgs
    {
        /// <summary>
        /// The debugger's variable windows hide both fields, so read their values through Code()
        /// and Description().
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte code;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string description;
        public byte Code()
        {
            return this.code;
        }
        public void SetCode(byte value)
        {
            this.code = value;
        }
        public string Description()
        {
            return this.description;
        }
        public void SetDescription(string value)
        {
            this.description = value;
        }
    }
}
