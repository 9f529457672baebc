/*
 * Finishes a batch conversion in the main form and fills the category and preset combo boxes.
 * OnConversionCompleted counts the converter's error entries and plays a finish sound. It then
 * passes completion and post-convert actions to appExtender. After that it either starts a
 * shutdown or adds a result line to the progress form and resets the progress value through
 * SetProgressValue, which moves to the UI thread when needed. SetupView fills the category combo,
 * hooks CategoryChanged and calls LoadCategories to restore a saved or default category, while
 * LoadPresets2 lists only the presets of one category and restores a preset index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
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
        private void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("Enter#" + "OnConversionCompleted");
            }

            progressDialog.RemoveLastProcessString();
            Text = GetAppTitleWithVersion();

            // A cancelled run hides the progress form, turns off the offer screen and returns
            // before any sound, extender action or result line.
            if (e.Cancelled)
            {
                GetProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }

            showOfferScreen = true;

            int nErrorItems = 0;

            // Only non-null entries whose IsError() is true are counted, so entries that report no
            // error leave the count unchanged.
            foreach (BasicErrorInfo errorInfo in CreateConverter().ErrorInfos)
                if (errorInfo != null)
                    if (errorInfo.IsError())
                        nErrorItems++;

            StringBuilder stringBuilder = new StringBuilder();
            Functions.FinishSound sound;

            if (nErrorItems <= 0)
            {
                sound = Functions.FinishSound.Success;
                stringBuilder.Append(Functions.GetMessage("MainWindow_CONVERSIONCOMPLETED"));

                if (Log.IsInfoEnabled)
                {
                    Log.Info(stringBuilder.ToString());
                }
            }
            else
            {
                sound = Functions.FinishSound.Stopped;
                // The "Error" message is formatted with the error count and the file list's item
                // count, for example "2" and "5" when two of five files failed.
                stringBuilder.AppendFormat(Functions.GetMessage("Error"), nErrorItems.ToString(),
                                           fileListView.Items.Count.ToString());

                if (Log.IsErrorEnabled)
                {
                    Log.Error(stringBuilder.ToString());
                }
            }

            Functions.PlayFinishSound(sound);

            if (Log.IsTraceEnabled)
            {
                Log.Trace(@"ffff ProcessButton");
            }

            // The selected preset's video width and height are passed to the extender packed into
            // a Point.
            appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null,
                                 new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight),
                                 null);

            if (Log.IsTraceEnabled)
            {
                Log.Trace("m_app_extender != null");
            }

            // PostConvert receives the form, the output folder and the error count, so the
            // extender can act on partial failures.
            appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), nErrorItems);

            // When the shutdown option equals 1, no result line is added: the progress form is
            // hidden, Functions.Shutdown is called, and the progress value is set to 50 before
            // returning.
            if (optionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
            {
                GetProgressForm().HideAndClear();

                if (Log.IsTraceEnabled)
                {
                    Log.Trace(@"pos 5");
                }

                Functions.Shutdown(false, true);
                SetProgressValue(50);
                return;
            }

            // With 5 files, 0 errors adds a success line, 2 errors adds the "Cancelled" info line,
            // and 5 or more errors add the "Error" line.
            if (nErrorItems == 0)
            {
                GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
            }
            else if (nErrorItems < fileListView.Items.Count)
            {
                GetProgressForm().AddProcessString(Functions.GetMessage("Cancelled"), FormProgress.CommonIcons.Info,
                                                   GetProgressForm().GetColor(ProgressColorKind.Current));
            }
            else
            {
                GetProgressForm().AddProcessString(Functions.GetMessage("Error"), FormProgress.CommonIcons.Error,
                                                   GetProgressForm().GetColor(ProgressColorKind.Error));
            }

            GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

            // With queued files the completed progress form is hidden right after being marked
            // Completed.
            if (hasQueuedFiles)
            {
                GetProgressForm().HideAndClear();

                if (Log.IsTraceEnabled)
                {
                    Log.Trace(@"pos 2");
                }
            }

            SetProgressValue(0);

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Exit#" + "OnConversionCompleted");
            }
        }


        #region Progress Bar

        /// <summary>
        /// When called off the UI thread, the method re-invokes itself through Invoke, which blocks
        /// until the UI thread has run it. On the UI thread it zeroes dialogSpacing, stores val in
        /// dialogMargin and enables refreshTimer.
        /// </summary>
        private void SetProgressValue(int val)
        {
            if (InvokeRequired)
            {
                VoidIntDelegate method = SetProgressValue;
                Invoke(method, new object[] {val});
                return;
            }

            dialogSpacing = 0;
            dialogMargin = val;
            refreshTimer.Enabled = true;
        }

        #endregion

        private void LoadCategories()
        {
            // The index is read before Clear, because clearing the items drops the selection.
            int categoryIndex = categoryCombo.SelectedIndex;

            categoryCombo.Items.Clear();

            foreach (string category in presets.Categories)
            {
                string categoryName = (string) fallbackResources.GetString(category);
                categoryCombo.Items.Add(string.IsNullOrEmpty(categoryName) ? category : categoryName);
            }

            // An index of -1 means nothing was selected, so the saved LastCategoryIndex_PN is
            // used; its fallback is the current SelectedIndex, which after Clear is -1.
            if (categoryIndex == -1)
            {
                categoryIndex = configProps.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
            }

            // An index that is out of range or -1 falls through to the default category; if
            // FindCategoryIndex returns -1, no category ends up selected.
            if (categoryIndex < categoryCombo.Items.Count && categoryIndex != -1)
            {
                categoryCombo.SelectedIndex = categoryIndex;
                return;
            }

            categoryCombo.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
        }

        /// <summary>
        /// The category key is turned into its display text the same way the combo items are built,
        /// so IndexOf can find it.
        /// </summary>
        private int FindCategoryIndex(string category)
        {
            string categoryName = (string) fallbackResources.GetString(category);

            if (!string.IsNullOrEmpty(categoryName))
            {
                category = categoryName;
            }

            return categoryCombo.Items.IndexOf(category);
        }

        private void LoadPresets2(int categoryIndex)
        {
            // An index past the last category is reset to 0, while -1 returns and leaves the
            // preset combo unchanged.
            if (categoryIndex >= presets.Categories.Count)
            {
                categoryIndex = 0;
            }

            if (categoryIndex == -1)
            {
                return;
            }

            // The current preset index is kept across SetItems. For example, index 3 stays
            // selected if the new category has at least 4 presets; otherwise the saved
            // LastPresetIndex_PN is used when it is in range, or else 0.
            int selectedIndex = presetCombo.SelectedIndex;

            IList<Preset> allPresets = presets.Presets;
            IList<Preset> presetList = new List<Preset>();
            string category = presets.Categories[categoryIndex];

            // Categories are matched by exact, case-sensitive string comparison with the preset's
            // Category.
            foreach (Preset preset in allPresets)
                if (string.Equals(preset.Category, category))
                    presetList.Add(preset);

            presetCombo.SetItems(GuiLib.CreateCustomItemsList(presetList));

            if (selectedIndex < presetCombo.Items.Count && selectedIndex != -1)
            {
                presetCombo.SelectedIndex = selectedIndex;
            }
            else if (presetCombo.Items.Count > 0)
            {
                int nLastSelectedPresetInCategory = configProps.Get<int>(LastPresetIndex_PN, 0);

                if (nLastSelectedPresetInCategory != -1 && presetCombo.Items.Count > nLastSelectedPresetInCategory)
                    presetCombo.SelectedIndex = nLastSelectedPresetInCategory;
                else
                    presetCombo.SelectedIndex = 0;
            }

            GuiLib.UpdateDroppedDownValue(presetCombo);
        }

        private void InitializeControls()
        {
            // Any exception while loading the embedded button images is ignored, and the remaining
            // steps still run.
            try
            {
                Assembly assembly = typeof(Main).Assembly;
                convertButton2.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Resources.ConvertButton2.png"));
                exitButton.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Resources.ExitButton.png"));
                aboutButton.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Resources.AboutButton.png"));
                convertButton.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Resources.ConvertButton.png"));
            }
            catch
            {
            }

            // The second browse button is hidden unless the tags-editing property holds a true
            // value.
            if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
            {
                browseButton2.Visible = false;
            }

            openFileDialog.Filter = GetInputFileFilter();

            // When GetInputFileFilter yields null or empty, the generic all-video filter is used
            // instead.
            if (string.IsNullOrEmpty(openFileDialog.Filter))
            {
                openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
            }
        }

        private void SetupView()
        {
            // IsThemeActive returning 0 marks the classic theme.
            isClassicTheme = NativeMethods.IsThemeActive() == 0;

            categoryCombo.Items.Clear();

            foreach (string category in presets.Categories)
            {
                string categoryName = (string) fallbackResources.GetString(category);
                categoryCombo.Items.Add(string.IsNullOrEmpty(categoryName) ? category : categoryName);
            }

            // The handler is attached before LoadCategories, so the selection set there can raise
            // CategoryChanged.
            categoryCombo.SelectedIndexChanged += new EventHandler(CategoryChanged);

            LoadCategories();
        }
    }
}
