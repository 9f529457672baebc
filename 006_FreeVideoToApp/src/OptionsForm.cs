/*
 * Moves option values between this dialog's controls and the inherited provider's settings.
 * SetControlValues loads the stored culture, shutdown and iTunes flags into the controls, and
 * RememberControlValues writes them back under the same keys. The base class gets the language and
 * theme combos through the two overrides.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public class OptionsForm : OptionsFormBase
	{
		/// <summary>
		/// Setting keys assigned in the static constructor; the shutdown and playlist flags are
		/// stored as the integers 1 or 0.
		/// </summary>
		public static readonly string ConvertShutdown_PN;
		public static readonly string SaveiTunesPlaylist_PN;
		public static readonly string ITunesInstalled_PN;

		private System.ComponentModel.IContainer components = null;

		private CheckBox cbShutdownComputer;
		private Button bOk;
		private Button bCancel;
		private Label lGeneral;
		private Label lLanguageTitle;
		private CheckBox cbAddtoiTunes;
		private ComboBox comboBoxLanguage;
		private Label lTheme;
		private ComboBox comboBoxTheme;
		private Label l;

		protected override ComboBox GetLanguageCombo()
		{
			return comboBoxLanguage;
		}

		protected override ComboBox GetThemeCombo()
		{
			return comboBoxTheme;
		}

		public override void SetControlValues()
		{
			string culture = provider.GetString(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString());
			int cultureIndex = -1, i;
			ComboBoxItem<string> cur;

			// If no item's value equals the stored culture, cultureIndex stays -1 and the
			// selection is cleared.
			for(i = 0; i < comboBoxLanguage.Items.Count; i++)
			{
				cur = comboBoxLanguage.Items[i] as ComboBoxItem<string>;
				if(cur.Value == culture)
				{
				    cultureIndex = i;
				    break;
				}
			}

			if(comboBoxLanguage.SelectedIndex != cultureIndex)
			{
				// Detaching the handler stops this programmatic change from running the
				// language-change logic.
				comboBoxLanguage.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
				comboBoxLanguage.SelectedIndex = cultureIndex;
				comboBoxLanguage.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
			}

			cbShutdownComputer.Checked = provider.Get(ConvertShutdown_PN, 0) == 1;
			// When the installed flag is false, the checkbox is disabled, its Checked state is
			// left unchanged, and RememberControlValues still saves it.
			cbAddtoiTunes.Enabled = provider.Get(ITunesInstalled_PN, false);
			if (cbAddtoiTunes.Enabled)
			    cbAddtoiTunes.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
		}

		public override void RememberControlValues()
		{
			provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
			provider.Set(ConvertShutdown_PN, cbShutdownComputer.Checked ? 1 : 0);
		    provider.Set(SaveiTunesPlaylist_PN, cbAddtoiTunes.Checked ? 1 : 0);
            provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
		}

		private void btnShutdown_Click(object sender, EventArgs e)
		{
			OnCheckUpdatesClick();
		}

		public override void SetCulture(string culture)
		{
			base.SetCulture(culture);
			// Stretches the checkbox to 4 pixels short of the parent's width, e.g. parent width
			// 400 and X 20 give width 376.
			cbAddtoiTunes.Size = new Size(Parent.Width - cbAddtoiTunes.Location.X - 4,cbAddtoiTunes.Height);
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
			this.bOk = new System.Windows.Forms.Button();
            this.l = new System.Windows.Forms.Label();
            this.lTheme = new System.Windows.Forms.Label();
            this.comboBoxTheme = new System.Windows.Forms.ComboBox();
			this.cbShutdownComputer = new System.Windows.Forms.CheckBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.lGeneral = new System.Windows.Forms.Label();
			this.lLanguageTitle = new System.Windows.Forms.Label();
			this.cbAddtoiTunes = new System.Windows.Forms.CheckBox();
			this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // bOk
            // 
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.bOk, "bOk");
            this.bOk.Name = "bOk";
            this.bOk.UseVisualStyleBackColor = true;
            // 
            // l
            // 
            resources.ApplyResources(this.l, "l");
            this.l.Name = "l";
            // 
            // lTheme
            // 
            resources.ApplyResources(this.lTheme, "lTheme");
            this.lTheme.Name = "lTheme";
            // 
            // comboBoxTheme
            // 
            this.comboBoxTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTheme.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTheme, "comboBoxTheme");
            this.comboBoxTheme.Name = "comboBoxTheme";
            // 
            // cbShutdownComputer
            // 
            resources.ApplyResources(this.cbShutdownComputer, "cbShutdownComputer");
            this.cbShutdownComputer.Name = "cbShutdownComputer";
            this.cbShutdownComputer.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // lGeneral
            // 
            this.lGeneral.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lGeneral, "lGeneral");
            this.lGeneral.Name = "lGeneral";
            // 
            // lLanguageTitle
            // 
            this.lLanguageTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lLanguageTitle, "lLanguageTitle");
            this.lLanguageTitle.Name = "lLanguageTitle";
            // 
            // cbAddtoiTunes
            // 
            resources.ApplyResources(this.cbAddtoiTunes, "cbAddtoiTunes");
            this.cbAddtoiTunes.Name = "cbAddtoiTunes";
            this.cbAddtoiTunes.UseVisualStyleBackColor = true;
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.bOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bOk;
            this.Controls.Add(this.l);
            this.Controls.Add(this.lTheme);
            this.Controls.Add(this.comboBoxTheme);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.cbAddtoiTunes);
            this.Controls.Add(this.lLanguageTitle);
            this.Controls.Add(this.lGeneral);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.cbShutdownComputer);
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		static OptionsForm()
		{
            ConvertShutdown_PN = "convert_shut";
            SaveiTunesPlaylist_PN = "add_iTunes";
            ITunesInstalled_PN = "iTunesInstalled";
		}
	}
}
