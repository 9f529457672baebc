/*
 * Handles the end of a video conversion run and populates the category and preset choosers for the
 * main form. When conversion completes, it counts the converter's error entries, logs and plays a
 * finish sound, and fires the extender's completion actions. It then either shuts the machine down
 * or writes a success, partial or failure line to the progress form, and restarts the update timer
 * through ScheduleProgressUpdate. InitCategoryCombo fills the category combo, attaches
 * OnCategoryChanged and calls LoadCategories, whose selection picks which presets
 * LoadPresetsForCategory shows by matching each preset's Category to the raw category key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using System.Drawing;

using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.AVConverter;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        ///  Check encoder result for different types of errors
        /// </summary>
        void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1004));
            ProgressDialog.RemoveLastProcessString();
            Text = GetAppTitleWithVersion();

            // A cancelled run only hides and clears the progress form and clears showOfferScreen;
            // it skips the sound, the extender actions and the shutdown option.
            if (e.Cancelled)
            {
                EnsureProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }
            showOfferScreen = true;

            // result is the number of non-null entries in the converter's ErrorInfos, so null
            // slots are not counted as failures.
            int   result = 0;
            foreach (BasicErrorInfo bei in CreateConverter().ErrorInfos)
            {
                if (bei != null)
                    result++;
            }

            StringBuilder s = new StringBuilder();
            Functions.FinishSound finishSound;

            // With result 2, the finish sound is Stopped and the message is formatted with the
            // text "2"; with result 0 the Success sound is used.
            if (result > 0)
            {
                finishSound = Functions.FinishSound.Stopped;
                s.AppendFormat(StringTables.ResourceKeys.du(1050), result.ToString(), f8kyZKXchJhlfSCsNi());
                if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                    AlnoZa.AppFx.LocalizableForm.Log.Error(s.ToString());
            }
            else
            {
                finishSound = Functions.FinishSound.Success;
                yau1PMlgGWJEkUbgqT(s, bb());
                if (AlnoZa.AppFx.LocalizableForm.Log.IsInfoEnabled)
                    AlnoZa.AppFx.LocalizableForm.Log.Info(s.ToString());
            }

            Functions.PlayFinishSound(finishSound);

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1142));
            // OnAllItemsComplete receives the selected preset's video width and height packed into
            // a Point, and PostConvert receives the output folder and the error count.
            appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1232));
            appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), result);

            // The shutdown option counts as set only when it is stored as 1, with 0 as the
            // default. In that case the progress form is hidden, the timer restarts at step 50,
            // and the method returns before any completion line is added.
            if (OptionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
            {
                EnsureProgressForm().HideAndClear();
                if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1308));
                Functions.Shutdown(false, true);
                ScheduleProgressUpdate(50);
                return;
            }

            // With 3 files in FileList, 0 errors gives the success line and 1 error gives an info
            // line in the current colour. 3 or more errors give an error line in the error colour.
            if (result == 0)
            { //Success
                EnsureProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
            }
            else if (result < FileList.Items.Count)
            {
                EnsureProgressForm().AddProcessString((string)DAn6wb1lZcxfV6ixnZ(), FormProgress.CommonIcons.Info, EnsureProgressForm().GetColor(ProgressColorKind.Current));
            }
            else
            {
                EnsureProgressForm().AddProcessString((string)l8l9nVuqTcNyQfxVYK(), FormProgress.CommonIcons.Error, EnsureProgressForm().GetColor(ProgressColorKind.Error));
            }

            EnsureProgressForm().DisplayMode = ProgressDisplayMode.Completed;
            // When files remain in the list, the completed progress form is hidden straight away
            // and the update timer restarts at step 0.
            if (HasFiles)
            {
                EnsureProgressForm().HideAndClear();
                if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1366));
                ScheduleProgressUpdate(0);
            }
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1418));
        }

        /// <summary>
        /// Calls from a worker thread are re-run on the UI thread through a blocking Invoke, so
        /// Counter, InitStep and UpdateTimer are only touched on the UI thread.
        /// </summary>
        private void ScheduleProgressUpdate(int p)
        {
            if (InvokeRequired)
            {
                VoidIntDelegate d = new VoidIntDelegate(ScheduleProgressUpdate);
                Invoke(d, new object[1] { p });
                return;
            }
            Counter = 0;
            InitStep = p;
            UpdateTimer.Enabled = true;
        }

        /// <summary>
        /// The selection is saved before the items are cleared, so an existing choice survives a
        /// refresh if it is still in range. Each category key is shown as its localized resource
        /// text, or as the key itself when that text is null or empty.
        /// </summary>
        private void LoadCategories()
        {
            int ci = categoryCombo.SelectedIndex;
            categoryCombo.Items.Clear();
            foreach (string s in presetCollection.Categories)
            {
                string loc = (string)SharedResources.GetObject(s);
                categoryCombo.Items.Add(String.IsNullOrEmpty(loc) ? s : loc);
            }
            // With no prior selection, the index is read from LastCategoryIndex_PN. A stored value
            // past the end, or -1, falls back to the position of the default category's displayed
            // text.
            if (ci == -1)
                ci = Props.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
            if (ci >= categoryCombo.Items.Count || ci == -1)
                categoryCombo.SelectedIndex = GetLocalizedCategory(presetCollection.DefaultCategory);
            else
                categoryCombo.SelectedIndex = ci;
        }

        /// <summary>
        /// An index past the end of Categories is treated as 0, and -1 leaves the preset combo
        /// unchanged.
        /// </summary>
        private void LoadPresetsForCategory(int categoryIndex)
        {
            if (categoryIndex >= presetCollection.Categories.Count)
                categoryIndex = 0;
            if (categoryIndex == -1)
                return;

            int sel_i = presetCombo.SelectedIndex;
            IList<Preset> allPresets = presetCollection.Presets;
            IList<Preset> presets2 = new List<Preset>();
            string c = presetCollection.Categories[categoryIndex];
            foreach (Preset p in allPresets)
                if (String.Equals(p.Category, c))
                    presets2.Add(p);

            presetCombo.SetItems(GuiLib.CreateCustomItemsList(presets2));

            // The previous selection is kept by position, not by preset. Otherwise
            // LastPresetIndex_PN is used when it is in range, and index 0 is used when it is not.
            if (sel_i < presetCombo.Items.Count && sel_i != -1)
            {
                presetCombo.SelectedIndex = sel_i;
            }
            else if (presetCombo.Items.Count > 0)
            {
                int i = Props.Get<int>(LastPresetIndex_PN, 0);
                if (i != -1 && i < presetCombo.Items.Count)
                    presetCombo.SelectedIndex = i;
                else
                    presetCombo.SelectedIndex = 0;
            }
            sfiRdKH2To7OWkKJI48(presetCombo);
        }

        /// <summary>
        /// Translates a raw category key into the text shown in the combo and returns its position
        /// there, or -1 if that text is not listed.
        /// </summary>
        private int GetLocalizedCategory(string s)
        {
            string loc = (string)SharedResources.GetObject(s);
            if (!String.IsNullOrEmpty(loc))
                s = loc;
            return categoryCombo.Items.IndexOf(s);
        }

        void LoadButtonImages()
        {
            try
            {
                // Images come from embedded manifest resources. An exception stops at the failing
                // button and is ignored, so images set before it stay and later buttons keep their
                // old image.
                CancelButton.Image = new System.Drawing.Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTables.ResourceKeys.du(1464)));
                MoveUpButton.Image = new System.Drawing.Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTables.ResourceKeys.du(1530)));
                ConvertButton.Image = new System.Drawing.Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTables.ResourceKeys.du(1600)));
                HelpButton.Image = new System.Drawing.Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTables.ResourceKeys.du(1698)));
            }
            catch
            {
            }
            // The edit button stays visible only when the tags-editing property holds a true
            // value, and an empty input filter falls back to the all-video-formats filter.
            if (!FormattingFunctions.IsTrueValue(propman[App_TagsEditingEnabled_EN]))
                EditButton.Visible = false;
            openFileDialog.Filter = GetInputFileFilter();
            if (String.IsNullOrEmpty(openFileDialog.Filter))
                openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
        }

        void InitCategoryCombo()
        {
            // Busy is true only when IsThemeActive returns 0. The combo is filled here and again
            // inside LoadCategories after the handler is attached, so OnCategoryChanged sees the
            // selection LoadCategories makes.
            Busy = AlnoZa.Utils.NativeMethods.IsThemeActive() == 0;
            categoryCombo.Items.Clear();
            foreach (string s in presetCollection.Categories)
            {
                string loc = (string)SharedResources.GetObject(s);
                categoryCombo.Items.Add(String.IsNullOrEmpty(loc) ? s : loc);
            }
            categoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryChanged);
            LoadCategories();
        }

        /// <summary>
        /// The labels are hidden only when a loaded theme's property holds a false value. A
        /// missing, empty or other value keeps the status and footer labels visible together.
        /// </summary>
        void ApplyThemeBorder(bool show)
        {
            if (show)
                BorderAdjuster.Adjust(themeLoader.IsBorderless, show);
            string armBorderlessByDefault = null;
            if (themeLoader.Loaded)
                armBorderlessByDefault = themeLoader.GetProperty(StringTables.ResourceKeys.du(1780));
            StatusLabel.Visible = String.IsNullOrEmpty(armBorderlessByDefault) || !FormattingFunctions.IsFalseValue(armBorderlessByDefault);
            FooterLabel.Visible = StatusLabel.Visible;
            if (show)
                vr6Tw4yh00D9wEvGII(BorderAdjuster);
        }
    }
}
