/*
 * Provides the options dialog on top of OptionsFormBase, covering language, theme,
 * shutdown-after-convert and iTunes playlist settings. SetControlValues reads each setting from
 * the inherited provider into its control. RememberControlValues writes the control states back
 * under the same keys, so both methods must agree on keys and encodings. The language and theme
 * combos are handed to the base through GetLanguageCombo and GetThemeCombo, and the inherited
 * GetCultureFromCombo and GetThemeFromCombo supply the saved culture and theme.
 * InitializeComponent creates the controls and applies localized resources to them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public class OptionsForm : OptionsFormBase
    {
        public static readonly string ConvertShutdown_PN = "Synchronization.ConvertShutdown";

        public static readonly string SaveiTunesPlaylist_PN = "DevicePresentation.SaveITunesPlaylist";

        public static readonly string ITunesInstalled_PN = "Installation.ITunesInstalled";

        private IContainer components;

        private CheckBox shutdownCheckbox;

        private Button okButton;

        private Button checkUpdatesButton;

        private Label label1;

        private Label shutdownLabel;

        private CheckBox itunesCheckBox;

        private ComboBox languageCombo;

        private Label cultureLabel;

        private ComboBox themeCombo;

        private Label themeLabel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ComboBox GetLanguageCombo() { return languageCombo; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ComboBox GetThemeCombo() { return themeCombo; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetControlValues()
        {
            // The stored culture string is matched against each item's Value; if nothing matches,
            // index stays -1 and the combo ends up with no selection.
            string text = provider.GetString(Defs.PN.CurrentCulture.ToString());
            int index = -1;
            for (int num = 0; num < languageCombo.Items.Count; num++)
            {
                ComboBoxItem<string> comboBoxItem = languageCombo.Items[num] as ComboBoxItem<string>;
                if (comboBoxItem.Value == text)
                {
                    index = num;
                    break;
                }
            }

            // The change handler is unhooked while the index is set so that loading saved values
            // does not fire it, then hooked back.
            if (languageCombo.SelectedIndex != index)
            {
                languageCombo.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
                languageCombo.SelectedIndex = index;
                languageCombo.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
            }

            // Shutdown is stored as an int where 1 means on; any other value, including the
            // default 0, leaves the box unchecked.
            shutdownCheckbox.Checked = provider.Get(ConvertShutdown_PN, 0) == 1;
            // The iTunes option is enabled only when the installed flag is true, and its saved
            // state is read only in that case.
            itunesCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);
            if (itunesCheckBox.Enabled)
            {
                itunesCheckBox.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RememberControlValues()
        {
            provider.Set(Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
            // Checkbox states are saved as 1 or 0, matching how SetControlValues reads them back.
            provider.Set(ConvertShutdown_PN, shutdownCheckbox.Checked ? 1 : 0);
            provider.Set(SaveiTunesPlaylist_PN, itunesCheckBox.Checked ? 1 : 0);
            provider.Set(Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void checkUpdatesButton_Click(object sender, EventArgs e) { OnCheckUpdatesClick(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetCulture(string culture)
        {
            base.SetCulture(culture);
            // After the base applies the culture, the iTunes checkbox is widened to end 4 pixels
            // short of its parent's right edge; for a parent 300 wide and X of 12, the width
            // becomes 284.
            itunesCheckBox.Size = new Size(itunesCheckBox.Parent.Width - itunesCheckBox.Location.X - 4, itunesCheckBox.Size.Height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// okButton is set as both AcceptButton and CancelButton, so Enter and Escape both close
        /// the dialog with DialogResult.OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager e = new ComponentResourceManager(typeof(OptionsForm));
            okButton = new Button();
            themeLabel = new Label();
            cultureLabel = new Label();
            themeCombo = new ComboBox();
            shutdownCheckbox = new CheckBox();
            checkUpdatesButton = new Button();
            label1 = new Label();
            shutdownLabel = new Label();
            itunesCheckBox = new CheckBox();
            languageCombo = new ComboBox();
            SuspendLayout();

            okButton.DialogResult = DialogResult.OK;
            e.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;

            e.ApplyResources(themeLabel, "themeLabel");
            themeLabel.Name = "themeLabel";

            e.ApplyResources(cultureLabel, "cultureLabel");
            cultureLabel.Name = "cultureLabel";

            themeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            themeCombo.FormattingEnabled = true;
            e.ApplyResources(themeCombo, "themeCombo");
            themeCombo.Name = "themeCombo";

            e.ApplyResources(shutdownCheckbox, "shutdownCheckbox");
            shutdownCheckbox.Name = "shutdownCheckbox";
            shutdownCheckbox.UseVisualStyleBackColor = true;

            e.ApplyResources(checkUpdatesButton, "checkUpdatesButton");
            checkUpdatesButton.Name = "checkUpdatesButton";
            checkUpdatesButton.UseVisualStyleBackColor = true;
            checkUpdatesButton.Click += new EventHandler(checkUpdatesButton_Click);

            label1.BorderStyle = BorderStyle.Fixed3D;
            e.ApplyResources(label1, "label1");
            label1.Name = "label1";

            shutdownLabel.BorderStyle = BorderStyle.Fixed3D;
            e.ApplyResources(shutdownLabel, "shutdownLabel");
            shutdownLabel.Name = "shutdownLabel";

            e.ApplyResources(itunesCheckBox, "itunesCheckBox");
            itunesCheckBox.Name = "itunesCheckBox";
            itunesCheckBox.UseVisualStyleBackColor = true;

            languageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            languageCombo.FormattingEnabled = true;
            e.ApplyResources(languageCombo, "languageCombo");
            languageCombo.Name = "languageCombo";

            AcceptButton = okButton;
            e.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            Controls.Add(themeLabel);
            Controls.Add(cultureLabel);
            Controls.Add(themeCombo);
            Controls.Add(languageCombo);
            Controls.Add(itunesCheckBox);
            Controls.Add(shutdownLabel);
            Controls.Add(label1);
            Controls.Add(checkUpdatesButton);
            Controls.Add(okButton);
            Controls.Add(shutdownCheckbox);
            Name = "OptionsForm";
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
