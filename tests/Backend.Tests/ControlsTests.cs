/*
 * Tests a set of UI helpers and small utilities: a dialog host that runs a form on a thread of its
 * own, a file-dialog runner that the test answers by finding the dialog window and clicking in it,
 * exception formatting, event log writing, a proportional column panel, label sizing and text
 * measuring, a text box, and a JSON round trip of settings. Forms that live on other threads are
 * reached only through Do or BeginInvoke, and their ends are awaited with ten-second limits, so a
 * hung form fails the test instead of blocking it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Controls;
using FileDialogs;
using Xunit;

namespace Backend.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void DialogHostClosesAndRefreshesWithHostAsSender()
        {
            var dialog = new ShownDialog<Form>(() => new Form());
            // Do returns what the delegate returns. The thread id it reports must differ from the
            // test's own, which shows the form's code runs on another thread.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, dialog.Do(form => Thread.CurrentThread.ManagedThreadId));
            dialog.Host.Close();
            // Closed is a wait handle, awaited here for up to ten seconds. The sender of the close
            // event must be the host itself, not the form.
            Assert.True(dialog.Closed.Wait(10000));
            Assert.Same(dialog.Host, dialog.ClosedSender);
            // A closed host shows again, with a new form.
            var first = dialog.Form;
            // Show calls the factory again, so a form that was closed is replaced by a new
            // instance.
            dialog.Show();
            Assert.NotSame(first, dialog.Form);
            dialog.Host.Close();

            var refreshed = new ShownDialog<Form>(() => new Form());
            // Refresh on an open host is expected to close it: Closed gets set and the form is
            // disposed. After Close, the second Refresh followed by Show must give a live form
            // again.
            refreshed.Host.Refresh();
            Assert.True(refreshed.Closed.Wait(10000));
            Assert.True(refreshed.Form.IsDisposed);
            refreshed.Host.Close();
            refreshed.Host.Refresh();
            refreshed.Show();
            Assert.False(refreshed.Form.IsDisposed);
            refreshed.Host.Close();
        }

        /// <summary>
        /// Visits depth-first, calling the action on a control before any of its children, so every
        /// nested control of the dialog is reached.
        /// </summary>
        private static void Walk(Control control, Action<Control> action)
        {
            action(control);
            foreach (Control child in control.Controls) Walk(child, action);
        }

        /// <summary>
        /// Shows an OpenFileDialog through the runner, then answers it: with a file name typed
        /// and Open clicked, or with Cancel.
        /// </summary>
        private static string RunFileDialog(string file, bool ok)
        {
            // completed is set by the runner when the dialog ends. selected is set only through
            // FileSelected, so after Cancel it stays null.
            var completed = new ManualResetEventSlim();
            string selected = null;
            var runner = new FileDialogRunner<OpenFileDialog> { FileSelected = name => selected = name };
            runner.SetTitle("pick");
            runner.SetInitialDirectory(Path.GetDirectoryName(file));
            runner.SetCompleted(completed.Set);
            runner.Start();
            Form dialog = null;
            // The dialog opens asynchronously. The loop looks for it every 100 ms, at most 200
            // times (about 20 seconds), matching by the title set above.
            for (var i = 0; i < 200 && dialog == null; i++)
            {
                Thread.Sleep(100);
                dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "pick");
            }
            Assert.NotNull(dialog);
            // BeginInvoke runs the typing and the click on the dialog's own UI thread, the only
            // thread allowed to touch its controls.
            dialog.BeginInvoke(new MethodInvoker(() =>
            {
                Button answer = null;
                Walk(dialog, control =>
                {
                    // The editable combo box is the file-name field. Only the bare name is typed,
                    // because the folder was already given as the initial directory.
                    if (control is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Path.GetFileName(file);
                    if (control is Button button && button.Text == (ok ? "Open" : "Cancel")) answer = button;
                });
                answer.PerformClick();
            }));
            // Waits for the completion callback, which fires after the click has ended the dialog.
            Assert.True(completed.Wait(10000));
            return selected;
        }

        [Fact]
        public void FileDialogRunnerReportsChosenFileAndCompletes()
        {
            // A folder with a fresh GUID in its name keeps runs apart. OpenFileDialog checks by
            // default that the chosen file exists, so the empty file is written before the dialog
            // opens.
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pick-" + Guid.NewGuid().ToString("N"))).FullName, "chosen.txt");
            File.WriteAllText(file, "");
            // Open reports the full path of the typed name. Cancel reports nothing, so the result
            // is null.
            Assert.Equal(file, RunFileDialog(file, true));
            Assert.Null(RunFileDialog(file, false));
        }

        [Fact]
        public void ExceptionFormatterListsInnerExceptionsUpToDepth()
        {
            var error = new InvalidOperationException("outer", new ArgumentException("middle", new TimeoutException("deep")));
            // The second argument limits the depth. With 30, all three levels of the chain are
            // listed.
            var text = error.Format("-", 30);
            Assert.Contains("outer", text);
            Assert.Contains("middle", text);
            Assert.Contains("deep", text);

            // With depth 2, only the outer exception and its first inner one appear. The outer
            // exception therefore counts as level one.
            var cut = error.Format("-", 2);
            Assert.Contains("middle", cut);
            Assert.DoesNotContain("deep", cut);

            // Each inner exception of an aggregate gets its own numbered entry.
            var aggregate = new AggregateException(new ArgumentException("a"), new FormatException("b"), new TimeoutException("c")).Format("-", 30);
            // Three matches are expected, one for each inner exception. The pattern comes from the
            // string table.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(aggregate, StringTables.EncodedStrings.ResourceString25()).Count);
        }

        [Fact]
        public void EventLogWriterWritesFormattedException()
        {
            // Mono keeps the event log in files under this folder.
            if (Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE") == null)
            {
                // The variable is set only when it is missing, so a log store that is already
                // configured is kept. A fresh folder means entries from earlier runs are not read.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N")));
            }
            EventLogWriter.WriteLog(EventLogEntryType.Error, "message", new InvalidOperationException("broken"));
            // Opens the log named by the string table and takes its newest entry, which is the one
            // just written.
            using var log = new EventLog(StringTables.EncodedStrings.ResourceString18());
            var entry = log.Entries.Cast<EventLogEntry>().Last();
            // The entry must begin with the given message and also carry the exception's own
            // message.
            Assert.StartsWith("message", entry.Message);
            Assert.Contains("broken", entry.Message);
            Assert.Equal(EventLogEntryType.Error, entry.EntryType);
        }

        [Fact]
        public void ProportionalTablePanelSplitsWidthWithoutLoss()
        {
            using var panel = new ProportionalTablePanel { ColumnCount = 3 };
            for (var i = 0; i < 3; i++) panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            panel.Width = 302;
            // 302 pixels over three equal columns is 100 each with 2 left over. The expected 101,
            // 101, 100 shows the leftover pixels go to the first columns, one each, so the sum
            // stays exactly 302.
            panel.DistributeColumnWidths();
            var widths = panel.ColumnStyles.Cast<ColumnStyle>().Select(style => style.Width).ToArray();
            Assert.Equal(302f, widths.Sum());
            Assert.Equal(new[] { 101f, 101f, 100f }, widths);
        }

        [Fact]
        public void AutoSizeLabelTakesMeasuredTextSize()
        {
            using var label = new AutoSizeLabel();
            var small = label.Size;
            // At the start the size equals the minimum size. Tripling the font widens the label
            // while Size still tracks MinimumSize, and a 1×1 Size is pushed back up to it.
            Assert.Equal(label.MinimumSize, small);
            label.Font = new System.Drawing.Font(label.Font.FontFamily, label.Font.Size * 3);
            Assert.True(label.Width > small.Width);
            Assert.Equal(label.MinimumSize, label.Size);
            label.Size = new System.Drawing.Size(1, 1);
            Assert.Equal(label.MinimumSize, label.Size);
        }

        [Fact]
        public void TextMeasureGrowsWithTextAndPadding()
        {
            using var label = new Label();
            // Reading Handle creates the control's window, which the measuring calls need.
            var one = TextMeasure.MeasureStringSize(label.Handle, label.Font, "W");
            var ten = TextMeasure.MeasureStringSize(label.Handle, label.Font, "WWWWWWWWWW");
            // The next assertion shows that padding 10 adds 7 over the default, so the default
            // padding is 3. Taking 3 off the single-letter width leaves the text width alone, and
            // ten letters must measure more than five times that.
            Assert.True(ten.Width > 5 * (one.Width - 3));
            Assert.Equal(ten.Height, one.Height);
            Assert.Equal(ten.Width + 7, TextMeasure.MeasureStringSize(label.Handle, label.Font, "WWWWWWWWWW", defaultPadding: 10).Width);
            using var graphics = System.Drawing.Graphics.FromHwnd(label.Handle);
            // The scaled value is 200 times DpiY/96, truncated to an integer. At 144 dpi, for
            // example, this gives 300.
            Assert.Equal((int)(200 * graphics.DpiY / 96), TextMeasure.ScaleToDpi(label.Handle, 200, TextMeasure.Axis.Vertical));
        }

        [Fact]
        public void SecureTextBoxHoldsText()
        {
            using var box = new SecureTextBox();
            // CreateControl forces the handle to exist before Text is set, so the value is stored
            // in the native control and read back from there.
            box.CreateControl();
            box.Text = "secret";
            Assert.True(box.IsHandleCreated);
            Assert.Equal("secret", box.Text);
        }

        [Fact]
        public void JsonHelperRoundTripsSettings()
        {
            var settings = new VellaVel.Models.Settings.KrakenSettings { ApiBaseUrl = "u", ApiKey = "k", SecretKey = "s", QuoteCurrency = "USD", EndpointType = VellaVel.Enums.CommonEndpointType.Spot };
            // Serializes and deserializes the settings. MtProfitCurrency was never set, so it must
            // come back null rather than as a default string.
            var back = JsonHelper.FromJson<VellaVel.Models.Settings.KrakenSettings>(JsonHelper.ToJson(settings));
            Assert.Equal("USD", back.QuoteCurrency);
            Assert.Equal(VellaVel.Enums.CommonEndpointType.Spot, back.EndpointType);
            Assert.Null(back.MtProfitCurrency);
        }
    }
}
