using System;

namespace App.Controls {

	internal class DialogHost<TForm> : DialogHostBase, IDialogHost, IDisposable where TForm : System.Windows.Forms.Form {
		private readonly Func<TForm> factory;
		private TForm form;
		private readonly Guid id = Guid.NewGuid();
		private event System.Windows.Forms.FormClosedEventHandler closed;
		public Guid GetId() => id;

		public void AddClosedHandler(System.Windows.Forms.FormClosedEventHandler handler) => closed += handler;
		public void RemoveClosedHandler(System.Windows.Forms.FormClosedEventHandler handler) => closed -= handler;

		public DialogHost(Func<TForm> factory) => this.factory = factory;

		public System.Windows.Forms.DialogResult ShowDialog() {
			if (form is null || form.IsDisposed) form = CreateForm();

			return form.ShowDialog();
		}
		/// <summary>
		/// Closes the shown form on its own thread and waits for it. Does nothing once the form is
		/// disposed.
		/// </summary>
		public void Close() { if (form?.IsDisposed == false) form.Invoke(new System.Windows.Forms.MethodInvoker(form.Close)); }
		/// <summary>
		/// Runs the close and dispose on the form's own thread and waits for it to finish. Does
		/// nothing if no form has been created yet, or once it is disposed.
		/// </summary>
		public void Refresh() { if (form?.IsDisposed == false) form.Invoke(new System.Windows.Forms.MethodInvoker(this.CloseAndDispose)); }
		public void Dispose() => form?.Dispose();
		protected override void Run(object state) {
			if (form is null || form.IsDisposed) form = CreateForm();

			// When an owner is set, it is passed so the dialog stays modal to that window.
			if (form.Owner is null)
			{
				form.ShowDialog();
				form.Dispose();
			}
			else
			{
				form.ShowDialog(form.Owner);
				form.Dispose();
			}
		}

		private TForm CreateForm() {
			form = factory();
			form.FormClosed += this.OnFormClosed;
			return form;
		}
		private void CloseAndDispose() {
			form.Close();
			form.Dispose();
		}
		/// <summary>
		/// Subscribers receive this host as the sender, not the form.
		/// </summary>
		private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) => closed?.Invoke(this, e);
	}
}
