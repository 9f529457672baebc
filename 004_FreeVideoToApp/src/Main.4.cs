/*
 * Handles the main window's response to language and theme changes, the enabling of its list
 * buttons, the output folder lookup, the prerequisite check, preset loading and cancelling a
 * conversion. BeforeSetCulture hides every control and suspends layout, and AfterSetCulture undoes
 * both, so the two bracket a culture switch. ApplyCulture and ApplyTheme pass the choice to the
 * localization manager or the theme loader and then notify the extender through DoAction so it can
 * react. SetTheme ends by calling RefreshBorderState. Presets are read from a per-user copy of the
 * application's preset file, with one recovery attempt if that copy fails to load.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Supplementary Form Methods
        /// <summary>
        /// Must be followed by AfterSetCulture, because only that method resumes the layout
        /// suspended here and shows the controls again.
        /// </summary>
        public override void BeforeSetCulture()
        {
            this.SuspendLayout();
            foreach (System.Windows.Forms.Control ctlTmp in GetAllControls())
            {
                ctlTmp.Visible = false;
            }
        }

        public override void AfterSetCulture()
        {
            foreach (System.Windows.Forms.Control ctlTmp in GetAllControls())
            {
                // This makes every control visible, including any that were already hidden before
                // BeforeSetCulture ran.
                ctlTmp.Visible = true;
            }
            this.ResumeLayout();
        }
        #endregion

        #region LocalizableForm Overrides

        public override void SetCulture(string culture)
        {
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2470) + culture);

            this.Text = GetAppTitleWithVersion();
            if (fileListManager.Initialized)
            {
                // The list counts as single-category only when there is exactly one category and
                // its name equals the resolved resource string; two categories, or one with a
                // different name, give false.
                fileListManager.IsSingleCategory = presets.Categories.Count == 1 && string.Equals(presets.Categories[0], StringResources.Resolver.TryGetString(2508));
            }
            GetProgressForm().SetCaptionBase(Application.ProductName, true);

            // The handler is detached while the combo box is refilled, so repopulating the
            // categories does not run OnCategorySelectedIndexChanged as if a category had been
            // picked.
            this.categoryComboBox.SelectedIndexChanged -= this.OnCategorySelectedIndexChanged;
            LoadCategories();
            this.categoryComboBox.SelectedIndexChanged += this.OnCategorySelectedIndexChanged;

            if (fileListManager.Initialized)
            {
                fileListManager.IsBorderless = themeLoader.IsBorderless;
            }
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2514));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);

            // When the list holds items, the timer tick handler runs once now instead of waiting
            // for the next tick.
            if (fileListView.Items.Count > 0)
            {
                HandleTimerTick(fileListView, new EventArgs());
            }
        }
        #endregion

        public override void SetTheme(bool createBackgrounds)
        {
            // Until a theme has been loaded nothing changes, and the base SetTheme is not called
            // either.
            if (!themeLoader.Loaded)
            {
                return;
            }
            // A borderless theme removes the 3D border from both the file list and the output
            // folder box.
            this.fileListView.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            this.outputFolderTextBox.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            if (fileListManager.Initialized)
            {
                fileListManager.Adjust(themeLoader.IsBorderless, true);
            }
            // The base theme is applied after the local border styles are set.
            // RefreshBorderState(true) then runs the file list adjustment again and reloads the
            // caption buttons.
            base.SetTheme(createBackgrounds);
            this.RefreshBorderState(true);
        }

        /// <summary>
        /// With adjust false, only the visibility of the theme labels is recomputed; true also
        /// adjusts the file list manager and reloads its caption buttons.
        /// </summary>
        private void RefreshBorderState(bool adjust)
        {
            if (adjust)
            {
                fileListManager.Adjust(themeLoader.IsBorderless, adjust);
            }
            string sEnabled = null;
            if (themeLoader.Loaded)
            {
                sEnabled = themeLoader.GetProperty(StringResources.Resolver.TryGetString(1780));
            }
            // The theme labels stay visible unless the theme sets this property to a value that
            // FormattingFunctions treats as false. A missing or empty property, or an unloaded
            // theme, leaves them shown.
            themePropertyLabel.Visible = string.IsNullOrEmpty(sEnabled) || !FormattingFunctions.IsFalseValue(sEnabled);
            themeValueLabel.Visible = themePropertyLabel.Visible;
            if (adjust)
            {
                fileListManager.ReloadCaptionButtons();
            }
        }

        private void ApplyCulture(string culture)
        {
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2036) + culture);
            // The culture is applied first and then written as the current culture, before the
            // extender is notified.
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2102));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
        }

        private void ApplyTheme(string theme)
        {
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2188) + theme);
            themeLoader.Load(theme);
            // The theme loader is passed to the extender so it can read the newly loaded theme.
            SetTheme(true);
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2260));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
        }

        private void UpdateButtonStates()
        {
            removeButton.Enabled = fileListView.SelectedIndices.Count > 0;
            // With DummyExtender, Process simply mirrors Remove and is enabled when at least one
            // row is selected. Any other extender is asked through CheckButtonsState to set the
            // button states itself.
            if (appExtender is AlnoZa.AppFxApi.DummyExtender)
            {
                processButton.Enabled = removeButton.Enabled;
            }
            else
            {
                if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(1936));
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
            }
            clearButton.Enabled = fileListView.Items.Count > 0;

            moveUpButton.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
            moveDownButton.Enabled = moveUpButton.Enabled;

            // Both move buttons need a selection and at least two rows. Move Up is then disabled
            // if the selection includes the last row, and Move Down if it includes row 0. For
            // example, with three rows and row 0 selected, Move Up is enabled and Move Down is
            // disabled.
            moveUpButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == fileListView.Items.Count - 1)
                {
                    moveUpButton.Enabled = false;
                }
            }

            moveDownButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
            foreach (int index in fileListView.SelectedIndices)
            {
                if (index == 0)
                {
                    moveDownButton.Enabled = false;
                }
            }
        }

        private string GetOutputFolder()
        {
            // The personal profile directory is used when there is no properties provider or no
            // stored last output folder.
            if (propsProvider == null || string.IsNullOrEmpty(propsProvider.GetString(LastOutputFolder_PN)))
            {
                return appPersonalProfileDir;
            }
            // A separator resource is appended to the stored folder unless the output folder text
            // box text already ends with the checked suffix; the test reads the text box, not the
            // stored value.
            return propsProvider.GetString(LastOutputFolder_PN) + (outputFolderTextBox.Text.EndsWith(StringResources.Resolver.TryGetString(2024)) ? "" : StringResources.Resolver.TryGetString(2030));
        }

        /// <summary>
        /// Checks for prerequisites
        /// </summary>
        /// <exception>ModuleMissingException</exception>
        protected override bool CheckForPrerequisites()
        {
            // This either returns true or throws ModuleMissingException.
            bool prerequisitesFound = ArePrerequisitesInstalled();
            if (!prerequisitesFound)
            {
                throw new ModuleMissingException(StringResources.Resolver.TryGetString(2444));
            }
            return prerequisitesFound;
        }

        #region Presets

        /// <summary>
        /// Loads presets from xml file
        /// </summary>
        /// <returns>true if succeed</returns>
        protected override bool LoadPresets()
        {
            // Every call, including the retry below, starts from a new PresetCollection.
            presets = new PresetCollection();

            string strProfileFileName = GetProfileXmlFileName();
            string strLocalPresetsFileName = Path.Combine(appRoamingDir, StringResources.Resolver.TryGetString(1834), strProfileFileName);
            // AppPath is joined by plain concatenation, not Path.Combine, so the file name is
            // appended directly to that value.
            string strApplicationPresetsFileName = propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()] + strProfileFileName;

            // The application's copy is seeded only when no user copy exists, so an existing user
            // file is kept. If the copy fails, both paths are logged and the method returns false.
            if (!File.Exists(strLocalPresetsFileName))
            {
                try
                {
                    File.Copy(strApplicationPresetsFileName, strLocalPresetsFileName);
                }
                catch
                {
                    if (LocalizableForm.Log.IsErrorEnabled)
                        LocalizableForm.Log.Error(
                            StringResources.Resolver.TryGetString(1840) + strApplicationPresetsFileName +
                            StringResources.Resolver.TryGetString(1884) + strLocalPresetsFileName +
                            StringResources.Resolver.TryGetString(1892));
                    return false;
                }
            }

            try
            {
                presets.Load(strLocalPresetsFileName);
            }
            catch (Exception)
            {
                // kfYd6Obub7 limits recovery to one attempt. On the first failure, the file that
                // failed to load is moved aside to a name built from its directory, resource
                // strings and original name, with FileUtils appending an index to the name, and
                // the recursive call then seeds a fresh copy. A later failure returns false.
                if (!kfYd6Obub7)
                {
                    kfYd6Obub7 = true;
                    string destinationFileName = Path.GetDirectoryName(strLocalPresetsFileName) + StringResources.Resolver.TryGetString(1898) + Path.GetFileNameWithoutExtension(strLocalPresetsFileName) + StringResources.Resolver.TryGetString(1904) + Path.GetExtension(strLocalPresetsFileName);
                    destinationFileName = FileUtils.AppendIndexToFileName(destinationFileName);
                    File.Move(strLocalPresetsFileName, destinationFileName);
                    return LoadPresets(); // Try once again after the broken file was moved aside
                }
                return false;
            }
            return true;
        }

        #endregion Presets

        #region Processing

        private void CancelProcessing()
        {
            // The cancel request goes through the converter returned by CreateConverter, and the
            // extender is told only after that.
            CreateConverter().Cancel();
            if (Log.IsTraceEnabled) Log.Trace(StringResources.Resolver.TryGetString(2348));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
        }

        #endregion

        #region ultraSharp eventhandlers

        private void OnUpdateCheckRequested(object sender, System.EventArgs e)
        {
            // The update check runs with its argument set to false.
            CheckForUpdates(false);
        }

        #endregion
    }
}
