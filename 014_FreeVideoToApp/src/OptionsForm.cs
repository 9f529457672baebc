/*
 * An options dialog that copies saved settings from the provider into its controls and writes them
 * back. SetControlValues picks the language entry matching the stored culture, sets the shutdown
 * checkbox, and enables the playlist checkbox only when a stored flag is true.
 * RememberControlValues saves the culture, the theme and both checkboxes as 1 or 0.
 */
using System;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.DialogForms;

namespace FreeVideoToApp {
	public class OptionsForm : OptionsFormBase {
		/// <summary>
		/// Setting keys, filled once by the static constructor.
		/// </summary>
		public static readonly string ConvertShutdown_PN;
		public static readonly string SaveiTunesPlaylist_PN;
		public static readonly string ITunesInstalled_PN;
		
		System.ComponentModel.IContainer components;
		System.Windows.Forms.CheckBox convertShutdownCheckbox;
		System.Windows.Forms.Button okButton;
		System.Windows.Forms.Button checkUpdatesButton;
		System.Windows.Forms.Label convertShutdownLabel;
		System.Windows.Forms.Label iTunesPlaylistLabel;
		System.Windows.Forms.CheckBox iTunesPlaylistCheckbox;
		System.Windows.Forms.ComboBox languageCombo;
		System.Windows.Forms.Label languageLabel;
		System.Windows.Forms.ComboBox themeCombo;
		System.Windows.Forms.Label themeLabel;

		protected override ComboBox GetLanguageCombo() {
			return languageCombo;
		}

		protected override ComboBox GetThemeCombo() {
			return themeCombo;
		}

		public override void SetControlValues() {
			string curCulture = provider.GetString(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString());
			// Stays -1 when no item matches the stored culture, which clears the selection.
			int indexToSelect = -1;

			for (int i = 0; i < languageCombo.Items.Count; ++i) {
				if ((languageCombo.Items[i] as ComboBoxItem<string>).Value == curCulture) {
					indexToSelect = i;
					break;
				}
			}

			if (languageCombo.SelectedIndex != indexToSelect) {
				// The handler is detached so this programmatic selection does not run the user
				// change handler; it is reattached right after.
				languageCombo.SelectedIndexChanged -= this.languageCombo_SelectedIndexChanged;
				languageCombo.SelectedIndex = indexToSelect;
				languageCombo.SelectedIndexChanged += this.languageCombo_SelectedIndexChanged;
			}
			
			// The value is stored as an integer; the default 0 leaves the box unchecked when no
			// value is saved.
			this.convertShutdownCheckbox.Checked = this.provider.Get(ConvertShutdown_PN, 0) == 1;
			
			this.iTunesPlaylistCheckbox.Enabled = this.provider.Get(ITunesInstalled_PN, false);
		
			// When the box is disabled, Checked keeps its old value, and RememberControlValues
			// still saves it.
			if (this.iTunesPlaylistCheckbox.Enabled) {
				this.iTunesPlaylistCheckbox.Checked = this.provider.GetInt(SaveiTunesPlaylist_PN) == 1;
			}
		}

		public override void RememberControlValues() {
			this.provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
					
			this.provider.Set(ConvertShutdown_PN, this.convertShutdownCheckbox.Checked ? 1 : 0);
		
			this.provider.Set(SaveiTunesPlaylist_PN, this.iTunesPlaylistCheckbox.Checked ? 1 : 0);

			this.provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
		}

		void checkUpdatesButton_Click(object sender, EventArgs e) {
			base.OnCheckUpdatesClick();
		}

		public override void SetCulture(string culture) {
			base.SetCulture(culture);
			
			// After the base applies the culture, this stretches the checkbox to 4 pixels short of
			// its parent's width, e.g. parent 300 and X 20 give width 276.
			this.iTunesPlaylistCheckbox.Size = new System.Drawing.Size(this.iTunesPlaylistCheckbox.Parent.Width - this.iTunesPlaylistCheckbox.Location.X - 4, this.iTunesPlaylistCheckbox.Height);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.okButton = new System.Windows.Forms.Button();
			this.themeLabel = new System.Windows.Forms.Label();
			this.languageLabel = new System.Windows.Forms.Label();
			this.themeCombo = new System.Windows.Forms.ComboBox();
			this.convertShutdownCheckbox = new System.Windows.Forms.CheckBox();
			this.checkUpdatesButton = new System.Windows.Forms.Button();
			this.convertShutdownLabel = new System.Windows.Forms.Label();
			this.iTunesPlaylistLabel = new System.Windows.Forms.Label();
			this.iTunesPlaylistCheckbox = new System.Windows.Forms.CheckBox();
			this.languageCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();

			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButton, "OptionsOk");
			this.okButton.Name = "OptionsOk";
			this.okButton.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.themeLabel, "ThemeLabelApplyRestart");
			this.themeLabel.Name = "ThemeLabelApplyRestart";

			resources.ApplyResources(this.languageLabel, "LanguageLabelApplyRestart");
			this.languageLabel.Name = "LanguageLabelApplyRestart";

			this.themeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.themeCombo.FormattingEnabled = true;
			resources.ApplyResources(this.themeCombo, "ThemeCombo");
			this.themeCombo.Name = "ThemeCombo";

			resources.ApplyResources(this.convertShutdownCheckbox, "iTunesInstalledCheckbox");
			this.convertShutdownCheckbox.Name = "iTunesInstalledCheckbox";
			this.convertShutdownCheckbox.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.checkUpdatesButton, "OptionsCancel");
			this.checkUpdatesButton.Name = "OptionsCancel";
			this.checkUpdatesButton.UseVisualStyleBackColor = true;
			this.checkUpdatesButton.Click += new System.EventHandler(this.checkUpdatesButton_Click);

			this.convertShutdownLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.convertShutdownLabel, "ConvertShutdownLabel");
			this.convertShutdownLabel.Name = "ConvertShutdownLabel";

			this.iTunesPlaylistLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.iTunesPlaylistLabel, "iTunesPlaylistLabel");
			this.iTunesPlaylistLabel.Name = "iTunesPlaylistLabel";

			resources.ApplyResources(this.iTunesPlaylistCheckbox, "iTunesPlaylistCheckbox");
			this.iTunesPlaylistCheckbox.Name = "iTunesPlaylistCheckbox";
			this.iTunesPlaylistCheckbox.UseVisualStyleBackColor = true;

			this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageCombo.FormattingEnabled = true;
			resources.ApplyResources(this.languageCombo, "LanguageCombo");
			this.languageCombo.Name = "LanguageCombo";

			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.themeLabel);
			this.Controls.Add(this.languageLabel);
			this.Controls.Add(this.themeCombo);
			this.Controls.Add(this.languageCombo);
			this.Controls.Add(this.iTunesPlaylistCheckbox);
			this.Controls.Add(this.iTunesPlaylistLabel);
			this.Controls.Add(this.convertShutdownLabel);
			this.Controls.Add(this.checkUpdatesButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.convertShutdownCheckbox);
			this.Name = ResourceLookup.s9dtnDfJe(8386);
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		static OptionsForm() {
			ConvertShutdown_PN = ResourceLookup.s9dtnDfJe(8412);
			SaveiTunesPlaylist_PN = ResourceLookup.s9dtnDfJe(8446);
			ITunesInstalled_PN = ResourceLookup.s9dtnDfJe(8486);
		}
	}
}
