/*
 * A Windows Forms options dialog that moves settings between the inherited provider and its
 * controls. SetControlValues loads the stored culture, shutdown flag and playlist flag into the
 * controls, and RememberControlValues writes the control states back under the same keys. The
 * language and theme combos are handed to the base class through the two getter overrides. The
 * constructor builds the layout through InitializeComponent.
 */
using System;
using System.Text;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.Converter;
using AlnoZa.DialogForms;
using AlnoZa.App;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;


namespace FreeVideoToApp
{
    public class OptionsForm : OptionsFormBase
    {        
        /// <summary>
        /// Provider keys for the three settings, taken from StringTable.xF1HkT8lk.
        /// </summary>
        public static readonly string ConvertShutdown_PN = StringTable.xF1HkT8lk(8412);

        public static readonly string SaveiTunesPlaylist_PN = StringTable.xF1HkT8lk(8446);

        public static readonly string ITunesInstalled_PN = StringTable.xF1HkT8lk(8486);

        private System.ComponentModel.IContainer components;
        private CheckBox ShutdownCheckBox;
        private Button okButton;
        private Button checkUpdatesButton;
        private Label separator1;
        private Label separator2;
        private CheckBox iTunesPLCheckBox;
        private ComboBox languageCombo;
        private Label label2;
        private ComboBox themeCombo;
        private Label label1;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override ComboBox GetLanguageCombo()
        {
          return languageCombo;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override ComboBox GetThemeCombo()
        {
          return themeCombo;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetControlValues()
        {
          // Finds the language item whose Value equals the stored culture code; if none matches,
          // lIndex stays -1, which clears the selection.
          string lCode = provider.GetString(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString());
          int lIndex = -1;
          ComboBoxItem<string> lComboBoxItem;
          for (int i = 0; i < languageCombo.Items.Count; ++i)
          {
            lComboBoxItem = languageCombo.Items[i] as ComboBoxItem<string>;
            if (lComboBoxItem.Value == lCode)
            {
              lIndex = i;
              break ;
            }
          }
          if (languageCombo.SelectedIndex != lIndex)
          {
            // The handler is detached so that selecting the stored language does not run
            // languageCombo_SelectedIndexChanged; it is reattached right after.
            languageCombo.SelectedIndexChanged -= new EventHandler(languageCombo_SelectedIndexChanged);
            languageCombo.SelectedIndex = lIndex;
            languageCombo.SelectedIndexChanged += new EventHandler(languageCombo_SelectedIndexChanged);
          }
          // Stored as an int with a default of 0, so the box is checked only when the value is
          // exactly 1.
          ShutdownCheckBox.Checked = (provider.Get(ConvertShutdown_PN, 0) == 1);
          // Enabled only when the provider reports true; with the default of false, Checked keeps
          // its current state.
          iTunesPLCheckBox.Enabled = provider.Get(ITunesInstalled_PN, false);
          if (iTunesPLCheckBox.Enabled)
            iTunesPLCheckBox.Checked = (provider.GetInt(SaveiTunesPlaylist_PN) == 1);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RememberControlValues()
        {
          provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
          provider.Set(ConvertShutdown_PN, ShutdownCheckBox.Checked ? 1 : 0);
          // Written whether or not the checkbox is enabled, so a disabled box saves its current
          // Checked state.
          provider.Set(SaveiTunesPlaylist_PN, iTunesPLCheckBox.Checked ? 1 : 0);
          provider.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
        }

        private void checkUpdatesButton_Click(object sender, EventArgs e)
        {
          OnCheckUpdatesClick();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetCulture(string culture)
        {
          base.SetCulture(culture);
          // After the base class reapplies the localized text, the checkbox is widened to 4 pixels
          // short of its parent's right edge, e.g. parent width 300 and X 12 give width 284.
          iTunesPLCheckBox.Size = new System.Drawing.Size(iTunesPLCheckBox.Parent.Width - iTunesPLCheckBox.Location.X - 4, iTunesPLCheckBox.Size.Height);
        }

        protected override void Dispose(bool disposing)
        {
          if (disposing && components != null)
            components.Dispose();
          base.Dispose(disposing);
        }

        /// <summary>
        /// okButton is both AcceptButton and CancelButton, so Enter and Esc both close the dialog
        /// with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
          okButton = new Button();
          label1 = new Label();
          label2 = new Label();
          themeCombo = new ComboBox();
          ShutdownCheckBox = new CheckBox();
          checkUpdatesButton = new Button();
          separator1 = new Label();
          separator2 = new Label();
          iTunesPLCheckBox = new CheckBox();
          languageCombo = new ComboBox();
          SuspendLayout();

          okButton.DialogResult = DialogResult.OK;
          resources.ApplyResources(okButton, StringTable.xF1HkT8lk(7780));
          okButton.Name = StringTable.xF1HkT8lk(7800);
          okButton.UseVisualStyleBackColor = true;

          resources.ApplyResources(label1, StringTable.xF1HkT8lk(7820));
          label1.Name = StringTable.xF1HkT8lk(7844);

          resources.ApplyResources(label2, StringTable.xF1HkT8lk(7868));
          label2.Name = StringTable.xF1HkT8lk(7898);

          themeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
          themeCombo.FormattingEnabled = true;
          resources.ApplyResources(themeCombo, StringTable.xF1HkT8lk(7928));
          themeCombo.Name = StringTable.xF1HkT8lk(7952);

          resources.ApplyResources(ShutdownCheckBox, StringTable.xF1HkT8lk(7976));
          ShutdownCheckBox.Name = StringTable.xF1HkT8lk(8010);
          ShutdownCheckBox.UseVisualStyleBackColor = true;

          resources.ApplyResources(checkUpdatesButton, StringTable.xF1HkT8lk(8044));
          checkUpdatesButton.Name = StringTable.xF1HkT8lk(8084);
          checkUpdatesButton.UseVisualStyleBackColor = true;
          checkUpdatesButton.Click += new EventHandler(checkUpdatesButton_Click);

          separator1.BorderStyle = BorderStyle.Fixed3D;
          resources.ApplyResources(separator1, StringTable.xF1HkT8lk(8124));
          separator1.Name = StringTable.xF1HkT8lk(8146);

          separator2.BorderStyle = BorderStyle.Fixed3D;
          resources.ApplyResources(separator2, StringTable.xF1HkT8lk(8168));
          separator2.Name = StringTable.xF1HkT8lk(8190);

          resources.ApplyResources(iTunesPLCheckBox, StringTable.xF1HkT8lk(8212));
          iTunesPLCheckBox.Name = StringTable.xF1HkT8lk(8262);
          iTunesPLCheckBox.UseVisualStyleBackColor = true;

          languageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
          languageCombo.FormattingEnabled = true;
          resources.ApplyResources(languageCombo, StringTable.xF1HkT8lk(8312));
          languageCombo.Name = StringTable.xF1HkT8lk(8342);

          AcceptButton = okButton;
          resources.ApplyResources(this, StringTable.xF1HkT8lk(8372));
          AutoScaleMode = AutoScaleMode.Font;
          CancelButton = okButton;
          Controls.Add(label1);
          Controls.Add(label2);
          Controls.Add(themeCombo);
          Controls.Add(languageCombo);
          Controls.Add(iTunesPLCheckBox);
          Controls.Add(separator2);
          Controls.Add(separator1);
          Controls.Add(checkUpdatesButton);
          Controls.Add(okButton);
          Controls.Add(ShutdownCheckBox);
          Name = StringTable.xF1HkT8lk(8386);
          ShowInTaskbar = false;
          ResumeLayout(false);
          PerformLayout();
        }

        public OptionsForm()
          : base(RF._.b12e493f448d40668fcfda8930fca296) { InitializeComponent(); }
    }
}
