/*
 * Moves the dialog's choices between its controls and the settings provider. SetControlValues
 * loads stored values into the controls, and RememberControlValues writes them back, with language
 * and theme read from the combos the base class gets through the two overrides. The update button
 * passes straight to the base class, and SetCulture resizes a checkbox after relabelling.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

using file_ = AlnoZa.AppFxApi.Defs.PN;

namespace FreeVideoToApp
{
    public partial class OptionsForm : OptionsFormBase
    {
        /// <summary>
        /// Key names passed to provider.Get and provider.Set.
        /// </summary>
        public static readonly string ConvertShutdown_PN = StringResources.Resolver.GetString(8412);
        public static readonly string SaveiTunesPlaylist_PN = StringResources.Resolver.GetString(8446);
        public static readonly string ITunesInstalled_PN = StringResources.Resolver.GetString(8486);

        public OptionsForm() { InitializeComponent(); }

        protected override ComboBox GetLanguageCombo() { return languageCombo; }
        protected override ComboBox GetThemeCombo() { return themeCombo; }

        public override void SetControlValues()
        {
            string culture = provider.GetString(file_.CurrentCulture.ToString());
            int selectedIndex = -1;

            // Linear search for the stored culture. If nothing matches, selectedIndex stays -1,
            // which clears the combo.
            int i = 0;
            while (i < languageCombo.Items.Count)
            {
                var item = languageCombo.Items[i] as ComboBoxItem<string>;
                if (item.Value == culture)
                {
                    selectedIndex = i;
                    break;
                }
                else
                    i++;
            }

            if (languageCombo.SelectedIndex != selectedIndex)
            {
                // The handler is detached so that selecting the stored value does not run it as if
                // the user had changed language.
                languageCombo.SelectedIndexChanged -= this.languageCombo_SelectedIndexChanged;
                languageCombo.SelectedIndex = selectedIndex;
                languageCombo.SelectedIndexChanged += this.languageCombo_SelectedIndexChanged;
            }

            // Only a stored 1 checks the box. The default 0 unchecks it.
            convertShutdownCheckBox.Checked
                = provider.Get(ConvertShutdown_PN, 0) == 1;

            // When the flag is false, the box is disabled and its Checked state is left as it was.
            saveiTunesPlaylistCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);
            if (saveiTunesPlaylistCheckBox.Enabled)
                saveiTunesPlaylistCheckBox.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
        }

        public override void RememberControlValues()
        {
            provider.Set(file_.CurrentCulture.ToString(), GetCultureFromCombo());

            provider.Set(ConvertShutdown_PN, convertShutdownCheckBox.Checked ? 1 : 0);

            // This is written even when the box is disabled.
            provider.Set(SaveiTunesPlaylist_PN, saveiTunesPlaylistCheckBox.Checked ? 1 : 0);

            provider.Set(file_.CurrentTheme.ToString(), GetThemeFromCombo());
        }

        private void onCheckUpdatesClick(object sender, EventArgs e)
        {
            this.OnCheckUpdatesClick();
        }

        public override void SetCulture(string culture)
        {
            base.SetCulture(culture);

            // Stretches the box to 4 pixels short of its parent's right edge: a parent 300 wide
            // with X 12 gives a width of 284.
            this.saveiTunesPlaylistCheckBox.Size = new Size(this.saveiTunesPlaylistCheckBox.Parent.Width - this.saveiTunesPlaylistCheckBox.Location.X - 4, this.saveiTunesPlaylistCheckBox.Size.Height);
        }
    }
}
