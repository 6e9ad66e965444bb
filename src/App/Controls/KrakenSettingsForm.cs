/*
 * Settings dialog bound to KrakenSettings. The constructor builds the controls, binds the
 * endpoint-type list to the CommonEndpointType members and then loads saved settings. Alongside
 * the URL, API key and secret key, it has oneTimePassword, quoteCurrency and mtProfitCurrency text
 * boxes.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class KrakenSettingsForm : global::FileDialogs.SettingsFormBase<KrakenSettings>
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

        private LabelTextBox oneTimePasswordLabel;

        private LabelTextBox quoteCurrencyLabel;

        private TextBox oneTimePasswordTextBox;

        private TextBox quoteCurrencyTextBox;

        private LabelTextBox mtProfitCurrencyLabel;

        private TextBox mtProfitCurrencyTextBox;

        private System.ComponentModel.IContainer components = null;

        public KrakenSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString78(), StringTables.EncodedStrings.ResourceString79(), directory)
        {
            this.InitializeComponent();
            // Each item carries the member's integer value and its name; binding before
            // TryLoadSettings means loading always finds the list filled.
            endpointTypeComboBox.DataSource = (from CommonEndpointType endpointType in Enum.GetValues(typeof(CommonEndpointType))
                                               select new NamedValue<int>
                                               {
                                                   Value = (int)endpointType,
                                                   Name = endpointType.ToString()
                                               }).ToArray();
            endpointTypeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            endpointTypeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            // Runs last, after the endpoint list has its data source, value member and display
            // member.
            this.TryLoadSettings();
        }

        /// <summary>
        /// The component container is freed only on an explicit dispose; the base is always called.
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
