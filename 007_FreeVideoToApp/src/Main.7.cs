/*
 * Event handlers for the main window: file drag-and-drop, reordering of the file list, preset and
 * category selection, the options and naming dialogs, and a timed close. Most handlers read or
 * change the shared form state (fileListView, the category and preset combos, settings,
 * cacheSettings, optionProps, presets) and then hand off to helpers such as AddFileToList,
 * PopulatePresets and UpdateControlStates. The options and idle handlers also route named actions
 * through appExtender, so an extension can react before and after configuration changes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

#endregion

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Events handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTabKeyDown(object sender, KeyEventArgs e)
        {
            // Any key other than Tab marks the output folder box through its Tag; pressing Tab
            // leaves the Tag unchanged.
            if (e.KeyCode != Keys.Tab)
            {
                outputFolderTextBox.Tag = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCategoryIndexChanged(object sender, EventArgs e)
        {
            // Presets are refilled for the new category before the index is saved to settings
            // under LastCategoryIndex_PN.
            PopulatePresets(((ComboBox) sender).SelectedIndex);
            settings.Set(LastCategoryIndex_PN, ((ComboBox) sender).SelectedIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIdleCheckButtons(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("hret!");
            }
            // Runs on idle and asks the extender to run its CheckButtonsState action with no
            // sender, settings or extra arguments.
            appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNoOpEvent(object sender, EventArgs e)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFilesDropped(object sender, DragEventArgs e)
        {
            // GetData yields null when the drop carries no file list, and the handler then returns
            // without changes.
            string[] sl = (string[]) e.Data.GetData(DataFormats.FileDrop);
            if (sl == null)
            {
                return;
            }

            for (int i = 0; i < sl.Length; ++i)
            {
                string s = sl[i];
                // A file is kept only if its lower-cased extension appears anywhere in the open
                // dialog's filter text; for example "Clip.MP4" becomes ".mp4" and passes if the
                // filter string contains ".mp4".
                if (!openFileDialog.Filter.Contains(Path.GetExtension(s).ToLower()))
                    continue;
                try
                {
                    AddFileToList(s);
                }
                catch (FileAdditionException ex)
                {
                    // A file already in the list is skipped silently; other addition errors are
                    // logged and the loop goes on with the next file.
                    if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
                        Log.Error(ex.Message);
                }
            }

            if (fileListView.Items.Count > 0)
            {
                // Scrolls to the last row so newly added files are visible, then refreshes the
                // layout and control states.
                fileListView.EnsureVisible(fileListView.Items.Count - 1);
            }
            borderAdjuster.Adjust();
            UpdateControlStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Every drag is offered as a copy; file filtering happens only on drop.
            e.Effect = DragDropEffects.Copy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRemoveSelectedItems(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();

            // Returns early when nothing is selected or when the first selected row is row 0,
            // since that row has no row above it to swap with.
            if (fileListView.SelectedIndices.Count == 0 || fileListView.SelectedIndices[0] < 1)
            {
                fileListView.EndUpdate();
                return;
            }

            // Each selected row is swapped with the row above it, in ascending index order, so an
            // upper selected row moves before the row below it reaches its old slot; the selection
            // and focus follow each moved row.
            foreach (int index in fileListView.SelectedIndices)
            {
                // The items are cloned because a ListViewItem can belong to only one list at a
                // time, so one cannot be assigned to another slot while it is still in the list.
                ListViewItem item = fileListView.Items[index].Clone() as ListViewItem;
                fileListView.Items[index] = fileListView.Items[index - 1].Clone() as ListViewItem;
                fileListView.Items[index - 1] = item;
                fileListView.EndUpdate();

                fileListView.Items[index].Selected = false;
                fileListView.Items[index - 1].Focused = true;
                fileListView.Items[index - 1].Selected = true;
                fileListView.Items[index - 1].EnsureVisible();
            }

            fileListView.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMoveSelectedItems(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();

            int selectedCount = fileListView.SelectedIndices.Count;
            // Returns when nothing is selected or when the last selected row is already the bottom
            // row, since that row cannot move down.
            if (selectedCount == 0 ||
                fileListView.SelectedIndices[selectedCount - 1] > fileListView.Items.Count - 2)
            {
                fileListView.EndUpdate();
                return;
            }

            // Walks the selection from the bottom up so each row swaps with the one below before a
            // higher selected row moves into its place; for example, with rows {1,3} selected in
            // five items, row 3 swaps with 4 first, then row 1 with 2.
            for (int i = selectedCount - 1; i >= 0; i--)
            {
                int rowIndex = fileListView.SelectedIndices[i];
                ListViewItem item = fileListView.Items[rowIndex].Clone() as ListViewItem;
                fileListView.Items[rowIndex] = fileListView.Items[rowIndex + 1].Clone() as ListViewItem;
                fileListView.Items[rowIndex + 1] = item;
                fileListView.EndUpdate();

                fileListView.Items[rowIndex].Selected = false;
                fileListView.Items[rowIndex + 1].Focused = true;
                fileListView.Items[rowIndex + 1].Selected = true;
                fileListView.Items[rowIndex + 1].EnsureVisible();
            }

            fileListView.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPresetEditClick(object sender, EventArgs e)
        {
            Preset p;
            IPresetEditor ed = GetPresetEditor();

            if (ed == null)
            {
                return;
            }

            // Both indices are kept before the dialog opens because the combos are rebuilt
            // afterwards.
            int categoryIndex = categoryCombo.SelectedIndex;
            int presetIndex = presetCombo.SelectedIndex;

            // The editor gets the supported formats, codecs and extensions from converter
            // instances, plus the extender, which is stored only when it is real and not already
            // cached.
            cacheSettings.Set(ed.SupportedFormatsPropName, CreateConverter().SupportedVideoFormats);
            cacheSettings.Set(ed.SupportedCodecsPropName, CreateConverter().SupportedVideoCodecs);
            if (!(appExtender is DummyExtender) && !cacheSettings.ContainsKey(ed.ExtenderPropName))
            {
                cacheSettings.Set(ed.ExtenderPropName, appExtender);
            }
            cacheSettings.Set(ed.ExtensionsPropName, CreateConverter().VideoExtensions);
            ed.Presets = presets;

            // With no preset selected, the editor starts from a new empty Preset.
            Preset current = presetCombo.SelectedItem != null
                ? (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset
                : new Preset();

            if (ed.ShowModal(this, cacheSettings, current, out p))
            {
                presets = ed.Presets;
                presets.Save();
                PopulatePresets(categoryCombo.SelectedIndex);

                categoryCombo.Items.Clear();
                foreach (string category in presets.Categories)
                {
                    categoryCombo.Items.Add(category);
                }

                // An index that no longer fits the rebuilt category list falls back to 0.
                if (categoryIndex >= categoryCombo.Items.Count)
                {
                    categoryIndex = 0;
                }
                PopulateCategories();
                categoryCombo.SelectedIndex = categoryIndex;

                // The old preset index is restored only when it is above 0 and still in range;
                // otherwise the first preset is chosen, or -1 if the list is empty.
                if (presetIndex < presetCombo.Items.Count && presetIndex > 0)
                {
                    presetCombo.SelectedIndex = presetIndex;
                }
                else
                {
                    presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;
                }
                presetCombo.Refresh();
                categoryCombo.Refresh();
            }

            // p comes from the dialog's out parameter and is selected whenever it is non-null,
            // even if ShowModal returned false.
            if (p != null)
            {
                SelectPreset(p);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Adds the timer interval in milliseconds on each tick; with an interval of 100 and
            // progressValue 1000, the form closes on the eleventh tick, when 1100 exceeds 1000.
            elapsedTicks += (sender as Timer).Interval;
            if (elapsedTicks > progressValue)
            {
                Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOptionsClicked(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(StringTable.Get(4152));
            }

            string iTunesPlaylistEnabled = propman[iTunesPlaylistEnabled_PN];
            // iTunes availability is checked only when the stored setting is non-empty and matches
            // neither of the two listed string-table values; in every other case it is reported as
            // not installed.
            if (!string.IsNullOrEmpty(iTunesPlaylistEnabled) &&
                iTunesPlaylistEnabled != StringTable.Get(4200) &&
                iTunesPlaylistEnabled != StringTable.Get(4214))
            {
                optionProps.Set(OptionsForm.ITunesInstalled_PN, CheckAvailability());
            }
            else
            {
                optionProps.Set(OptionsForm.ITunesInstalled_PN, false);
            }

            optionProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
            optionProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
            optionProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
            optionProps.Set(Defs.PN.VersionStr.ToString(), versionStr);
            GetOptionsForm();

            if (Log.IsTraceEnabled)
            {
                Log.Trace(StringTable.Get(4220));
            }
            // The before and after actions bracket the dialog, and ConfigurationChanged fires
            // whether or not the user confirmed.
            appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, settings, null);

            if (GetOptionsForm().ShowModal(optionProps) == DialogResult.OK)
            {
                ((IPropsSaveToHelper) optionProps).SaveTo(new RegistryPropsWriter(appRegKey));
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(StringTable.Get(4326));
            }
            appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, settings, null);

            if (Log.IsDebugEnabled)
            {
                Log.Debug(StringTable.Get(4420));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExtensionChanged(object sender, EventArgs e)
        {
            // The dialog gets the current preset's extension before it is shown, so the sample
            // name uses it.
            GetNameFormatForm().Extension = GetPresetExtension();
            GetNameFormatForm().ShowDialog(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConversionListClicked(object sender, EventArgs e)
        {
            IList<ConversionItem> conversionParameters = CreateConversionItems(true);
            
            // The conversion items are applied to the selected files only if the tags dialog is
            // confirmed.
            if (GetTagsForm().ShowModal(this, conversionParameters))
            {                
                ApplyItemsToSelection(conversionParameters);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClosingNoOp(object sender, CancelEventArgs e)
        {
        }

        #endregion Events handlers
    }
}
