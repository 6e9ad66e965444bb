/*
 * Builds and binds the controls that the HTTP-API exchange settings forms share. Layout sets up
 * the endpoint combo box, its label and two check boxes itself. It places three labelled text
 * fields through AddTextField, which forms also call for their own extra fields. The shared
 * controls take tab indices 0 to 9 and end above top 225, so a form's own fields start there.
 * Populate copies a BaseHttpApiSettings<CommonEndpointType> into the controls and TryRead copies
 * them back, so both must be handed the same controls in the same roles.
 */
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
            // The text boxes and the three field labels only get names here. Their position, size,
            // tab index and label text are set by AddTextField below.
            apiBaseUrlTextBox.Name = StringTables.EncodedStrings.ResourceString45();
            // DropDownList allows only picking one of the two items, with no typed text.
            endpointTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            endpointTypeComboBox.FormattingEnabled = true;
            endpointTypeComboBox.ItemHeight = 15;
            endpointTypeComboBox.Items.AddRange(new object[2]
            {
                StringTables.EncodedStrings.ResourceString46(),
                StringTables.EncodedStrings.ResourceString47()
            });
            // The combo box sits under its label, which is 18 high at top 8. The check boxes stand
            // to its right at x 139, at tops 19 and 43.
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
            apiKeyTextBox.Name = StringTables.EncodedStrings.ResourceString51();
            secretKeyTextBox.Name = StringTables.EncodedStrings.ResourceString52();
            secretKeyLabel.Name = StringTables.EncodedStrings.ResourceString53();
            apiKeyLabel.Name = StringTables.EncodedStrings.ResourceString55();
            endpointTypeLabel.BackColor = System.Drawing.SystemColors.Control;
            endpointTypeLabel.BorderStyle = BorderStyle.None;
            endpointTypeLabel.Location = new System.Drawing.Point(5, 8);
            endpointTypeLabel.Margin = new Padding(3, 4, 3, 4);
            endpointTypeLabel.Name = StringTables.EncodedStrings.ResourceString57();
            endpointTypeLabel.Size = new System.Drawing.Size(113, 18);
            endpointTypeLabel.TabIndex = 0;
            endpointTypeLabel.TabStop = false;
            endpointTypeLabel.Text = StringTables.EncodedStrings.ResourceString58();
            apiBaseUrlLabel.Name = StringTables.EncodedStrings.ResourceString59();
            logHeadersCheckBox.AutoSize = true;
            logHeadersCheckBox.Location = new System.Drawing.Point(139, 43);
            logHeadersCheckBox.Name = StringTables.EncodedStrings.ResourceString61();
            logHeadersCheckBox.Size = new System.Drawing.Size(90, 19);
            logHeadersCheckBox.TabIndex = 3;
            logHeadersCheckBox.Text = StringTables.EncodedStrings.ResourceString62();
            logHeadersCheckBox.UseVisualStyleBackColor = true;
            // Fields are stacked 54 px apart at tops 63, 117 and 171, with tab pairs 4–5, 6–7 and
            // 8–9. A form's next field therefore goes at 225 with tab 10.
            AddTextField(controls, apiBaseUrlLabel, apiBaseUrlTextBox, 63, 4, StringTables.EncodedStrings.ResourceString60());
            AddTextField(controls, apiKeyLabel, apiKeyTextBox, 117, 6, StringTables.EncodedStrings.ResourceString56());
            AddTextField(controls, secretKeyLabel, secretKeyTextBox, 171, 8, StringTables.EncodedStrings.ResourceString54());
            // The field pairs were already added by AddTextField, so only the four remaining
            // controls are added here.
            controls.AddRange(new Control[] { endpointTypeComboBox, syncPositionsAtStartupCheckBox, endpointTypeLabel, logHeadersCheckBox });
        }

        /// <summary>
        /// Places a full-width label at <paramref name="top"/> with its text box below it, gives
        /// them two tab indices from <paramref name="tabIndex"/> on and adds both to the form.
        /// </summary>
        public static void AddTextField(Control.ControlCollection controls, LabelTextBox label, TextBox textBox, int top, int tabIndex, string text)
        {
            // Anchoring left and right lets the label and box stretch with the form beyond their
            // 289 px width.
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label.BackColor = System.Drawing.SystemColors.Control;
            label.BorderStyle = BorderStyle.None;
            label.Location = new System.Drawing.Point(5, top);
            label.Margin = new Padding(3, 4, 3, 4);
            label.Size = new System.Drawing.Size(289, 18);
            label.TabIndex = tabIndex;
            label.TabStop = false;
            label.Text = text;
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The box starts 21 px below the label top: the label's 18 px height plus a 3 px gap.
            // For top 63 the box is at 84 and ends at 107, leaving 10 px before a field at 117.
            textBox.Location = new System.Drawing.Point(5, top + 21);
            textBox.Size = new System.Drawing.Size(289, 23);
            textBox.TabIndex = tabIndex + 1;
            controls.AddRange(new Control[] { label, textBox });
        }

        public static void Populate(BaseHttpApiSettings<CommonEndpointType> settings, NumericUpDown syncIntervalNumericUpDown, ComboBox endpointTypeComboBox, TextBox apiBaseUrlTextBox, TextBox apiKeyTextBox, TextBox secretKeyTextBox, CheckBox syncPositionsAtStartupCheckBox, CheckBox logHeadersCheckBox)
        {
            // A null interval falls back to BaseSettings.DefaultSyncIntervalValue.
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
            // The cast to uint drops any fraction of the decimal value.
            settings.PositionsSyncIntervalSeconds = (uint)syncIntervalNumericUpDown.Value;
            // The selected item's int value is turned back into the enum, mirroring the match in
            // Populate.
            settings.EndpointType = (CommonEndpointType)((NamedValue<int>)endpointTypeComboBox.SelectedItem).Value;
            // Trimming comes before the emptiness check, so "  " becomes "" and makes TryRead
            // return false.
            settings.ApiBaseUrl = apiBaseUrlTextBox.Text.Trim();
            settings.ApiKey = apiKeyTextBox.Text.Trim();
            settings.SecretKey = secretKeyTextBox.Text.Trim();
            settings.SyncPositionsAtStartup = syncPositionsAtStartupCheckBox.Checked;
            settings.LogHeaders = logHeadersCheckBox.Checked;
            // The settings object is filled even when this returns false. The forms shown store it
            // in Result only when it returns true.
            return !string.IsNullOrEmpty(settings.ApiBaseUrl) && !string.IsNullOrEmpty(settings.ApiKey) && !string.IsNullOrEmpty(settings.SecretKey);
        }

        /// <summary>
        /// The trimmed text, or null when it is empty.
        /// </summary>
        public static string Optional(TextBox textBox)
        {
            // For example, " USD " gives "USD" and "   " gives null.
            var text = textBox.Text.Trim();
            return text.Length == 0 ? null : text;
        }
    }
}
