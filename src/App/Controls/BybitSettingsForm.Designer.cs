using VellaVel.Models.Settings;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class BybitSettingsForm
    {
        protected override bool PopulateFromSettings(BybitSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            HttpApiFormControls.Populate(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            quoteCurrencyTextBox.Text = settings.QuoteCurrency;
            mtProfitCurrencyTextBox.Text = settings.MtProfitCurrency;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // Required values are trimmed and may not be empty; optional ones give null when empty.
            var settings = new BybitSettings
            {
                QuoteCurrency = quoteCurrencyTextBox.Text.Trim(),
                MtProfitCurrency = HttpApiFormControls.Optional(mtProfitCurrencyTextBox)
            };
            bool valid = HttpApiFormControls.TryRead(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox)
                && !string.IsNullOrEmpty(settings.QuoteCurrency);
            if (valid)
            {
                Result = settings;
            }

            base.ValidationErrorLabel.Visible = !valid;
            return valid;
        }

        /// <summary>
        /// Base controls follow this form's fields in tab order, from 14 on.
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
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            HttpApiFormControls.Layout(Controls, apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox);
            HttpApiFormControls.AddTextField(Controls, quoteCurrencyLabel, quoteCurrencyTextBox, 225, 10, StringTables.EncodedStrings.ResourceString152());
            HttpApiFormControls.AddTextField(Controls, mtProfitCurrencyLabel, mtProfitCurrencyTextBox, 279, 12, StringTables.EncodedStrings.ResourceString153());
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            PlaceSharedControls(333, 14);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
