using System;
using System.IO;
using System.Windows.Forms;
using App.Controls;
using VellaVel.Models.Settings;

namespace FileDialogs
{
    /// <summary>
    /// Settings dialog that loads its settings from a JSON file and, on OK, saves them there or,
    /// with Enabled unticked, deletes the file. Derived forms place the shared controls and map
    /// their own controls to the settings.
    /// </summary>
    internal abstract class SettingsFormBase<TSettings> : Form where TSettings : BaseSettings
    {
        protected Label SyncIntervalLabel;

        protected NumericUpDown SyncIntervalNumericUpDown;

        protected Label ValidationErrorLabel;

        protected CheckBox EnabledCheckBox;

        protected Label InfoLabel;

        protected Button OkDialogButton;

        protected Button CancelDialogButton;

        private readonly string settingsFilePath;

        /// <summary>
        /// The settings built by the last successful <see cref="TryBuildSettings"/>.
        /// </summary>
        public TSettings Result { get; protected set; }

        protected SettingsFormBase()
        {
            SyncIntervalLabel = new Label { AutoSize = true, Text = StringTables.EncodedStrings.ResourceString147() };
            SyncIntervalNumericUpDown = new NumericUpDown { Minimum = 1, Maximum = 86400, Value = BaseSettings.DefaultSyncIntervalValue, Size = new System.Drawing.Size(113, 23) };
            ValidationErrorLabel = new Label { AutoSize = true, ForeColor = System.Drawing.Color.Red, Visible = false, Text = StringTables.EncodedStrings.ResourceString148() };
            EnabledCheckBox = new CheckBox { AutoSize = true, Text = StringTables.EncodedStrings.ResourceString149() };
            InfoLabel = new Label { AutoEllipsis = true, Size = new System.Drawing.Size(130, 15) };
            OkDialogButton = new Button { Size = new System.Drawing.Size(75, 23), Text = StringTables.EncodedStrings.ResourceString150() };
            CancelDialogButton = new Button { Size = new System.Drawing.Size(75, 23), Text = StringTables.EncodedStrings.ResourceString151(), DialogResult = DialogResult.Cancel };
            EnabledCheckBox.CheckedChanged += (sender, e) => SetDetailsEnabled(EnabledCheckBox.Checked);
            OkDialogButton.Click += OkDialogButton_Click;
            AcceptButton = OkDialogButton;
            CancelButton = CancelDialogButton;
            Controls.AddRange(new Control[] { SyncIntervalLabel, SyncIntervalNumericUpDown, ValidationErrorLabel, EnabledCheckBox, InfoLabel, OkDialogButton, CancelDialogButton });
        }

        protected SettingsFormBase(string title, string fileName, string directory)
            : this()
        {
            Text = title;
            settingsFilePath = Path.Combine(directory, fileName);
            InfoLabel.Text = settingsFilePath;
        }

        /// <summary>
        /// Places the shared controls below the form's own fields, from <paramref name="top"/> down
        /// and from <paramref name="tabIndex"/> on in tab order, and sizes the form to end below them.
        /// </summary>
        protected void PlaceSharedControls(int top, int tabIndex)
        {
            SyncIntervalLabel.Location = new System.Drawing.Point(5, top);
            SyncIntervalLabel.TabIndex = tabIndex;
            SyncIntervalNumericUpDown.Location = new System.Drawing.Point(5, top + 21);
            SyncIntervalNumericUpDown.TabIndex = tabIndex + 1;
            ValidationErrorLabel.Location = new System.Drawing.Point(5, top + 49);
            ValidationErrorLabel.TabIndex = tabIndex + 2;
            EnabledCheckBox.Location = new System.Drawing.Point(5, top + 72);
            EnabledCheckBox.TabIndex = tabIndex + 3;
            InfoLabel.Location = new System.Drawing.Point(5, top + 98);
            InfoLabel.TabIndex = tabIndex + 4;
            OkDialogButton.Location = new System.Drawing.Point(141, top + 87);
            OkDialogButton.TabIndex = tabIndex + 5;
            CancelDialogButton.Location = new System.Drawing.Point(219, top + 87);
            CancelDialogButton.TabIndex = tabIndex + 6;
            ClientSize = new System.Drawing.Size(299, top + 126);
        }

        /// <summary>
        /// Shows the given settings in the form's controls; false when nothing was shown.
        /// </summary>
        protected abstract bool PopulateFromSettings(TSettings settings);

        /// <summary>
        /// Builds <see cref="Result"/> from the controls; false, with the validation label shown,
        /// when a required value is missing.
        /// </summary>
        protected abstract bool TryBuildSettings();

        /// <summary>
        /// Enables every control but the Enabled box and the two buttons.
        /// </summary>
        protected virtual void SetDetailsEnabled(bool enabled)
        {
            foreach (Control control in Controls)
            {
                if (control != EnabledCheckBox && control != OkDialogButton && control != CancelDialogButton)
                {
                    control.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Loads the settings file into the form and ticks Enabled. With no file, Enabled stays
        /// unticked, the details are disabled and false is returned.
        /// </summary>
        protected bool TryLoadSettings()
        {
            var loaded = File.Exists(settingsFilePath) && PopulateFromSettings(JsonHelper.FromJson<TSettings>(File.ReadAllText(settingsFilePath)));
            EnabledCheckBox.Checked = loaded;
            SetDetailsEnabled(loaded);
            return loaded;
        }

        private void OkDialogButton_Click(object sender, EventArgs e)
        {
            if (EnabledCheckBox.Checked)
            {
                // A failed build keeps the dialog open with the validation label shown.
                if (!TryBuildSettings())
                {
                    return;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(settingsFilePath)));
                File.WriteAllText(settingsFilePath, JsonHelper.ToJson(Result));
            }
            else if (File.Exists(settingsFilePath))
            {
                // An unticked Enabled box turns the connection off.
                File.Delete(settingsFilePath);
            }

            DialogResult = DialogResult.OK;
        }
    }
}
