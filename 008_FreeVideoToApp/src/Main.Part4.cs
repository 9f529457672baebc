/*
 * Main form logic for preset storage, button states, culture and theme switching, and starting or
 * cancelling conversions. LoadPresets seeds the per-user preset file from the application folder
 * and sets one file aside if it fails to parse. Culture changes run as BeforeSetCulture,
 * SetCulture, AfterSetCulture, which hide relocated controls inside a suspended layout and
 * repopulate categories with the category handler unhooked. Several methods end by telling
 * appExtender which action occurred. ConvertItems reads the selected preset and playlist options,
 * resets the progress dialog and hands the items to the converter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using Images;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Returns false if the default file cannot be copied into the roaming profile folder, or
        /// if loading still fails after one recovery attempt.
        /// </summary>
        protected override bool LoadPresets()
        {
            Presets = new PresetCollection();
            string profileFileName = GetProfileXmlFileName();
            string presetsPath = Path.Combine(appRoamingDir, Messages.GetString(1834), profileFileName);
            string defaultPresetsPath = string.Concat(propman[Defs.PN.AppPath.ToString()], profileFileName);

            // On first run the per-user file is missing, so the default from the application path
            // is copied in and then edited independently.
            if (!File.Exists(presetsPath))
            {
                try
                {
                    File.Copy(defaultPresetsPath, presetsPath);
                }
                catch
                {
                    if (LocalizableForm.Log.IsErrorEnabled)
                    {
                        ILogWriter log = LocalizableForm.Log;
                        log.Error(string.Concat(new string[]
                        {
                            Messages.GetString(1840),
                            defaultPresetsPath,
                            Messages.GetString(1884),
                            presetsPath,
                            Messages.GetString(1892)
                        }));
                    }
                    return false;
                }
            }

            try
            {
                Presets.Load(presetsPath);
            }
            catch (Exception)
            {
                // The presetsRecovered flag allows only one recovery per instance: the unreadable
                // file is renamed aside, and the recursive call finds it missing, copies the
                // default and loads that. A second load failure returns false instead of recursing
                // again.
                if (!presetsRecovered)
                {
                    presetsRecovered = true;
                    // The backup path is built from the directory, the base name and extension of
                    // the presets file, with fixed message strings placed between them.
                    string backupPath = string.Concat(new string[]
                    {
                        Path.GetDirectoryName(presetsPath),
                        Messages.GetString(1898),
                        Path.GetFileNameWithoutExtension(presetsPath),
                        Messages.GetString(1904),
                        Path.GetExtension(presetsPath)
                    });
                    // An index is appended to the file name, so an earlier backup from a previous
                    // recovery is not overwritten by the move.
                    backupPath = FileUtils.AppendIndexToFileName(backupPath);
                    File.Move(presetsPath, backupPath);
                    return LoadPresets();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called whenever list contents or selection change, so every button's Enabled state is
        /// recomputed from the current list rather than updated incrementally.
        /// </summary>
        private void RefreshButtonStates()
        {
            removeButton.Enabled = fileListView.SelectedIndices.Count > 0;

            // With the dummy extender, the primary action follows the Remove state, needing a
            // selection; otherwise the extender decides through its CheckButtonsState action.
            if (appExtender is DummyExtender)
            {
                PrimaryButton.Enabled = removeButton.Enabled;
            }
            else
            {
                if (LocalizableForm.Log.IsTraceEnabled)
                {
                    LocalizableForm.Log.Trace(Messages.GetString(1936));
                }
                appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }

            browseButton.Enabled = fileListView.Items.Count > 0;

            PauseButton.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
            HelpButton.Enabled = PauseButton.Enabled;

            // With a selection in a list of two or more items, a selected last item disables this
            // button. For example, with three items and indices 0 and 2 selected, index 2 is the
            // last one, so the button ends disabled.
            PauseButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == fileListView.Items.Count - 1)
                {
                    PauseButton.Enabled = false;
                }
            }

            // The same rule mirrored at the top: any selected item at index 0 disables this
            // button.
            HelpButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == 0)
                {
                    HelpButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Falls back to the personal profile directory when there are no user properties or no
        /// saved last output folder. Whether a separator string is appended to the saved folder
        /// depends on what the output folder box text ends with.
        /// </summary>
        private string GetOutputFolder()
        {
            if (UserProps == null || string.IsNullOrEmpty(UserProps.GetString(LastOutputFolder_PN)))
            {
                return appPersonalProfileDir;
            }
            return string.Concat(UserProps.GetString(LastOutputFolder_PN),
                outputFolderBox.Text.EndsWith(Messages.GetString(2024)) ? "" : Messages.GetString(2030));
        }

        private void ApplyCulture(string culture)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(string.Concat(Messages.GetString(2036), culture));
            }
            // Applies the culture to every localizable form, then persists it, before the extender
            // hears about the change.
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(Messages.GetString(2102));
            }
            appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        private void ApplyTheme(string theme)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(string.Concat(Messages.GetString(2188), theme));
            }
            // Loads the theme first because SetTheme returns early while themeLoader is not
            // loaded.
            themeLoader.Load(theme);
            SetTheme(true);
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(Messages.GetString(2260));
            }
            appExtender.DoAction(Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
        }

        private void OnCheckUpdatesClick(object sender, EventArgs e)
        {
            CheckForUpdates(false);
        }

        private void CancelProcessing()
        {
            CreateConverter().Cancel();
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(Messages.GetString(2348));
            }
            appExtender.DoAction(Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        /// <summary>
        /// Throws when the converter module is absent instead of returning false, so any value that
        /// is returned is true.
        /// </summary>
        protected override bool CheckForPrerequisites()
        {
            bool available = IsConverterModuleInstalled();
            if (!available)
            {
                throw new ModuleMissingException(Messages.GetString(2444));
            }
            return available;
        }

        /// <summary>
        /// Must be paired with AfterSetCulture, which makes the same controls visible again and
        /// calls ResumeLayout to balance this SuspendLayout.
        /// </summary>
        public override void BeforeSetCulture()
        {
            SuspendLayout();
            foreach (Control control in GetRelocatedControls())
            {
                control.Visible = false;
            }
        }

        public override void AfterSetCulture()
        {
            foreach (Control control in GetRelocatedControls())
            {
                control.Visible = true;
            }
            ResumeLayout();
        }

        public override void SetCulture(string culture)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(string.Concat(Messages.GetString(2470), culture));
            }

            Text = GetAppTitleWithVersion();

            if (FrameAdjuster.Initialized)
            {
                // SingleCategory is set only when exactly one category exists and it equals a
                // specific message string.
                FrameAdjuster.SingleCategory = Presets.Categories.Count == 1 && Presets.Categories[0] == Messages.GetString(2508);
            }

            GetProgressForm().SetCaptionBase(GetAppTitle(), true);

            // Unhooking the handler keeps OnCategoryChanged from firing while LoadCategories
            // clears and refills the combo. It is reattached once the list is complete.
            CategoryCombo.SelectedIndexChanged -= new EventHandler(OnCategoryChanged);
            LoadCategories();
            CategoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryChanged);

            if (FrameAdjuster.Initialized)
            {
                FrameAdjuster.Borderless = themeLoader.IsBorderless;
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(Messages.GetString(2514));
            }

            appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // Replays the selection handler so culture-dependent details for the current selection
            // are refreshed. It is skipped for an empty list.
            if (fileListView.Items.Count > 0)
            {
                OnFileListSelectionChanged(fileListView, new EventArgs());
            }
        }

        public override void SetTheme(bool createBackgrounds)
        {
            if (!themeLoader.Loaded)
            {
                return;
            }

            // Borderless themes remove the 3D borders from the list and the output box before the
            // frame and background are adjusted.
            fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
            outputFolderBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

            if (FrameAdjuster.Initialized)
            {
                FrameAdjuster.Adjust(themeLoader.IsBorderless, true);
            }

            base.SetTheme(createBackgrounds);
            ApplyThemeState(true);
        }

        /// <summary>
        /// Expects a preset to be selected, since the preset's extension is read before anything
        /// else.
        /// </summary>
        private void ConvertItems(IList<ConversionItem> items)
        {
            if (LocalizableForm.Log.IsDebugEnabled)
            {
                LocalizableForm.Log.Debug(Messages.GetString(2600));
            }

            bool isMp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);

            bool savePlaylist = false;
            // Lookup failures are swallowed and leave the flag false, so a missing or invalid
            // option never stops the conversion, only playlist saving.
            try
            {
                savePlaylist = IsITunesInstalled() && AppProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
            }
            catch
            {
            }

            bool playlistEnabled = false;
            try
            {
                playlistEnabled = FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]);
            }
            catch
            {
            }

            // All conditions must hold. For example, with iTunes present, the option equal to 1
            // and the playlist enabled, an MP3 preset gives true, but a failing enabled-property
            // lookup leaves the result false.
            savePlaylist &= playlistEnabled;
            savePlaylist &= isMp3 || GetSelectedPreset().Extension.ToLower() == Messages.GetString(2630);

            progressDialog = GetProgressForm();
            // Progress is reset before Convert starts reporting.
            progressDialog.SetProgress(1);
            progressDialog.SetTotalProgress(1);

            Preset preset = GetSelectedPreset();
            if (LocalizableForm.Log.IsInfoEnabled)
            {
                LocalizableForm.Log.Info(string.Format(Messages.GetString(2642), preset.Name, preset.Description));
            }

            CreateConverter().Convert(items, preset, savePlaylist);

            if (LocalizableForm.Log.IsDebugEnabled)
            {
                LocalizableForm.Log.Debug(Messages.GetString(2680));
            }
        }

        private Preset GetSelectedPreset()
        {
            if (PresetCombo.SelectedItem == null)
            {
                return null;
            }
            // Combo entries wrap the preset in their Object property; a null selection yields null
            // rather than an exception.
            return (PresetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
        }

        /// <summary>
        /// Mutates and returns the same item. The base name of the source file is passed through
        /// the name-format form, made safe for the file system and joined to the output folder.
        /// </summary>
        private ConversionItem AssignOutputFileName(ConversionItem item)
        {
            item.OutFileName = Path.Combine(GetOutputFolder(),
                FileUtils.MakeSafeName(GetNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true)));
            return item;
        }
    }
}
