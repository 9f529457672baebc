/*
 * An options dialog that copies settings between a settings provider and its controls.
 * SetControlValues reads the stored culture, shutdown flag, iTunes-installed flag and playlist
 * flag into the language combo and check boxes. RememberControlValues writes culture, theme and
 * both flags back, with booleans stored as 1 or 0. The two combo overrides hand the language and
 * theme combos to the base class, and InitializeComponent builds the layout from resources.
 */
using System;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
namespace FreeVideoToApp
{
    public class OptionsForm : OptionsFormBase
    {
        #region Public static fields

        /// <summary>
        /// Keys for values read and written through provider; ITunesInstalled_PN is only read in
        /// this form.
        /// </summary>
        public static readonly string ConvertShutdown_PN = "ConvertShutdown";
        public static readonly string SaveiTunesPlaylist_PN = "SaveiTunesPlaylist";
        public static readonly string ITunesInstalled_PN = "ITunesInstalled";

        #endregion
        #region Protected methods

        protected override ComboBox GetLanguageCombo()
        {
            return languageCombo;
        }

        protected override ComboBox GetThemeCombo()
        {
            return themeCombo;
        }

        #endregion
        #region Public methods

        public override void SetControlValues()
        {            
            String culture = provider.GetString(Defs.PN.CurrentCulture.ToString());

            // Finds the combo item whose Value equals the stored culture; if none matches, index
            // stays -1, which clears the selection.
            int index = -1;
            for (int i = 0; i < languageCombo.Items.Count; i++)
            {
                ComboBoxItem<string> item = languageCombo.Items[i] as ComboBoxItem<string>;
                if (item.Value == culture)
                {
                    index = i;
                    break;
                }
            }

            if (languageCombo.SelectedIndex != index)
            {
                // The handler is detached around the assignment so that setting the index here
                // does not run languageCombo_SelectedIndexChanged.
                languageCombo.SelectedIndexChanged -= new System.EventHandler(languageCombo_SelectedIndexChanged);
                languageCombo.SelectedIndex = index;
                languageCombo.SelectedIndexChanged += new System.EventHandler(languageCombo_SelectedIndexChanged);
            }

            // The flag is stored as an int, with 0 passed as the fallback; the box is checked only
            // for exactly 1.
            shutdownCheckBox.Checked = provider.Get(ConvertShutdown_PN, 0) == 1;
            saveiTunesPlaylistCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);
            // When iTunes is not flagged as installed, the box is disabled and its Checked state
            // is left as it was.
            if (saveiTunesPlaylistCheckBox.Enabled)
                saveiTunesPlaylistCheckBox.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
        }

        public override void RememberControlValues()
        {
            provider.Set(Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
            provider.Set(ConvertShutdown_PN, (this.shutdownCheckBox.Checked == true ? 1 : 0));
            // Written even while the box is disabled, so its current Checked state is saved as 1
            // or 0.
            provider.Set(SaveiTunesPlaylist_PN, (this.saveiTunesPlaylistCheckBox.Checked == true ? 1 : 0));         
            provider.Set(Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
        }

        private void btnCheckForUpdates_Click(object sender, EventArgs e)
        {
            OnCheckUpdatesClick();
        }

        public override void SetCulture(string culture)
        {
            base.SetCulture(culture);
            
            // After the base culture change, the box is widened to end 4 pixels short of its
            // parent's width, keeping its height: parent width 400 and X 20 give width 376.
            saveiTunesPlaylistCheckBox.Size = new System.Drawing.Size(saveiTunesPlaylistCheckBox.Parent.Width - saveiTunesPlaylistCheckBox.Location.X - 4, saveiTunesPlaylistCheckBox.Size.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.okBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.themeCombo = new System.Windows.Forms.ComboBox();
            this.shutdownCheckBox = new System.Windows.Forms.CheckBox();
            this.btnCheckForUpdates = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.saveiTunesPlaylistCheckBox = new System.Windows.Forms.CheckBox();
            this.languageCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = DialogResult.OK;
            res.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            res.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            res.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // themeCombo
            // 
            this.themeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.themeCombo.FormattingEnabled = true;
            res.ApplyResources(this.themeCombo, "themeCombo");
            this.themeCombo.Name = "themeCombo";
            // 
            // shutdownCheckBox
            // 
            res.ApplyResources(this.shutdownCheckBox, "dd");
            this.shutdownCheckBox.Name = "dd";
            this.shutdownCheckBox.UseVisualStyleBackColor = true;
            // 
            // btnCheckForUpdates
            // 
            res.ApplyResources(this.btnCheckForUpdates, "btnCheckForUpdates");
            this.btnCheckForUpdates.Name = "btnCheckForUpdates";
            this.btnCheckForUpdates.UseVisualStyleBackColor = true;
            this.btnCheckForUpdates.Click += new System.EventHandler(this.btnCheckForUpdates_Click);
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            res.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            res.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // saveiTunesPlaylistCheckBox
            // 
            res.ApplyResources(this.saveiTunesPlaylistCheckBox, "uaagK1bdW");
            this.saveiTunesPlaylistCheckBox.Name = "uaagK1bdW";
            this.saveiTunesPlaylistCheckBox.UseVisualStyleBackColor = true;
            // 
            // languageCombo
            // 
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.FormattingEnabled = true;
            res.ApplyResources(this.languageCombo, "languageCombo");
            this.languageCombo.Name = "languageCombo";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okBtn;
            res.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okBtn;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.themeCombo);
            this.Controls.Add(this.languageCombo);
            this.Controls.Add(this.saveiTunesPlaylistCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnCheckForUpdates);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.shutdownCheckBox);
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Fields

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose checks it for null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckBox shutdownCheckBox;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button btnCheckForUpdates;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox saveiTunesPlaylistCheckBox;
        private System.Windows.Forms.ComboBox languageCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox themeCombo;
        private Label label1;

        #endregion
    }
}
