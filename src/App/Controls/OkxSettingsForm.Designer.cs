using VellaVel.Enums;
using VellaVel.Enums.Okx;
using VellaVel.Models.Settings;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class OkxSettingsForm
    {
        protected override bool PopulateFromSettings(OkxSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            HttpApiFormControls.Populate(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            quoteCurrencyTextBox.Text = settings.QuoteCurrency;
            mtProfitCurrencyTextBox.Text = settings.MtProfitCurrency;
            passphraseTextBox.Text = settings.Passphrase;
            tradeModeComboBox.SelectedItem = tradeModeComboBox.Items.Cast<NamedValue<int?>>().FirstOrDefault(item => item.Value == (int?)settings.TradeMode);
            isDemoCheckBox.Checked = settings.IsDemo;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // Required values are trimmed and may not be empty; optional ones give null when empty.
            var settings = new OkxSettings
            {
                QuoteCurrency = quoteCurrencyTextBox.Text.Trim(),
                MtProfitCurrency = HttpApiFormControls.Optional(mtProfitCurrencyTextBox),
                Passphrase = passphraseTextBox.Text.Trim(),
                TradeMode = (OkxTradeMode?)((NamedValue<int?>)tradeModeComboBox.SelectedItem)?.Value,
                IsDemo = isDemoCheckBox.Checked
            };
            bool valid = HttpApiFormControls.TryRead(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox)
                && !string.IsNullOrEmpty(settings.QuoteCurrency)
                && !string.IsNullOrEmpty(settings.Passphrase);
            if (valid)
            {
                Result = settings;
            }

            base.ValidationErrorLabel.Visible = !valid;
            return valid;
        }

        /// <summary>
        /// Base controls follow this form's fields in tab order, from 19 on.
        /// </summary>
        private void InitializeComponent()
        {
            apiBaseUrlTextBox = new TextBox();
            endpointTypeComboBox = new ComboBox();
            syncPositionsAtStartupCheckBox = new CheckBox();
            apiKeyTextBox = new TextBox();
            secretKeyTextBox = new TextBox();
            secretKeyLabel = new LabelTextBox();
            apiKeyLabel = new LabelTextBox();
            endpointTypeLabel = new LabelTextBox();
            apiBaseUrlLabel = new LabelTextBox();
            logHeadersCheckBox = new CheckBox();
            quoteCurrencyLabel = new LabelTextBox();
            quoteCurrencyTextBox = new TextBox();
            mtProfitCurrencyLabel = new LabelTextBox();
            mtProfitCurrencyTextBox = new TextBox();
            passphraseLabel = new LabelTextBox();
            passphraseTextBox = new TextBox();
            tradeModeLabel = new LabelTextBox();
            tradeModeComboBox = new ComboBox();
            isDemoCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            HttpApiFormControls.Layout(Controls, apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox);
            HttpApiFormControls.AddTextField(Controls, quoteCurrencyLabel, quoteCurrencyTextBox, 225, 10, StringTables.EncodedStrings.ResourceString152());
            HttpApiFormControls.AddTextField(Controls, mtProfitCurrencyLabel, mtProfitCurrencyTextBox, 279, 12, StringTables.EncodedStrings.ResourceString153());
            HttpApiFormControls.AddTextField(Controls, passphraseLabel, passphraseTextBox, 333, 14, StringTables.EncodedStrings.ResourceString155());
            tradeModeLabel.BackColor = System.Drawing.SystemColors.Control;
            tradeModeLabel.BorderStyle = BorderStyle.None;
            tradeModeLabel.Location = new System.Drawing.Point(5, 387);
            tradeModeLabel.Margin = new Padding(3, 4, 3, 4);
            tradeModeLabel.Size = new System.Drawing.Size(113, 18);
            tradeModeLabel.TabIndex = 16;
            tradeModeLabel.TabStop = false;
            tradeModeLabel.Text = StringTables.EncodedStrings.ResourceString157();
            tradeModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            tradeModeComboBox.FormattingEnabled = true;
            tradeModeComboBox.ItemHeight = 15;
            tradeModeComboBox.Location = new System.Drawing.Point(5, 408);
            tradeModeComboBox.Size = new System.Drawing.Size(113, 23);
            tradeModeComboBox.TabIndex = 17;
            isDemoCheckBox.AutoSize = true;
            isDemoCheckBox.Location = new System.Drawing.Point(139, 410);
            isDemoCheckBox.Size = new System.Drawing.Size(90, 19);
            isDemoCheckBox.TabIndex = 18;
            isDemoCheckBox.Text = StringTables.EncodedStrings.ResourceString156();
            isDemoCheckBox.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            PlaceSharedControls(441, 19);
            Controls.Add(tradeModeLabel);
            Controls.Add(tradeModeComboBox);
            Controls.Add(isDemoCheckBox);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
