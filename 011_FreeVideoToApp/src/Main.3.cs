/*
 * Prepares the main window's button images, file filter and category and preset combo boxes, sets
 * the status labels' visibility from the theme, and handles the end of a conversion run.
 * InitializeCategories fills the category list and attaches OnCategoryChanged before
 * LoadCategories picks a selection. LoadPresets2 fills the preset combo with presets from one
 * category and restores a selection. OnConversionCompleted counts converter errors, plays a finish
 * sound and notifies appExtender. It then either shuts down or adds a result line to the progress
 * form, and UpdateProgress restarts progressTimer with a new count.
 */
using System;
using AlnoZa;
using AlnoZa.Utils;
using AlnoZa.Controls;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Resources;
using AlnoZa.DialogForms;
using System.ComponentModel;
using System.Text;
using AlnoZa.AppFx;
using System.Collections.Generic;
using AlnoZa.AppFxApi;
using System.Runtime.CompilerServices;
using Loader;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
	{
        #region Initialization methods
        void InitializeControls()
        {
            // Any failure to load an image is swallowed, so a missing resource leaves the buttons
            // without images instead of stopping initialization.
            try
            {
                addButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(NativeLoader.DecryptString(1464)));
                mergeButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(NativeLoader.DecryptString(1530)));
                downButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(NativeLoader.DecryptString(1600)));
                aboutButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(NativeLoader.DecryptString(1698)));
            }
            catch { }
            // browseButton is hidden unless the tags-editing property reads as a true value.
            if (!AlnoZa.Utils.FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
                browseButton.Visible = false;

            addFilesDialog.Filter = GetInputFileFilter();
            // Falls back to the generic video filter when GetInputFileFilter yields null or an
            // empty string.
            if (string.IsNullOrEmpty(addFilesDialog.Filter))
                addFilesDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
        }

        void InitializeCategories()
        {
            // IsThemeActive returning 0 marks the classic theme.
            isClassicTheme = AlnoZa.Utils.NativeMethods.IsThemeActive() == 0;

            categoryBox.Items.Clear();
            foreach (string s in presetCollection.Categories)
            {
                string name = iconResources.GetString(s);
                // Shows the localized name when iconResources has one, else the raw key, so item
                // indices match presetCollection.Categories.
                categoryBox.Items.Add((string.IsNullOrEmpty(name)) ? s : name);
            }

            // The handler is attached before LoadCategories, so the SelectedIndex it sets can
            // raise OnCategoryChanged.
            categoryBox.SelectedIndexChanged += new EventHandler(OnCategoryChanged);
            LoadCategories();
        }

        void LoadCategories()
        {
            // Read before Clear, because clearing the items drops the selection to -1.
            int current = categoryBox.SelectedIndex;
            categoryBox.Items.Clear();

            foreach (string s in presetCollection.Categories)
            {
                string name = iconResources.GetString(s);
                categoryBox.Items.Add((string.IsNullOrEmpty(name)) ? s : name);
            }

            // The saved index is used only when nothing was selected; its default is the current
            // SelectedIndex, which is -1 after the refill.
            if (current == -1)
                current = settings.Get<int>(LastCategoryIndex_PN, categoryBox.SelectedIndex);

            // Example: a saved index of 7 with 5 categories falls back to the default category,
            // and FindCategoryIndex returns -1 if that name is not listed.
            if (current >= categoryBox.Items.Count || current == -1)
                categoryBox.SelectedIndex = FindCategoryIndex(presetCollection.DefaultCategory);
            else
                categoryBox.SelectedIndex = current;
        }

        int FindCategoryIndex(string category)
        {
            // Combo items hold display names, so the key is translated before searching.
            string name = iconResources.GetString(category);
            if (!string.IsNullOrEmpty(name))
                category = name;
            return categoryBox.Items.IndexOf(category);
        }

        void LoadPresets2(int categoryIndex)
        {
            // An index past the end becomes 0 (9 with 4 categories gives 0), and -1 returns
            // without touching the preset list.
            if (categoryIndex >= presetCollection.Categories.Count)
                categoryIndex = 0;
            if (categoryIndex == -1)
                return;

            // Kept so the same position can be reselected after SetItems replaces the items.
            int selected = presetCombo.SelectedIndex;
            IList<Preset> allPresets = presetCollection.Presets;
            IList<Preset> items = new List<Preset>();
            string currentCategory = presetCollection.Categories[categoryIndex];

            foreach (Preset p in allPresets)
            {
                if (p.Category == currentCategory)
                    items.Add(p);
            }
            presetCombo.SetItems(GuiLib.CreateCustomItemsList(items));

            // Example: previous selection 3 and a new category with 2 presets uses the saved
            // LastPresetIndex_PN, and uses 0 if that saved value is -1 or too large.
            if (selected < presetCombo.Items.Count && selected != -1)
                presetCombo.SelectedIndex = selected;
            else if (presetCombo.Items.Count > 0)
            {
                int presetNumber = settings.Get<int>(LastPresetIndex_PN, 0);

                if (presetNumber == -1 || presetNumber >= presetCombo.Items.Count)
                    presetCombo.SelectedIndex = 0;
                else
                    presetCombo.SelectedIndex = presetNumber;
            }

            presetCombo.Refresh();
        }
        #endregion

        void ApplyWindowTheme(bool adjustFrame)
        {
            // The frame is adjusted and refreshed only when adjustFrame is true; the labels are
            // updated either way.
            if (adjustFrame)
                FbmX9FTamo.Adjust(themeLoader.IsBorderless, adjustFrame);

            string value = null;
            if (themeLoader.Loaded)
                value = themeLoader.GetProperty(NativeLoader.DecryptString(1780));

            // The labels stay visible when no theme is loaded or the property is empty, and hide
            // only when it reads as a false value; sizeLabel follows statusLabel.
            statusLabel.Visible = string.IsNullOrEmpty(value) || !AlnoZa.Utils.FormattingFunctions.IsFalseValue(value);
            sizeLabel.Visible = statusLabel.Visible;

            if (adjustFrame)
                FbmX9FTamo.Refresh();
        }

        void UpdateProgress(int value)
        {
            // Called off the UI thread, it re-enters itself through a blocking Invoke so the timer
            // and fields are set on the UI thread.
            if (InvokeRequired)
            {
                VoidIntDelegate callback = new VoidIntDelegate(UpdateProgress);
                Invoke(callback, new object[] { value });
                return;
            }
            elapsedTicks = 0;
            itemCount = value;
            progressTimer.Enabled = true;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
    		if( LocalizableForm.Log.IsTraceEnabled )
    			LocalizableForm.Log.Trace(NativeLoader.DecryptString(1004));
    		// The last process string is removed before any result line is added.
    		progressDialog.RemoveLastProcessString();
            Text = GetAppTitleWithVersion();
            // On cancel, the progress form is hidden and the sound, extender actions, shutdown and
            // result line are all skipped.
            if (e.Cancelled)
            {
                GetProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }
            showOfferScreen = true;

            int errorsCount = 0;
            // Only non-null entries count as errors.
            foreach (BasicErrorInfo info in GetAVConverter().ErrorInfos)
            {
                if (info != null)
                    ++errorsCount;
            }

    		StringBuilder sb = new StringBuilder();
            Functions.FinishSound finishSound;
            // With errors, the formatted message gets the count and a newline and is logged at
            // error level; otherwise the conversion summary is logged at info level.
            if (errorsCount > 0)
            {
                finishSound = Functions.FinishSound.Stopped;
                sb.AppendFormat(NativeLoader.DecryptString(1050), errorsCount.ToString(), Environment.NewLine);
                if (LocalizableForm.Log.IsErrorEnabled)
                    LocalizableForm.Log.Error(sb.ToString());
            }
            else
            {
                finishSound = Functions.FinishSound.Success;
                sb.Append(GetConversionSummary());
                if (LocalizableForm.Log.IsInfoEnabled)
                    LocalizableForm.Log.Info(sb.ToString());
            }
            Functions.PlayFinishSound(finishSound);

            if( LocalizableForm.Log.IsTraceEnabled )
            	LocalizableForm.Log.Trace(NativeLoader.DecryptString(1142));
            // The selected preset's video width and height are passed as a Point.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAllItemsComplete.ToString(), null,
                new Point(SelectedPreset.VideoWidth, SelectedPreset.VideoHeight), null);

            if( LocalizableForm.Log.IsTraceEnabled )
            	LocalizableForm.Log.Trace(NativeLoader.DecryptString(1232));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(),
                errorsCount);

            // When the shutdown option equals 1, Shutdown is called and then UpdateProgress(50),
            // and the method returns before any result line is added.
            if (appProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
            {
                GetProgressForm().HideAndClear();
                if( LocalizableForm.Log.IsTraceEnabled )
                	LocalizableForm.Log.Trace(NativeLoader.DecryptString(1308));
                AlnoZa.Utils.Functions.Shutdown(false, true);
                UpdateProgress(50);
                return;
            }

            // Example: 2 errors among 5 listed files gives the info line in the current color; 5
            // or more errors gives the failure line in the error color.
            if (errorsCount == 0)
                GetProgressForm().AddProcessString(new AlnoZa.AppFxApi.ProcessingString(AlnoZa.AppFxApi.ProcessingString.StringKind.Success));
            else if (errorsCount < fileList.Items.Count)
                GetProgressForm().AddProcessString(StrScheme.StrProgress.OperationSuccessfullyCompleted,
                    FormProgress.CommonIcons.Info, GetProgressForm().GetColor(AlnoZa.AppFxApi.ProgressColorKind.Current));
            else
                GetProgressForm().AddProcessString(StrScheme.StrProgress.OperationFailed, FormProgress.CommonIcons.Error,
                    GetProgressForm().GetColor(AlnoZa.AppFxApi.ProgressColorKind.Error));

            GetProgressForm().DisplayMode = AlnoZa.AppFxApi.ProgressDisplayMode.Completed;

            // When hasFiles is set, the progress form is hidden and UpdateProgress(0) restarts the
            // timer with a zero count.
            if (hasFiles)
            {
                GetProgressForm().HideAndClear();
                if( LocalizableForm.Log.IsTraceEnabled )
                	LocalizableForm.Log.Trace(NativeLoader.DecryptString(1366));
                UpdateProgress(0);
            }
            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace(NativeLoader.DecryptString(1418));
        }
    }
}
