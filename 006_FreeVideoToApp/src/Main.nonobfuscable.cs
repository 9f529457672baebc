/*
 * Part of the main form class. It loads the preset collection, seeding it from a default copy and,
 * after a failed load, moving the bad file aside once and retrying. It keeps the buttons in step
 * with the c76lTHSleg list and its selection, and reapplies culture and theme. It also builds
 * output names for ConversionItem objects before handing them to the converter. Culture changes
 * run in a bracket: BeforeSetCulture hides the relocated controls and suspends layout, SetCulture
 * rebuilds texts and categories, and AfterSetCulture reverses the first step. Most actions then
 * tell appExtender through DoAction so it can react to the same event.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Returns true once presets are loaded. It returns false if seeding the user copy from the
        /// application folder fails, or if loading still fails after the one move-and-retry that
        /// isSetupDone allows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool LoadPresets()
        {
            string profileFileName;
            string presetsFileName;
            string defaultPresetsFileName;

            // A new collection on every call, so the recursive retry starts from an empty
            // collection rather than one left half-filled by the failed load.
            this.presets = new PresetCollection();

            profileFileName = this.GetProfileXmlFileName();

            // The user's copy lives under appRoamingDir. The default copy is looked up under the
            // AppPath property with the same profile file name.
            presetsFileName = (string)this.ConcatThreeStrings(this.appRoamingDir, "default_presets.xml", profileFileName);
            defaultPresetsFileName = (string)this.ConcatStrings(this.propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()], profileFileName);

            // Seeding only happens when no user copy exists, so an existing user file is never
            // overwritten here.
            if (!this.FileExists(presetsFileName))
            {
                try
                {
                    this.CopyFile(defaultPresetsFileName, presetsFileName);
                }
                catch
                {
                    if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                    {
                        AlnoZa.AppFx.LocalizableForm.Log.Error(
                            "Unable to copy default presets file " +
                            defaultPresetsFileName +
                            " to " +
                            presetsFileName +
                            StringTable.DxClNC2uY(1892));
                    }
                    // On a failed copy the collection stays empty, and the caller learns of it
                    // only through the false result.
                    return false;
                }
            }

            try
            {
                this.presets.Load(presetsFileName);
            }
            catch (Exception)
            {
                // Once isSetupDone is set, any later load failure returns false straight away.
                // This stops the move-and-retry from recursing more than once.
                if (!this.isSetupDone)
                {
                    this.isSetupDone = true;
                    // The backup name is built from the file's directory, name and extension, with
                    // two table strings placed around the name part.
                    String backupFileName =
                        (string)this.GetDirectoryPath(presetsFileName) +
                        StringTable.DxClNC2uY(1898) +
                        (string)this.GetFileNameWithoutExt(presetsFileName) +
                        StringTable.DxClNC2uY(1904) +
                        (string)this.GetFileExtension(presetsFileName);

                    // The backup name goes through AppendIndexToFileName before the move, the same
                    // helper used for output names that already exist.
                    backupFileName = AlnoZa.Utils.FileUtils.AppendIndexToFileName(backupFileName);

                    // Moving the bad file away makes the recursive call find no presets file, so
                    // it copies the default again and loads that.
                    this.MoveFile(presetsFileName, backupFileName);

                    return this.LoadPresets();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enables buttons from the c76lTHSleg list. removeButton needs a selection and YToluaLxA8
        /// needs at least one item. With a DummyExtender, browseButton copies removeButton;
        /// otherwise the extender decides the button states itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateControlStates()
        {
            this.removeButton.Enabled = (this.c76lTHSleg.SelectedItems.Count > 0);

            if (this.appExtender is AlnoZa.AppFxApi.DummyExtender)
            {
                this.browseButton.Enabled = this.removeButton.Enabled;
            }
            else
            {
                if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                {
                    AlnoZa.AppFx.LocalizableForm.Log.Trace(
                        "Calling onCheckButtonsState() ext.checkButtonsState(), main form:");
                }

                this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }

            this.YToluaLxA8.Enabled = (this.c76lTHSleg.Items.Count > 0);

            this.helpButton.Enabled = (this.c76lTHSleg.Items.Count > 1 && this.c76lTHSleg.SelectedItems.Count == 1);
            this.convertButton.Enabled = this.helpButton.Enabled;

            // Final rule for helpButton: a selection, more than one item, and the last item not
            // selected. For example, with 3 items and index 2 selected, the loop below turns it
            // off.
            this.helpButton.Enabled = (this.c76lTHSleg.SelectedItems.Count != 0 && this.c76lTHSleg.Items.Count > 1);

            foreach (int index in this.c76lTHSleg.SelectedIndices)
            {
                if (index == this.c76lTHSleg.Items.Count - 1)
                {
                    this.helpButton.Enabled = false;
                    break;
                }
            }

            // Final rule for convertButton: the same as helpButton, except selecting the first
            // item turns it off. With 3 items and index 2 selected it stays on; with index 0
            // selected it goes off.
            this.convertButton.Enabled = this.c76lTHSleg.SelectedItems.Count != 0 && this.c76lTHSleg.Items.Count > 1;

            foreach (int index in this.c76lTHSleg.SelectedIndices)
            {
                if (index == 0)
                {
                    this.convertButton.Enabled = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Falls back to appPersonalProfileDir when Arsl8b9Lkv is null or holds no
        /// LastOutputFolder_PN value. Otherwise it returns the stored folder with a separator added
        /// or not, chosen by a StringEndsWith test on outputFolderBox's text rather than on the
        /// stored value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetOutputFolder()
        {
            if (this.Arsl8b9Lkv == null || this.IsNullOrEmptyString(this.Arsl8b9Lkv.GetString(Main.LastOutputFolder_PN)))
            {
                return appPersonalProfileDir;
            }
            return (string)this.ConcatStrings(this.Arsl8b9Lkv.GetString(Main.LastOutputFolder_PN), this.StringEndsWith(this.GetControlText(this.outputFolderBox), "") ? "" : "\\");
        }

        /// <summary>
        /// Applies the culture to every form locMgr manages, then saves it. The extender is told
        /// last, with this form as argument, so it sees the updated UI.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ApplyCulture(String culture)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(
                    (string)this.ConcatStrings("OnSelectCultureFinished(): culture saved in app props:", culture));
            }
            this.locMgr.ApplyCultureForAll(culture);
            this.locMgr.WriteCurrentCulture();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Calling onCultureChanged(), main form:");
            }
            this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Loads the named theme, then reapplies it with backgrounds recreated. The extender
        /// receives both the form and themeLoader so it can read the new theme.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReloadTheme(String theme)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(
                    (string)this.ConcatStrings("OnSelectThemeFinished(): theme saved in app props:", theme));
            }
            this.themeLoader.Load(theme);
            this.SetTheme(true);
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Calling onAppThemeChanged(), main form:");
            }
            this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, this.themeLoader, null);
        }

        /// <summary>
        /// Handler for an update-check event; it passes false to CheckForUpdates.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void HandleUpdateCheck(object sender, EventArgs e)
        {
            this.CheckForUpdates(false);
        }

        /// <summary>
        /// Cancels the running conversion first, then notifies the extender, so the extender sees
        /// processing already stopped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void CancelProcessing()
        {
            this.EnsureAvConverter().Cancel();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Before notifying extender");
            }
            this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        /// <summary>
        /// Never returns false: a missing converter raises ModuleMissingException instead, so the
        /// return value is only reached as true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool CheckForPrerequisites()
        {
            bool installed = this.CheckAvConverterInstalled();

            if (!installed)
            {
                throw new AlnoZa.AppFxApi.ModuleMissingException("App module is missing.");
            }

            return installed;
        }

        /// <summary>
        /// Must be paired with AfterSetCulture, which shows the relocated controls again and
        /// resumes the layout suspended here, in reverse order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BeforeSetCulture()
        {
            this.SuspendControlLayout(this);

            foreach (Control control in this.GetRelocatedControls())
            {
                this.SetControlVisible(control, false);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AfterSetCulture()
        {
            foreach (Control control in this.GetRelocatedControls())
            {
                this.SetControlVisible(control, true);
            }

            this.ResumeControlLayout(this);
        }

        /// <summary>
        /// Rebuilds the culture-dependent parts of the form: the title with version, the progress
        /// caption, the category list and the border host state. It reads this.presets, so
        /// LoadPresets must have run first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetCulture(String culture)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace("onSelectCulture(), this culture:" + culture);
            }

            this.SetControlText(this, GetAppTitleWithVersion());

            if (this.borderAdjuster.Initialized)
            {
                // The host flag is true only when the presets have exactly one category and it
                // equals "Misc".
                this.SetHostFlag(this.borderAdjuster, this.presets.Categories.Count == 1 && this.presets.Categories[0].Equals("Misc"));
            }

            this.CreateProgressForm().SetCaptionBase((string)this.GetConversionProgressMessage(), true);

            // The handler is detached while LoadCategories refills categoryBox, so the refill does
            // not fire OnCategoryChanged; it is attached again afterwards.
            this.RemoveSelectedIndexChangedHandler(this.categoryBox, new EventHandler(this.OnCategoryChanged));
            this.LoadCategories();
            this.AddSelectedIndexChangedHandler(this.categoryBox, new EventHandler(this.OnCategoryChanged));

            if (this.borderAdjuster.Initialized)
            {
                this.SetHostState(this.borderAdjuster, this.themeLoader.IsBorderless);
            }

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Calling onCultureChanged(), main form:");
            }

            this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // When the list holds items, ShutdownPlayer is called with the list as sender.
            if (this.c76lTHSleg.Items.Count > 0)
            {
                this.ShutdownPlayer(this.c76lTHSleg, new EventArgs());
            }
        }

        /// <summary>
        /// Does nothing until themeLoader has loaded a theme. A borderless theme drops the 3D
        /// border of the list and the output folder box before the base class and ApplyTheme run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetTheme(bool createBackgrounds)
        {
            if (!this.themeLoader.Loaded)
            {
                return;
            }

            this.SetListViewBorderStyle(this.c76lTHSleg, (this.themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D));
            this.SetTextBoxBorderStyle(this.outputFolderBox, (this.themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D));

            if (this.borderAdjuster.Initialized)
            {
                this.borderAdjuster.Adjust(this.themeLoader.IsBorderless, true);
            }

            base.SetTheme(createBackgrounds);

            this.ApplyTheme(true);
        }

        /// <summary>
        /// Expects a preset to be selected, because SelectedPreset's result is dereferenced without
        /// a check. The converter gets the items, the preset and a flag for writing a playlist.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void StartConversion(System.Collections.Generic.IList<AlnoZa.Utils.ConversionItem> items)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug("Called convert(ccs)");
            }
            bool isMp3 = (this.SelectedPreset().Extension.ToLower() == AlnoZa.Utils.AudioFormat.GetFormatExt(AlnoZa.Utils.AudioFormat.ID.MP3));

            // The playlist flag needs all of these: tags can be read, the SaveiTunesPlaylist_PN
            // option equals 1, the iTunesPlaylistEnabled_PN property is true, and the preset
            // extension is MP3 or ".mp2". An exception while reading either setting leaves that
            // part false.
            bool iTunes = false;
            try
            {
                iTunes = (this.CanReadTags() && this.optionsProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1);
            }
            catch { }

            bool iTunesPlaylistEnabled = false;
            try
            {
                iTunesPlaylistEnabled = AlnoZa.Utils.FormattingFunctions.IsTrueValue(this.propman[Main.iTunesPlaylistEnabled_PN]);
            }
            catch { }

            iTunes &= iTunesPlaylistEnabled;

            iTunes &= (isMp3 || this.SelectedPreset().Extension.ToLower() == ".mp2");

            // The progress form is set to 1 on both bars before Convert is called.
            this.progressDialog = this.CreateProgressForm();
            this.progressDialog.SetProgress(1);
            this.progressDialog.SetTotalProgress(1);

            AlnoZa.Utils.Preset p = this.SelectedPreset();

            if (AlnoZa.AppFx.LocalizableForm.Log.IsInfoEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Info(
                    String.Format("Started converting with preset '{0}', '{1}'",
                    p.Name, p.Description));
            }

            this.EnsureAvConverter().Convert(items, p, iTunes);

            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug("Returned from convert(ccs)");
            }
        }

        /// <summary>
        /// Returns null when presetBox has no selection. Otherwise it unwraps the CustomListItem's
        /// Object, and the as-cast gives null when that object is not a Preset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        AlnoZa.Utils.Preset SelectedPreset()
        {
            if (this.presetBox.SelectedItem == null)
            {
                return null;
            }
            return
                (this.presetBox.SelectedItem as AlnoZa.Utils.CustomListItem<AlnoZa.Utils.CustomListItemRow>)
                .Object as AlnoZa.Utils.Preset;
        }

        /// <summary>
        /// Sets the output name in place and returns the same item. The name is the input name
        /// without extension, passed through the name format form and MakeSafeName, then placed
        /// under GetOutputFolder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        AlnoZa.Utils.ConversionItem AssignOutFileName(AlnoZa.Utils.ConversionItem item)
        {
            item.OutFileName =
                (string)this.CombinePaths(
					this.GetOutputFolder(),
					AlnoZa.Utils.FileUtils.MakeSafeName(
						this.GetNameFormatForm().MakeName(
							(string)this.GetFileNameWithoutExt(item.FileName), true)));
            return item;
        }

        /// <summary>
        /// The index i counts selected items when selectedOnly is true, otherwise all list items.
        /// This method only reads addedNames, so the caller must add each name it accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        AlnoZa.Utils.ConversionItem PrepareOutputItem(
            int i,
            String ext,
            bool selectedOnly,
            List<String> addedNames)
        {
            AlnoZa.Utils.ConversionItem item;
            if (selectedOnly)
            {
                item = (AlnoZa.Utils.ConversionItem)this.c76lTHSleg.SelectedItems[i].Tag;
            }
            else
            {
                item = (AlnoZa.Utils.ConversionItem)this.c76lTHSleg.Items[i].Tag;
            }
            this.AssignOutFileName(item);

            // This existence check runs before the extension is fixed below, so it tests the name
            // exactly as AssignOutFileName built it.
            if (System.IO.File.Exists(item.OutFileName))
            {
                item.OutFileName =
                    AlnoZa.Utils.FileUtils.AppendIndexToFileName(item.OutFileName);
            }

            String name = System.IO.Path.GetFileNameWithoutExtension(item.OutFileName);

            // Names are compared without extension, so "song.wav" and "song.mp3" count as the same
            // name.
            if (addedNames.Contains(name))
            {
                item.OutFileName =
                    System.IO.Path.GetDirectoryName(item.OutFileName) + System.IO.Path.DirectorySeparatorChar +
                    AlnoZa.Utils.FileUtils.AppendIndexToFileName(name) +
                    System.IO.Path.GetExtension(item.OutFileName);
            }

            // The extensions are compared ignoring case. With ext ".mp3", "track.MP3" is kept,
            // while "track" (extension "") becomes "track.mp3" and "track.wav" becomes
            // "track.mp3".
            if (System.IO.Path.GetExtension(item.OutFileName).ToLower() != ext.ToLower())
            {
                item.OutFileName = System.IO.Path.ChangeExtension(item.OutFileName, ext);
            }

            return item;
        }
    }
}
