/*
 * Main form logic for loading output presets, refreshing button states, switching culture and
 * theme, and starting or cancelling a conversion. Most operations finish by passing an action name
 * to appExtender through DoAction so it can react, and UpdateButtonStates hands the convert
 * button's state to it unless it is a DummyExtender. Presets come from a per-user roaming XML copy
 * that is seeded from the application folder. BeforeSetCulture and AfterSetCulture bracket a
 * culture change and must be called as a pair, because one suspends layout and the other resumes
 * it.
 */
namespace FreeVideoToApp
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using AppFx = AlnoZa.AppFx;
    using Utils = AlnoZa.Utils;
    using AppFxApi = AlnoZa.AppFxApi;

    public sealed partial class Main : AppFx.DvsMain
    {
        /// <summary>
        ///		Loads output params presets.
        /// </summary>
        ///
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override bool LoadPresets()
        {
            // The collection is replaced on every call, including the retry after a failed load,
            // so a later call never keeps presets from an earlier one.
            this.presets = new Utils.PresetCollection();
            string userPreset = null;

            userPreset = GetProfileXmlFileName();
            string presetsPath = this.appRoamingDir + "\\" + userPreset;
            string appPath = (string)this.propman[AppFxApi.Defs.PN.AppPath.ToString()] + userPreset;

            // The roaming copy is seeded from the application folder only when it is missing. If
            // the copy fails, the error is logged and the method returns false before trying to
            // load anything.
            if (!File.Exists(presetsPath)) {
                try {
                    File.Copy(appPath, presetsPath);
                } catch {
                    if (AppFx.LocalizableForm.Log.IsErrorEnabled) {
                        AppFx.LocalizableForm.Log.Error("Error while copying; src='" + appPath  + "', dst='" + presetsPath + "'");
                    }
                    return false;
                }
            }

            try {
                this.presets.Load(presetsPath);
            } catch (Exception) {
                // isResizing guards the single retry: it is set before the retry, so if the
                // reseeded copy also fails to load, the method returns false instead of recursing
                // again.
                if (!this.isResizing) {
                    this.isResizing = true;
                    // For "presets.xml" this builds "presets.xml.xml" in the same folder.
                    // AppendIndexToFileName then adjusts the name, so the unreadable file is moved
                    // aside and the next call copies a fresh one from the application folder.
                    string backup = Path.GetDirectoryName(presetsPath) + "\\" +
                            Path.GetFileNameWithoutExtension(presetsPath) + ".xml" +
                            Path.GetExtension(presetsPath);
                    backup = Utils.FileUtils.AppendIndexToFileName(backup);
                    File.Move(presetsPath, backup);
                    return this.LoadPresets();
                } else {
                    return false;
                }
            }

            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateButtonStates()
        {
            // Add needs at least one selected row. Browse needs any rows at all.
            this.addButton.Enabled = (this.fileListView.SelectedIndices.Count > 0);

            // With a DummyExtender the convert button simply follows the add button. Otherwise the
            // extender sets its state through the CheckButtonsState action.
            if (this.appExtender is AppFxApi.DummyExtender) {
                this.convertButton2.Enabled = this.addButton.Enabled;
            } else {
                if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                    AppFx.LocalizableForm.Log.Trace("Checking buttons state");
                }
                this.appExtender.DoAction(AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }

            this.browseButton.Enabled = (this.fileListView.Items.Count > 0);
            this.aboutButton.Enabled = this.fileListView.Items.Count > 1 && this.fileListView.SelectedItems.Count == 1;
            this.settingsButton.Enabled = this.aboutButton.Enabled;

            // These assignments override the ones just above. About ends up enabled only when
            // something is selected, there are at least two rows and the last row is not selected.
            // Settings follows the same rule, with the first row in place of the last. With three
            // rows and only index 2 selected, About is off and Settings is on.
            this.aboutButton.Enabled = this.fileListView.SelectedIndices.Count != 0 && this.fileListView.Items.Count > 1;
            foreach (int index in this.fileListView.SelectedIndices) {
                if (index == this.fileListView.Items.Count - 1) {
                    this.aboutButton.Enabled = false;
                }
            }

            this.settingsButton.Enabled = this.fileListView.SelectedIndices.Count != 0 && this.fileListView.Items.Count > 1;
            foreach (int index in this.fileListView.SelectedIndices) {
                if (index == 0) {
                    this.settingsButton.Enabled = false;
                }
            }
        }	

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string GetInitialSelectFilesDirectory()
        {
            // Falls back to the personal profile folder when there are no app properties or no
            // stored last output folder.
            if (this.appProps == null || string.IsNullOrEmpty(this.appProps.GetString(Main.LastOutputFolder_PN))) {
                return appPersonalProfileDir;
            } else {
                // A backslash is added unless the output folder box text already ends with one.
                // For a stored "D:\Out" and box text "D:\Out", the result is "D:\Out\".
                return this.appProps.GetString(Main.LastOutputFolder_PN) + (this.outputFolderBox.Text.EndsWith("\\")? "":"\\");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyCulture(string culture)
        {
            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("Changing culture to '" + culture);
            }

            // The culture is applied to all forms first and then persisted, and only after that is
            // the extender told.
            locMgr.ApplyCultureForAll(culture);
            this.locMgr.WriteCurrentCulture();

            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("Culture changed");
            }

            this.appExtender.DoAction(AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadTheme(string theme)
        {
            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("Changing theme to '" + theme);
            }

            // Load must run before SetTheme, because SetTheme does nothing while the loader
            // reports it is not loaded.
            this.themeLoader.Load(theme);
            this.SetTheme(true);

            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("Theme changed");
            }

            this.appExtender.DoAction(AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, this.themeLoader, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAutoUpdateCheck(object sender, System.EventArgs e)
        {
            this.CheckForUpdates(false);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnCancelClicked()
        {
            // The converter is cancelled before the extender is notified, so handlers of
            // OnProcessingCancelled run after the cancel request has been made.
            this.EnsureAvConverter().Cancel();
            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("User cancelled");
            }
            this.appExtender.DoAction(AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override bool CheckForPrerequisites()
        {
            // A missing native module is reported by throwing rather than by returning false, so a
            // true result always means the check passed.
            if (!AVConverterUpdater.CheckNativeModuleAvailable()) {
                throw new AppFxApi.ModuleMissingException("Missing native module - 'avconv.dll'");
            }
            return true;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void BeforeSetCulture()
        {
            // Layout stays suspended until AfterSetCulture calls ResumeLayout. The relocated
            // controls stay hidden while texts change.
            this.SuspendLayout();

            foreach(Control ctl in this.GetRelocatedControls()) {
                ctl.Visible = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void AfterSetCulture()
        {
            foreach(Control ctl in this.GetRelocatedControls()) {
                ctl.Visible = true;
            }
            this.ResumeLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetCulture(string culture)
        {
            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("SetCulture: " + culture);
            }

            this.Text = GetAppTitleWithVersion();

            if (this.adjuster.Initialized) {
                // SingleCategory is true only when there is exactly one category and it is named
                // "Video".
                this.adjuster.SingleCategory = this.presets.Categories.Count == 1 && string.Equals(this.presets.Categories[0], "Video");
            }

            this.GetProgressForm().SetCaptionBase(Application.ProductName, true);

            // The handler is detached while LoadCategories refills the combo box, so
            // OnCategoryChanged does not fire during the reload.
            this.categoryComboBox.SelectedIndexChanged -= new EventHandler(this.OnCategoryChanged);
            this.LoadCategories();
            this.categoryComboBox.SelectedIndexChanged += new EventHandler(this.OnCategoryChanged);

            if (this.adjuster.Initialized) {
                this.adjuster.IsBorderless = this.themeLoader.IsBorderless;
            }

            if (AppFx.LocalizableForm.Log.IsTraceEnabled) {
                AppFx.LocalizableForm.Log.Trace("Culture set");
            }

            this.appExtender.DoAction(AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // An immediate refresh tick runs only when the list has rows.
            if (this.fileListView.Items.Count > 0) {
                this.OnRefreshTick(this.fileListView, new EventArgs());
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetTheme(bool createBackgrounds)
        {
            if (!this.themeLoader.Loaded) {
                return;
            }

            // A borderless theme removes the borders of the list and the output box. Any other
            // theme uses Fixed3D.
            this.fileListView.BorderStyle = this.themeLoader.IsBorderless ?
                System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            this.outputFolderBox.BorderStyle = this.themeLoader.IsBorderless ?
                System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            if (this.adjuster.Initialized)
            {
                this.adjuster.Adjust(this.themeLoader.IsBorderless, true);
            }
            base.SetTheme(createBackgrounds);
            this.ApplyTheme(true);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StartConversion(IList<Utils.ConversionItem> items)
        {
            if (AppFx.LocalizableForm.Log.IsDebugEnabled) {
                AppFx.LocalizableForm.Log.Debug("Convert... enter");
            }

            // The preset counts as MP3 when its extension, compared in lower case, matches the MP3
            // format extension.
            bool skipProcessing = 
                (this.SelectedPreset.Extension.ToLower() == Utils.AudioFormat.GetFormatExt(Utils.AudioFormat.ID.MP3));

            bool save2itunes = false;
            // If either settings lookup throws, the related flag stays false and iTunes saving is
            // off.
            try {
                save2itunes = this.HasMediaTagReader() && this.optionsProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
            } catch { }
            bool enabledUser = false;
            try {
                enabledUser = Utils.FormattingFunctions.IsTrueValue(this.propman[Main.iTunesPlaylistEnabled_PN]);
            } catch { }
            // Saving to an iTunes playlist needs all of these: a media tag reader, the option
            // value 1, the user property set to true, and a preset extension of MP3 or "ipod".
            save2itunes &= enabledUser;
            save2itunes &= skipProcessing || this.SelectedPreset.Extension.ToLower() == "ipod";

            this.progressDialog = this.GetProgressForm();

            // Both progress values start at 1 before the dialog is used.
            this.progressDialog.SetProgress(1);		// for correct showing of page 1 in progress dialog
            this.progressDialog.SetTotalProgress(1);
            Utils.Preset preset = this.SelectedPreset;
            if (AppFx.LocalizableForm.Log.IsInfoEnabled) {
                AppFx.LocalizableForm.Log.Info(string.Format("Using preset '{0}', {1}", preset.Name, preset.Description));
            }
            this.EnsureAvConverter().Convert(items, preset, save2itunes);
            if (AppFx.LocalizableForm.Log.IsDebugEnabled) {
                AppFx.LocalizableForm.Log.Debug("Convert... exit");
            }
        }

        private Utils.Preset SelectedPreset
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (this.presetComboBox.SelectedItem == null) {
                    return null;
                }
                // Each combo item wraps its preset in Object. The result is null when nothing is
                // selected or when the wrapped object is not a Preset.
                return (this.presetComboBox.SelectedItem as Utils.CustomListItem<Utils.CustomListItemRow>).Object as Utils.Preset;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private AlnoZa.Utils.ConversionItem AssignOutputFileName(AlnoZa.Utils.ConversionItem item)
        {
            // The output name is built from the input file name without its extension, passed
            // through the name format form and made safe, then joined to the initial select
            // directory. The same item is changed in place and then returned.
            item.OutFileName = 
                Path.Combine(
                    this.GetInitialSelectFilesDirectory(),
                    Utils.FileUtils.MakeSafeName(this.GetNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true))
                );

            return item;
        }
    }
}
