/*
 * Provides a settings dialog that loads stored options into its controls, lets the user edit them
 * on three tab pages, and writes them back. SetControlValues reads every value from the inherited
 * provider into the controls. RememberControlValues copies the controls back into that provider.
 * The OK and Cancel handlers only set DialogResult. Cancel first restores the language selection
 * captured in languageIndex during loading. Read-only properties expose the live control state,
 * and the format list is rebuilt from text pieces whenever the culture changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeYouTubeToDVDConverter
{
	public class OptionsForm : OptionsFormBase
    {
        #region Controls

        private IContainer components = null;
        private Panel panel1;
        private TabControl tabControl1;
        private TabPage tabPageOptions;
        private TabPage tabPageProxySettings;
        private Button buttonSetTempFileLocation;
        private TextBox textBoxTempPath;
        private Label labelDefaultTempFileLocation;
        private CheckBox checkBoxSaveTempFiles;
        private Label labelFFmpegOptions;
        private ComboBox cmbFormatType;
        private CheckBox checkBoxShutDown;
        private CheckBox checkBoxAutopasteURL;
        private TabPage tabPageAbout;
        private Button buttonCheckUpdates;
        private TextBox textBoxProxyUserName;
        private Label labelProxyPassword;
        private Label labelProxyUserName;
        private Label labelProxyPort;
        private TextBox textBoxProxyPort;
        private TextBox textBoxProxyPassword;
        private TextBox textBoxProxyAddress;
        private Label labelProxyAddress;
        private CheckBox checkBoxUseProxy;
        private CheckBox checkBoxContextMenuIntegration;
        private ComboBox ComboBoxLanguages;
        private Button Cancel;
        private Button Ok;
        /// <summary>
        /// Language combo index recorded at the end of SetControlValues; Cancel puts the combo back
        /// to this index so a language picked during the dialog is undone.
        /// </summary>
        private int languageIndex;
        private Label labelLanguage;
        private CheckBox checkBoxConvertRTMPE;
        private CheckBox checkBoxExtraOption;

        #endregion Controls

        /// <summary>
        /// InitializeComponent must run before UpdateFormatList, which fills cmbFormatType and so
        /// needs it to exist. The Shown subscription here comes on top of the UpdatePanelVisibility
        /// handler that InitializeComponent wires.
        /// </summary>
        public OptionsForm(Form parent) : base(parent)
        {
            InitializeComponent();
            UpdateFormatList();
            CenterToParentForm = true;
            Shown += OptionsForm_Shown;
        }

        /// <summary>
        /// Re-centers against the inherited parent form once the form is displayed, only while
        /// CenterToParentForm is true, which the constructor sets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OptionsForm_Shown(object sender, EventArgs e)
        {
            if (CenterToParentForm)
            {
                WindowUtils.CenterToParent(this, parent);
            }
        }

        /// <summary>
        /// Runs on Shown so that panel1's initial visibility matches the tab selected at startup:
        /// it is shown only for the first tab, index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePanelVisibility(object sender, EventArgs e)
        {
            panel1.Visible = (tabControl1.SelectedIndex == 0);
        }

        /// <summary>
        /// Applies the same rule on every tab switch; for example, moving to the second tab (index
        /// 1) hides panel1, and returning to index 0 shows it again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            panel1.Visible = (tabControl1.SelectedIndex == 0);
        }

        /// <summary>
        /// Override through which the base class reaches the combo box used for language selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ComboBox GetLanguageCombo()
        {
            return ComboBoxLanguages;
        }

        /// <summary>
        /// Moves checkBoxExtraOption onto the shutdown box's position and hides the shutdown box,
        /// so the two share one spot on the page.
        /// </summary>
        private void ReplaceShutDownWithExtraOption()
        {
            checkBoxExtraOption.Location = checkBoxShutDown.Location;
            checkBoxShutDown.Visible = false;
        }

        /// <summary>
        /// Enables or disables the four proxy text boxes and their four labels together, following
        /// checkBoxUseProxy. SetControlValues calls this after loading because assigning Checked
        /// raises CheckedChanged only when the value actually changes.
        /// </summary>
        private void UpdateProxyControls()
        {
            bool enabled = checkBoxUseProxy.Checked;
            textBoxProxyAddress.Enabled = enabled;
            textBoxProxyPort.Enabled = enabled;
            textBoxProxyUserName.Enabled = enabled;
            textBoxProxyPassword.Enabled = enabled;
            labelProxyAddress.Enabled = enabled;
            labelProxyPort.Enabled = enabled;
            labelProxyPassword.Enabled = enabled;
            labelProxyUserName.Enabled = enabled;
        }

        /// <summary>
        /// Same enable/disable toggle as UpdateProxyControls, run when the user clicks the proxy
        /// checkbox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void checkBoxUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = checkBoxUseProxy.Checked;
            labelProxyPort.Enabled = enabled;
            textBoxProxyPort.Enabled = enabled;
            labelProxyAddress.Enabled = enabled;
            textBoxProxyAddress.Enabled = enabled;
            labelProxyUserName.Enabled = enabled;
            textBoxProxyPassword.Enabled = enabled;
            labelProxyPassword.Enabled = enabled;
            textBoxProxyUserName.Enabled = enabled;
        }

        /// <summary>
        /// Rebuilds the format list after the culture changes so item texts follow it;
        /// UpdateFormatList resets the format selection to index 0.
        /// </summary>
        public override void SetCulture(String culture)
        {
            base.SetCulture(culture);
            UpdateFormatList();
            base.SetCulture(culture);
        }

		/// <summary>
		/// Selects the language item whose Value equals the stored culture; every item is cast to
		/// ComboBoxItem&lt;string&gt;. If none matches, index stays -1, which clears the selection.
		/// </summary>
		public override void SetControlValues()
		{
            var currentCulture = provider.GetString(Defs.PN.CurrentCulture.ToString());
            int index = -1;
            for (int i = 0; i < ComboBoxLanguages.Items.Count; i++)
            {
                var item = ComboBoxLanguages.Items[i] as ComboBoxItem<string>;
                if (item.Value == currentCulture)
                {
                    index = i;
                    break;
                }
            }

            // The language handler is detached while the index is set, so loading stored values
            // does not act like a user choosing a language, and is re-attached afterwards. This
            // only happens when the index differs.
            if (ComboBoxLanguages.SelectedIndex != index)
            {
                ComboBoxLanguages.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
                ComboBoxLanguages.SelectedIndex = index;
                ComboBoxLanguages.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
            }

            checkBoxAutopasteURL.Checked = provider.GetBool(Defs.PN.AutoPasteUrl.ToString());
            checkBoxConvertRTMPE.Checked = provider.GetBool(StringTable.StringLookup.fh(6426));
            checkBoxShutDown.Checked = provider.GetBool(Defs.PN.ShutDown.ToString());
            // The stored format index must be -1 or within the nine items added by
            // UpdateFormatList; any other value makes the SelectedIndex setter throw
            // ArgumentOutOfRangeException.
            cmbFormatType.SelectedIndex = provider.GetInt(StringTable.StringLookup.fh(6466));
            checkBoxSaveTempFiles.Checked = provider.GetBool(StringTable.StringLookup.fh(6492));
            textBoxTempPath.Text = provider.GetString(StringTable.StringLookup.fh(6522));
            checkBoxContextMenuIntegration.Checked = provider.GetBool(Programs.RVN.ShowInBrowserContextMenu.ToString());
            checkBoxUseProxy.Checked = provider.GetBool(StringTable.StringLookup.fh(6558));
            textBoxProxyAddress.Text = provider.GetString(StringTable.StringLookup.fh(6578));
            textBoxProxyPort.Text = provider.GetString(StringTable.StringLookup.fh(6606));
            textBoxProxyUserName.Text = provider.GetString(StringTable.StringLookup.fh(6628));
            textBoxProxyPassword.Text = provider.GetString(StringTable.StringLookup.fh(6658));
            // Brings the proxy controls' enabled state in line with the loaded checkbox value.
            UpdateProxyControls();
            checkBoxExtraOption.Checked = provider.GetBool(StringTable.StringLookup.fh(6688));
            // Captured only after all loading, so Cancel can restore exactly what was shown on
            // open.
            languageIndex = ComboBoxLanguages.SelectedIndex;
		}

		/// <summary>
		/// Writes each control's current value into the provider; the culture comes from
		/// GetCultureFromCombo in the base class.
		/// </summary>
		public override void RememberControlValues()
		{
            provider.Set(Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
            provider.Set(Defs.PN.AutoPasteUrl.ToString(), checkBoxAutopasteURL.Checked);
            provider.Set(StringTable.StringLookup.fh(6724), checkBoxConvertRTMPE.Checked);
            provider.Set(Defs.PN.ShutDown.ToString(), checkBoxShutDown.Checked);
            provider.Set(StringTable.StringLookup.fh(6764), checkBoxSaveTempFiles.Checked);
            provider.Set(StringTable.StringLookup.fh(6794), cmbFormatType.SelectedIndex);
            provider.Set(StringTable.StringLookup.fh(6820), textBoxTempPath.Text);
            provider.Set(Programs.RVN.ShowInBrowserContextMenu.ToString(), checkBoxContextMenuIntegration.Checked);

            var web_proxy_address = textBoxProxyAddress.Text;
            // Proxy enablement and address are stored as entered only when the proxy is off or
            // IsProxyNameValid accepts the address. For example, with the proxy on and a rejected
            // address, the else branch writes false and an empty string instead.
            if (!checkBoxUseProxy.Checked || FormattingFunctions.IsProxyNameValid(web_proxy_address))
            {
                provider.Set(StringTable.StringLookup.fh(6904), checkBoxUseProxy.Checked);
                provider.Set(StringTable.StringLookup.fh(6924), web_proxy_address);
            }
            else
            {
                provider.Set(StringTable.StringLookup.fh(6856), false);
                provider.Set(StringTable.StringLookup.fh(6876), string.Empty);
            }

            // Port, user name and password are written unconditionally, whatever the address check
            // decided.
            provider.Set(StringTable.StringLookup.fh(6952), textBoxProxyPort.Text);
            provider.Set(StringTable.StringLookup.fh(6974), textBoxProxyUserName.Text);
            provider.Set(StringTable.StringLookup.fh(7004), textBoxProxyPassword.Text);
            provider.Set(StringTable.StringLookup.fh(7034), checkBoxExtraOption.Checked);
		}

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // OK only closes with DialogResult.OK; persisting values is left to
            // RememberControlValues.
            DialogResult = DialogResult.OK; 
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Undoes any language change made while the dialog was open before closing with
            // Cancel.
            if (languageIndex != ComboBoxLanguages.SelectedIndex)
            {
                ComboBoxLanguages.SelectedIndex = languageIndex;
            }
            DialogResult = DialogResult.Cancel;
        }

        private void buttonCheckUpdates_Click(object sender, EventArgs e)
        {
            OnCheckUpdatesClick();
        }

        private void buttonSetSavePath_Click(object sender, EventArgs e)
        {
            // The folder browser opens at the current temp path, and the text box changes only
            // when the user confirms with OK.
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = textBoxTempPath.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxTempPath.Text = dlg.SelectedPath;
                }
            }
        }

        public string Proxy
        {
            // Joins address, a separator from the string table and the port into one proxy string.
            get { return String.Concat(textBoxProxyAddress.Text, StringTable.StringLookup.fh(7070), textBoxProxyPort.Text); }
        }

        public string Proxy_port
        {
            get { return textBoxProxyPort.Text; }
        }

        public int ProxyPort
        {
            get
            {
                // Falls back to 0 whenever parsing fails: "8080" gives 8080, while "", "abc" or
                // "99999999999" (overflow) throw inside int.Parse, are caught, and leave 0.
                int port = 0;
                try
                {
                    port = int.Parse(textBoxProxyPort.Text);
                }
                catch (Exception)
                {
                }
                return port;
            }
        }

        public string ProxyAddress
        {
            get { return textBoxProxyAddress.Text; }
        }

        public string ProxyUserName
        {
            get { return textBoxProxyUserName.Text; }
        }

        public string ProxyPassword
        {
            get { return textBoxProxyPassword.Text; }
        }

        public bool AutoPasteURL
        {
            get { return checkBoxAutopasteURL.Checked; }
        }

        public bool UseProxy
        {
            get { return checkBoxUseProxy.Checked; }
        }

        public int FormatIndex
        {
            get { return cmbFormatType.SelectedIndex; }
        }

        private void textBoxProxyPort_Validating(object sender, CancelEventArgs e)
        {
            // An empty port is allowed, so the proxy can stay unset.
            if (String.IsNullOrEmpty(textBoxProxyPort.Text))
            {
                return;
            }

            int result;
            // Any text int.TryParse rejects, such as "80a", cancels validation and keeps focus in
            // the box. Negative numbers such as "-1" still pass.
            if (!int.TryParse(textBoxProxyPort.Text, out result))
            {
                e.Cancel = true;
            }
        }

        public string TempFileLocation
        {
            get { return textBoxTempPath.Text; }
            set { textBoxTempPath.Text = value; }
        }

        public bool SaveTempFiles
        {
            get { return checkBoxSaveTempFiles.Checked; }
        }

        public bool ContextMenuIntegration
        {
            get { return checkBoxContextMenuIntegration.Checked; }
            set { checkBoxContextMenuIntegration.Checked = value; }
        }

        public bool ShutDown
        {
            get { return checkBoxShutDown.Checked; }
        }

        private void AddFormatItem(string prefix, string video, string middle, string audio, string suffix)
        {
            // Each item is the five pieces concatenated in order: prefix, video quality text,
            // middle, audio text, suffix.
            cmbFormatType.Items.Add(String.Concat(prefix, video, middle, audio, suffix));
        }

        private void UpdateFormatList()
        {
            // Adds nine entries in a fixed order. That order matters because the provider stores
            // and FormatIndex returns only a position in this list, not the item text. The
            // selection ends at 0.
            cmbFormatType.Items.Clear();
            AddFormatItem(StringTable.StringLookup.fh(7076), CommonData.HD_Video, StringTable.StringLookup.fh(7092), CommonData.Stereo, StringTable.StringLookup.fh(7128));
            AddFormatItem(StringTable.StringLookup.fh(7134), CommonData.HD_Video, StringTable.StringLookup.fh(7150), CommonData.Stereo, StringTable.StringLookup.fh(7186));
            AddFormatItem(StringTable.StringLookup.fh(7192), CommonData.HD_Video, StringTable.StringLookup.fh(7208), CommonData.Stereo, StringTable.StringLookup.fh(7242));
            AddFormatItem(StringTable.StringLookup.fh(7248), CommonData.HQ_Video, StringTable.StringLookup.fh(7264), CommonData.Stereo, StringTable.StringLookup.fh(7286));
            AddFormatItem(StringTable.StringLookup.fh(7292), CommonData.HD_Video, StringTable.StringLookup.fh(7308), CommonData.Stereo, StringTable.StringLookup.fh(7330));
            AddFormatItem(StringTable.StringLookup.fh(7336), CommonData.HQ_Video, StringTable.StringLookup.fh(7352), CommonData.Stereo, StringTable.StringLookup.fh(7374));
            AddFormatItem(StringTable.StringLookup.fh(7380), CommonData.HD_Video, StringTable.StringLookup.fh(7396), CommonData.Stereo, StringTable.StringLookup.fh(7418));
            AddFormatItem(StringTable.StringLookup.fh(7424), CommonData.HQ_Video, StringTable.StringLookup.fh(7440), CommonData.Stereo, StringTable.StringLookup.fh(7462));
            AddFormatItem(StringTable.StringLookup.fh(7468), CommonData.NQ_Video, StringTable.StringLookup.fh(7484), CommonData.Mono, StringTable.StringLookup.fh(7506));
            cmbFormatType.SelectedIndex = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(Boolean disposing)
        {
            // Disposes the designer container only on explicit disposal and only if it was
            // created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, suspends layout while resource-driven text and placement are
        /// applied, and wires all event handlers: tab change, folder button, port validation, proxy
        /// checkbox, update check, OK, Cancel and Shown. AcceptButton and CancelButton map Enter
        /// and Esc to OK and Cancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            panel1 = new System.Windows.Forms.Panel();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPageOptions = new System.Windows.Forms.TabPage();
            checkBoxConvertRTMPE = new System.Windows.Forms.CheckBox();
            buttonSetTempFileLocation = new System.Windows.Forms.Button();
            textBoxTempPath = new System.Windows.Forms.TextBox();
            labelDefaultTempFileLocation = new System.Windows.Forms.Label();
            checkBoxSaveTempFiles = new System.Windows.Forms.CheckBox();
            labelFFmpegOptions = new System.Windows.Forms.Label();
            cmbFormatType = new System.Windows.Forms.ComboBox();
            checkBoxShutDown = new System.Windows.Forms.CheckBox();
            checkBoxAutopasteURL = new System.Windows.Forms.CheckBox();
            tabPageProxySettings = new System.Windows.Forms.TabPage();
            checkBoxExtraOption = new System.Windows.Forms.CheckBox();
            checkBoxContextMenuIntegration = new System.Windows.Forms.CheckBox();
            labelProxyUserName = new System.Windows.Forms.Label();
            labelProxyPassword = new System.Windows.Forms.Label();
            textBoxProxyPassword = new System.Windows.Forms.TextBox();
            textBoxProxyUserName = new System.Windows.Forms.TextBox();
            labelProxyAddress = new System.Windows.Forms.Label();
            textBoxProxyAddress = new System.Windows.Forms.TextBox();
            textBoxProxyPort = new System.Windows.Forms.TextBox();
            labelProxyPort = new System.Windows.Forms.Label();
            checkBoxUseProxy = new System.Windows.Forms.CheckBox();
            tabPageAbout = new System.Windows.Forms.TabPage();
            buttonCheckUpdates = new System.Windows.Forms.Button();
            ComboBoxLanguages = new System.Windows.Forms.ComboBox();
            labelLanguage = new System.Windows.Forms.Label();
            Cancel = new System.Windows.Forms.Button();
            Ok = new System.Windows.Forms.Button();
            tabControl1.SuspendLayout();
            tabPageOptions.SuspendLayout();
            tabPageProxySettings.SuspendLayout();
            tabPageAbout.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(panel1, StringTable.StringLookup.fh(7512));
            panel1.Name = StringTable.StringLookup.fh(7538);
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, StringTable.StringLookup.fh(7564));
            tabControl1.Controls.Add(tabPageOptions);
            tabControl1.Controls.Add(tabPageProxySettings);
            tabControl1.Controls.Add(tabPageAbout);
            tabControl1.HotTrack = true;
            tabControl1.Name = StringTable.StringLookup.fh(7586);
            tabControl1.SelectedIndex = 0;
            tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
            // 
            // tabPageOptions
            // 
            tabPageOptions.BackColor = System.Drawing.Color.Transparent;
            tabPageOptions.Controls.Add(checkBoxConvertRTMPE);
            tabPageOptions.Controls.Add(buttonSetTempFileLocation);
            tabPageOptions.Controls.Add(textBoxTempPath);
            tabPageOptions.Controls.Add(labelDefaultTempFileLocation);
            tabPageOptions.Controls.Add(checkBoxSaveTempFiles);
            tabPageOptions.Controls.Add(labelFFmpegOptions);
            tabPageOptions.Controls.Add(cmbFormatType);
            tabPageOptions.Controls.Add(checkBoxShutDown);
            tabPageOptions.Controls.Add(checkBoxAutopasteURL);
            resources.ApplyResources(tabPageOptions, StringTable.StringLookup.fh(7608));
            tabPageOptions.Name = StringTable.StringLookup.fh(7646);
            tabPageOptions.UseVisualStyleBackColor = true;
            // 
            // checkBoxConvertRTMPE
            // 
            resources.ApplyResources(checkBoxConvertRTMPE, StringTable.StringLookup.fh(7684));
            checkBoxConvertRTMPE.Name = StringTable.StringLookup.fh(7728);
            checkBoxConvertRTMPE.UseVisualStyleBackColor = true;
            // 
            // buttonSetTempFileLocation
            // 
            resources.ApplyResources(buttonSetTempFileLocation, StringTable.StringLookup.fh(7772));
            buttonSetTempFileLocation.Name = StringTable.StringLookup.fh(7824);
            buttonSetTempFileLocation.UseVisualStyleBackColor = true;
            buttonSetTempFileLocation.Click += new System.EventHandler(buttonSetSavePath_Click);
            // 
            // textBoxTempPath
            // 
            resources.ApplyResources(textBoxTempPath, StringTable.StringLookup.fh(7876));
            textBoxTempPath.Name = StringTable.StringLookup.fh(7916);
            // 
            // labelDefaultTempFileLocation
            // 
            resources.ApplyResources(labelDefaultTempFileLocation, StringTable.StringLookup.fh(7956));
            labelDefaultTempFileLocation.Name = StringTable.StringLookup.fh(7998);
            // 
            // checkBoxSaveTempFiles
            // 
            resources.ApplyResources(checkBoxSaveTempFiles, StringTable.StringLookup.fh(8040));
            checkBoxSaveTempFiles.Name = StringTable.StringLookup.fh(8074);
            checkBoxSaveTempFiles.UseVisualStyleBackColor = true;
            // 
            // labelFFmpegOptions
            // 
            resources.ApplyResources(labelFFmpegOptions, StringTable.StringLookup.fh(8108));
            labelFFmpegOptions.Name = StringTable.StringLookup.fh(8132);
            // 
            // cmbFormatType
            // 
            cmbFormatType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFormatType.FormattingEnabled = true;
            resources.ApplyResources(cmbFormatType, StringTable.StringLookup.fh(8156));
            cmbFormatType.Name = StringTable.StringLookup.fh(8180);
            // 
            // checkBoxShutDown
            // 
            resources.ApplyResources(checkBoxShutDown, StringTable.StringLookup.fh(8204));
            checkBoxShutDown.Name = StringTable.StringLookup.fh(8228);
            checkBoxShutDown.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutopasteURL
            // 
            resources.ApplyResources(checkBoxAutopasteURL, StringTable.StringLookup.fh(8252));
            checkBoxAutopasteURL.Name = StringTable.StringLookup.fh(8284);
            checkBoxAutopasteURL.UseVisualStyleBackColor = true;
            // 
            // tabPageProxySettings
            // 
            tabPageProxySettings.BackColor = System.Drawing.Color.Transparent;
            tabPageProxySettings.Controls.Add(checkBoxExtraOption);
            tabPageProxySettings.Controls.Add(checkBoxContextMenuIntegration);
            tabPageProxySettings.Controls.Add(labelProxyUserName);
            tabPageProxySettings.Controls.Add(labelProxyPassword);
            tabPageProxySettings.Controls.Add(textBoxProxyPassword);
            tabPageProxySettings.Controls.Add(textBoxProxyUserName);
            tabPageProxySettings.Controls.Add(labelProxyAddress);
            tabPageProxySettings.Controls.Add(textBoxProxyAddress);
            tabPageProxySettings.Controls.Add(textBoxProxyPort);
            tabPageProxySettings.Controls.Add(labelProxyPort);
            tabPageProxySettings.Controls.Add(checkBoxUseProxy);
            resources.ApplyResources(tabPageProxySettings, StringTable.StringLookup.fh(8316));
            tabPageProxySettings.Name = StringTable.StringLookup.fh(8340);
            tabPageProxySettings.UseVisualStyleBackColor = true;
            // 
            // checkBoxExtraOption
            // 
            resources.ApplyResources(checkBoxExtraOption, StringTable.StringLookup.fh(8364));
            checkBoxExtraOption.Name = StringTable.StringLookup.fh(8410);
            checkBoxExtraOption.UseVisualStyleBackColor = true;
            // 
            // checkBoxContextMenuIntegration
            // 
            resources.ApplyResources(checkBoxContextMenuIntegration, StringTable.StringLookup.fh(8456));
            checkBoxContextMenuIntegration.Name = StringTable.StringLookup.fh(8500);
            checkBoxContextMenuIntegration.UseVisualStyleBackColor = true;
            // 
            // labelProxyUserName
            // 
            resources.ApplyResources(labelProxyUserName, StringTable.StringLookup.fh(8544));
            labelProxyUserName.Name = StringTable.StringLookup.fh(8570);
            // 
            // labelProxyPassword
            // 
            resources.ApplyResources(labelProxyPassword, StringTable.StringLookup.fh(8596));
            labelProxyPassword.Name = StringTable.StringLookup.fh(8616);
            // 
            // textBoxProxyPassword
            // 
            resources.ApplyResources(textBoxProxyPassword, StringTable.StringLookup.fh(8636));
            textBoxProxyPassword.Name = StringTable.StringLookup.fh(8660);
            // 
            // textBoxProxyUserName
            // 
            resources.ApplyResources(textBoxProxyUserName, StringTable.StringLookup.fh(8684));
            textBoxProxyUserName.Name = StringTable.StringLookup.fh(8708);
            // 
            // labelProxyAddress
            // 
            resources.ApplyResources(labelProxyAddress, StringTable.StringLookup.fh(8732));
            labelProxyAddress.Name = StringTable.StringLookup.fh(8756);
            // 
            // textBoxProxyAddress
            // 
            resources.ApplyResources(textBoxProxyAddress, StringTable.StringLookup.fh(8780));
            textBoxProxyAddress.Name = StringTable.StringLookup.fh(8802);
            // 
            // textBoxProxyPort
            // 
            resources.ApplyResources(textBoxProxyPort, StringTable.StringLookup.fh(8824));
            textBoxProxyPort.Name = StringTable.StringLookup.fh(8840);
            textBoxProxyPort.Validating += new System.ComponentModel.CancelEventHandler(textBoxProxyPort_Validating);
            // 
            // labelProxyPort
            // 
            resources.ApplyResources(labelProxyPort, StringTable.StringLookup.fh(8856));
            labelProxyPort.Name = StringTable.StringLookup.fh(8874);
            // 
            // checkBoxUseProxy
            // 
            resources.ApplyResources(checkBoxUseProxy, StringTable.StringLookup.fh(8892));
            checkBoxUseProxy.Name = StringTable.StringLookup.fh(8916);
            checkBoxUseProxy.UseVisualStyleBackColor = true;
            checkBoxUseProxy.CheckedChanged += new System.EventHandler(checkBoxUseProxy_CheckedChanged);
            // 
            // tabPageAbout
            // 
            tabPageAbout.BackColor = System.Drawing.Color.Transparent;
            tabPageAbout.Controls.Add(buttonCheckUpdates);
            tabPageAbout.Controls.Add(ComboBoxLanguages);
            tabPageAbout.Controls.Add(labelLanguage);
            resources.ApplyResources(tabPageAbout, StringTable.StringLookup.fh(8940));
            tabPageAbout.Name = StringTable.StringLookup.fh(8970);
            tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // buttonCheckUpdates
            // 
            resources.ApplyResources(buttonCheckUpdates, StringTable.StringLookup.fh(9000));
            buttonCheckUpdates.Name = StringTable.StringLookup.fh(9022);
            buttonCheckUpdates.UseVisualStyleBackColor = true;
            buttonCheckUpdates.Click += new System.EventHandler(buttonCheckUpdates_Click);
            // 
            // ComboBoxLanguages
            // 
            ComboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(ComboBoxLanguages, StringTable.StringLookup.fh(9044));
            ComboBoxLanguages.FormattingEnabled = true;
            ComboBoxLanguages.Name = StringTable.StringLookup.fh(9068);
            // 
            // labelLanguage
            // 
            resources.ApplyResources(labelLanguage, StringTable.StringLookup.fh(9092));
            labelLanguage.Name = StringTable.StringLookup.fh(9118);
            // 
            // Cancel
            // 
            Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(Cancel, StringTable.StringLookup.fh(9144));
            Cancel.Name = StringTable.StringLookup.fh(9172);
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // Ok
            // 
            resources.ApplyResources(Ok, StringTable.StringLookup.fh(9200));
            Ok.Name = StringTable.StringLookup.fh(9220);
            Ok.UseVisualStyleBackColor = true;
            Ok.Click += new System.EventHandler(buttonClose_Click);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.Ok;
            resources.ApplyResources(this, StringTable.StringLookup.fh(9240));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Ok);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.MinimizeBox = false;
            this.Name = StringTable.StringLookup.fh(9254);
            this.Shown += new System.EventHandler(UpdatePanelVisibility);
            tabControl1.ResumeLayout(false);
            tabPageOptions.ResumeLayout(false);
            tabPageOptions.PerformLayout();
            tabPageProxySettings.ResumeLayout(false);
            tabPageProxySettings.PerformLayout();
            tabPageAbout.ResumeLayout(false);
            tabPageAbout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
