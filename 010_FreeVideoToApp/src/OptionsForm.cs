/*
 * Options dialog that loads and saves settings through a PropertiesProvider: culture, theme, and
 * the convert_shutdown and save_itunes_playlist flags. The constructor and SetControlValues copy
 * stored values into the controls, and RememberControlValues writes them back, with the flags as 1
 * or 0. The base class reaches the combos through GetLanguageCombo and GetThemeCombo.
 */
using System;
using System.Windows.Forms;
using AlnoZa.AppFxApi.Defs;
using AlnoZa.DialogForms;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public partial class OptionsForm : OptionsFormBase
	{
        /// <summary>
        /// Property keys for flags stored as integers, where 1 means checked.
        /// </summary>
        public static readonly string ConvertShutdown_PN = "convert_shutdown";
        public static readonly string SaveiTunesPlaylist_PN = "save_itunes_playlist";

        /// <summary>
        /// Read as a bool with default false; when false, the iTunes checkbox is disabled.
        /// </summary>
        public static readonly string ITunesInstalled_PN = "itunes_installed";

		public OptionsForm()
		{
			InitializeComponent();

            PropertiesProvider provider = PropertiesProvider.GetProvider();
            if (provider.Get(ITunesInstalled_PN, false) == false)
            {
                chkSaveiTunesPlaylist.Enabled = false;
            }

            if (provider.GetInt(ConvertShutdown_PN) == 1)
            {
                cbConvertShutdown.Checked = true;
            }

            if (provider.GetInt(SaveiTunesPlaylist_PN) == 1)
            {
                chkSaveiTunesPlaylist.Checked = true;
            }
        }

		protected override ComboBox GetLanguageCombo()
		{
			return cmbLanguages;
		}

		protected override ComboBox GetThemeCombo()
		{
			return cmbThemes;
		}

		/// <summary>
		/// Sets control values based on the current provider
		/// </summary>
		public override void SetControlValues()
		{
			#region Language

			string culture = provider.GetString(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString());

			// Set selected value to null if Culture was not applied
			int selected = -1;
			// Finds the item whose Value equals the stored culture; with no match, selected stays
			// -1, which clears the selection.
			for (int i = 0; i < cmbLanguages.Items.Count; i++)
			{
				ComboBoxItem<string> cur = cmbLanguages.Items[i] as ComboBoxItem<string>;
				if (cur.Value == culture)
				{
					selected = i;
					break;
				}
			}

			if (cmbLanguages.SelectedIndex != selected)
			{
				// The handler is detached while the index is set, so the change is not handled as
				// a user pick, then reattached.
				cmbLanguages.SelectedIndexChanged -= languageCombo_SelectedIndexChanged;

				cmbLanguages.SelectedIndex = selected;

				cmbLanguages.SelectedIndexChanged += languageCombo_SelectedIndexChanged;
			}

			#endregion

            cbConvertShutdown.Checked = provider.Get(ConvertShutdown_PN, 0) == 1;
            chkSaveiTunesPlaylist.Enabled = provider.Get(ITunesInstalled_PN, false);
            // When disabled, the box keeps whatever Checked state it already had.
            if (chkSaveiTunesPlaylist.Enabled)
            {
                chkSaveiTunesPlaylist.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
            }
		}

		/// <summary>
		/// Sets property provider value based on control values
		/// </summary>
		public override void RememberControlValues()
		{
			provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
			provider.Set(ConvertShutdown_PN, cbConvertShutdown.Checked ? 1 : 0);
            provider.Set(SaveiTunesPlaylist_PN, chkSaveiTunesPlaylist.Checked ? 1 : 0);
			provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
		}

		/// <summary>
		/// The designer wires this to btnCancel's Click; it calls OnCheckUpdatesClick.
		/// </summary>
		private void btnCheck_Click(object sender, EventArgs e)
		{
			OnCheckUpdatesClick();
		}

		public override void SetCulture(string culture)
		{
			// After the base applies the culture, the checkbox is stretched to 4 pixels short of
			// its parent's right edge: a parent width of 400 and an X of 20 give a width of 376.
			base.SetCulture(culture);
			
            // resize the control
            
            chkSaveiTunesPlaylist.Size = new System.Drawing.Size(chkSaveiTunesPlaylist.Parent.Width - chkSaveiTunesPlaylist.Location.X - 4,
                chkSaveiTunesPlaylist.Size.Height);
		}
	}
}
