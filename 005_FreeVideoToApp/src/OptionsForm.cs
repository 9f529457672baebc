/*
 * Shows the options dialog and moves settings between its controls and the inherited provider.
 * SetControlValues loads the language, ConvertShutdown and iTunes playlist values into the
 * controls. RememberControlValues writes the theme, culture and both checkboxes back to the
 * provider. The language and theme combo boxes are handed to the base class through
 * GetLanguageCombo and GetThemeCombo. Checkbox flags are stored as the integers 1 or 0.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public class OptionsForm : OptionsFormBase
	{
		/// <summary>
		/// Keys under which these settings are read from and written to the provider.
		/// </summary>
		public static readonly string ConvertShutdown_PN;
		public static readonly string SaveiTunesPlaylist_PN;
		public static readonly string ITunesInstalled_PN;

		private IContainer components;
		private CheckBox ConvertShutdownCheckBox;
		private Button okButton;
		private Button cancelButton;
		private Label SeparatorLabel;
		private Label SeparatorLabel2;
		private CheckBox ITunesPlaylistCheckBox;
		private ComboBox LanguageBox;
		private Label LanguageLabel;
		private ComboBox ThemeBox;
		private Label ThemeLabel;

		static OptionsForm()
		{
			ConvertShutdown_PN = "ConvertShutdown";
			SaveiTunesPlaylist_PN = "SaveiTunesPlaylist";
			ITunesInstalled_PN = "ITunesInstalled";
		}

		protected override ComboBox GetLanguageCombo()
		{
			return LanguageBox;
		}

		protected override ComboBox GetThemeCombo()
		{
			return ThemeBox;
		}

		public override void SetControlValues()
		{
			// Stays -1 when no item's Value matches the stored culture code, which clears the
			// selection.
			int selIndex = -1;
			string langCode = provider.GetString(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString());
			for (int i = 0; i < LanguageBox.Items.Count; i++)
			{
				ComboBoxItem<string> itm = LanguageBox.Items[i] as ComboBoxItem<string>;
				if (itm.Value == langCode)
				{
					selIndex = i;
					break;
				}
			}
			if (LanguageBox.SelectedIndex != selIndex)
			{
				// The handler is detached so that this programmatic change does not run
				// languageCombo_SelectedIndexChanged.
				LanguageBox.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
				LanguageBox.SelectedIndex = selIndex;
				LanguageBox.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
			}

			ConvertShutdownCheckBox.Checked = (provider.Get(ConvertShutdown_PN, 0) == 1);

			ITunesPlaylistCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);

			if (ITunesPlaylistCheckBox.Enabled)
			{
				// When the box is disabled, its Checked state is left as it was, but
				// RememberControlValues still saves it.
				ITunesPlaylistCheckBox.Checked = (provider.GetInt(SaveiTunesPlaylist_PN) == 1);
			}
		}

		public override void RememberControlValues()
		{
			provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());

			provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());

			provider.Set(SaveiTunesPlaylist_PN, ITunesPlaylistCheckBox.Checked ? 1 : 0);

			provider.Set(ConvertShutdown_PN, ConvertShutdownCheckBox.Checked ? 1 : 0);
		}

		/// <summary>
		/// Runs on cancelButton's Click, as wired in InitializeComponent.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			OnCheckUpdatesClick();
		}

		public override void SetCulture(string culture)
		{
			base.SetCulture(culture);
			// Stretches the box to 4 pixels short of its parent's right edge; for example, a
			// parent width of 300 and an X of 20 give a width of 276.
			ITunesPlaylistCheckBox.Size = new Size(ITunesPlaylistCheckBox.Parent.Width - ITunesPlaylistCheckBox.Location.X - 4, ITunesPlaylistCheckBox.Size.Height);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.okButton = new System.Windows.Forms.Button();
			this.ThemeLabel = new System.Windows.Forms.Label();
			this.LanguageLabel = new System.Windows.Forms.Label();
			this.ThemeBox = new System.Windows.Forms.ComboBox();
			this.ConvertShutdownCheckBox = new System.Windows.Forms.CheckBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SeparatorLabel = new System.Windows.Forms.Label();
			this.SeparatorLabel2 = new System.Windows.Forms.Label();
			this.ITunesPlaylistCheckBox = new System.Windows.Forms.CheckBox();
			this.LanguageBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// ThemeLabel
			// 
			resources.ApplyResources(this.ThemeLabel, "ThemeLabel");
			this.ThemeLabel.Name = "ThemeLabel";
			// 
			// LanguageLabel
			// 
			resources.ApplyResources(this.LanguageLabel, "LanguageLabel");
			this.LanguageLabel.Name = "LanguageLabel";
			// 
			// ThemeBox
			// 
			this.ThemeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ThemeBox.FormattingEnabled = true;
			resources.ApplyResources(this.ThemeBox, "ThemeBox");
			this.ThemeBox.Name = "ThemeBox";
			// 
			// ConvertShutdownCheckBox
			// 
			resources.ApplyResources(this.ConvertShutdownCheckBox, "ConvertShutdownCheckBox");
			this.ConvertShutdownCheckBox.Name = "ConvertShutdownCheckBox";
			this.ConvertShutdownCheckBox.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// SeparatorLabel
			// 
			this.SeparatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.SeparatorLabel, "SeparatorLabel");
			this.SeparatorLabel.Name = "SeparatorLabel";
			// 
			// SeparatorLabel2
			// 
			this.SeparatorLabel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.SeparatorLabel2, "SeparatorLabel2");
			this.SeparatorLabel2.Name = "SeparatorLabel2";
			// 
			// ITunesPlaylistCheckBox
			// 
			resources.ApplyResources(this.ITunesPlaylistCheckBox, "ITunesPlaylistCheckBox");
			this.ITunesPlaylistCheckBox.Name = "ITunesPlaylistCheckBox";
			this.ITunesPlaylistCheckBox.UseVisualStyleBackColor = true;
			// 
			// LanguageBox
			// 
			this.LanguageBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LanguageBox.FormattingEnabled = true;
			resources.ApplyResources(this.LanguageBox, "LanguageBox");
			this.LanguageBox.Name = "LanguageBox";
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.ThemeLabel);
			this.Controls.Add(this.LanguageLabel);
			this.Controls.Add(this.ThemeBox);
			this.Controls.Add(this.LanguageBox);
			this.Controls.Add(this.ITunesPlaylistCheckBox);
			this.Controls.Add(this.SeparatorLabel2);
			this.Controls.Add(this.SeparatorLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.ConvertShutdownCheckBox);
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
