/*
 * Runs a modal open or save file dialog of the type given as TDialog, built from options set on
 * the runner beforehand, and reports the result through callbacks. On each Show call it creates a
 * new dialog, applies the stored settings, and then applies the optional Configure hook. The
 * chosen path goes to FileSelected, and Completed runs last. The dialog is disposed when Show
 * returns.
 */
using System;
using System.Windows.Forms;
using App.Controls;

namespace FileDialogs {
    internal class FileDialogRunner<TDialog> : AbstractDialogHelper where TDialog : FileDialog, new() {
        private IWin32Window owner;
        private string initialDirectory;
        private string defaultExt;
        private string filter;
        private string title;
        private bool checkFileExists;
        private bool checkPathExists;
        private Action completed;

        public IWin32Window GetOwner() => owner;
        public void SetOwner(IWin32Window value) => owner = value;

        public string GetInitialDirectory() => initialDirectory;
        public void SetInitialDirectory(string value) => initialDirectory = value;

        public string GetDefaultExt() => defaultExt;
        public void SetDefaultExt(string value) => defaultExt = value;

        public string GetFilter() => filter;
        public void SetFilter(string value) => filter = value;

        public string GetTitle() => title;
        public void SetTitle(string value) => title = value;

        public bool GetCheckFileExists() => checkFileExists;
        public void SetCheckFileExists(bool value) => checkFileExists = value;

        public bool GetCheckPathExists() => checkPathExists;
        public void SetCheckPathExists(bool value) => checkPathExists = value;

        public Action<TDialog> Configure { get; set; }

        public Action<string> FileSelected { get; set; }

        public Action GetCompleted() => completed;
        public void SetCompleted(Action value) => completed = value;

        protected override void Show(object state)
        {
            // A new dialog is created and disposed on every Show, so no dialog state carries over
            // between runs.
            using (TDialog dialog = new TDialog
            {
                InitialDirectory = GetInitialDirectory(),
                DefaultExt = GetDefaultExt(),
                Filter = GetFilter(),
                Title = GetTitle(),
                CheckFileExists = GetCheckFileExists(),
                CheckPathExists = GetCheckPathExists()
            })
            {
                // Configure runs after the stored options are applied, so anything it sets
                // replaces those values.
                Configure?.Invoke(dialog);

                // Without an owner window, the dialog is shown unparented.
                if ((GetOwner() == null ? dialog.ShowDialog() : dialog.ShowDialog(GetOwner())) == DialogResult.OK)
                {
                    // Called only when the user confirms, so cancelling sends no path.
                    FileSelected?.Invoke(dialog.FileName);
                }

                // Runs whether the user confirmed or cancelled, but it is skipped if FileSelected
                // throws.
                GetCompleted()?.Invoke();
            }
        }
    }

    /// <summary>
    /// Holds one value of type T, adding a getter and setter to what FlagState provides.
    /// </summary>
    internal class ValueHolder<T> : FlagState {
        private T value;

        public T GetValue() => value;
        public void SetValue(T value) => this.value = value;
    }
}
