/*
 * Options dialog built on OptionsFormBase. It copies the stored multicore setting from the
 * inherited provider into a check box and writes it back, hands its language drop-down to the base
 * class, and forwards a button click to the base's update-check action. All texts and layout come
 * from the form's resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AlnoZa.DialogForms;
using AlnoZa.ImageUtils;
using AlnoZa.AppFx;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace Free3DPhotoMaker
{
    public class OptionsForm : AlnoZa.DialogForms.OptionsFormBase
    {
        private IContainer components = null;
        private System.Windows.Forms.Button buttonMulticoreConfigure;
        private System.Windows.Forms.ComboBox languageComboBox;
        private System.Windows.Forms.Label checkUpdatesLabel;
        private System.Windows.Forms.CheckBox useMulticoreCheckBox;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label langLabel;
        private System.Windows.Forms.Panel checkUpdatesPanel;
        private System.Windows.Forms.Panel mulitcorePanel;

        public OptionsForm(Form parent) : base(parent)
        {
            InitializeComponent();
        }

        protected override ComboBox GetLanguageCombo() { return languageComboBox; }

        public override void SetControlValues()
        {
            // Loads the UseMultiCore flag into the check box.
            useMulticoreCheckBox.Checked = provider.GetBool(Configuration.UseMultiCore);
        }

        public override void RememberControlValues()
        {
            // Writes back under the same key that SetControlValues reads.
            provider.Set(Configuration.UseMultiCore, useMulticoreCheckBox.Checked);
        }

        /// <summary>
        /// Wired to buttonMulticoreConfigure's Click in InitializeComponent.
        /// </summary>
        private void checkUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckUpdatesClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region  .Net Designer Support Code

        /// <summary>
        /// okButton is also CancelButton, so pressing Escape closes the dialog with
        /// DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsForm));
            this.buttonMulticoreConfigure = new System.Windows.Forms.Button();
            this.languageComboBox = new System.Windows.Forms.ComboBox();
            this.checkUpdatesLabel = new System.Windows.Forms.Label();
            this.useMulticoreCheckBox = new System.Windows.Forms.CheckBox();
            this.label = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.langLabel = new System.Windows.Forms.Label();
            this.checkUpdatesPanel = new System.Windows.Forms.Panel();
            this.mulitcorePanel = new System.Windows.Forms.Panel();
            this.checkUpdatesPanel.SuspendLayout();
            this.mulitcorePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonMulticoreConfigure
            // 
            resources.ApplyResources(this.buttonMulticoreConfigure, "buttonMulticoreConfigure");
            this.buttonMulticoreConfigure.Name = "buttonMulticoreConfigure";
            this.buttonMulticoreConfigure.UseVisualStyleBackColor = true;
            this.buttonMulticoreConfigure.Click += new System.EventHandler(this.checkUpdatesCheckBox_CheckedChanged);
            // 
            // languageComboBox
            // 
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.languageComboBox, "languageComboBox");
            this.languageComboBox.FormattingEnabled = true;
            this.languageComboBox.Name = "languageComboBox";
            // 
            // checkUpdatesLabel
            // 
            resources.ApplyResources(this.checkUpdatesLabel, "checkUpdatesLabel");
            this.checkUpdatesLabel.Name = "checkUpdatesLabel";
            // 
            // useMulticoreCheckBox
            // 
            resources.ApplyResources(this.useMulticoreCheckBox, "useMulticoreCheckBox");
            this.useMulticoreCheckBox.Name = "useMulticoreCheckBox";
            this.useMulticoreCheckBox.UseVisualStyleBackColor = true;
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label.Name = "label";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // langLabel
            // 
            resources.ApplyResources(this.langLabel, "langLabel");
            this.langLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.langLabel.Name = "langLabel";
            // 
            // checkUpdatesPanel
            // 
            this.checkUpdatesPanel.Controls.Add(this.languageComboBox);
            this.checkUpdatesPanel.Controls.Add(this.checkUpdatesLabel);
            resources.ApplyResources(this.checkUpdatesPanel, "checkUpdatesPanel");
            this.checkUpdatesPanel.Name = "checkUpdatesPanel";
            // 
            // mulitcorePanel
            // 
            this.mulitcorePanel.Controls.Add(this.buttonMulticoreConfigure);
            this.mulitcorePanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.mulitcorePanel, "mulitcorePanel");
            this.mulitcorePanel.Name = "mulitcorePanel";
            // 
            // OptionsForm
            // 
            this.CancelButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mulitcorePanel);
            this.Controls.Add(this.checkUpdatesPanel);
            this.Controls.Add(this.langLabel);
            this.Controls.Add(this.label);
            this.Controls.Add(this.useMulticoreCheckBox);
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.checkUpdatesPanel.ResumeLayout(false);
            this.checkUpdatesPanel.PerformLayout();
            this.mulitcorePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
