/*
 * Manages the main window's theme and culture switching, preset loading, button enabling, the
 * output-folder choice, and the start and cancel of conversions. A theme change runs from
 * ChangeTheme to themeLoader.Load and then to SetTheme. SetTheme sets control borders, lets the
 * base form apply the theme, and then calls AdjustDropTarget, which reads a theme property to
 * decide whether the title and caption are shown. Culture changes go through ApplyCulture or
 * SetCulture, and BeforeSetCulture and AfterSetCulture bracket them with suspended layout. Most
 * actions end by passing an ACT name to appExtender.DoAction so the extender can react. SetCulture
 * reads the presets field that LoadPresets fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : AlnoZa.AppFx.DvsMain
    {
        #region User event handlers
        /// <summary>
        /// With adjust false, the drop target is neither adjusted nor refreshed, and only the two
        /// labels' visibility is recomputed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AdjustDropTarget(bool adjust)
        {
            if (adjust)
            {
                dropTarget.Adjust(themeLoader.IsBorderless, adjust);
            }

            string backColor = null;
            if (themeLoader.Loaded)
            {
                backColor = themeLoader.GetProperty(StringResources.ImageResources.WYj6UUacr(1780));
            }
            // The labels stay visible when no theme is loaded or the property is empty. They are
            // hidden only when the theme gives a value that FormattingFunctions.IsFalseValue
            // accepts as false.
            titleLabel.Visible = string.IsNullOrEmpty(backColor) || !FormattingFunctions.IsFalseValue(backColor);
            captionLabel.Visible = titleLabel.Visible;

            if (adjust)
            {
                // The refresh comes after the label visibility changes so the drop target repaints
                // with the final state.
                dropTarget.Refresh();
            }
        }
        #endregion

        /// <summary>
        /// Returns false when the sample profile cannot be copied or when loading fails on a second
        /// attempt. On a first load failure, the broken file is moved aside and the method calls
        /// itself once to retry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool LoadPresets()
        {
            // The collection is replaced before any file work, so on a false return presets holds
            // an empty collection rather than the previous one.
            presets = new PresetCollection();
            string xmlFileName = GetProfileXmlFileName();
            // The working copy lives under appRoamingDir, and the sample with the same file name
            // lives in the application path held in propman.
            string fullFilename = string.Concat(appRoamingDir, StringResources.ImageResources.WYj6UUacr(1834), xmlFileName);
            string sampleXmlFileName = string.Concat(propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()], xmlFileName);

            // If the user profile file is missing, copy it from the sample file
            if (!File.Exists(fullFilename))
            {
                try
                {
                    // Copy is only reached when the target is absent, so the no-overwrite form of
                    // File.Copy cannot clash with an existing profile.
                    File.Copy(sampleXmlFileName, fullFilename);
                }
                catch
                {
                    if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                    {
                        AlnoZa.AppFx.LocalizableForm.Log.Error(
                            string.Concat(
                                StringResources.ImageResources.WYj6UUacr(1840),
                                sampleXmlFileName,
                                StringResources.ImageResources.WYj6UUacr(1884),
                                fullFilename,
                                StringResources.ImageResources.WYj6UUacr(1892)));
                    }

                    return false;
                }
            }

            try
            {
                presets.Load(fullFilename);
            }
            catch (System.Exception)
            {
                // presetLoadFailed lets exactly one rename-and-retry happen. Without it, a sample
                // that also fails to load would recurse forever.
                if (!presetLoadFailed)
                {
                    presetLoadFailed = true; // avoid infinite recursive loop
                    string newFileName = string.Concat(
                        Path.GetDirectoryName(fullFilename),
                        StringResources.ImageResources.WYj6UUacr(1898),
                        Path.GetFileNameWithoutExtension(fullFilename),
                        StringResources.ImageResources.WYj6UUacr(1904),
                        Path.GetExtension(fullFilename));

                    newFileName = FileUtils.AppendIndexToFileName(newFileName);

                    // The new name is built from the directory, the original name without
                    // extension, a resource infix and the original extension, then indexed before
                    // the move.
                    File.Move(fullFilename, newFileName);
                    // After the move, fullFilename no longer exists, so the recursive call takes
                    // the copy-from-sample branch and loads a fresh profile. If that load throws
                    // too, the flag is already set and the call returns false.
                    return LoadPresets();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        #region Helpers
        /// <summary>
        /// Recomputes every list button's Enabled state from fileListView's items and selection.
        /// Run it after any change to the list or its selection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateButtonStates()
        {
            removeButton.Enabled = fileListView.SelectedIndices.Count > 0;

            // With the placeholder DummyExtender, tagsButton simply follows removeButton. Any real
            // extender is asked through CheckButtonsState and decides the state itself.
            if (appExtender is AlnoZa.AppFxApi.DummyExtender)
            {
                tagsButton.Enabled = removeButton.Enabled;
            }
            else
            {
                if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                {
                    AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(1936));
                }
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }

            // Convert depends only on the list having items, not on any selection.
            convertButton.Enabled = fileListView.Items.Count > 0;

            moveDownButton.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
            moveUpButton.Enabled = moveDownButton.Enabled;

            // The final move states come from these two loops. Example with 3 items: selecting {1}
            // enables both buttons, selecting {2} disables only Down, and selecting {0, 2}
            // disables both.
            moveDownButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == fileListView.Items.Count - 1)
                {
                    moveDownButton.Enabled = false;
                }
            }

            moveUpButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == 0)
                {
                    moveUpButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Falls back to appPersonalProfileDir when appProps is null or no last output folder is
        /// stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetOutputFolder()
        {
            if (appProps == null || string.IsNullOrEmpty(appProps.GetString(LastOutputFolder_PN)))
            {
                return appPersonalProfileDir;
            }

            // The suffix is appended only when the stored path does not already end with the
            // checked ending, so a saved value that already has it is returned unchanged.
            return string.Concat(appProps.GetString(LastOutputFolder_PN),
                appProps.GetString(LastOutputFolder_PN).EndsWith(StringResources.ImageResources.WYj6UUacr(2024)) ? "" : StringResources.ImageResources.WYj6UUacr(2030));
        }
        #endregion

        #region Virtual method overriding
        /// <summary>
        /// Applies the culture to all localized forms through locMgr and writes it as current. Only
        /// after that is the extender told, so it sees the new culture already in effect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyCulture(string culture)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2036) + culture);
            }
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2102));
            }
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// themeLoader.Load must run before SetTheme, because SetTheme returns at once when no
        /// theme is loaded. The extender receives themeLoader itself as an argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeTheme(string theme)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2188) + theme);
            }
            themeLoader.Load(theme);
            SetTheme(true);
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2260));
            }
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCheckUpdatesClick(object sender, EventArgs e)
        {
            // Update check
            CheckForUpdates(false);
        }

        /// <summary>
        /// The converter is cancelled before the extender is notified, so handlers of
        /// OnProcessingCancelled run after the cancel request.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelProcessing()
        {
            GetAvConverter().Cancel();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2348));
            }
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        /// <summary>
        /// Never returns false: it either returns true or throws ModuleMissingException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool CheckForPrerequisites()
        {
            bool result = ArePrerequisitesInstalled();
            if (!result)
            {
                throw new AlnoZa.AppFxApi.ModuleMissingException(StringResources.ImageResources.WYj6UUacr(2444));
            }
            return result;
        }

        /// <summary>
        /// Must be paired with AfterSetCulture. Layout stays suspended and relocatable controls
        /// stay hidden until that call, so they do not flicker while their texts and sizes change.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BeforeSetCulture()
        {
            SuspendLayout();
            foreach (Control c in GetRelocatableControls())
            {
                c.Visible = false;
            }
        }

        /// <summary>
        /// Shows the controls that BeforeSetCulture hid and resumes the layout it suspended.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AfterSetCulture()
        {
            foreach (Control c in GetRelocatableControls())
            {
                c.Visible = true;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Updates the title, drop-target combo layout, progress caption and category list for the
        /// current culture, then notifies the extender. It reads presets.Categories when the drop
        /// target is initialized, so presets must already be loaded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetCulture(string culture)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2470) + culture);
            }

            Text = GetAppTitleWithVersion();

            if (dropTarget.Initialized)
            {
                // The compact combo layout is chosen only when there is exactly one category and
                // it equals the resource name. For example, two categories, or one other category,
                // give false.
                dropTarget.AdjustComboLayout(
                    presets.Categories.Count == 1 && Equals(presets.Categories[0], StringResources.ImageResources.WYj6UUacr(2508)));
            }

            GetProgressForm().SetCaptionBase(GetProductTitle(), true);

            // The handler is detached while categories are reloaded so that refilling the combo
            // does not run OnCategorySelected. It is reattached right after.
            categoryCombo.SelectedIndexChanged -= new System.EventHandler(OnCategorySelected);
            LoadPresetCategories();
            categoryCombo.SelectedIndexChanged += new System.EventHandler(OnCategorySelected);

            if (dropTarget.Initialized)
            {
                dropTarget.ApplyScaledLayout(themeLoader.IsBorderless);
            }

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(StringResources.ImageResources.WYj6UUacr(2514));
            }

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // The selection handler is replayed only when the list has items, so
            // selection-dependent state is rebuilt in the new culture.
            if (fileListView.Items.Count > 0)
            {
                OnListSelectionChanged(fileListView, new System.EventArgs());
            }
        }

        /// <summary>
        /// Does nothing until a theme is loaded. Borderless themes remove the 3D borders from the
        /// list and the folder box before the base form applies the theme.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetTheme(bool createBackgrounds)
        {
            if (!themeLoader.Loaded)
            {
                return;
            }

            fileListView.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            folderPathBox.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            if (dropTarget.Initialized)
            {
                dropTarget.Adjust(themeLoader.IsBorderless, true);
            }
            // The base theme is applied before AdjustDropTarget, so the title visibility is
            // computed against the newly applied theme.
            base.SetTheme(createBackgrounds);
            AdjustDropTarget(true);
        }

        #endregion

        /// <summary>
        /// Works out whether to save a playlist, resets progress, and hands the items and the
        /// selected preset to the converter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConvertItems(IList<ConversionItem> items)
        {
            // Start conversion
            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug(StringResources.ImageResources.WYj6UUacr(2600));
            }
            bool filterMP3            = GetSelectedPreset().Extension.ToLower() == AlnoZa.Utils.AudioFormat.GetFormatExt(
                AlnoZa.Utils.AudioFormat.ID.MP3);
            bool saveiTunesPlaylist   = false;

            try
            {
                // If reading the option throws, the flag stays false, as it does when no tag
                // reader is present or the option is not 1.
                saveiTunesPlaylist =
                    HasTagReader() &&                // check whether it feasible at all
                    optionsProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1; // check whether it is allowed
            }
            catch
            {
            }

            bool autoPlaylistEnabled = false;
            try
            {
                autoPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[
                    iTunesPlaylistEnabled_PN]);
            }
            catch
            {
            }
            // Saving a playlist needs all of these: a tag reader, the option set to 1, the propman
            // playlist flag true, and a preset extension of MP3 or the second resource extension.
            // If any one fails, for example the extension check, the flag ends up false.
            saveiTunesPlaylist &= autoPlaylistEnabled;
            saveiTunesPlaylist &= (filterMP3 || GetSelectedPreset().Extension.ToLower() == StringResources.ImageResources.WYj6UUacr(2630));

            // Both progress values are set to 1 before Convert starts, so the dialog begins from a
            // known state.
            progressDialog = GetProgressForm();
            progressDialog.SetProgress(1);
            progressDialog.SetTotalProgress(1);

            Preset preset   = GetSelectedPreset();

            if (AlnoZa.AppFx.LocalizableForm.Log.IsInfoEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Info(string.Format(StringResources.ImageResources.WYj6UUacr(2642),
                    preset.Name, preset.Description));
            }

            GetAvConverter().Convert(items, preset, saveiTunesPlaylist);

            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug(StringResources.ImageResources.WYj6UUacr(2680));
            }
        }
    }
}
