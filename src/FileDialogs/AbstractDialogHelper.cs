using App.Controls;

namespace FileDialogs
{
    /// <summary>
    /// A file dialog shown by <see cref="DialogHostBase.Start"/> on a thread of its own.
    /// </summary>
    internal abstract class AbstractDialogHelper : DialogHostBase
    {
        protected sealed override void Run(object state) => Show(state);

        protected abstract void Show(object state);
    }
}
