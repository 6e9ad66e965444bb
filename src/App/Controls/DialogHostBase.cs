using System.Threading;

namespace App.Controls
{
    /// <summary>
    /// Runs a dialog on a thread of its own, so the caller's thread is not blocked.
    /// </summary>
    internal abstract class DialogHostBase
    {
        /// <summary>
        /// Starts <see cref="Run"/> on a new single-threaded apartment background thread and returns
        /// that thread.
        /// </summary>
        public Thread Start(object state = null)
        {
            var thread = new Thread(Run) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(state);
            return thread;
        }

        protected abstract void Run(object state);
    }
}
