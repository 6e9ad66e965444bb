using VellaVel.Enums;
using VellaVel.Models.Settings;
using System.Linq;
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

            base.SyncIntervalNumericUpDown.Value = settings.PositionsSyncIntervalSeconds ?? BaseSettings.DefaultSyncIntervalValue;
            // The items are NamedValue objects, so the one holding the saved endpoint is selected.
            endpointTypeComboBox.SelectedItem = endpointTypeComboBox.Items.Cast<NamedValue<int>>().FirstOrDefault(item => item.Value == (int)settings.EndpointType);
            apiBaseUrlTextBox.Text = settings.ApiBaseUrl;
            apiKeyTextBox.Text = settings.ApiKey;
            secretKeyTextBox.Text = settings.SecretKey;
            syncPositionsAtStartupCheckBox.Checked = settings.SyncPositionsAtStartup;
            logHeadersCheckBox.Checked = settings.LogHeaders;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // Required values are trimmed and may not be empty; optional ones give null when empty.
            string apiBaseUrl = apiBaseUrlTextBox.Text.Trim();
            string apiKey = apiKeyTextBox.Text.Trim();
            string secretKey = secretKeyTextBox.Text.Trim();
            bool valid = !string.IsNullOrEmpty(apiBaseUrl) && !string.IsNullOrEmpty(apiKey) && !string.IsNullOrEmpty(secretKey);
            if (valid)
            {
                Result = new BinanceSettings
                {
                    PositionsSyncIntervalSeconds = (uint)base.SyncIntervalNumericUpDown.Value,
                    EndpointType = (CommonEndpointType)((NamedValue<int>)endpointTypeComboBox.SelectedItem).Value,
                    ApiBaseUrl = apiBaseUrl,
                    ApiKey = apiKey,
                    SecretKey = secretKey,
                    SyncPositionsAtStartup = syncPositionsAtStartupCheckBox.Checked,
                    LogHeaders = logHeadersCheckBox.Checked
                };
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
            base.ValidationErrorLabel.Location = new System.Drawing.Point(5, 274);
            base.ValidationErrorLabel.TabIndex = 12;
            base.CancelDialogButton.Location = new System.Drawing.Point(219, 312);
            base.CancelDialogButton.TabIndex = 16;
            base.OkDialogButton.Location = new System.Drawing.Point(141, 312);
            base.OkDialogButton.TabIndex = 15;
            base.EnabledCheckBox.Location = new System.Drawing.Point(5, 297);
            base.EnabledCheckBox.TabIndex = 13;
            base.InfoLabel.Location = new System.Drawing.Point(5, 323);
            base.InfoLabel.TabIndex = 14;
            base.SyncIntervalNumericUpDown.Location = new System.Drawing.Point(5, 246);
            base.SyncIntervalNumericUpDown.TabIndex = 11;
            base.SyncIntervalLabel.Location = new System.Drawing.Point(5, 225);
            base.SyncIntervalLabel.TabIndex = 10;
            apiBaseUrlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            apiBaseUrlTextBox.Location = new System.Drawing.Point(5, 84);
            apiBaseUrlTextBox.Name = StringTables.EncodedStrings.ResourceString45();
            apiBaseUrlTextBox.Size = new System.Drawing.Size(289, 23);
            apiBaseUrlTextBox.TabIndex = 5;
            endpointTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            endpointTypeComboBox.FormattingEnabled = true;
            endpointTypeComboBox.ItemHeight = 15;
            endpointTypeComboBox.Items.AddRange(new object[2]
            {
                StringTables.EncodedStrings.ResourceString46(),
                StringTables.EncodedStrings.ResourceString47()
            });
            endpointTypeComboBox.Location = new System.Drawing.Point(5, 29);
            endpointTypeComboBox.Name = StringTables.EncodedStrings.ResourceString48();
            endpointTypeComboBox.Size = new System.Drawing.Size(113, 23);
            endpointTypeComboBox.TabIndex = 1;
            syncPositionsAtStartupCheckBox.AutoSize = true;
            syncPositionsAtStartupCheckBox.Location = new System.Drawing.Point(139, 19);
            syncPositionsAtStartupCheckBox.Name = StringTables.EncodedStrings.ResourceString49();
            syncPositionsAtStartupCheckBox.Size = new System.Drawing.Size(155, 19);
            syncPositionsAtStartupCheckBox.TabIndex = 2;
            syncPositionsAtStartupCheckBox.Text = StringTables.EncodedStrings.ResourceString50();
            syncPositionsAtStartupCheckBox.UseVisualStyleBackColor = true;
            apiKeyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            apiKeyTextBox.Location = new System.Drawing.Point(5, 138);
            apiKeyTextBox.Name = StringTables.EncodedStrings.ResourceString51();
            apiKeyTextBox.Size = new System.Drawing.Size(289, 23);
            apiKeyTextBox.TabIndex = 7;
            secretKeyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            secretKeyTextBox.Location = new System.Drawing.Point(5, 192);
            secretKeyTextBox.Name = StringTables.EncodedStrings.ResourceString52();
            secretKeyTextBox.Size = new System.Drawing.Size(289, 23);
            secretKeyTextBox.TabIndex = 9;
            secretKeyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            secretKeyLabel.BackColor = System.Drawing.SystemColors.Control;
            secretKeyLabel.BorderStyle = BorderStyle.None;
            secretKeyLabel.Location = new System.Drawing.Point(5, 171);
            secretKeyLabel.Margin = new Padding(3, 4, 3, 4);
            secretKeyLabel.Name = StringTables.EncodedStrings.ResourceString53();
            secretKeyLabel.Size = new System.Drawing.Size(289, 18);
            secretKeyLabel.TabIndex = 8;
            secretKeyLabel.TabStop = false;
            secretKeyLabel.Text = StringTables.EncodedStrings.ResourceString54();
            apiKeyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            apiKeyLabel.BackColor = System.Drawing.SystemColors.Control;
            apiKeyLabel.BorderStyle = BorderStyle.None;
            apiKeyLabel.Location = new System.Drawing.Point(5, 117);
            apiKeyLabel.Margin = new Padding(3, 4, 3, 4);
            apiKeyLabel.Name = StringTables.EncodedStrings.ResourceString55();
            apiKeyLabel.Size = new System.Drawing.Size(289, 18);
            apiKeyLabel.TabIndex = 6;
            apiKeyLabel.TabStop = false;
            apiKeyLabel.Text = StringTables.EncodedStrings.ResourceString56();
            endpointTypeLabel.BackColor = System.Drawing.SystemColors.Control;
            endpointTypeLabel.BorderStyle = BorderStyle.None;
            endpointTypeLabel.Location = new System.Drawing.Point(5, 8);
            endpointTypeLabel.Margin = new Padding(3, 4, 3, 4);
            endpointTypeLabel.Name = StringTables.EncodedStrings.ResourceString57();
            endpointTypeLabel.Size = new System.Drawing.Size(113, 18);
            endpointTypeLabel.TabIndex = 0;
            endpointTypeLabel.TabStop = false;
            endpointTypeLabel.Text = StringTables.EncodedStrings.ResourceString58();
            apiBaseUrlLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            apiBaseUrlLabel.BackColor = System.Drawing.SystemColors.Control;
            apiBaseUrlLabel.BorderStyle = BorderStyle.None;
            apiBaseUrlLabel.Location = new System.Drawing.Point(5, 63);
            apiBaseUrlLabel.Margin = new Padding(3, 4, 3, 4);
            apiBaseUrlLabel.Name = StringTables.EncodedStrings.ResourceString59();
            apiBaseUrlLabel.Size = new System.Drawing.Size(289, 18);
            apiBaseUrlLabel.TabIndex = 4;
            apiBaseUrlLabel.TabStop = false;
            apiBaseUrlLabel.Text = StringTables.EncodedStrings.ResourceString60();
            logHeadersCheckBox.AutoSize = true;
            logHeadersCheckBox.Location = new System.Drawing.Point(139, 43);
            logHeadersCheckBox.Name = StringTables.EncodedStrings.ResourceString61();
            logHeadersCheckBox.Size = new System.Drawing.Size(90, 19);
            logHeadersCheckBox.TabIndex = 3;
            logHeadersCheckBox.Text = StringTables.EncodedStrings.ResourceString62();
            logHeadersCheckBox.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(299, 351);
            Controls.Add(apiBaseUrlTextBox);
            Controls.Add(endpointTypeComboBox);
            Controls.Add(syncPositionsAtStartupCheckBox);
            Controls.Add(apiKeyTextBox);
            Controls.Add(secretKeyTextBox);
            Controls.Add(secretKeyLabel);
            Controls.Add(apiKeyLabel);
            Controls.Add(endpointTypeLabel);
            Controls.Add(apiBaseUrlLabel);
            Controls.Add(logHeadersCheckBox);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
