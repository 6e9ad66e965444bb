using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Controls;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// A form shown through <see cref="DialogHost{TForm}"/> on its own thread, driven from the test.
    /// </summary>
    internal sealed class ShownDialog<TForm> where TForm : Form
    {
        public readonly DialogHost<TForm> Host;
        public readonly ManualResetEventSlim Closed = new ManualResetEventSlim();
        public TForm Form;
        public object ClosedSender;
        private readonly ManualResetEventSlim shown = new ManualResetEventSlim();
        private Thread thread;

        public ShownDialog(Func<TForm> factory)
        {
            Host = new DialogHost<TForm>(() =>
            {
                Form = factory();
                Form.Shown += (s, e) => shown.Set();
                return Form;
            });
            Host.AddClosedHandler((sender, e) => { ClosedSender = sender; Closed.Set(); });
            Show();
        }

        /// <summary>
        /// Shows the form through the host once the thread that showed it before has ended.
        /// </summary>
        public void Show()
        {
            thread?.Join();
            shown.Reset();
            Closed.Reset();
            thread = Host.Start();
            Assert.True(shown.Wait(20000), "the form was not shown");
        }

        public T Do<T>(Func<TForm, T> action) => (T)Form.Invoke(new Func<T>(() => action(Form)));

        public void Do(Action<TForm> action) => Form.Invoke(new MethodInvoker(() => action(Form)));

        public static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase).GetValue(form);
    }
}
