/*
 * Declares a disposable dialog-host contract identified by a Guid, with explicit closed-handler
 * subscription, plus an object-sender event delegate.
 */
namespace App.Controls
{
    using System;
    using System.Windows.Forms;

    internal delegate void ObjectEventHandler(object sender, NoticeEventArgs e);

    internal interface IDialogHost : IDisposable
    {
        Guid GetId();

        void AddClosedHandler(FormClosedEventHandler handler);

        void RemoveClosedHandler(FormClosedEventHandler handler);

        void Close();

        DialogResult ShowDialog();

        void Refresh();
    }
}
