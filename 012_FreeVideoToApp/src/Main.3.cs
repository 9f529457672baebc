/*
 * Part of the main form that finishes a conversion run and sets up the category and preset
 * pickers, button images and theme-driven labels. When the background worker completes,
 * OnWorkerCompleted counts errors and plays a finish sound. It then notifies the app extender and
 * either shuts the machine down or shows a final status in the progress form; SetProgress marshals
 * to the UI thread and restarts loadTimer. InitializeView fills the category combo and wires
 * OnCategoryChanged before LoadCategories restores a selection. PopulatePresets filters presets by
 * category, and FindCategoryIndex matches a category by its localized display text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.AVConverter;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    /// <summary>
    /// Summary description for Main.
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Log.IsTraceEnabled) Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1004));
            progressDialog.RemoveLastProcessString();
            Text = GetAppTitleWithVersion();

            if (e.Cancelled)
            {
                GetProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }
            showOfferScreen = true;

            // Only non-null entries in ErrorInfos count as failures, so a list padded with nulls
            // still yields zero errors.
            int errorCount = 0;
            foreach (BasicErrorInfo bei in EnsureAvConverter().ErrorInfos)
            {
                if (bei != null)
                    errorCount++;
            }

            // The built message goes only to the log, at Error level when failures exist and at
            // Info level otherwise.
            StringBuilder sb = new StringBuilder();
            Functions.FinishSound sound;
            if (errorCount > 0)
            {
                sound = Functions.FinishSound.Stopped;
                sb.AppendFormat(ResourceStrings.ResourceKeys.q2HPv9tfm(1050), errorCount.ToString(), Environment.NewLine);
                if (Log.IsErrorEnabled)
                    Log.Error(sb.ToString());
            }
            else
            {
                sound = Functions.FinishSound.Success;
                sb.Append(FormattingFunctions.MessageNoErrors);
                if (Log.IsInfoEnabled)
                    Log.Info(sb.ToString());
            }
            Functions.PlayFinishSound(sound);

            if (Log.IsTraceEnabled) Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1142));
            appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(SelectedPreset.VideoWidth, SelectedPreset.VideoHeight), null);

            if (Log.IsTraceEnabled) Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1232));
            appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, Yt639bejk(), errorCount);

            // With the shutdown option set to 1, the machine is shut down and the method returns
            // before any completion status is added to the progress form.
            if (optionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1308));
                Functions.Shutdown(false, true);
                SetProgress(50);
                return;
            }

            // Picks the final status by comparing errors with list items: 0 of 5 shows success, 2
            // of 5 shows the continue warning, and 5 of 5 shows the nothing-converted error.
            if (errorCount == 0)
            {
                GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
            }
            else if (errorCount < fileListView.Items.Count)
            {
                GetProgressForm().AddProcessString(CommonStrings.Warning_PressContinueToConvertAllItems, FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
            }
            else
            {
                GetProgressForm().AddProcessString(CommonStrings.MessageNoConversions_FilesArentConverted, FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
            }
            GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

            // For runs started from dropped files, the completed progress form is hidden again and
            // SetProgress(0) is called.
            if (hasDroppedFiles)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1366));
                SetProgress(0);
            }

            if (Log.IsTraceEnabled)
                Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(1418));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetProgress(int prb)
        {
            if (InvokeRequired)
            {
                Invoke(new VoidIntDelegate(SetProgress), new object[] { prb });
                return;
            }
            // Resets elapsedTicks and stores the value in layoutMargin before enabling loadTimer.
            elapsedTicks = 0;
            layoutMargin = prb;
            loadTimer.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCategories()
        {
            int nIdx = categoryComboBox.SelectedIndex;
            categoryComboBox.Items.Clear();
            foreach (string category in presets.Categories)
            {
                string localized = fallbackResources.GetString(category);
                categoryComboBox.Items.Add(string.IsNullOrEmpty(localized) ? category : localized);
            }

            // With no current selection, the saved index is used; its fallback is SelectedIndex,
            // which is -1 after Clear.
            if (nIdx == -1)
                nIdx = appProps.Get<int>(LastCategoryIndex_PN, categoryComboBox.SelectedIndex);

            // An index that is -1 or past the end falls back to the default category, which
            // FindCategoryIndex may also report as -1.
            if (nIdx < categoryComboBox.Items.Count && nIdx != -1)
                categoryComboBox.SelectedIndex = nIdx;
            else
                categoryComboBox.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulatePresets(int categoryIndex)
        {
            if (categoryIndex >= presets.Categories.Count)
                categoryIndex = 0;
            if (categoryIndex == -1)
                return;

            int prevIdx = presetComboBox.SelectedIndex;
            string category = presets.Categories[categoryIndex];

            IList<Preset> new_presets = new List<Preset>();
            foreach (Preset preset in presets.Presets)
            {
                // The category comparison is an exact, case-sensitive match against the raw,
                // unlocalized name.
                if (string.Equals(preset.Category, category))
                    new_presets.Add(preset);
            }

            presetComboBox.SetItems(GuiLib.CreateCustomItemsList(new_presets));

            // Keeps the previous position if it still fits the new list, otherwise tries the saved
            // preset index and then 0.
            if (prevIdx < presetComboBox.Items.Count && prevIdx != -1)
            {
                presetComboBox.SelectedIndex = prevIdx;
            }
            else if (presetComboBox.Items.Count > 0)
            {
                int nIdx = appProps.Get<int>(LastPresetIndex_PN, 0);
                if (nIdx != -1 && nIdx < presetComboBox.Items.Count)
                    presetComboBox.SelectedIndex = nIdx;
                else
                    presetComboBox.SelectedIndex = 0;
            }
            presetComboBox.EndUpdate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int FindCategoryIndex(string category)
        {
            // Translates the name the same way the combo is filled, so IndexOf compares against
            // displayed text; it returns -1 when nothing matches.
            string localized = fallbackResources.GetString(category);
            if (!string.IsNullOrEmpty(localized))
                category = localized;
            return categoryComboBox.Items.IndexOf(category);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeControls()
        {
            // Any failure loading the embedded button images is swallowed, leaving the buttons
            // with whatever images they already had.
            try
            {
                settingsButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.ResourceKeys.q2HPv9tfm(1464)));
                aboutButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.ResourceKeys.q2HPv9tfm(1530)));
                convertButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.ResourceKeys.q2HPv9tfm(1600)));
                closeButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.ResourceKeys.q2HPv9tfm(1698)));
            }
            catch
            {
            }

            // The second convert button stays visible only when the tags-editing property reads as
            // true.
            if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
                convertButton2.Visible = false;

            // An empty filter from GetInputFileFilter is replaced by the generic all-video filter.
            openFileDialog.Filter = GetInputFileFilter();
            if (string.IsNullOrEmpty(openFileDialog.Filter))
                openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeView()
        {
            // Classic theme is assumed when the native IsThemeActive call returns 0.
            isClassicTheme = NativeMethods.IsThemeActive() == 0;

            categoryComboBox.Items.Clear();
            foreach (string category in presets.Categories)
            {
                string localized = fallbackResources.GetString(category);
                categoryComboBox.Items.Add(string.IsNullOrEmpty(localized) ? category : localized);
            }
            // The handler is attached before LoadCategories, so the selection that LoadCategories
            // sets raises OnCategoryChanged and fills the presets.
            categoryComboBox.SelectedIndexChanged += new EventHandler(this.OnCategoryChanged);

            LoadCategories();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyTheme(bool refresh)
        {
            // Layout adjustment runs only on refresh, and Apply runs afterwards.
            if (refresh)
                adjuster.Adjust(themeLoader.IsBorderless, refresh);

            string showHint = null;
            if (themeLoader.Loaded)
                showHint = themeLoader.GetProperty(ResourceStrings.ResourceKeys.q2HPv9tfm(1780));
            // The hint shows unless a loaded theme explicitly sets its property to a false value;
            // a missing or empty value keeps it visible, and the caption label follows the hint.
            hintLabel.Visible = (string.IsNullOrEmpty(showHint) || !FormattingFunctions.IsFalseValue(showHint));
            captionLabel.Visible = hintLabel.Visible;

            if (refresh)
                adjuster.Apply();
        }
    }
}
