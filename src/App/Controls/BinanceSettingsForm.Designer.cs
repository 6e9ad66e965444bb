using VellaVel.Models.Settings;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class BinanceSettingsForm
    {
        protected override bool PopulateFromSettings(BinanceSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            HttpApiFormControls.Populate(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // The values are trimmed and may not be empty.
            var settings = new BinanceSettings();
            bool valid = HttpApiFormControls.TryRead(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            if (valid)
            {
                Result = settings;
            }

            base.ValidationErrorLabel.Visible = !valid;
            return valid;
        }

        /// <summary>
        /// Base controls follow this form's fields in tab order, from 10 on.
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
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            HttpApiFormControls.Layout(Controls, apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox);
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            PlaceSharedControls(225, 10);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
