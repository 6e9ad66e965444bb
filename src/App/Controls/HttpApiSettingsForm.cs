/*
 * Generic settings dialog for HTTP API connections, parameterised by a settings type and its
 * endpoint enum. The constructor builds the controls, fills the endpoint list from the enum's
 * members and loads saved settings. PopulateFromSettings copies a settings object into the
 * controls. TryBuildSettings reads the controls back into a BaseHttpApiSettings, passes it to
 * CastToSettings, and stores the outcome in Result.
 */
using VellaVel.Enums;
using VellaVel.Models.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    internal class HttpApiSettingsForm<TSettings, TEndpointType> : global::FileDialogs.SettingsFormBase<TSettings> where TSettings : BaseHttpApiSettings<TEndpointType>, new() where TEndpointType : Enum
    {
        protected TextBox ApiBaseUrlTextBox;

        protected LabelTextBox ApiBaseUrlLabel;

        protected ComboBox EndpointTypeComboBox;

        protected LabelTextBox EndpointTypeLabel;

        protected CheckBox SyncPositionsAtStartupCheckBox;

        protected LabelTextBox ApiKeyLabel;

        protected TextBox ApiKeyTextBox;

        protected LabelTextBox SecretKeyLabel;

        protected TextBox SecretKeyTextBox;

        protected CheckBox LogHeadersCheckBox;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Passes the same string-table entry as the title, the file name and the directory.
        /// </summary>
        public HttpApiSettingsForm()
            : this(StringTables.EncodedStrings.ResourceString1(), StringTables.EncodedStrings.ResourceString1(), StringTables.EncodedStrings.ResourceString1())
        {
        }

        public HttpApiSettingsForm(string title, string fileName, string directory)
            : base(title, fileName, directory)
        {
            components = null;
            this.InitializeComponent();
            // Convert.ToInt32 turns each generic enum member into its integer, since C# has no
            // direct cast from a generic enum parameter to int.
            EndpointTypeComboBox.DataSource = (from TEndpointType endpointType in Enum.GetValues(typeof(TEndpointType))
                                               select new NamedValue<int>
                                               {
                                                   Value = Convert.ToInt32(endpointType),
                                                   Name = endpointType.ToString()
                                               }).ToArray();
            EndpointTypeComboBox.ValueMember = StringTables.EncodedStrings.ResourceString43();
            EndpointTypeComboBox.DisplayMember = StringTables.EncodedStrings.ResourceString44();
            this.TryLoadSettings();
        }

        /// <summary>
        /// For null, returns false and leaves the controls untouched. Otherwise it copies every
        /// field, using BaseSettings.DefaultSyncIntervalValue when the stored interval is null.
        /// </summary>
        protected override bool PopulateFromSettings(TSettings settings)
        {
            if (settings != null)
            {
                base.SyncIntervalNumericUpDown.Value = settings.PositionsSyncIntervalSeconds ?? BaseSettings.DefaultSyncIntervalValue;
                EndpointTypeComboBox.SelectedValue = Convert.ToInt32(settings.EndpointType);
                ApiBaseUrlTextBox.Text = settings.ApiBaseUrl;
                ApiKeyTextBox.Text = settings.ApiKey;
                SecretKeyTextBox.Text = settings.SecretKey;
                SyncPositionsAtStartupCheckBox.Checked = settings.SyncPositionsAtStartup;
                LogHeadersCheckBox.Checked = settings.LogHeaders;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when the trimmed URL, API key and secret key are all non-empty. A field
        /// holding only spaces trims to empty and fails, and CastToSettings is then never called.
        /// The validation label shows on failure and hides on success.
        /// </summary>
        protected override bool TryBuildSettings()
        {
            string apiBaseUrl = ApiBaseUrlTextBox.Text.Trim();
            string apiKey = ApiKeyTextBox.Text.Trim();
            string secretKey = SecretKeyTextBox.Text.Trim();
            bool built;
            if (!string.IsNullOrEmpty(apiBaseUrl) && !string.IsNullOrEmpty(apiKey) && !string.IsNullOrEmpty(secretKey) && this.CastToSettings(new BaseHttpApiSettings<TEndpointType>
            {
                PositionsSyncIntervalSeconds = (uint)base.SyncIntervalNumericUpDown.Value,
                EndpointType = (TEndpointType)EndpointTypeComboBox.SelectedValue,
                ApiBaseUrl = apiBaseUrl,
                ApiKey = apiKey,
                SecretKey = secretKey,
                SyncPositionsAtStartup = SyncPositionsAtStartupCheckBox.Checked,
                LogHeaders = LogHeadersCheckBox.Checked
            }, out TSettings settings))
            {
                Result = settings;
                built = true;
            }
            else
            {
                built = false;
            }
            base.ValidationErrorLabel.Visible = !built;
            return built;
        }

        /// <summary>
        /// The default casts through object, which works only when TSettings is
        /// BaseHttpApiSettings&lt;TEndpointType&gt; itself. For a derived settings type it throws
        /// InvalidCastException, so a form using one must override this.
        /// </summary>
        protected virtual bool CastToSettings(BaseHttpApiSettings<TEndpointType> source, out TSettings settings)
        {
            settings = (TSettings)(object)source;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab indices run from 0 at the top to 16 at the buttons. Each SetChildIndex call moves a
        /// control to the front of the z-order, so the last one called ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            ApiBaseUrlTextBox = new TextBox();
            EndpointTypeComboBox = new ComboBox();
            SyncPositionsAtStartupCheckBox = new CheckBox();
            ApiKeyTextBox = new TextBox();
            SecretKeyTextBox = new TextBox();
            SecretKeyLabel = new LabelTextBox();
            ApiKeyLabel = new LabelTextBox();
            EndpointTypeLabel = new LabelTextBox();
            ApiBaseUrlLabel = new LabelTextBox();
            LogHeadersCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).BeginInit();
            SuspendLayout();
            base.ValidationErrorLabel.Location = new System.Drawing.Point(5, 274);
            base.ValidationErrorLabel.TabIndex = 12;
            base.CancelDialogButton.Location = new System.Drawing.Point(219, 312);
            base.CancelDialogButton.TabIndex = 16;
            base.OkDialogButton.Location = new System.Drawing.Point(141, 312);
            base.OkDialogButton.TabIndex = 15;
            base.EnabledCheckBox.Location = new System.Drawing.Point(5, 297);
            base.EnabledCheckBox.TabIndex = 13;
            base.InfoLabel.Location = new System.Drawing.Point(5, 323);
            base.InfoLabel.TabIndex = 14;
            base.SyncIntervalNumericUpDown.Location = new System.Drawing.Point(5, 246);
            base.SyncIntervalNumericUpDown.TabIndex = 11;
            base.SyncIntervalLabel.Location = new System.Drawing.Point(5, 225);
            base.SyncIntervalLabel.TabIndex = 10;
            ApiBaseUrlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ApiBaseUrlTextBox.Location = new System.Drawing.Point(5, 84);
            ApiBaseUrlTextBox.Name = StringTables.EncodedStrings.ResourceString45();
            ApiBaseUrlTextBox.Size = new System.Drawing.Size(289, 23);
            ApiBaseUrlTextBox.TabIndex = 5;
            EndpointTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            EndpointTypeComboBox.FormattingEnabled = true;
            EndpointTypeComboBox.ItemHeight = 15;
            EndpointTypeComboBox.Items.AddRange(new object[2]
            {
                StringTables.EncodedStrings.ResourceString46(),
                StringTables.EncodedStrings.ResourceString47()
            });
            EndpointTypeComboBox.Location = new System.Drawing.Point(5, 29);
            EndpointTypeComboBox.Name = StringTables.EncodedStrings.ResourceString48();
            EndpointTypeComboBox.Size = new System.Drawing.Size(113, 23);
            EndpointTypeComboBox.TabIndex = 1;
            SyncPositionsAtStartupCheckBox.AutoSize = true;
            SyncPositionsAtStartupCheckBox.Location = new System.Drawing.Point(139, 19);
            SyncPositionsAtStartupCheckBox.Name = StringTables.EncodedStrings.ResourceString49();
            SyncPositionsAtStartupCheckBox.Size = new System.Drawing.Size(155, 19);
            SyncPositionsAtStartupCheckBox.TabIndex = 2;
            SyncPositionsAtStartupCheckBox.Text = StringTables.EncodedStrings.ResourceString50();
            SyncPositionsAtStartupCheckBox.UseVisualStyleBackColor = true;
            ApiKeyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ApiKeyTextBox.Location = new System.Drawing.Point(5, 138);
            ApiKeyTextBox.Name = StringTables.EncodedStrings.ResourceString51();
            ApiKeyTextBox.Size = new System.Drawing.Size(289, 23);
            ApiKeyTextBox.TabIndex = 7;
            SecretKeyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SecretKeyTextBox.Location = new System.Drawing.Point(5, 192);
            SecretKeyTextBox.Name = StringTables.EncodedStrings.ResourceString52();
            SecretKeyTextBox.Size = new System.Drawing.Size(289, 23);
            SecretKeyTextBox.TabIndex = 9;
            SecretKeyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SecretKeyLabel.BackColor = System.Drawing.SystemColors.Control;
            SecretKeyLabel.BorderStyle = BorderStyle.None;
            SecretKeyLabel.Location = new System.Drawing.Point(5, 171);
            SecretKeyLabel.Margin = new Padding(3, 4, 3, 4);
            SecretKeyLabel.Name = StringTables.EncodedStrings.ResourceString53();
            SecretKeyLabel.Size = new System.Drawing.Size(289, 18);
            SecretKeyLabel.TabIndex = 8;
            SecretKeyLabel.TabStop = false;
            SecretKeyLabel.Text = StringTables.EncodedStrings.ResourceString54();
            ApiKeyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ApiKeyLabel.BackColor = System.Drawing.SystemColors.Control;
            ApiKeyLabel.BorderStyle = BorderStyle.None;
            ApiKeyLabel.Location = new System.Drawing.Point(5, 117);
            ApiKeyLabel.Margin = new Padding(3, 4, 3, 4);
            ApiKeyLabel.Name = StringTables.EncodedStrings.ResourceString55();
            ApiKeyLabel.Size = new System.Drawing.Size(289, 18);
            ApiKeyLabel.TabIndex = 6;
            ApiKeyLabel.TabStop = false;
            ApiKeyLabel.Text = StringTables.EncodedStrings.ResourceString56();
            EndpointTypeLabel.BackColor = System.Drawing.SystemColors.Control;
            EndpointTypeLabel.BorderStyle = BorderStyle.None;
            EndpointTypeLabel.Location = new System.Drawing.Point(5, 8);
            EndpointTypeLabel.Margin = new Padding(3, 4, 3, 4);
            EndpointTypeLabel.Name = StringTables.EncodedStrings.ResourceString57();
            EndpointTypeLabel.Size = new System.Drawing.Size(113, 18);
            EndpointTypeLabel.TabIndex = 0;
            EndpointTypeLabel.TabStop = false;
            EndpointTypeLabel.Text = StringTables.EncodedStrings.ResourceString58();
            ApiBaseUrlLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ApiBaseUrlLabel.BackColor = System.Drawing.SystemColors.Control;
            ApiBaseUrlLabel.BorderStyle = BorderStyle.None;
            ApiBaseUrlLabel.Location = new System.Drawing.Point(5, 63);
            ApiBaseUrlLabel.Margin = new Padding(3, 4, 3, 4);
            ApiBaseUrlLabel.Name = StringTables.EncodedStrings.ResourceString59();
            ApiBaseUrlLabel.Size = new System.Drawing.Size(289, 18);
            ApiBaseUrlLabel.TabIndex = 4;
            ApiBaseUrlLabel.TabStop = false;
            ApiBaseUrlLabel.Text = StringTables.EncodedStrings.ResourceString60();
            LogHeadersCheckBox.AutoSize = true;
            LogHeadersCheckBox.Location = new System.Drawing.Point(139, 43);
            LogHeadersCheckBox.Name = StringTables.EncodedStrings.ResourceString61();
            LogHeadersCheckBox.Size = new System.Drawing.Size(90, 19);
            LogHeadersCheckBox.TabIndex = 3;
            LogHeadersCheckBox.Text = StringTables.EncodedStrings.ResourceString62();
            LogHeadersCheckBox.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(299, 351);
            Controls.Add(LogHeadersCheckBox);
            Controls.Add(ApiBaseUrlLabel);
            Controls.Add(SyncPositionsAtStartupCheckBox);
            Controls.Add(EndpointTypeComboBox);
            Controls.Add(SecretKeyTextBox);
            Controls.Add(ApiKeyTextBox);
            Controls.Add(ApiBaseUrlTextBox);
            Controls.Add(SecretKeyLabel);
            Controls.Add(ApiKeyLabel);
            Controls.Add(EndpointTypeLabel);
            Margin = new Padding(5);
            Name = StringTables.EncodedStrings.ResourceString63();
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTables.EncodedStrings.ResourceString63();
            Controls.SetChildIndex(base.SyncIntervalLabel, 0);
            Controls.SetChildIndex(base.SyncIntervalNumericUpDown, 0);
            Controls.SetChildIndex(EndpointTypeLabel, 0);
            Controls.SetChildIndex(ApiKeyLabel, 0);
            Controls.SetChildIndex(SecretKeyLabel, 0);
            Controls.SetChildIndex(ApiBaseUrlTextBox, 0);
            Controls.SetChildIndex(ApiKeyTextBox, 0);
            Controls.SetChildIndex(SecretKeyTextBox, 0);
            Controls.SetChildIndex(EndpointTypeComboBox, 0);
            Controls.SetChildIndex(SyncPositionsAtStartupCheckBox, 0);
            Controls.SetChildIndex(base.OkDialogButton, 0);
            Controls.SetChildIndex(base.InfoLabel, 0);
            Controls.SetChildIndex(base.CancelDialogButton, 0);
            Controls.SetChildIndex(base.ValidationErrorLabel, 0);
            Controls.SetChildIndex(base.EnabledCheckBox, 0);
            Controls.SetChildIndex(ApiBaseUrlLabel, 0);
            Controls.SetChildIndex(LogHeadersCheckBox, 0);
            ((System.ComponentModel.ISupportInitialize)base.SyncIntervalNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
