using System.Linq;
using System.Windows.Forms;
using VellaVel.Enums;
using VellaVel.Models.Settings;

namespace App.Controls
{
    /// <summary>
    /// The ten controls that every exchange's settings form shares with HttpApiSettingsForm: laid
    /// out in the same places, and loaded from and read into the shared settings alike.
    /// </summary>
    internal static class HttpApiFormControls
    {
        /// <summary>
        /// Places the controls as HttpApiSettingsForm does and adds them to the form.
        /// </summary>
        public static void Layout(Control.ControlCollection controls, TextBox apiBaseUrlTextBox, ComboBox endpointTypeComboBox, CheckBox syncPositionsAtStartupCheckBox, TextBox apiKeyTextBox, TextBox secretKeyTextBox, LabelTextBox secretKeyLabel, LabelTextBox apiKeyLabel, LabelTextBox endpointTypeLabel, LabelTextBox apiBaseUrlLabel, CheckBox logHeadersCheckBox)
        {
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
            controls.AddRange(new Control[] { apiBaseUrlTextBox, endpointTypeComboBox, syncPositionsAtStartupCheckBox, apiKeyTextBox, secretKeyTextBox, secretKeyLabel, apiKeyLabel, endpointTypeLabel, apiBaseUrlLabel, logHeadersCheckBox });
        }

        public static void Populate(BaseHttpApiSettings<CommonEndpointType> settings, NumericUpDown syncIntervalNumericUpDown, ComboBox endpointTypeComboBox, TextBox apiBaseUrlTextBox, TextBox apiKeyTextBox, TextBox secretKeyTextBox, CheckBox syncPositionsAtStartupCheckBox, CheckBox logHeadersCheckBox)
        {
            syncIntervalNumericUpDown.Value = settings.PositionsSyncIntervalSeconds ?? BaseSettings.DefaultSyncIntervalValue;
            // The items are NamedValue objects, so the one holding the saved endpoint is selected.
            endpointTypeComboBox.SelectedItem = endpointTypeComboBox.Items.Cast<NamedValue<int>>().FirstOrDefault(item => item.Value == (int)settings.EndpointType);
            apiBaseUrlTextBox.Text = settings.ApiBaseUrl;
            apiKeyTextBox.Text = settings.ApiKey;
            secretKeyTextBox.Text = settings.SecretKey;
            syncPositionsAtStartupCheckBox.Checked = settings.SyncPositionsAtStartup;
            logHeadersCheckBox.Checked = settings.LogHeaders;
        }

        /// <summary>
        /// Reads the controls into the settings, trimming the texts; false when the URL, the API key
        /// or the secret is empty.
        /// </summary>
        public static bool TryRead(BaseHttpApiSettings<CommonEndpointType> settings, NumericUpDown syncIntervalNumericUpDown, ComboBox endpointTypeComboBox, TextBox apiBaseUrlTextBox, TextBox apiKeyTextBox, TextBox secretKeyTextBox, CheckBox syncPositionsAtStartupCheckBox, CheckBox logHeadersCheckBox)
        {
            settings.PositionsSyncIntervalSeconds = (uint)syncIntervalNumericUpDown.Value;
            settings.EndpointType = (CommonEndpointType)((NamedValue<int>)endpointTypeComboBox.SelectedItem).Value;
            settings.ApiBaseUrl = apiBaseUrlTextBox.Text.Trim();
            settings.ApiKey = apiKeyTextBox.Text.Trim();
            settings.SecretKey = secretKeyTextBox.Text.Trim();
            settings.SyncPositionsAtStartup = syncPositionsAtStartupCheckBox.Checked;
            settings.LogHeaders = logHeadersCheckBox.Checked;
            return !string.IsNullOrEmpty(settings.ApiBaseUrl) && !string.IsNullOrEmpty(settings.ApiKey) && !string.IsNullOrEmpty(settings.SecretKey);
        }

        /// <summary>
        /// The trimmed text, or null when it is empty.
        /// </summary>
        public static string Optional(TextBox textBox)
        {
            var text = textBox.Text.Trim();
            return text.Length == 0 ? null : text;
        }
    }
}
