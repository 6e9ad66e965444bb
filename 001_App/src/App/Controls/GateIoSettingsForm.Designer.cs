using VellaVel.Models.Settings;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class GateIoSettingsForm
    {
        protected override bool PopulateFromSettings(GateIoSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            HttpApiFormControls.Populate(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            extraTextBox1.Text = settings.QuoteCurrency;
            extraTextBox2.Text = settings.MtProfitCurrency;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // Required values are trimmed and may not be empty; optional ones give null when empty.
            var settings = new GateIoSettings
            {
                QuoteCurrency = extraTextBox1.Text.Trim(),
                MtProfitCurrency = HttpApiFormControls.Optional(extraTextBox2)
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
            extraLabel1 = new LabelTextBox();
            extraTextBox1 = new TextBox();
            extraLabel2 = new LabelTextBox();
            extraTextBox2 = new TextBox();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            base.ValidationErrorLabel.Location = new System.Drawing.Point(5, 382);
            base.ValidationErrorLabel.TabIndex = 16;
            base.CancelDialogButton.Location = new System.Drawing.Point(219, 420);
            base.CancelDialogButton.TabIndex = 20;
            base.OkDialogButton.Location = new System.Drawing.Point(141, 420);
            base.OkDialogButton.TabIndex = 19;
            base.EnabledCheckBox.Location = new System.Drawing.Point(5, 405);
            base.EnabledCheckBox.TabIndex = 17;
            base.InfoLabel.Location = new System.Drawing.Point(5, 431);
            base.InfoLabel.TabIndex = 18;
            base.SyncIntervalNumericUpDown.Location = new System.Drawing.Point(5, 354);
            base.SyncIntervalNumericUpDown.TabIndex = 15;
            base.SyncIntervalLabel.Location = new System.Drawing.Point(5, 333);
            base.SyncIntervalLabel.TabIndex = 14;
            HttpApiFormControls.Layout(Controls, apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox);
            extraLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraLabel1.BackColor = System.Drawing.SystemColors.Control;
            extraLabel1.BorderStyle = BorderStyle.None;
            extraLabel1.Location = new System.Drawing.Point(5, 225);
            extraLabel1.Margin = new Padding(3, 4, 3, 4);
            extraLabel1.Size = new System.Drawing.Size(289, 18);
            extraLabel1.TabIndex = 10;
            extraLabel1.TabStop = false;
            extraLabel1.Text = StringTables.EncodedStrings.ResourceString152();
            extraTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraTextBox1.Location = new System.Drawing.Point(5, 246);
            extraTextBox1.Size = new System.Drawing.Size(289, 23);
            extraTextBox1.TabIndex = 11;
            extraLabel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraLabel2.BackColor = System.Drawing.SystemColors.Control;
            extraLabel2.BorderStyle = BorderStyle.None;
            extraLabel2.Location = new System.Drawing.Point(5, 279);
            extraLabel2.Margin = new Padding(3, 4, 3, 4);
            extraLabel2.Size = new System.Drawing.Size(289, 18);
            extraLabel2.TabIndex = 12;
            extraLabel2.TabStop = false;
            extraLabel2.Text = StringTables.EncodedStrings.ResourceString153();
            extraTextBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraTextBox2.Location = new System.Drawing.Point(5, 300);
            extraTextBox2.Size = new System.Drawing.Size(289, 23);
            extraTextBox2.TabIndex = 13;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(299, 459);
            Controls.Add(extraLabel1);
            Controls.Add(extraTextBox1);
            Controls.Add(extraLabel2);
            Controls.Add(extraTextBox2);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
