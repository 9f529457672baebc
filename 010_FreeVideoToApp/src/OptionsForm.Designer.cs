using AlnoZa.AppFxApi.Defs;
namespace FreeVideoToApp
{
	partial class OptionsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.cbConvertShutdown = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.laTitle = new System.Windows.Forms.Label();
            this.laVersion = new System.Windows.Forms.Label();
            this.cmbLanguages = new System.Windows.Forms.ComboBox();
            this.laLanguage = new System.Windows.Forms.Label();
            this.cmbThemes = new System.Windows.Forms.ComboBox();
            this.laTheme = new System.Windows.Forms.Label();
            this.chkSaveiTunesPlaylist = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbConvertShutdown
            // 
            resources.ApplyResources(this.cbConvertShutdown, "cbConvertShutdown");
            this.cbConvertShutdown.Name = "cbConvertShutdown";
            this.cbConvertShutdown.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // laTitle
            // 
            this.laTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.laTitle, "laTitle");
            this.laTitle.Name = "laTitle";
            // 
            // laVersion
            // 
            this.laVersion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.laVersion, "laVersion");
            this.laVersion.Name = "laVersion";
            // 
            // cmbLanguages
            // 
            this.cmbLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguages.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguages, "cmbLanguages");
            this.cmbLanguages.Name = "cmbLanguages";
            // 
            // laLanguage
            // 
            resources.ApplyResources(this.laLanguage, "laLanguage");
            this.laLanguage.Name = "laLanguage";
            // 
            // cmbThemes
            // 
            this.cmbThemes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbThemes.FormattingEnabled = true;
            resources.ApplyResources(this.cmbThemes, "cmbThemes");
            this.cmbThemes.Name = "cmbThemes";
            // 
            // laTheme
            // 
            resources.ApplyResources(this.laTheme, "laTheme");
            this.laTheme.Name = "laTheme";
            // 
            // chkSaveiTunesPlaylist
            // 
            resources.ApplyResources(this.chkSaveiTunesPlaylist, "chkSaveiTunesPlaylist");
            this.chkSaveiTunesPlaylist.Name = "chkSaveiTunesPlaylist";
            this.chkSaveiTunesPlaylist.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.Controls.Add(this.laTheme);
            this.Controls.Add(this.laLanguage);
            this.Controls.Add(this.cmbThemes);
            this.Controls.Add(this.cmbLanguages);
            this.Controls.Add(this.chkSaveiTunesPlaylist);
            this.Controls.Add(this.laVersion);
            this.Controls.Add(this.laTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbConvertShutdown);
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox cbConvertShutdown;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label laTitle;
		private System.Windows.Forms.Label laVersion;
		private System.Windows.Forms.ComboBox cmbLanguages;
		private System.Windows.Forms.Label laLanguage;
		private System.Windows.Forms.ComboBox cmbThemes;
		private System.Windows.Forms.Label laTheme;
        private System.Windows.Forms.CheckBox chkSaveiTunesPlaylist;
	}
}
