/*
 * An options dialog that copies stored settings into its controls and writes them back to the
 * shared settings provider inherited from the base form. SetControlValues fills the language
 * selection, the shutdown flag and the playlist flag; RememberControlValues saves the culture,
 * both flags and the theme. The base form gets the language and theme combo boxes through the two
 * overrides. Setting keys come from the static constructor, which runs before any instance exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public class OptionsForm : OptionsFormBase
    {
        /// <summary>
        /// Setting keys used with the provider, assigned once in the static constructor.
        /// </summary>
        public static readonly string ConvertShutdown_PN;

        public static readonly string SaveiTunesPlaylist_PN;

        public static readonly string ITunesInstalled_PN;

        private IContainer components;

        private CheckBox shutdownCheckBox;

        private Button okButton;

        private Button checkUpdatesButton;

        private Label lineLabel1;

        private Label lineLabel2;

        private CheckBox saveITunesPlaylistCheckBox;

        private ComboBox languageComboBox;

        private Label label2;

        private ComboBox themeComboBox;

        private Label label1;
        public OptionsForm(Main main) : base(main)
        {
            InitializeComponent();
        }

        #region Control managment

        protected override ComboBox GetLanguageCombo()
        {
            return languageComboBox;
        }

        protected override ComboBox GetThemeCombo()
        {
            return themeComboBox;
        }

        public override void SetControlValues()
        {
            string cultureName = provider.GetString(((object)Defs.PN.CurrentCulture).ToString());
            // Stays -1 when no item's value matches the stored culture, which leaves the language
            // combo with no selection.
            int selectedIndex = -1;
            ComboBoxItem<string> comboBoxItem;
            for (int i = 0; i < languageComboBox.Items.Count; i++)
            {
                comboBoxItem = languageComboBox.Items[i] as ComboBoxItem<string>;
                if (comboBoxItem.Value == cultureName)
                {
                    selectedIndex = i;
                    break;
                }
            }

            // The handler is detached while setting the index so the change made here doesn't run
            // the user-change handler, then reattached.
            if (languageComboBox.SelectedIndex != selectedIndex)
            {
                languageComboBox.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
                languageComboBox.SelectedIndex = selectedIndex;
                languageComboBox.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
            }

            // The flag is stored as an int, and only 1 counts as checked.
            shutdownCheckBox.Checked = provider.Get(ConvertShutdown_PN, 0) == 1;
            // The playlist option is usable only when the stored iTunes-installed flag is true;
            // when it is false, Checked keeps its earlier value.
            saveITunesPlaylistCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);
            if (saveITunesPlaylistCheckBox.Enabled)
            {
                saveITunesPlaylistCheckBox.Checked = provider.GetInt(SaveiTunesPlaylist_PN) == 1;
            }
        }

        public override void RememberControlValues()
        {
            provider.Set(((object)Defs.PN.CurrentCulture).ToString(), GetCultureFromCombo());
            // Booleans are saved as 1 or 0 to match the == 1 test in SetControlValues.
            provider.Set(ConvertShutdown_PN, (object)(shutdownCheckBox.Checked ? 1 : 0));
            provider.Set(SaveiTunesPlaylist_PN, (object)(saveITunesPlaylistCheckBox.Checked ? 1 : 0));
            provider.Set(((object)Defs.PN.CurrentTheme).ToString(), GetThemeFromCombo());
        }

        private void checkUpdatesButton_Click(object sender, EventArgs e)
        {
            OnCheckUpdatesClick();
        }

        public override void SetCulture(string culture)
        {
            base.SetCulture(culture);
            // After the base form applies the culture, the checkbox is resized to end 4 pixels
            // before its parent's right edge; e.g. parent width 300 and X 12 give width 284.
            saveITunesPlaylistCheckBox.Size = new Size(saveITunesPlaylistCheckBox.Parent.Width - saveITunesPlaylistCheckBox.Location.X - 4, saveITunesPlaylistCheckBox.Size.Height);
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsForm));
            okButton = new Button();
            label1 = new Label();
            label2 = new Label();
            themeComboBox = new ComboBox();
            shutdownCheckBox = new CheckBox();
            checkUpdatesButton = new Button();
            lineLabel1 = new Label();
            lineLabel2 = new Label();
            saveITunesPlaylistCheckBox = new CheckBox();
            languageComboBox = new ComboBox();
            SuspendLayout();

            okButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(okButton, StringResources.ImageResources.WYj6UUacr(7780));
            okButton.Name = StringResources.ImageResources.WYj6UUacr(7800);
            okButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(label1, StringResources.ImageResources.WYj6UUacr(7820));
            label1.Name = StringResources.ImageResources.WYj6UUacr(7844);

            resources.ApplyResources(label2, StringResources.ImageResources.WYj6UUacr(7868));
            label2.Name = StringResources.ImageResources.WYj6UUacr(7898);

            themeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            themeComboBox.FormattingEnabled = true;
            resources.ApplyResources(themeComboBox, StringResources.ImageResources.WYj6UUacr(7928));
            themeComboBox.Name = StringResources.ImageResources.WYj6UUacr(7952);

            resources.ApplyResources(shutdownCheckBox, StringResources.ImageResources.WYj6UUacr(7976));
            shutdownCheckBox.Name = StringResources.ImageResources.WYj6UUacr(8010);
            shutdownCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(checkUpdatesButton, StringResources.ImageResources.WYj6UUacr(8044));
            checkUpdatesButton.Name = StringResources.ImageResources.WYj6UUacr(8084);
            checkUpdatesButton.UseVisualStyleBackColor = true;
            checkUpdatesButton.Click += new EventHandler(checkUpdatesButton_Click);

            lineLabel1.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lineLabel1, StringResources.ImageResources.WYj6UUacr(8124));
            lineLabel1.Name = StringResources.ImageResources.WYj6UUacr(8146);

            lineLabel2.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lineLabel2, StringResources.ImageResources.WYj6UUacr(8168));
            lineLabel2.Name = StringResources.ImageResources.WYj6UUacr(8190);

            resources.ApplyResources(saveITunesPlaylistCheckBox, StringResources.ImageResources.WYj6UUacr(8212));
            saveITunesPlaylistCheckBox.Name = StringResources.ImageResources.WYj6UUacr(8262);
            saveITunesPlaylistCheckBox.UseVisualStyleBackColor = true;

            languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            languageComboBox.FormattingEnabled = true;
            resources.ApplyResources(languageComboBox, StringResources.ImageResources.WYj6UUacr(8312));
            languageComboBox.Name = StringResources.ImageResources.WYj6UUacr(8342);

            AcceptButton = okButton;
            resources.ApplyResources(this, StringResources.ImageResources.WYj6UUacr(8372));
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(themeComboBox);
            Controls.Add(languageComboBox);
            Controls.Add(saveITunesPlaylistCheckBox);
            Controls.Add(lineLabel2);
            Controls.Add(lineLabel1);
            Controls.Add(checkUpdatesButton);
            Controls.Add(okButton);
            Controls.Add(shutdownCheckBox);
            Name = StringResources.ImageResources.WYj6UUacr(8386);
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        static OptionsForm()
        {
            ConvertShutdown_PN = StringResources.ImageResources.WYj6UUacr(8412);
            SaveiTunesPlaylist_PN = StringResources.ImageResources.WYj6UUacr(8446);
            ITunesInstalled_PN = StringResources.ImageResources.WYj6UUacr(8486);
        }
    }
}
