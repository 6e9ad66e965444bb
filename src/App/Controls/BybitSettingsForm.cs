/*
 * Settings dialog bound to BybitSettings, following the same steps as the other exchange forms:
 * build the controls, bind the endpoint-type list to the CommonEndpointType members, then load
 * saved settings. Besides the shared API fields, it has quoteCurrency and mtProfitCurrency text
 * boxes.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class BybitSettingsForm : global::FileDialogs.SettingsFormBase<BybitSettings>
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
        /// Runs only the base parameterless constructor, so no controls are created, no settings
        /// are loaded, and every control field stays null.
        /// </summary>
        public BybitSettingsForm()
        {
        }

        public BybitSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString74(), StringTables.EncodedStrings.ResourceString75(), directory)
        {
            this.InitializeComponent();
            // The list is bound before TryLoadSettings runs, so loading finds it populated; each
            // item holds an enum member's integer value and its name.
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
        /// Frees the component container only when disposing explicitly, then always lets the base
        /// form release its own resources.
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
