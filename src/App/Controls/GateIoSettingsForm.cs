/*
 * Settings dialog bound to GateIoSettings. Its constructor builds the controls, binds the
 * endpoint-type list to the CommonEndpointType members and then loads saved settings. Beyond the
 * usual URL, key and secret fields, it carries quoteCurrency and mtProfitCurrency text boxes.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class GateIoSettingsForm : global::FileDialogs.SettingsFormBase<GateIoSettings>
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

        private LabelTextBox quoteCurrencyLabel;

        private TextBox quoteCurrencyTextBox;

        private LabelTextBox mtProfitCurrencyLabel;

        private TextBox mtProfitCurrencyTextBox;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Calls only the base parameterless constructor, so InitializeComponent never runs: the
        /// control fields stay null and nothing is loaded.
        /// </summary>
        public GateIoSettingsForm()
        {
        }

        public GateIoSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString64(), StringTables.EncodedStrings.ResourceString65(), directory)
        {
            this.InitializeComponent();
            // Binding comes before TryLoadSettings so the list is filled when loading runs; each
            // entry's value is the member's integer and its text is the member name.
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
        /// The container is disposed only when disposing is true, which is the explicit-dispose
        /// path rather than a finalizer.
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
