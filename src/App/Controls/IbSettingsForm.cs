/*
 * Settings dialog bound to IbSettings, using host, port, client id, account, mode and connection
 * options rather than API keys. The constructor builds the controls, sizes the details panel,
 * binds the mode list to ModeOptions and loads saved settings, choosing the first mode if loading
 * fails. Enabling or disabling the details also passes the flag on to the details panel.
 */
using VellaVel.Models.Settings;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class IbSettingsForm : global::FileDialogs.SettingsFormBase<IbSettings>
    {
        private LabelTextBox portLabel;

        private NumericUpDown portNumericUpDown;

        private LabelTextBox clientIdLabel;

        private NumericUpDown clientIdNumericUpDown;

        private LabelTextBox hostLabel;

        private TextBox hostTextBox;

        private LabelTextBox accountLabel;

        private TextBox accountTextBox;

        private LabelTextBox modeLabel;

        private ComboBox modeComboBox;

        private LabelTextBox connectTimeoutLabel;

        private NumericUpDown connectTimeoutNumericUpDown;

        private NumericUpDown reconnectIntervalNumericUpDown;

        private LabelTextBox reconnectIntervalLabel;

        private LabelTextBox connectionOptionsLabel;

        private LabelTextBox maxErrorMessagesLabel;

        private NumericUpDown maxErrorMessagesNumericUpDown;

        private CheckBox writeLogToStdOutCheckBox;

        private DetailsPanel detailsPanel;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Static, so every instance shares the same two string-table entries, and the mode list
        /// shows exactly these.
        /// </summary>
        private static readonly string[] ModeOptions = new string[2]
        {
            StringTables.EncodedStrings.ResourceString46(),
            StringTables.EncodedStrings.ResourceString47()
        };

        public IbSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString107(), StringTables.EncodedStrings.ResourceString108(), directory)
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, which creates both controls; the panel keeps
            // its width and takes the host box's height.
            detailsPanel.Size = new System.Drawing.Size(detailsPanel.Width, hostTextBox.Height);
            modeComboBox.DataSource = ModeOptions;
            // When TryLoadSettings reports failure, the first mode option is selected explicitly.
            if (!this.TryLoadSettings())
            {
                modeComboBox.SelectedItem = ModeOptions.First();
            }
        }

        /// <summary>
        /// Calls the base first, then applies the same flag to the details panel.
        /// </summary>
        protected override void SetDetailsEnabled(bool enabled)
        {
            base.SetDetailsEnabled(enabled);
            detailsPanel.SetChildrenEnabled(enabled);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
