using VellaVel.Models.Settings;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class IbSettingsForm : global::FileDialogs.SettingsFormBase<IbSettings>
    {
        private LabelTextBox label1;

        private NumericUpDown numericUpDown1;

        private LabelTextBox label2;

        private NumericUpDown numericUpDown2;

        private LabelTextBox label3;

        private TextBox textBox1;

        private LabelTextBox label4;

        private TextBox textBox2;

        private LabelTextBox modeLabel;

        private ComboBox modeComboBox;

        private LabelTextBox label5;

        private NumericUpDown numericUpDown3;

        private NumericUpDown numericUpDown4;

        private LabelTextBox label6;

        private LabelTextBox label7;

        private LabelTextBox label8;

        private NumericUpDown numericUpDown5;

        private CheckBox checkBox1;

        private DetailsPanel detailsPanel;

        private System.ComponentModel.IContainer components = null;

        private static readonly string[] ModeOptions = new string[2]
        {
            StringTables.EncodedStrings.ResourceString46(),
            StringTables.EncodedStrings.ResourceString47()
        };

        /// <summary>
        /// Settings for the broker are stored under the given directory.
        /// </summary>
        public IbSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString107(), StringTables.EncodedStrings.ResourceString108(), directory)
        {
            this.InitializeComponent();
            // Shrinks the details panel to one text box's height and keeps its width.
            detailsPanel.Size = new System.Drawing.Size(detailsPanel.Width, textBox1.Height);
            // The items are plain strings, so SelectedItem is the string itself.
            modeComboBox.DataSource = ModeOptions;
            if (!this.TryLoadSettings())
            {
                // When nothing is loaded, the first mode is preselected as the default.
                modeComboBox.SelectedItem = ModeOptions.First();
            }
        }

        /// <summary>
        /// The base class applies the state first, then the panel's children follow it.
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
