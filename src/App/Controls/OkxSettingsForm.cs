/*
 * Settings dialog bound to OkxSettings, whose trade-mode list depends on the chosen endpoint type.
 * The constructor binds the endpoint list, builds the trade-mode list once and subscribes to
 * endpoint changes, and only then loads saved settings. Any endpoint change made during loading
 * therefore also rebuilds the trade modes. Spot endpoints offer only Cash; all other endpoints
 * offer every mode except Cash.
 */
using VellaVel.Enums;
using VellaVel.Enums.Okx;
using VellaVel.Models.Settings;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal partial class OkxSettingsForm : global::FileDialogs.SettingsFormBase<OkxSettings>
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

        private LabelTextBox mtProfitCurrencyLabel;

        private TextBox quoteCurrencyTextBox;

        private TextBox mtProfitCurrencyTextBox;

        private LabelTextBox passphraseLabel;

        private TextBox passphraseTextBox;

        private CheckBox isDemoCheckBox;

        private LabelTextBox tradeModeLabel;

        private ComboBox tradeModeComboBox;

        private System.ComponentModel.IContainer components = null;

        public OkxSettingsForm(string directory)
            : base(StringTables.EncodedStrings.ResourceString86(), StringTables.EncodedStrings.ResourceString87(), directory)
        {
            this.InitializeComponent();
            endpointTypeComboBox.DataSource = (from CommonEndpointType endpointType in Enum.GetValues(typeof(CommonEndpointType))
                                               select new NamedValue<int>
                                               {
                                                   Value = (int)endpointType,
                                                   Name = endpointType.ToString()
                                               }).ToArray();
            endpointTypeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            endpointTypeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            // Runs after ValueMember is set, because UpdateTradeModes casts SelectedValue to
            // CommonEndpointType and needs it to be the item's integer, not the item itself.
            this.UpdateTradeModes();
            // Subscribed after the binding and the first build, so neither of those triggers an
            // extra rebuild.
            endpointTypeComboBox.SelectedValueChanged += EndpointTypeComboBox_SelectedValueChanged;
            base.TryLoadSettings();
        }

        /// <summary>
        /// Rebuilds the list from OkxTradeMode and picks a default. For Spot, the list holds only
        /// Cash and Cash is chosen. Otherwise Cash is removed and IsolatedMargin is chosen.
        /// </summary>
        private void UpdateTradeModes()
        {
            // The endpoint list is disabled during the rebuild and then restored to its previous
            // Enabled state, so a list that was already disabled stays disabled.
            bool enabled = endpointTypeComboBox.Enabled;
            endpointTypeComboBox.Enabled = false;
            System.Collections.Generic.IEnumerable<OkxTradeMode> tradeModes = Enum.GetValues(typeof(OkxTradeMode)).Cast<OkxTradeMode>();
            int selectedTradeMode;
            if ((CommonEndpointType)endpointTypeComboBox.SelectedValue == CommonEndpointType.Spot)
            {
                tradeModes = tradeModes.Where(mode => mode == OkxTradeMode.Cash);
                selectedTradeMode = (int)OkxTradeMode.Cash;
            }
            else
            {
                tradeModes = tradeModes.Where(mode => mode != OkxTradeMode.Cash);
                selectedTradeMode = (int)OkxTradeMode.IsolatedMargin;
            }
            // The display text is the member's Description attribute when it has one, and
            // otherwise its member name.
            tradeModeComboBox.DataSource = (from mode in tradeModes
                                            select new NamedValue<int?>
                                            {
                                                Value = (int?)mode,
                                                Name = ((DescriptionAttribute)Attribute.GetCustomAttribute(mode.GetType().GetField(mode.ToString()), typeof(DescriptionAttribute)))?.Description ?? mode.ToString()
                                            }).ToArray();
            tradeModeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            tradeModeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            // SelectedValue is matched against item values, so this selects the trade mode with that
            // number rather than a list position.
            tradeModeComboBox.SelectedValue = selectedTradeMode;
            endpointTypeComboBox.Enabled = enabled;
        }

        /// <summary>
        /// Frees the component container only on an explicit dispose, then calls the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every endpoint change, including one made while loading settings, rebuilds the list and
        /// resets the trade mode to that endpoint's default.
        /// </summary>
        private void EndpointTypeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateTradeModes();
        }
    }
}
