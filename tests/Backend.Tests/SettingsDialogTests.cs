/*
 * Drives each settings form through ShownDialog: it finds private controls by field name through
 * reflection, fills them, clicks OK, and checks the single JSON file written to a temporary
 * folder. Opening the form again on that folder must show the saved values trimmed, and saving
 * with Enabled cleared must leave the folder empty. Other tests check that a blank required field
 * keeps the form open with its validation label shown, and that the IB form's host box follows the
 * Enabled box. xUnit builds a new instance for each test case, so every case gets its own folder,
 * which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Controls;
using VellaVel.Enums;
using VellaVel.Models.Settings;
using Xunit;

namespace Backend.Tests
{
    public class SettingsDialogTests : IDisposable
    {
        /// <summary>
        /// The folder is not created here. Forms create it when they save, which is why Dispose and
        /// one test check that it exists first.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>
        /// Five exchange keys. The theories add "ib" and "http" on top of these through InlineData.
        /// </summary>
        public static TheoryData<string> Exchanges => new TheoryData<string> { "binance", "bybit", "gateio", "kraken", "kucoin" };

        /// <summary>
        /// Any key not listed falls through to the IB form, which is how "ib" is served. The HTTP
        /// form also takes a title and a settings name.
        /// </summary>
        private static ShownDialog<Form> Show(string exchange, string directory) => new ShownDialog<Form>(() => exchange switch
        {
            "binance" => new BinanceSettingsForm(directory),
            "bybit" => new BybitSettingsForm(directory),
            "gateio" => new GateIoSettingsForm(directory),
            "kraken" => new KrakenSettingsForm(directory),
            "kucoin" => new KuCoinSettingsForm(directory),
            "http" => new HttpApiSettingsForm<BaseHttpApiSettings<CommonEndpointType>, CommonEndpointType>("title", "settings", directory),
            _ => new IbSettingsForm(directory)
        });

        /// <summary>
        /// Candidate text-box field names. Each form has only some of them, and Boxes keeps the
        /// ones a form has, in this order.
        /// </summary>
        private static readonly string[] TextBoxes = { "apiBaseUrlTextBox", "apiKeyTextBox", "secretKeyTextBox", "oneTimePasswordTextBox", "passphraseTextBox", "quoteCurrencyTextBox", "mtProfitCurrencyTextBox", "hostTextBox", "accountTextBox" };

        /// <summary>
        /// Looks up each name as a non-public instance field, ignoring case, and drops names that
        /// are missing or not a TextBox. Index i therefore refers to the same box in Fill and in
        /// the checks after reload.
        /// </summary>
        private static TextBox[] Boxes(Form form) => TextBoxes.Select(name => form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase)?.GetValue(form) as TextBox).Where(box => box != null).ToArray();

        private static void Fill(Form form)
        {
            var boxes = Boxes(form);
            // Values carry leading and trailing spaces, for example " value0 ". The checks after
            // saving expect "value0", so the form is expected to trim before it saves.
            for (var i = 0; i < boxes.Length; i++) boxes[i].Text = " value" + i + " ";
            ShownDialog<Form>.Field<CheckBox>(form, "EnabledCheckBox").Checked = true;
            ShownDialog<Form>.Field<NumericUpDown>(form, "SyncIntervalNumericUpDown").Value = 90;
            // The IB form has port, mode and stdout logging; the exchange forms have endpoint type
            // and header logging instead.
            if (form is IbSettingsForm)
            {
                ShownDialog<Form>.Field<NumericUpDown>(form, "portNumericUpDown").Value = 7497;
                ShownDialog<Form>.Field<ComboBox>(form, "modeComboBox").SelectedIndex = 1;
                ShownDialog<Form>.Field<CheckBox>(form, "writeLogToStdOutCheckBox").Checked = true;
            }
            else
            {
                ShownDialog<Form>.Field<ComboBox>(form, "endpointTypeComboBox").SelectedIndex = 1;
                ShownDialog<Form>.Field<CheckBox>(form, "logHeadersCheckBox").Checked = true;
            }
        }

        /// <summary>
        /// The click goes through Do, so the OK handler runs on the form's thread.
        /// </summary>
        private static void ClickOk(ShownDialog<Form> dialog) => dialog.Do(form => ShownDialog<Form>.Field<Button>(form, "OkDialogButton").PerformClick());

        [Theory]
        [MemberData(nameof(Exchanges))]
        [InlineData("ib")]
        public void SavesLoadsAndRemovesSettings(string exchange)
        {
            var dialog = Show(exchange, dir);
            // The folder is still empty, so the form must start with Enabled unchecked.
            dialog.Do(form => Assert.False(ShownDialog<Form>.Field<CheckBox>(form, "EnabledCheckBox").Checked));
            dialog.Do(Fill);
            ClickOk(dialog);
            Assert.True(dialog.Closed.Wait(10000));
            Assert.Equal(DialogResult.OK, dialog.Form.DialogResult);
            // Single requires exactly one settings file to be written.
            var file = Directory.GetFiles(dir).Single();
            var json = File.ReadAllText(file);
            // The value 90 set in the sync-interval control must appear under
            // PositionsSyncIntervalSeconds, in compact JSON with no spaces.
            Assert.Contains("\"PositionsSyncIntervalSeconds\":90", json);
            Assert.Contains("\"value0\"", json);

            // A new form on the same folder must load the file that was just saved.
            var again = Show(exchange, dir);
            again.Do(form =>
            {
                Assert.True(ShownDialog<Form>.Field<CheckBox>(form, "EnabledCheckBox").Checked);
                Assert.Equal(90m, ShownDialog<Form>.Field<NumericUpDown>(form, "SyncIntervalNumericUpDown").Value);
                var boxes = Boxes(form);
                for (var i = 0; i < boxes.Length; i++) Assert.Equal("value" + i, boxes[i].Text);
                if (form is IbSettingsForm)
                {
                    Assert.Equal(7497m, ShownDialog<Form>.Field<NumericUpDown>(form, "portNumericUpDown").Value);
                    Assert.Equal(1, ShownDialog<Form>.Field<ComboBox>(form, "modeComboBox").SelectedIndex);
                    Assert.True(ShownDialog<Form>.Field<CheckBox>(form, "writeLogToStdOutCheckBox").Checked);
                }
                else
                {
                    // Items are NamedValue<int> holding enum values. Index 1, chosen in Fill, must
                    // come back as Spot.
                    Assert.Equal(CommonEndpointType.Spot, (CommonEndpointType)((NamedValue<int>)ShownDialog<Form>.Field<ComboBox>(form, "endpointTypeComboBox").SelectedItem).Value);
                    Assert.True(ShownDialog<Form>.Field<CheckBox>(form, "logHeadersCheckBox").Checked);
                }
                // Clearing Enabled and confirming must remove the file, which the empty folder
                // below shows.
                ShownDialog<Form>.Field<CheckBox>(form, "EnabledCheckBox").Checked = false;
            });
            ClickOk(again);
            Assert.True(again.Closed.Wait(10000));
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Theory]
        [MemberData(nameof(Exchanges))]
        [InlineData("ib")]
        [InlineData("http")]
        public void EmptyRequiredFieldKeepsDialogOpen(string exchange)
        {
            var dialog = Show(exchange, dir);
            dialog.Do(form =>
            {
                Fill(form);
                // The first text box the form has is set to blanks only, which must count as
                // empty.
                Boxes(form).First().Text = "  ";
            });
            ClickOk(dialog);
            // A short 500 ms wait is enough here, since the form is expected to stay open.
            Assert.False(dialog.Closed.Wait(500));
            dialog.Do(form => Assert.True(ShownDialog<Form>.Field<Label>(form, "ValidationErrorLabel").Visible));
            // When nothing was saved, the folder may not exist at all, so it is checked before
            // listing.
            Assert.False(Directory.Exists(dir) && Directory.GetFiles(dir).Any());
            // Closing through the host ends the form's thread, since OK did not.
            dialog.Host.Close();
            Assert.True(dialog.Closed.Wait(10000));
        }

        [Fact]
        public void IbDialogPreselectsFirstModeAndEnablesDetailsWithEnabledBox()
        {
            var dialog = Show("ib", dir);
            dialog.Do(form =>
            {
                // Mode index 0 is selected at the start. The host box stays disabled until Enabled
                // is checked.
                Assert.Equal(0, ShownDialog<Form>.Field<ComboBox>(form, "modeComboBox").SelectedIndex);
                var host = ShownDialog<Form>.Field<TextBox>(form, "hostTextBox");
                Assert.False(host.Enabled);
                ShownDialog<Form>.Field<CheckBox>(form, "EnabledCheckBox").Checked = true;
                Assert.True(host.Enabled);
            });
            dialog.Host.Close();
        }
    }
}
