/*
 * Part of the main form that loads presets, applies themes and cultures, sets which buttons are
 * enabled, and starts or cancels conversion. A theme change runs ApplyTheme, then
 * themeLoader.Load, then SetTheme, then base.SetTheme, then RefreshThemeLayout; a culture change
 * goes through locMgr and SetCulture. Most of these paths end by reporting to appExtender through
 * DoAction. BeforeSetCulture suspends layout and AfterSetCulture resumes it, so the two must be
 * called as a pair. ConvertItems reads the selected preset through GetPreset and passes the items
 * to the converter from CreateConverter; CancelProcessing cancels through the same call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using AlnoZa.AppFx;

namespace FreeVideoToApp
{
    /// <summary>
    /// Main form class
    /// </summary>
    public sealed partial class Main : AlnoZa.AppFx.DvsMain
    {
        /// <summary>
        /// Applies the theme settings to the caption and category labels
        /// </summary>
        /// <param name="adjustQueue">adjusts and refreshes the conversion queue too</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshThemeLayout(bool adjustQueue)
        {
            // The queue is adjusted before the label visibility is worked out and refreshed
            // afterwards at the end of the method.
            if (adjustQueue)
                this.conversionQueue.Adjust(themeLoader.IsBorderless, adjustQueue);

            // captionSetting stays null when no theme is loaded, and the null makes the labels
            // visible.
            string captionSetting = null;
            if (themeLoader.Loaded)
                captionSetting = themeLoader.GetProperty(ResourceStrings.SplashImageNames.dx(1780));

            // The caption shows when the setting is missing or empty, or when IsFalseValue rejects
            // it; only a value it accepts as false hides it. The category label always follows the
            // caption.
            this.captionLabel.Visible = string.IsNullOrEmpty(captionSetting) || !AlnoZa.Utils.FormattingFunctions.IsFalseValue(captionSetting);
            this.categoryLabel.Visible = this.captionLabel.Visible;

            if (adjustQueue)
                this.conversionQueue.Refresh();
        }

        #region OVERRIDDEN METHODS
        /// <summary>
        /// loads presets
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        override protected bool LoadPresets()
        {
            // A new collection replaces the previous one on every call, the retry below included.
            presetCollection = new AlnoZa.Utils.PresetCollection();
            // filename2 is the per-user copy in the roaming folder; filename4 is the copy beside
            // the application, built from AppPath with no separator added.
            string filename1 = GetProfileXmlFileName();
            string filename2 = this.appRoamingDir + System.IO.Path.DirectorySeparatorChar + filename1;
            string filename4 = propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()] + filename1;
            // The default file is copied only when the user's copy is missing, so an existing user
            // file is never overwritten here.
            if (!System.IO.File.Exists(filename2))
            {
                try
                {
                    System.IO.File.Copy(filename4, filename2);
                }
                catch
                {
                    // Any copy failure logs both paths and returns false before a load is
                    // attempted.
                    if (LocalizableForm.Log.IsErrorEnabled)
                        LocalizableForm.Log.Error("Copy preset failed. source: " + filename4 + "; destination: " + filename2 + ResourceStrings.SplashImageNames.dx(1892));
                    return false;
                }
            }

            try
            {
                presetCollection.Load(filename2);
            }
            catch (System.Exception)
            {
                // isLoaded limits recovery to one try: the first failed load renames the file and
                // reloads, and any later failure returns false. The field is not reset here.
                if (!isLoaded)
                {
                    isLoaded = true;

                    // The new name keeps the directory and extension and inserts ".broken" before
                    // the extension.
                    filename4 = System.IO.Path.GetDirectoryName(filename2) + ResourceStrings.SplashImageNames.dx(1898) +
                        System.IO.Path.GetFileNameWithoutExtension(filename2) + ".broken" + System.IO.Path.GetExtension(filename2);
                    filename4 = AlnoZa.Utils.FileUtils.AppendIndexToFileName(filename4);
                    System.IO.File.Move(filename2, filename4);
                    // After the move no file is left at filename2, so the recursive call copies
                    // the default file again and loads that copy.
                    return LoadPresets();
                }
                else
                    return false;
            }
            return true;
        }

        #region CHANGED METHODS
        /// <summary>
		/// Enables/disables buttons depending on the list content and
		/// selected items
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateButtonStates()
        {
            // Any selection enables moveUpButton2.
            moveUpButton2.Enabled = (fileListView.SelectedIndices.Count > 0);
            // With a DummyExtender, browseButton follows the selection; otherwise the extender
            // sets button states through the CheckButtonsState action.
            if (appExtender is AlnoZa.AppFxApi.DummyExtender)
            {
                browseButton.Enabled = moveUpButton2.Enabled;
            }
            else
            {
                if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                    AlnoZa.AppFx.LocalizableForm.Log.Trace("Checked buttons state");
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }
            // browseButton2 needs at least one item in the list.
            browseButton2.Enabled = (fileListView.Items.Count > 0);

            moveDownButton.Enabled = (fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1);
            aboutButton.Enabled = moveDownButton.Enabled;

            // moveDownButton needs a selection and more than one item, and is disabled when any
            // selected index is the last one. Example: with 3 items and indices {0,2} selected,
            // index 2 disables it.
            moveDownButton.Enabled = (fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1);
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == fileListView.Items.Count - 1)
                    moveDownButton.Enabled = false;
            }

            // aboutButton follows the same rule for the first row. Example: with 3 items and {1}
            // selected it stays enabled; {0,1} disables it.
            aboutButton.Enabled = (fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1);
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == 0)
                    aboutButton.Enabled = false;
            }
        }

        /// <summary>
        /// Gets the last used output folder or the personal profile folder
        /// </summary>
        /// <returns>output folder</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetOutputFolder()
        {
            // The method falls back to appPersonalProfileDir when there are no category properties
            // or the saved folder is empty.
            if (categoryProps == null || string.IsNullOrEmpty(categoryProps.GetString(LastOutputFolder_PN)))
                return appPersonalProfileDir;

            // A resource suffix is appended unless the saved path already ends with the other
            // resource string, so the result ends in a consistent form.
            return categoryProps.GetString(LastOutputFolder_PN) +
                (categoryProps.GetString(LastOutputFolder_PN).EndsWith(ResourceStrings.SplashImageNames.dx(2024)) ? "" : ResourceStrings.SplashImageNames.dx(2030));
        }

        /// <summary>
        /// Cancels the main converter and notifies the extender.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CancelProcessing()
        {
            // The converter returned by CreateConverter is cancelled first, and only then is the
            // extender told, with the form as sender.
            CreateConverter().Cancel();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Cancel button pressed. Cancelling porsess...");
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }
        #endregion
        #endregion

        #region PROTECTED METHODS
        /// <summary>
        /// Check for prerequisites
        /// </summary>
        /// <returns>true if valid</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override  bool CheckForPrerequisites()
        {
            // A missing authoring module throws instead of returning false, so a caller only ever
            // receives true.
            bool bRetval = AlnoZa.AppFx.AppCommon.tryFindAuthoring();

            if (!bRetval)
            {
                throw new AlnoZa.AppFxApi.ModuleMissingException("Authoring module is missing");
            }
            return bRetval;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetTheme(bool createBackgrounds)
        {
            // Without a loaded theme nothing changes, and base.SetTheme is not called either.
            if (!themeLoader.Loaded)
                return;

            // Borderless themes remove the 3D border from the file list and the output folder box.
            this.fileListView.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            this.outputFolderBox.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;

            // This call checks Initialized, but RefreshThemeLayout(true) below adjusts the queue
            // without that check.
            if (this.conversionQueue.Initialized)
                this.conversionQueue.Adjust(themeLoader.IsBorderless, true);

            base.SetTheme(createBackgrounds);

            // This runs after base.SetTheme, so label visibility reflects the theme that was just
            // applied.
            RefreshThemeLayout(true);
        }

        /// <summary>
        /// Applies the culture to all localizable forms and stores it
        /// </summary>
        /// <param name="culture">locale string</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyCulture(string culture)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(2036) + culture);
            // The culture is applied to all localizable forms first and then stored.
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(2102));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Loads and applies a theme
        /// </summary>
        /// <param name="theme">theme name</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyTheme(string theme)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(2188) + theme);
            // SetTheme returns early unless themeLoader.Loaded is set, so it has to follow Load.
            themeLoader.Load(theme);
            SetTheme(true);
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(2260));
            // The extender receives the theme loader as an argument along with the form.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
        }

        /// <summary>
		/// redefined events
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public void BeforeSetCulture()
        {
            // Layout stays suspended and the relocated controls stay hidden until AfterSetCulture
            // reverses both.
            this.SuspendLayout();
            foreach (Control c in this.GetRelocatedControls())
            {
                c.Visible = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        override public void AfterSetCulture()
        {
            foreach (Control c in this.GetRelocatedControls())
            {
                c.Visible = true;
            }
            this.ResumeLayout();
        }


        /// <summary>
        /// refreshes culture dependent content
        /// </summary>
        /// <param name="culture">locale string</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public void SetCulture(string culture)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace("\r\n==============Changing culture to " + culture);

            this.SetAppTitle(GetAppTitleWithVersion(), true);

            if (this.conversionQueue.Initialized)
            {
                // The category is Generic only when there is exactly one category and it equals
                // the resource string; any other count, including zero, gives Specific.
                if (this.presetCollection.Categories.Length == 1 && this.presetCollection.Categories[0].Equals(ResourceStrings.SplashImageNames.dx(2508)))
                {
                    conversionQueue.activeCategory = AlnoZa.Utils.CategoryType.Generic;
                }
                else
                {
                    conversionQueue.activeCategory = AlnoZa.Utils.CategoryType.Specific;
                }
            }

            GetProgressForm().SetCaptionBase(System.Windows.Forms.Application.ProductName, true);

            // The handler is detached while FillCategories repopulates the combo, so selection
            // changes caused by the refill do not reach SaveCategoryIndex. It is attached again
            // afterwards.
            this.categoryCombo.SelectedIndexChanged -= new System.EventHandler(SaveCategoryIndex);
            FillCategories();
            this.categoryCombo.SelectedIndexChanged += new System.EventHandler(SaveCategoryIndex);

            if (this.conversionQueue.Initialized)
                this.conversionQueue.Borderless = this.themeLoader.IsBorderless;

            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(2514));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // OnPlayerStateTick runs only when the list has items, with the list as sender.
            if (this.fileListView.Items.Count > 0)
                OnPlayerStateTick(this.fileListView, new System.EventArgs());
        }
        #region PRIVATE METHODS

        /// <summary>
        /// Converts the list of items with the selected preset
        /// </summary>
        /// <param name="items"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertItems(System.Collections.Generic.IList<AlnoZa.Utils.ConversionItem> items)
        {
            if (LocalizableForm.Log.IsDebugEnabled)
                LocalizableForm.Log.Debug("ExtractAudioStreams enter");
            // The comparison uses the lower-cased preset extension, so differences in case do not
            // matter.
            bool isMp3 = GetPreset().Extension.ToLower() == AlnoZa.Utils.AudioFormat.GetFormatExt(AlnoZa.Utils.AudioFormat.ID.MP3);
            bool bItunesPlaylist = false;
            // Exceptions are swallowed, so a failure leaves the flag false.
            try
            {
                bItunesPlaylist = (this.IsAvailable() && V87rmYMTtl.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1);
            }
            catch (System.Exception)
            {
            }
            bool bItunesPlaylistEnabled = false;
            try
            {
                bItunesPlaylistEnabled = AlnoZa.Utils.FormattingFunctions.IsTrueValue(propman[Main.iTunesPlaylistEnabled_PN]);
            }
            catch (System.Exception)
            {
            }
            // Playlist output needs all of these: IsAvailable, the saved option equal to 1, the
            // enabled property true, and an MP3 or ".m4r" preset. Example: a ".m4r" preset with
            // both settings on gives true, while any other extension gives false.
            bItunesPlaylist = bItunesPlaylist && bItunesPlaylistEnabled;
            bItunesPlaylist = bItunesPlaylist && (isMp3 || (GetPreset().Extension.ToLower() == ".m4r"));
            // The progress form is stored in TgaryRASu7, and both bars are set to 1 before
            // conversion starts.
            TgaryRASu7 = this.GetProgressForm();
            TgaryRASu7.SetProgress(1);
            TgaryRASu7.SetTotalProgress(1);
            AlnoZa.Utils.Preset pr = GetPreset();
            if (LocalizableForm.Log.IsInfoEnabled)
                LocalizableForm.Log.Info(string.Format("Preset: \"{0}\" {1}", pr.Name, pr.Description));
            // The converter receives the items, the selected preset and the combined playlist
            // flag.
            this.CreateConverter().Convert(items, pr, bItunesPlaylist);
            if (LocalizableForm.Log.IsDebugEnabled)
                LocalizableForm.Log.Debug("ExtractAudioStreams leave");
        }

        //-----------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckUpdatesClick(object sender, EventArgs e)
        {
            CheckForUpdates(false);
        }


        /// <summary>
		/// Gets active selected preset as a AlnoZa.Utils.Preset object
		/// </summary>
		/// <returns>
		/// A AlnoZa.Utils.Preset object or null if category wasn't selected
		/// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        AlnoZa.Utils.Preset GetPreset()
        {
            // With no selection the result is null.
            if (presetCombo.SelectedItem == null)
                return null;

            // The second as-cast gives null when the item's Object is not a Preset.
            AlnoZa.Utils.Preset p = (presetCombo.SelectedItem as AlnoZa.Utils.CustomListItem<AlnoZa.Utils.CustomListItemRow>).Object as AlnoZa.Utils.Preset;

            return p;
        }

        #endregion
    }
}
