using VellaVel.Models.Settings;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class IbSettingsForm
    {
        protected override bool PopulateFromSettings(IbSettings settings)
        {
            // False tells the caller that nothing was loaded.
            if (settings == null)
            {
                return false;
            }

            base.SyncIntervalNumericUpDown.Value = settings.PositionsSyncIntervalSeconds ?? BaseSettings.DefaultSyncIntervalValue;
            hostTextBox.Text = settings.Host;
            portNumericUpDown.Value = settings.Port;
            clientIdNumericUpDown.Value = settings.ClientId;
            accountTextBox.Text = settings.Account;
            modeComboBox.SelectedItem = settings.Mode;
            writeLogToStdOutCheckBox.Checked = settings.WriteLogToStdOut;
            connectTimeoutNumericUpDown.Value = settings.ConnectTimeoutSeconds;
            reconnectIntervalNumericUpDown.Value = settings.ReconnectIntervalSeconds;
            maxErrorMessagesNumericUpDown.Value = settings.MaxErrorMessages;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // The host is required; an empty account gives null.
            string host = hostTextBox.Text.Trim();
            string account = accountTextBox.Text.Trim();
            bool valid = !string.IsNullOrEmpty(host);
            if (valid)
            {
                Result = new IbSettings
                {
                    PositionsSyncIntervalSeconds = (uint)base.SyncIntervalNumericUpDown.Value,
                    Host = host,
                    Port = (int)portNumericUpDown.Value,
                    ClientId = (int)clientIdNumericUpDown.Value,
                    Account = string.IsNullOrEmpty(account) ? null : account,
                    Mode = (string)modeComboBox.SelectedItem,
                    WriteLogToStdOut = writeLogToStdOutCheckBox.Checked,
                    ConnectTimeoutSeconds = (int)connectTimeoutNumericUpDown.Value,
                    ReconnectIntervalSeconds = (int)reconnectIntervalNumericUpDown.Value,
                    MaxErrorMessages = (int)maxErrorMessagesNumericUpDown.Value
                };
            }

            base.ValidationErrorLabel.Visible = !valid;
            return valid;
        }

        /// <summary>
        /// The host text box stands in the details panel. Base controls follow this form's fields
        /// in tab order, from 18 on.
        /// </summary>
        private void InitializeComponent()
        {
            portLabel = new LabelTextBox();
            portNumericUpDown = new NumericUpDown();
            clientIdLabel = new LabelTextBox();
            clientIdNumericUpDown = new NumericUpDown();
            hostLabel = new LabelTextBox();
            hostTextBox = new TextBox();
            accountLabel = new LabelTextBox();
            accountTextBox = new TextBox();
            modeLabel = new LabelTextBox();
            modeComboBox = new ComboBox();
            connectTimeoutLabel = new LabelTextBox();
            connectTimeoutNumericUpDown = new NumericUpDown();
            reconnectIntervalNumericUpDown = new NumericUpDown();
            reconnectIntervalLabel = new LabelTextBox();
            connectionOptionsLabel = new LabelTextBox();
            maxErrorMessagesLabel = new LabelTextBox();
            maxErrorMessagesNumericUpDown = new NumericUpDown();
            writeLogToStdOutCheckBox = new CheckBox();
            detailsPanel = new DetailsPanel();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)portNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)clientIdNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)connectTimeoutNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)reconnectIntervalNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)maxErrorMessagesNumericUpDown).BeginInit();
            detailsPanel.SuspendLayout();
            SuspendLayout();
            hostLabel.BackColor = System.Drawing.SystemColors.Control;
            hostLabel.BorderStyle = BorderStyle.None;
            hostLabel.Location = new System.Drawing.Point(5, 8);
            hostLabel.Margin = new Padding(3, 4, 3, 4);
            hostLabel.Size = new System.Drawing.Size(289, 18);
            hostLabel.TabIndex = 0;
            hostLabel.TabStop = false;
            hostLabel.Text = StringTables.EncodedStrings.ResourceString158();
            detailsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            detailsPanel.Controls.Add(hostTextBox);
            detailsPanel.Location = new System.Drawing.Point(5, 29);
            detailsPanel.Size = new System.Drawing.Size(289, 23);
            detailsPanel.TabIndex = 1;
            hostTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            hostTextBox.Location = new System.Drawing.Point(0, 0);
            hostTextBox.Size = new System.Drawing.Size(289, 23);
            hostTextBox.TabIndex = 0;
            portLabel.BackColor = System.Drawing.SystemColors.Control;
            portLabel.BorderStyle = BorderStyle.None;
            portLabel.Location = new System.Drawing.Point(5, 63);
            portLabel.Margin = new Padding(3, 4, 3, 4);
            portLabel.Size = new System.Drawing.Size(113, 18);
            portLabel.TabIndex = 2;
            portLabel.TabStop = false;
            portLabel.Text = StringTables.EncodedStrings.ResourceString159();
            portNumericUpDown.Location = new System.Drawing.Point(5, 84);
            portNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            portNumericUpDown.Size = new System.Drawing.Size(113, 23);
            portNumericUpDown.TabIndex = 3;
            clientIdLabel.BackColor = System.Drawing.SystemColors.Control;
            clientIdLabel.BorderStyle = BorderStyle.None;
            clientIdLabel.Location = new System.Drawing.Point(139, 63);
            clientIdLabel.Margin = new Padding(3, 4, 3, 4);
            clientIdLabel.Size = new System.Drawing.Size(155, 18);
            clientIdLabel.TabIndex = 4;
            clientIdLabel.TabStop = false;
            clientIdLabel.Text = StringTables.EncodedStrings.ResourceString160();
            clientIdNumericUpDown.Location = new System.Drawing.Point(139, 84);
            clientIdNumericUpDown.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
            clientIdNumericUpDown.Size = new System.Drawing.Size(113, 23);
            clientIdNumericUpDown.TabIndex = 5;
            accountLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            accountLabel.BackColor = System.Drawing.SystemColors.Control;
            accountLabel.BorderStyle = BorderStyle.None;
            accountLabel.Location = new System.Drawing.Point(5, 117);
            accountLabel.Margin = new Padding(3, 4, 3, 4);
            accountLabel.Size = new System.Drawing.Size(289, 18);
            accountLabel.TabIndex = 6;
            accountLabel.TabStop = false;
            accountLabel.Text = StringTables.EncodedStrings.ResourceString161();
            accountTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            accountTextBox.Location = new System.Drawing.Point(5, 138);
            accountTextBox.Size = new System.Drawing.Size(289, 23);
            accountTextBox.TabIndex = 7;
            modeLabel.BackColor = System.Drawing.SystemColors.Control;
            modeLabel.BorderStyle = BorderStyle.None;
            modeLabel.Location = new System.Drawing.Point(5, 171);
            modeLabel.Margin = new Padding(3, 4, 3, 4);
            modeLabel.Size = new System.Drawing.Size(113, 18);
            modeLabel.TabIndex = 8;
            modeLabel.TabStop = false;
            modeLabel.Text = StringTables.EncodedStrings.ResourceString162();
            modeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            modeComboBox.FormattingEnabled = true;
            modeComboBox.ItemHeight = 15;
            modeComboBox.Location = new System.Drawing.Point(5, 192);
            modeComboBox.Size = new System.Drawing.Size(113, 23);
            modeComboBox.TabIndex = 9;
            writeLogToStdOutCheckBox.AutoSize = true;
            writeLogToStdOutCheckBox.Location = new System.Drawing.Point(139, 194);
            writeLogToStdOutCheckBox.Size = new System.Drawing.Size(155, 19);
            writeLogToStdOutCheckBox.TabIndex = 10;
            writeLogToStdOutCheckBox.Text = StringTables.EncodedStrings.ResourceString163();
            writeLogToStdOutCheckBox.UseVisualStyleBackColor = true;
            connectionOptionsLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            connectionOptionsLabel.BackColor = System.Drawing.SystemColors.Control;
            connectionOptionsLabel.BorderStyle = BorderStyle.None;
            connectionOptionsLabel.Location = new System.Drawing.Point(5, 225);
            connectionOptionsLabel.Margin = new Padding(3, 4, 3, 4);
            connectionOptionsLabel.Size = new System.Drawing.Size(289, 18);
            connectionOptionsLabel.TabIndex = 11;
            connectionOptionsLabel.TabStop = false;
            connectionOptionsLabel.Text = StringTables.EncodedStrings.ResourceString166();
            connectTimeoutLabel.BackColor = System.Drawing.SystemColors.Control;
            connectTimeoutLabel.BorderStyle = BorderStyle.None;
            connectTimeoutLabel.Location = new System.Drawing.Point(5, 246);
            connectTimeoutLabel.Margin = new Padding(3, 4, 3, 4);
            connectTimeoutLabel.Size = new System.Drawing.Size(90, 18);
            connectTimeoutLabel.TabIndex = 12;
            connectTimeoutLabel.TabStop = false;
            connectTimeoutLabel.Text = StringTables.EncodedStrings.ResourceString164();
            connectTimeoutNumericUpDown.Location = new System.Drawing.Point(5, 267);
            connectTimeoutNumericUpDown.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            connectTimeoutNumericUpDown.Size = new System.Drawing.Size(90, 23);
            connectTimeoutNumericUpDown.TabIndex = 13;
            reconnectIntervalLabel.BackColor = System.Drawing.SystemColors.Control;
            reconnectIntervalLabel.BorderStyle = BorderStyle.None;
            reconnectIntervalLabel.Location = new System.Drawing.Point(104, 246);
            reconnectIntervalLabel.Margin = new Padding(3, 4, 3, 4);
            reconnectIntervalLabel.Size = new System.Drawing.Size(90, 18);
            reconnectIntervalLabel.TabIndex = 14;
            reconnectIntervalLabel.TabStop = false;
            reconnectIntervalLabel.Text = StringTables.EncodedStrings.ResourceString165();
            reconnectIntervalNumericUpDown.Location = new System.Drawing.Point(104, 267);
            reconnectIntervalNumericUpDown.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            reconnectIntervalNumericUpDown.Size = new System.Drawing.Size(90, 23);
            reconnectIntervalNumericUpDown.TabIndex = 15;
            maxErrorMessagesLabel.BackColor = System.Drawing.SystemColors.Control;
            maxErrorMessagesLabel.BorderStyle = BorderStyle.None;
            maxErrorMessagesLabel.Location = new System.Drawing.Point(204, 246);
            maxErrorMessagesLabel.Margin = new Padding(3, 4, 3, 4);
            maxErrorMessagesLabel.Size = new System.Drawing.Size(90, 18);
            maxErrorMessagesLabel.TabIndex = 16;
            maxErrorMessagesLabel.TabStop = false;
            maxErrorMessagesLabel.Text = StringTables.EncodedStrings.ResourceString167();
            maxErrorMessagesNumericUpDown.Location = new System.Drawing.Point(204, 267);
            maxErrorMessagesNumericUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            maxErrorMessagesNumericUpDown.Size = new System.Drawing.Size(90, 23);
            maxErrorMessagesNumericUpDown.TabIndex = 17;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            PlaceSharedControls(300, 18);
            Controls.Add(portLabel);
            Controls.Add(portNumericUpDown);
            Controls.Add(clientIdLabel);
            Controls.Add(clientIdNumericUpDown);
            Controls.Add(hostLabel);
            Controls.Add(detailsPanel);
            Controls.Add(accountLabel);
            Controls.Add(accountTextBox);
            Controls.Add(modeLabel);
            Controls.Add(modeComboBox);
            Controls.Add(writeLogToStdOutCheckBox);
            Controls.Add(connectionOptionsLabel);
            Controls.Add(connectTimeoutLabel);
            Controls.Add(connectTimeoutNumericUpDown);
            Controls.Add(reconnectIntervalLabel);
            Controls.Add(reconnectIntervalNumericUpDown);
            Controls.Add(maxErrorMessagesLabel);
            Controls.Add(maxErrorMessagesNumericUpDown);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)portNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)clientIdNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)connectTimeoutNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)reconnectIntervalNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)maxErrorMessagesNumericUpDown).EndInit();
            detailsPanel.ResumeLayout(false);
            detailsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
