namespace App.Controls
{
    using System;
    using System.Windows.Forms;

    internal delegate void ObjectEventHandler(Object p0, NoticeEventArgs p1);

    /// <summary>
    /// Extends IDisposable, so each host is released through Dispose or a using block.
    /// </summary>
    internal interface IDialogHost : IDisposable
    {
        Guid GetId();

        void AddClosedHandler(FormClosedEventHandler p0);

        void RemoveClosedHandler(FormClosedEventHandler p0);

        void Close();

        DialogResult ShowDialog();

        void Refresh();
    }
}
