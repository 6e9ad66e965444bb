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
            textBox1.Text = settings.Host;
            numericUpDown1.Value = settings.Port;
            numericUpDown2.Value = settings.ClientId;
            textBox2.Text = settings.Account;
            modeComboBox.SelectedItem = settings.Mode;
            checkBox1.Checked = settings.WriteLogToStdOut;
            numericUpDown3.Value = settings.ConnectTimeoutSeconds;
            numericUpDown4.Value = settings.ReconnectIntervalSeconds;
            numericUpDown5.Value = settings.MaxErrorMessages;
            return true;
        }

        protected override bool TryBuildSettings()
        {
            // The host is required; an empty account gives null.
            string host = textBox1.Text.Trim();
            string account = textBox2.Text.Trim();
            bool valid = !string.IsNullOrEmpty(host);
            if (valid)
            {
                Result = new IbSettings
                {
                    PositionsSyncIntervalSeconds = (uint)base.SyncIntervalNumericUpDown.Value,
                    Host = host,
                    Port = (int)numericUpDown1.Value,
                    ClientId = (int)numericUpDown2.Value,
                    Account = string.IsNullOrEmpty(account) ? null : account,
                    Mode = (string)modeComboBox.SelectedItem,
                    WriteLogToStdOut = checkBox1.Checked,
                    ConnectTimeoutSeconds = (int)numericUpDown3.Value,
                    ReconnectIntervalSeconds = (int)numericUpDown4.Value,
                    MaxErrorMessages = (int)numericUpDown5.Value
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
            label1 = new LabelTextBox();
            numericUpDown1 = new NumericUpDown();
            label2 = new LabelTextBox();
            numericUpDown2 = new NumericUpDown();
            label3 = new LabelTextBox();
            textBox1 = new TextBox();
            label4 = new LabelTextBox();
            textBox2 = new TextBox();
            modeLabel = new LabelTextBox();
            modeComboBox = new ComboBox();
            label5 = new LabelTextBox();
            numericUpDown3 = new NumericUpDown();
            numericUpDown4 = new NumericUpDown();
            label6 = new LabelTextBox();
            label7 = new LabelTextBox();
            label8 = new LabelTextBox();
            numericUpDown5 = new NumericUpDown();
            checkBox1 = new CheckBox();
            detailsPanel = new DetailsPanel();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown5).BeginInit();
            detailsPanel.SuspendLayout();
            SuspendLayout();
            label3.BackColor = System.Drawing.SystemColors.Control;
            label3.BorderStyle = BorderStyle.None;
            label3.Location = new System.Drawing.Point(5, 8);
            label3.Margin = new Padding(3, 4, 3, 4);
            label3.Size = new System.Drawing.Size(289, 18);
            label3.TabIndex = 0;
            label3.TabStop = false;
            label3.Text = StringTables.EncodedStrings.ResourceString158();
            detailsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            detailsPanel.Controls.Add(textBox1);
            detailsPanel.Location = new System.Drawing.Point(5, 29);
            detailsPanel.Size = new System.Drawing.Size(289, 23);
            detailsPanel.TabIndex = 1;
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.Location = new System.Drawing.Point(0, 0);
            textBox1.Size = new System.Drawing.Size(289, 23);
            textBox1.TabIndex = 0;
            label1.BackColor = System.Drawing.SystemColors.Control;
            label1.BorderStyle = BorderStyle.None;
            label1.Location = new System.Drawing.Point(5, 63);
            label1.Margin = new Padding(3, 4, 3, 4);
            label1.Size = new System.Drawing.Size(113, 18);
            label1.TabIndex = 2;
            label1.TabStop = false;
            label1.Text = StringTables.EncodedStrings.ResourceString159();
            numericUpDown1.Location = new System.Drawing.Point(5, 84);
            numericUpDown1.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numericUpDown1.Size = new System.Drawing.Size(113, 23);
            numericUpDown1.TabIndex = 3;
            label2.BackColor = System.Drawing.SystemColors.Control;
            label2.BorderStyle = BorderStyle.None;
            label2.Location = new System.Drawing.Point(139, 63);
            label2.Margin = new Padding(3, 4, 3, 4);
            label2.Size = new System.Drawing.Size(155, 18);
            label2.TabIndex = 4;
            label2.TabStop = false;
            label2.Text = StringTables.EncodedStrings.ResourceString160();
            numericUpDown2.Location = new System.Drawing.Point(139, 84);
            numericUpDown2.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
            numericUpDown2.Size = new System.Drawing.Size(113, 23);
            numericUpDown2.TabIndex = 5;
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label4.BackColor = System.Drawing.SystemColors.Control;
            label4.BorderStyle = BorderStyle.None;
            label4.Location = new System.Drawing.Point(5, 117);
            label4.Margin = new Padding(3, 4, 3, 4);
            label4.Size = new System.Drawing.Size(289, 18);
            label4.TabIndex = 6;
            label4.TabStop = false;
            label4.Text = StringTables.EncodedStrings.ResourceString161();
            textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox2.Location = new System.Drawing.Point(5, 138);
            textBox2.Size = new System.Drawing.Size(289, 23);
            textBox2.TabIndex = 7;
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
            checkBox1.AutoSize = true;
            checkBox1.Location = new System.Drawing.Point(139, 194);
            checkBox1.Size = new System.Drawing.Size(155, 19);
            checkBox1.TabIndex = 10;
            checkBox1.Text = StringTables.EncodedStrings.ResourceString163();
            checkBox1.UseVisualStyleBackColor = true;
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label7.BackColor = System.Drawing.SystemColors.Control;
            label7.BorderStyle = BorderStyle.None;
            label7.Location = new System.Drawing.Point(5, 225);
            label7.Margin = new Padding(3, 4, 3, 4);
            label7.Size = new System.Drawing.Size(289, 18);
            label7.TabIndex = 11;
            label7.TabStop = false;
            label7.Text = StringTables.EncodedStrings.ResourceString166();
            label5.BackColor = System.Drawing.SystemColors.Control;
            label5.BorderStyle = BorderStyle.None;
            label5.Location = new System.Drawing.Point(5, 246);
            label5.Margin = new Padding(3, 4, 3, 4);
            label5.Size = new System.Drawing.Size(90, 18);
            label5.TabIndex = 12;
            label5.TabStop = false;
            label5.Text = StringTables.EncodedStrings.ResourceString164();
            numericUpDown3.Location = new System.Drawing.Point(5, 267);
            numericUpDown3.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            numericUpDown3.Size = new System.Drawing.Size(90, 23);
            numericUpDown3.TabIndex = 13;
            label6.BackColor = System.Drawing.SystemColors.Control;
            label6.BorderStyle = BorderStyle.None;
            label6.Location = new System.Drawing.Point(104, 246);
            label6.Margin = new Padding(3, 4, 3, 4);
            label6.Size = new System.Drawing.Size(90, 18);
            label6.TabIndex = 14;
            label6.TabStop = false;
            label6.Text = StringTables.EncodedStrings.ResourceString165();
            numericUpDown4.Location = new System.Drawing.Point(104, 267);
            numericUpDown4.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            numericUpDown4.Size = new System.Drawing.Size(90, 23);
            numericUpDown4.TabIndex = 15;
            label8.BackColor = System.Drawing.SystemColors.Control;
            label8.BorderStyle = BorderStyle.None;
            label8.Location = new System.Drawing.Point(204, 246);
            label8.Margin = new Padding(3, 4, 3, 4);
            label8.Size = new System.Drawing.Size(90, 18);
            label8.TabIndex = 16;
            label8.TabStop = false;
            label8.Text = StringTables.EncodedStrings.ResourceString167();
            numericUpDown5.Location = new System.Drawing.Point(204, 267);
            numericUpDown5.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDown5.Size = new System.Drawing.Size(90, 23);
            numericUpDown5.TabIndex = 17;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            PlaceSharedControls(300, 18);
            Controls.Add(label1);
            Controls.Add(numericUpDown1);
            Controls.Add(label2);
            Controls.Add(numericUpDown2);
            Controls.Add(label3);
            Controls.Add(detailsPanel);
            Controls.Add(label4);
            Controls.Add(textBox2);
            Controls.Add(modeLabel);
            Controls.Add(modeComboBox);
            Controls.Add(checkBox1);
            Controls.Add(label7);
            Controls.Add(label5);
            Controls.Add(numericUpDown3);
            Controls.Add(label6);
            Controls.Add(numericUpDown4);
            Controls.Add(label8);
            Controls.Add(numericUpDown5);
            Margin = new Padding(5);
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown2).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown3).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown4).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown5).EndInit();
            detailsPanel.ResumeLayout(false);
            detailsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
