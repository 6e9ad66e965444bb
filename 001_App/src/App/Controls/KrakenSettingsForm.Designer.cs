using VellaVel.Models.Settings;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class KrakenSettingsForm
    {
        protected override bool PopulateFromSettings(KrakenSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            HttpApiFormControls.Populate(settings, base.SyncIntervalNumericUpDown, endpointTypeComboBox, apiBaseUrlTextBox, apiKeyTextBox, secretKeyTextBox, syncPositionsAtStartupCheckBox, logHeadersCheckBox);
            extraTextBox1.Text = settings.OneTimePassword;
            extraTextBox2.Text = settings.QuoteCurrency;
            extraTextBox3.Text = settings.MtProfitCurrency;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // Required values are trimmed and may not be empty; optional ones give null when empty.
            var settings = new KrakenSettings
            {
                OneTimePassword = HttpApiFormControls.Optional(extraTextBox1),
                QuoteCurrency = extraTextBox2.Text.Trim(),
                MtProfitCurrency = HttpApiFormControls.Optional(extraTextBox3)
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
        /// Base controls follow this form's fields in tab order, from 16 on.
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
            extraLabel3 = new LabelTextBox();
            extraTextBox3 = new TextBox();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            base.ValidationErrorLabel.Location = new System.Drawing.Point(5, 436);
            base.ValidationErrorLabel.TabIndex = 18;
            base.CancelDialogButton.Location = new System.Drawing.Point(219, 474);
            base.CancelDialogButton.TabIndex = 22;
            base.OkDialogButton.Location = new System.Drawing.Point(141, 474);
            base.OkDialogButton.TabIndex = 21;
            base.EnabledCheckBox.Location = new System.Drawing.Point(5, 459);
            base.EnabledCheckBox.TabIndex = 19;
            base.InfoLabel.Location = new System.Drawing.Point(5, 485);
            base.InfoLabel.TabIndex = 20;
            base.SyncIntervalNumericUpDown.Location = new System.Drawing.Point(5, 408);
            base.SyncIntervalNumericUpDown.TabIndex = 17;
            base.SyncIntervalLabel.Location = new System.Drawing.Point(5, 387);
            base.SyncIntervalLabel.TabIndex = 16;
            HttpApiFormControls.Layout(Controls, apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox);
            extraLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraLabel1.BackColor = System.Drawing.SystemColors.Control;
            extraLabel1.BorderStyle = BorderStyle.None;
            extraLabel1.Location = new System.Drawing.Point(5, 225);
            extraLabel1.Margin = new Padding(3, 4, 3, 4);
            extraLabel1.Size = new System.Drawing.Size(289, 18);
            extraLabel1.TabIndex = 10;
            extraLabel1.TabStop = false;
            extraLabel1.Text = StringTables.EncodedStrings.ResourceString154();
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
            extraLabel2.Text = StringTables.EncodedStrings.ResourceString152();
            extraTextBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraTextBox2.Location = new System.Drawing.Point(5, 300);
            extraTextBox2.Size = new System.Drawing.Size(289, 23);
            extraTextBox2.TabIndex = 13;
            extraLabel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraLabel3.BackColor = System.Drawing.SystemColors.Control;
            extraLabel3.BorderStyle = BorderStyle.None;
            extraLabel3.Location = new System.Drawing.Point(5, 333);
            extraLabel3.Margin = new Padding(3, 4, 3, 4);
            extraLabel3.Size = new System.Drawing.Size(289, 18);
            extraLabel3.TabIndex = 14;
            extraLabel3.TabStop = false;
            extraLabel3.Text = StringTables.EncodedStrings.ResourceString153();
            extraTextBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extraTextBox3.Location = new System.Drawing.Point(5, 354);
            extraTextBox3.Size = new System.Drawing.Size(289, 23);
            extraTextBox3.TabIndex = 15;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(299, 513);
            Controls.Add(extraLabel1);
            Controls.Add(extraTextBox1);
            Controls.Add(extraLabel2);
            Controls.Add(extraTextBox2);
            Controls.Add(extraLabel3);
            Controls.Add(extraTextBox3);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
