using System;
using System.Windows.Forms;

namespace FreeVideoToApp
{
    partial class OptionsForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));

            this.okButton = new System.Windows.Forms.Button();
            this.themeCaptionLabel = new System.Windows.Forms.Label();
            this.languageCaptionLabel = new System.Windows.Forms.Label();
            this.themeCombo = new System.Windows.Forms.ComboBox();
            this.convertShutdownCheckBox = new System.Windows.Forms.CheckBox();
            this.checkUpdatesButton = new System.Windows.Forms.Button();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.saveiTunesPlaylistCheckBox = new System.Windows.Forms.CheckBox();
            this.languageCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // themeCaptionLabel
            // 
            resources.ApplyResources(this.themeCaptionLabel, "themeCaptionLabel");
            this.themeCaptionLabel.Name = "themeCaptionLabel";
            // 
            // languageCaptionLabel
            // 
            resources.ApplyResources(this.languageCaptionLabel, "languageCaptionLabel");
            this.languageCaptionLabel.Name = "languageCaptionLabel";
            // 
            // themeCombo
            // 
            this.themeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.themeCombo.FormattingEnabled = true;
            resources.ApplyResources(this.themeCombo, "themeCombo");
            this.themeCombo.Name = "themeCombo";
            // 
            // convertShutdownCheckBox
            // 
            resources.ApplyResources(this.convertShutdownCheckBox, "convertShutdownCheckBox");
            this.convertShutdownCheckBox.Name = "convertShutdownCheckBox";
            this.convertShutdownCheckBox.UseVisualStyleBackColor = true;
            // 
            // checkUpdatesButton
            // 
            resources.ApplyResources(this.checkUpdatesButton, "checkUpdatesButton");
            this.checkUpdatesButton.Name = "checkUpdatesButton";
            this.checkUpdatesButton.UseVisualStyleBackColor = true;
            this.checkUpdatesButton.Click += new System.EventHandler(onCheckUpdatesClick);
            // 
            // versionLabel
            // 
            this.versionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.copyrightLabel, "copyrightLabel");
            this.copyrightLabel.Name = "copyrightLabel";
            // 
            // saveiTunesPlaylistCheckBox
            // 
            resources.ApplyResources(this.saveiTunesPlaylistCheckBox, "saveiTunesPlaylistCheckBox");
            this.saveiTunesPlaylistCheckBox.Name = "saveiTunesPlaylistCheckBox";
            this.saveiTunesPlaylistCheckBox.UseVisualStyleBackColor = true;
            // 
            // languageCombo
            // 
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.FormattingEnabled = true;
            resources.ApplyResources(this.languageCombo, "languageCombo");
            this.languageCombo.Name = "languageCombo";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.Controls.Add(this.themeCaptionLabel);
            this.Controls.Add(this.languageCaptionLabel);
            this.Controls.Add(this.themeCombo);
            this.Controls.Add(this.languageCombo);
            this.Controls.Add(this.saveiTunesPlaylistCheckBox);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.checkUpdatesButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.convertShutdownCheckBox);
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox convertShutdownCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button checkUpdatesButton;
        private System.Windows.Forms.Label languageCaptionLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label copyrightLabel;
        private System.Windows.Forms.ComboBox languageCombo;
        private System.Windows.Forms.Label themeCaptionLabel;
        private System.Windows.Forms.ComboBox themeCombo;
        private System.Windows.Forms.CheckBox saveiTunesPlaylistCheckBox;
    }
}
