/*
 * Settings dialog bound to KuCoinSettings. The constructor builds the controls, fills the
 * endpoint-type list from the CommonEndpointType members and then loads saved settings. Besides
 * the URL, API key and secret key, it offers passphrase, quoteCurrency and mtProfitCurrency text
 * boxes.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class KuCoinSettingsForm : global::FileDialogs.SettingsFormBase<KuCoinSettings>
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

        private LabelTextBox passphraseLabel;

        private LabelTextBox quoteCurrencyLabel;

        private TextBox passphraseTextBox;

        private TextBox quoteCurrencyTextBox;

        private LabelTextBox mtProfitCurrencyLabel;

        private TextBox mtProfitCurrencyTextBox;

        private System.ComponentModel.IContainer components = null;

        public KuCoinSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString99(), StringTables.EncodedStrings.ResourceString100(), directory)
        {
            this.InitializeComponent();
            // Items hold each member's integer value and name. The list is bound ahead of
            // TryLoadSettings, so loading sees a filled list.
            endpointTypeComboBox.DataSource = (from CommonEndpointType endpointType in Enum.GetValues(typeof(CommonEndpointType))
                                               select new NamedValue<int>
                                               {
                                                   Value = (int)endpointType,
                                                   Name = endpointType.ToString()
                                               }).ToArray();
            endpointTypeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            endpointTypeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            // Runs only after the endpoint list is fully configured with its source, value member
            // and display member.
            this.TryLoadSettings();
        }

        /// <summary>
        /// Disposes the container only when disposing is true, then calls the base.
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
