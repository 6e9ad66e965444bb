/*
 * Settings dialog bound to BinanceSettings, built on the shared settings-form base. The title and
 * file name come from the string table, and the directory comes from the caller. The constructor
 * builds the controls, fills the endpoint-type list with one entry per CommonEndpointType member,
 * sets the list's value and display members, and only then loads saved settings, so the list
 * already has items when loading runs.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class BinanceSettingsForm : global::FileDialogs.SettingsFormBase<BinanceSettings>
    {
        private TextBox apiBaseUrlTextBox;

        private LabelTextBox apiBaseUrlLabel;

        private ComboBox endpointTypeComboBox;

        private LabelTextBox endpointTypeLabel;

        private CheckBox syncPositionsAtStartupCheckBox;

        private LabelTextBox apiKeyLabel;

        private TextBox apiKeyTextBox;

        private LabelTextBox secretKeyLabel;

        private TextBox secretKeyTextBox;

        private CheckBox logHeadersCheckBox;

        private System.ComponentModel.IContainer components = null;

        public BinanceSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString103(), StringTables.EncodedStrings.ResourceString104(), directory)
        {
            this.InitializeComponent();
            // Each entry pairs the member's integer value with its member name as the display
            // text.
            endpointTypeComboBox.DataSource = (from CommonEndpointType endpointType in Enum.GetValues(typeof(CommonEndpointType))
                                               select new NamedValue<int>
                                               {
                                                   Value = (int)endpointType,
                                                   Name = endpointType.ToString()
                                               }).ToArray();
            endpointTypeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            endpointTypeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            this.TryLoadSettings();
        }

        /// <summary>
        /// Disposes the component container only on an explicit dispose, not on a finalizer pass,
        /// and always calls the base afterwards.
        /// </summary>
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
