/*
 * Runs the tail end of a conversion and keeps the category and preset pickers in step with the
 * preset store. When the background worker finishes, OnWorkerCompleted counts reported errors,
 * plays a finish sound and notifies the app extender. It then either shuts down, or posts a result
 * line on the progress form and, while files are pending, restarts the refresh timer through
 * ScheduleRetry. SetupCategoryList wires the category combo so that LoadCategories picks a
 * category, and LoadPresets2 fills jHGNER5Hie with that category's presets. FindCategoryIndex maps
 * a raw category name to its combo position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;

using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Main converting thread completed processing.
        /// </summary>
        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs o)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("stopping timer!");
            }

            uWeYoRtdey.RemoveLastProcessString();
            this.Text = GetAppTitleWithVersion();

            // A cancelled run hides and clears the progress form, turns the offer screen off and
            // returns before any sound, extender action or result message.
            if (o.Cancelled)
            {
                GetProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }

            showOfferScreen = true;

            int conterr = 0;
            // Only non-null entries count as errors, so a list holding nulls still reports success
            // when every entry is null.
            foreach (BasicErrorInfo errinfo in CreateAvConverter().ErrorInfos)
            {
                if (errinfo != null)
                    conterr = conterr + 1;
            }

            StringBuilder _etip = new StringBuilder();
            AlnoZa.Utils.Functions.FinishSound finish_sound;

            if (conterr > 0)
            {
                finish_sound = AlnoZa.Utils.Functions.FinishSound.Stopped;
                _etip.AppendFormat("Detected {0} errors{1}", conterr.ToString(), Environment.NewLine);

                if (Log.IsErrorEnabled)
                {
                    Log.Error(_etip.ToString());
                }
            }
            else
            {
                finish_sound = AlnoZa.Utils.Functions.FinishSound.Success;
                _etip.Append(Localization.ConversionSuccess);

                if (Log.IsInfoEnabled)
                {
                    Log.Info(_etip.ToString());
                }
            }

            // report finish sound
            AlnoZa.Utils.Functions.PlayFinishSound(finish_sound);

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Disableing input...");
            }

            // The selected preset's width and height go to the extender packed as a Point.
            appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Stopping opertaion timer...");
            }

            // The extender receives the output folder and the error count, so its action can tell
            // a clean run from a failed one.
            appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), conterr);

            // When the shutdown option equals 1, the result message and the pending-files check
            // are skipped and the timer is restarted with 50.
            if (optionProps.Get<int>(OptionsForm.ConvertShutdown_PN, 0) == 1)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled)
                {
                    Log.Trace("Attempt shutdown");
                }
                AlnoZa.Utils.Functions.Shutdown(false, true);
                ScheduleRetry(50);
                return;
            }

            // The message depends on errors against list size: with 5 files, 0 errors gives
            // success, 2 gives the partial notice and 5 or more gives the termination error.
            if (conterr == 0)
            {
                GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
            }
            else if (conterr < fileListView.Items.Count)
            {
                GetProgressForm().AddProcessString(Localization.SomeFilesNotConverted, AlnoZa.DialogForms.FormProgress.CommonIcons.Info, GetProgressForm().GetColor(AlnoZa.AppFxApi.ProgressColorKind.Current));
            }
            else
            {
                GetProgressForm().AddProcessString(Localization.ConversionTerminationError, AlnoZa.DialogForms.FormProgress.CommonIcons.Error, GetProgressForm().GetColor(AlnoZa.AppFxApi.ProgressColorKind.Error));
            }

            GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

            // With files still pending, the form is hidden and the timer restarts with a zero
            // counter.
            if (hasPendingFiles)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled)
                {
                    Log.Trace("wait for completion");
                }
                ScheduleRetry(0);
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Actions are finished");
            }
        }

        private void ScheduleRetry(int prog)
        {
            // The completion event may arrive off the UI thread, so the call is re-posted through
            // BeginInvoke and the timer fields are touched only on the UI thread.
            if (InvokeRequired)
            {
                VoidIntDelegate dSetter = new VoidIntDelegate(ScheduleRetry);
                object[] dParams=new object[1];
                dParams[0]=prog;
                BeginInvoke(dSetter, dParams);
                return;
            }

            // Resetting the tick count before enabling the timer makes each scheduled run start
            // its wait from zero.
            elapsedTicks = 0;
            itemCounter = prog;
            refreshTimer.Enabled = true;
        }

        private void LoadCategories()
        {
            // The current selection is read before Clear so a category already shown survives the
            // reload.
            int index = categoryCombo.SelectedIndex;

            categoryCombo.Items.Clear();
            foreach (string category in presets.Categories)
            {
                // Each entry shows its localized resource text when one exists and otherwise the
                // raw category name, so combo positions match presets.Categories.
                string localized = (string)commonResources.GetObject(category);
                categoryCombo.Items.Add(FormattingFunctions.IsNullOrEmptyString(localized) ? category : localized);
            }

            // With nothing selected, the saved profile index is used, falling back to the combo's
            // own index after the clear.
            if (index == -1)
            {
                index = profileProps.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
            }

            // An out-of-range or missing index falls back to the default category, which may
            // itself resolve to -1 if that name is not in the combo.
            if (index >= categoryCombo.Items.Count || index == -1)
            {
                categoryCombo.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
            }
            else
            {
                categoryCombo.SelectedIndex = index;
            }
        }

        private void LoadPresets2(int ind)
        {
            // An index past the category list wraps to 0, so with 3 categories an index of 5 shows
            // the first one; -1 leaves the preset list untouched.
            if (ind >= presets.Categories.Count)
            {
                ind = 0;
            }
            if (ind == -1)
            {
                return;
            }
            int prInd = jHGNER5Hie.SelectedIndex;
            IList<Preset> ps = presets.Presets;
            string category = presets.Categories[ind];
            IList<Preset> listNew = new List<Preset>();

            // Presets are matched by exact category string, not the localized text shown in the
            // combo.
            foreach (Preset mp in ps)
            {
                if (mp.Category == category)
                {
                    listNew.Add(mp);
                }
            }
            jHGNER5Hie.SetItems(GuiLib.CreateCustomItemsList(listNew));
            // The previous preset position is kept when it still fits the new list; otherwise the
            // saved profile index is used, and 0 when that is -1 or too large.
            if (prInd >= jHGNER5Hie.Items.Count || prInd == -1)
            {
                if (jHGNER5Hie.Items.Count > 0)
                {
                    int lastIndex = profileProps.Get<int>(LastPresetIndex_PN, 0);
                    if (lastIndex == -1 || lastIndex >= jHGNER5Hie.Items.Count)
                    {
                        lastIndex = 0;
                    }
                    jHGNER5Hie.SelectedIndex = lastIndex;
                }
            }
            else
            {
                jHGNER5Hie.SelectedIndex = prInd;
            }
            jHGNER5Hie.Refresh();
        }


        private int FindCategoryIndex(string name)
        {
            int objIndex = 0;
            string index = name;
            // Lookup goes through the localized text first because the combo holds localized
            // entries; IndexOf returns -1 when the name is absent.
            string srtObjIndex = (string)commonResources.GetObject(index);
            if (!FormattingFunctions.IsNullOrEmptyString(srtObjIndex))
            {
                objIndex = categoryCombo.Items.IndexOf(srtObjIndex);
            }
            else
            {
                objIndex = categoryCombo.Items.IndexOf(index);
            }
            return objIndex;
        }

        /// <summary>
        /// Initializes form controls
        /// </summary>
        private void InitializeControls()
        {
            // An exception while loading any image stops the remaining loads and is swallowed, so
            // those buttons keep their previous images.
            try
            {
                helpButton.BackgroundImage = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream("AlnoZa.Images.OpenFileButton.png"));
                moveDownButton2.BackgroundImage = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream("PngNs.btn_options_normal.png"));
                previewButton.BackgroundImage = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream("AlnoZa.Images.AddFileButton.png"));
                cancelButton.BackgroundImage = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream("AlnoZa.Images.ClearFilesButton.png"));
            }
            catch
            {
            }

            // The convert button stays enabled only when the tags editing flag reads as true.
            bool enableTags = FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]);
            if (!enableTags)
            {
                convertButton.Enabled = false;
            }
            addFilesDialog.Filter = this.GetInputFileFilter();
            // An empty filter from GetInputFileFilter is replaced by the generic all-video-formats
            // filter.
            if (FormattingFunctions.IsNullOrEmptyString(addFilesDialog.Filter))
            {
                addFilesDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
            }
        }

        private void SetupCategoryList()
        {
            // A zero result from IsThemeActive means no visual theme is active, which sets the
            // classic flag.
            classicTheme = NativeMethods.IsThemeActive() == 0;

            categoryCombo.Items.Clear();
            foreach (string category in presets.Categories)
            {
                string localized = (string)commonResources.GetObject(category);
                categoryCombo.Items.Add(FormattingFunctions.IsNullOrEmptyString(localized) ? category : localized);
            }

            // The handler is attached before LoadCategories, so the selection that LoadCategories
            // sets raises OnCategoryIndexChanged.
            categoryCombo.SelectedIndexChanged += new System.EventHandler(OnCategoryIndexChanged);

            LoadCategories();
        }
    }
}
