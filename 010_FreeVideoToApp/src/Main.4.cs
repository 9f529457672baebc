/*
 * Part of the main form, covering preset loading, button enabling, culture and theme changes,
 * cancelling and starting a conversion. Culture changes go through BeforeSetCulture, SetCulture
 * and AfterSetCulture. Theme loads run through SetTheme, which in turn calls UpdateThemeState.
 * After most of these changes the extender gets an action name through DoAction so it can react.
 * Presets come from a per-user copy of the profile file under the roaming folder, seeded from the
 * application folder when missing. Conversion reads options and the selected preset, resets the
 * progress form and hands the items to the converter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using System.Drawing.Imaging;
using System.ComponentModel;

using AlnoZa;


using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.DialogForms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

using System.Collections;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// When adjustBorders is true, the borders are adjusted before the label change and
        /// refreshed after it, so one border pass covers the new visibility.
        /// </summary>
        private void UpdateThemeState(bool adjustBorders)
        {
            if (adjustBorders)
            {
                borderAdjuster.Adjust(themeLoader.IsBorderless, adjustBorders);
            }

            String strPlus = null;
            if (themeLoader.Loaded)
            {
                strPlus = this.themeLoader.GetProperty(AlnoZa.AppFxApi.Defs.PN.ResPlus.ToString());
            }

            // Both hint labels stay visible unless the loaded theme gives a non-empty ResPlus
            // value that IsFalseValue accepts; with no theme loaded strPlus stays null, so they
            // show.
            hintLabel.Visible = String.IsNullOrEmpty(strPlus) || !AlnoZa.Utils.FormattingFunctions.IsFalseValue(strPlus);
            hintLabel2.Visible = hintLabel.Visible;

            if (adjustBorders)
            {
                borderAdjuster.Refresh();
            }
        }

        protected override bool LoadPresets()
        {
            presets = new PresetCollection();

            string strFileName = GetProfileXmlFileName();
            String strFilePath = Path.Combine(appRoamingDir, "Presets", strFileName);
            string appPath = String.Concat(propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()], strFileName);

            // The first run seeds the per-user file by copying it from the application folder. If
            // the copy throws, the error is logged and loading stops with false.
            if (!File.Exists(strFilePath))
            {
                try
                {
                    File.Copy(appPath, strFilePath);
                }
                catch
                {
                    if (Log.IsErrorEnabled)
                        Log.Error(String.Concat("LoadPreset error1. appPath=", appPath, ", strFileName=", strFilePath, LocalStrings.StringLookup.EHQYSZSo2(1892)));
                    return false;
                }
            }

            try
            {
                presets.Load(strFilePath);
            }
            catch (Exception)
            {
                // The presets file can be corrupted
                if (!isBusy)
                {
                    isBusy = true;

                    string newPath = String.Concat(Path.GetDirectoryName(strFilePath), LocalStrings.StringLookup.EHQYSZSo2(1898), Path.GetFileNameWithoutExtension(strFilePath), LocalStrings.StringLookup.EHQYSZSo2(1904), Path.GetExtension(strFilePath));
                    // AppendIndexToFileName keeps an earlier backup from blocking File.Move when
                    // the same name is already taken.
                    newPath = FileUtils.AppendIndexToFileName(newPath);
                    File.Move(strFilePath, newPath);

                    return LoadPresets();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        private void UpdateButtonStates()
        {
            clearButton.Enabled = fileListView.SelectedIndices.Count > 0;

            // With the dummy extender, Convert follows Clear and is enabled by any selection.
            // Otherwise the extender is asked to check the button states itself.
            if (appExtender is DummyExtender)
            {
                convertButton.Enabled = clearButton.Enabled;
            }
            else
            {
                if (Log.IsTraceEnabled) Log.Trace("onFinish");
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), (Form)null, null, null);
            }

            browseFolderButton.Enabled = fileListView.Items.Count > 0;

            // These first assignments are overwritten by the loops below, so the final state comes
            // only from the later rules.
            moveDownButton2.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
            helpButton.Enabled = moveDownButton2.Enabled;

            // Move-down needs a selection, at least two items, and no selected item in the last
            // row. For example, with 3 items and indices {0, 2} selected, index 2 equals Count -
            // 1, so the button is disabled.
            moveDownButton2.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int i in fileListView.SelectedIndices)
            {
                if (i == fileListView.Items.Count - 1)
                {
                    moveDownButton2.Enabled = false;
                }
            }

            // The same rule mirrored for helpButton: selecting index 0 disables it.
            helpButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int i in fileListView.SelectedIndices)
            {
                if (i == 0)
                {
                    helpButton.Enabled = false;
                }
            }
        }

        private string GetOutputFolder()
        {
            // With no profile properties or an empty saved folder, the personal profile directory
            // is used. Otherwise the saved folder gets a looked-up suffix appended, unless it
            // already ends with the looked-up ending.
            if (profileProps == null || String.IsNullOrEmpty(profileProps.GetString(LastOutputFolder_PN)))
            {
                return appPersonalProfileDir;
            }
            else
            {
                return String.Concat(profileProps.GetString(LastOutputFolder_PN), profileProps.GetString(LastOutputFolder_PN).EndsWith(LocalStrings.StringLookup.EHQYSZSo2(2024)) ? "" : LocalStrings.StringLookup.EHQYSZSo2(2030));
            }
        }

        private void ApplyCulture(string culture)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(String.Concat(LocalStrings.StringLookup.EHQYSZSo2(2036), culture));

            // The culture is applied to all forms and saved before the extender is told, so the
            // extender sees the new culture when it runs.
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();

            if (Log.IsTraceEnabled)
                Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(2102));

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        private void LoadTheme(string strName)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(String.Concat(LocalStrings.StringLookup.EHQYSZSo2(2188), strName));

            // SetTheme(true) runs right after the load, so backgrounds are rebuilt from the new
            // theme before the extender gets the theme loader.
            themeLoader.Load(strName);

            SetTheme(true);

            if (Log.IsTraceEnabled)
                Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(2260));

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
        }

        private void OnCheckForUpdatesClick(object sender, System.EventArgs e)
        {
            CheckForUpdates(false);
        }

        private void CancelProcessing()
        {
            // CreateAvConverter is asked for the converter and Cancel is called on it. The
            // extender is told only after that.
            CreateAvConverter().Cancel();

            if (Log.IsTraceEnabled)
                Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(2348));

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        protected override bool CheckForPrerequisites()
        {
            bool bVideoUtilsInitialized = this.InitializeVideoUtils();
            // A failed video-utils setup throws ModuleMissingException, so a return from this
            // method is always true.
            if (!bVideoUtilsInitialized)
            {
                throw new ModuleMissingException(LocalStrings.StringLookup.EHQYSZSo2(2444));
            }

            return bVideoUtilsInitialized;
        }

        public override void BeforeSetCulture()
        {
            // Layout is suspended and relocated controls are hidden until AfterSetCulture shows
            // them and resumes layout. The two calls must come in pairs.
            base.SuspendLayout();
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
            base.ResumeLayout();
        }

        public override void SetCulture(string culture)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(String.Concat(LocalStrings.StringLookup.EHQYSZSo2(2470), culture));

            base.Text = base.GetAppTitleWithVersion();

            if (borderAdjuster.Initialized)
            {
                // The presets panel gets true only when there is exactly one category and its name
                // is "PresetRoot".
                borderAdjuster.CreatePresetsPanel(presets.Categories.Length == 1 && presets.Categories[0].Name == "PresetRoot");
            }
            GetProgressForm().SetCaptionBase(Application.ProductName, true);

            // The handler is detached while the combo is refilled, so repopulating it does not
            // fire category-change handling. It is attached again afterwards.
            this.categoryCombo.SelectedIndexChanged -= new EventHandler(OnCategoryIndexChanged);
            LoadCategories();
            this.categoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryIndexChanged);

            if (borderAdjuster.Initialized)
            {
                this.borderAdjuster.Adjust(themeLoader.IsBorderless);
            }

            if (Log.IsTraceEnabled) Log.Trace("SetCulture: flatToolStrip");

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // A progress tick is raised only when the list has items, so texts that depend on the
            // list are redrawn in the new culture.
            if (fileListView.Items.Count > 0)
            {
                OnProgressTick(fileListView, new EventArgs());
            }
        }

        public override void SetTheme(bool createBackgrounds)
        {
            // Without a loaded theme nothing changes, not even the borders.
            if (!themeLoader.Loaded)
            {
                return;
            }

            // Borderless themes drop the 3D border on the list and the output-folder box. Borders
            // are adjusted before the base class builds the backgrounds.
            fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
            outputFolderBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

            if (this.borderAdjuster.Initialized)
            {
                this.borderAdjuster.Adjust(themeLoader.IsBorderless, true);
            }

            base.SetTheme(createBackgrounds);

            UpdateThemeState(true);
        }

        private void ConvertItems(IList<ConversionItem> items)
        {
            if (Log.IsDebugEnabled) Log.Debug("onAllInfo");

            bool fMP3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);

            bool bMakeTags = false;
            try
            {
                // Tags need the cached flag, the save-playlist option set to 1, the playlist
                // property being true, and an MP3 or ".m4a" preset. A read that throws leaves its
                // flag false.
                bMakeTags = ResolveCachedFlag() && optionProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
            }
            catch { }

            bool makeItunesList = false;
            try
            {
                makeItunesList = AlnoZa.Utils.FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]);
            }
            catch { }

            bMakeTags &= makeItunesList;

            // Both extensions are compared in lower case, so for example ".M4A" also passes.
            bMakeTags &= (fMP3 || GetSelectedPreset().Extension.ToLower() == ".m4a");

            uWeYoRtdey = GetProgressForm();

            // The progress form is set to 1 for both item and total progress before conversion
            // starts.
            uWeYoRtdey.SetProgress(1);
            uWeYoRtdey.SetTotalProgress(1);

            Preset preset = GetSelectedPreset();

            if (Log.IsInfoEnabled)
            {
                Log.Info(String.Format(LocalStrings.StringLookup.EHQYSZSo2(2642), preset.Name, preset.Description));
            }

            CreateAvConverter().Convert(items, preset, bMakeTags);
            if (Log.IsDebugEnabled)
                Log.Debug(LocalStrings.StringLookup.EHQYSZSo2(2680));
        }
    }
}
