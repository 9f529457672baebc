/*
 * Event handlers of the main window that turn user actions into work on shared state: the file
 * list view, the category and preset combos, the preset collection with its property bag, the
 * options property bag and the app extender. Dropped files are filtered by extension and appended
 * to the list, and the move handlers reorder selected rows by swapping clones of neighbouring
 * items. The preset editor and the options dialog are filled from shared property bags before they
 * open. Their results are then saved and pushed back into the combos or the registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormShown(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFilesDropped(object sender, DragEventArgs e)
        {
            // The drop payload is read as a file-drop string array, and each path is checked
            // against the open dialog's filter so only formats that dialog accepts reach the list.
            string[] files = (string[])GetDataByFormat(GetDragData(e), DataFormats.FileDrop);
            string[] filesToOpen = files ?? new string[0];
            for (int i = 0; i < filesToOpen.Length; i++)
            {
                string filePath = filesToOpen[i];
                // This is a plain substring search of the lowercased extension in the whole filter
                // text, so ".MP4" becomes ".mp4" and passes when the filter contains "*.mp4".
                if (!string.IsNullOrEmpty((string)GetFileExtension(filePath)) &&
                    StringContains(GetFileDialogFilter(openFileDialog), ToLowerString(GetFileExtension(filePath))))
                {
                    try
                    {
                        AddFileToList(filePath);
                    }
                    catch (FileAdditionException ex)
                    {
                        if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                            AlnoZa.AppFx.LocalizableForm.Log.Error(ex.Message);
                    }
                }
            }

            // Scrolls to the last row, where new files were appended; the guard is there because
            // an empty list has no row at count - 1.
            if (GetItemCount(GetListViewItems(fileListView)) > 0)
            {
                EnsureListViewItemVisible(fileListView, GetItemCount(GetListViewItems(fileListView)) - 1);
            }
            // Runs after every drop, even when no file matched, so the view and button states
            // always follow the current list.
            ResetConversionView(dragState);
            UpdateButtonStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered for any dragged data; unsupported content is only filtered out
            // later, in the drop handler.
            e.Effect = DragDropEffects.Copy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMoveSelectionUp(object sender, EventArgs e)
        {
            // Every exit path, including the early return, must reach EndListViewUpdate, or the
            // list would stay frozen without repainting.
            BeginListViewUpdate(fileListView);
            // Selected indices are ascending, so position 0 is the topmost selection, and if it is
            // already row 0 the block cannot move. An empty selection skips this test, and the
            // loop below then does nothing.
            if (GetSelectedIndexCount(GetSelectedIndices(fileListView)) != 0 &&
                GetSelectedIndexAt(GetSelectedIndices(fileListView), 0) < 1)
            {
                FocusControl(fileListView);
                EndListViewUpdate(fileListView);
                return;
            }

            IEnumerator selected = (IEnumerator)GetSelectedIndexEnumerator(GetSelectedIndices(fileListView));
            try
            {
                while (AdvanceEnumerator(selected))
                {
                    int idx = (int)GetEnumeratorCurrent(selected);
                    // Each selected row swaps with the row above it by writing clones into both
                    // slots. Going top-down keeps adjacent selections together: with rows 2 and 3
                    // selected, row 2 swaps with row 1, then row 3 swaps with the new row 2,
                    // leaving rows 1 and 2 selected.
                    ListViewItem tempItem = CloneListViewItem(GetListViewItem(GetListViewItems(fileListView), idx)) as ListViewItem;
                    SetListViewItemAt(GetListViewItems(fileListView), idx, CloneListViewItem(GetListViewItem(GetListViewItems(fileListView), idx - 1)) as ListViewItem);
                    SetListViewItemAt(GetListViewItems(fileListView), idx - 1, tempItem);
                    FocusControl(fileListView);
                    // Selection follows the moved row: the slot it left is deselected, and its new
                    // slot is focused, selected and scrolled into view.
                    SetItemSelected(GetListViewItem(GetListViewItems(fileListView), idx), false);
                    SetItemFocused(GetListViewItem(GetListViewItems(fileListView), idx - 1), true);
                    SetItemSelected(GetListViewItem(GetListViewItems(fileListView), idx - 1), true);
                    EnsureItemVisible(GetListViewItem(GetListViewItems(fileListView), idx - 1));
                }
            }
            finally
            {
                // Disposes the enumerator when it supports IDisposable, the same cleanup a foreach
                // loop performs.
                IDisposable disposable = selected as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }

            EndListViewUpdate(fileListView);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMoveSelection(object sender, EventArgs e)
        {
            BeginListViewUpdate(fileListView);
            int selectedCount = GetSelectedIndexCount(GetSelectedIndices(fileListView));
            // The last selected index is the bottommost one, and a value above count - 2 means it
            // is the final row. With 5 rows, index 4 blocks the move and index 3 is allowed.
            if (selectedCount != 0 &&
                GetSelectedIndexAt(GetSelectedIndices(fileListView), selectedCount - 1) > GetItemCount(GetListViewItems(fileListView)) - 2)
            {
                FocusControl(fileListView);
                EndListViewUpdate(fileListView);
                return;
            }

            // Walks the selection bottom-up so no row is swapped into a slot another selected row
            // still has to leave. With rows 2 and 3 of 5 selected, row 3 swaps with row 4, then
            // row 2 with row 3, giving rows 3 and 4.
            for (int i = selectedCount - 1; i >= 0; i--)
            {
                int idx = GetSelectedIndexAt(GetSelectedIndices(fileListView), i);
                ListViewItem tempItem = CloneListViewItem(GetListViewItem(GetListViewItems(fileListView), idx)) as ListViewItem;
                SetListViewItemAt(GetListViewItems(fileListView), idx, CloneListViewItem(GetListViewItem(GetListViewItems(fileListView), idx + 1)) as ListViewItem);
                SetListViewItemAt(GetListViewItems(fileListView), idx + 1, tempItem);
                FocusControl(fileListView);
                SetItemSelected(GetListViewItem(GetListViewItems(fileListView), idx), false);
                SetItemFocused(GetListViewItem(GetListViewItems(fileListView), idx + 1), true);
                SetItemSelected(GetListViewItem(GetListViewItems(fileListView), idx + 1), true);
                EnsureItemVisible(GetListViewItem(GetListViewItems(fileListView), idx + 1));
            }

            EndListViewUpdate(fileListView);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEditPresets(object sender, EventArgs e)
        {
            AlnoZa.PresetEditor.IPresetEditor presetEditor = GetPresetEditor();
            if (presetEditor == null)
            {
                return;
            }

            // Both positions are captured before the editor opens, so the same category and preset
            // can be reselected after the lists are rebuilt.
            int categoryIndex = GetSelectedIndex(categoryCombo);
            int presetIndex = GetSelectedIndex(presetCombo);
            // Supported formats, codecs and video extensions reach the editor through presetProps,
            // and these keys are overwritten on every opening.
            presetProps.Set((string)GetPresetFormatList(presetEditor), (object)GetVideoCapabilities().SupportedVideoFormats);
            presetProps.Set((string)GetPresetCodecList(presetEditor), (object)GetVideoCapabilities().SupportedVideoCodecs);
            // The extender is added only when it is not a DummyExtender, and only if presetProps
            // has no entry under that key yet.
            if (!(appExtender is DummyExtender) && !presetProps.ContainsKey((string)GetPresetAppExtender(presetEditor)))
            {
                presetProps.Set((string)GetPresetAppExtender(presetEditor), (object)appExtender);
            }
            presetProps.Set((string)GetPresetVideoExtensionList(presetEditor), (object)GetVideoCapabilities().VideoExtensions);
            InitPresetEditor(presetEditor, presets);

            Preset currentPreset;
            if (GetSelectedComboItem(presetCombo) != null)
            {
                // The combo item wraps the preset in its Object property; with nothing selected,
                // the editor starts from an empty Preset.
                currentPreset = (GetSelectedComboItem(presetCombo) as CustomListItem<CustomListItemRow>).Object as Preset;
            }
            else
            {
                currentPreset = new Preset();
            }

            Preset selectedPreset;
            if (presetEditor.ShowModal(this, presetProps, currentPreset, out selectedPreset))
            {
                // On confirmation, the editor's collection replaces the current presets and is
                // saved before the combos are rebuilt from it.
                presets = (PresetCollection)GetPresetCollection2(presetEditor);
                presets.Save();
                LoadPresets2(GetSelectedIndex(categoryCombo));
                ClearComboBoxItems(GetComboBoxItems(categoryCombo));
                foreach (string category in presets.Categories)
                {
                    AddComboBoxItem(GetComboBoxItems(categoryCombo), category);
                }

                // The saved category position may be gone if categories were removed, so it falls
                // back to the first category.
                if (categoryIndex >= GetComboBoxCount(GetComboBoxItems(categoryCombo)))
                {
                    categoryIndex = 0;
                }
                LoadCategories();
                SetSelectedIndex(categoryCombo, categoryIndex);

                // Position 0 and any position past the new end both resolve to the first preset,
                // or to -1 (no selection) when the combo is empty. For example, a saved position 5
                // with only 3 presets left selects position 0.
                if (presetIndex >= GetComboBoxCount(GetComboBoxItems(presetCombo)) || presetIndex <= 0)
                {
                    SetSelectedIndex(presetCombo, GetComboBoxCount(GetComboBoxItems(presetCombo)) > 0 ? 0 : -1);
                }
                else
                {
                    SetSelectedIndex(presetCombo, presetIndex);
                }
                RefreshControl(presetCombo);
                RefreshControl(categoryCombo);
            }

            // This check runs whether or not the dialog was confirmed, so a preset chosen in the
            // editor is selected even when ShowModal returns false.
            if (selectedPreset != null)
            {
                SelectPreset(selectedPreset);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Adds the timer interval on every tick and closes the form once the running total
            // exceeds lastInvokedValue. With an interval of 100 and a limit of 1000, the 11th tick
            // reaches 1100 and closes it.
            elapsedTicks += GetTimerInterval(sender as Timer);
            if (elapsedTicks > lastInvokedValue)
            {
                CloseForm(this);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveSettings(object sender, EventArgs e)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug(Lookup.ResourceLookup.GetString(4152));
            }

            // The iTunes-installed option comes from ResolveCachedFlag only when the playlist
            // property holds a value other than two resource strings. An empty value, or either of
            // those strings, forces it to false.
            string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
            if (!IsNullOrEmptyString(playlistEnabled) &&
                IsStringDifferent(playlistEnabled, Lookup.ResourceLookup.GetString(4200)) &&
                IsStringDifferent(playlistEnabled, Lookup.ResourceLookup.GetString(4214)))
            {
                optionsProps.Set(OptionsForm.ITunesInstalled_PN, (object)ResolveCachedFlag());
            }
            else
            {
                optionsProps.Set(OptionsForm.ITunesInstalled_PN, (object)false);
            }

            // The theme list, the theme name (empty when no theme loader exists), the culture and
            // the version are refreshed on every opening.
            optionsProps.Set(AlnoZa.AppFxApi.Defs.PN.AvailableThemes.ToString(), (object)availableThemes);
            optionsProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
            optionsProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
            optionsProps.Set(AlnoZa.AppFxApi.Defs.PN.VersionStr.ToString(), versionStr);
            GetOptionsForm();

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(Lookup.ResourceLookup.GetString(4220));
            }
            // Extenders are notified before the dialog opens and again after it closes; the second
            // notice fires whether the dialog was confirmed or cancelled.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.BeforeConfigurationChanged.ToString(), this, settings, null);

            // Only an OK result writes the options under appRegKey; a cancelled dialog leaves the
            // stored settings as they were.
            if (GetOptionsForm().ShowModal(optionsProps) == DialogResult.OK)
            {
                ((IPropsSaveToHelper)optionsProps).SaveTo((IPropsWriter)new RegistryPropsWriter(appRegKey));
            }

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(Lookup.ResourceLookup.GetString(4326));
            }
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ConfigurationChanged.ToString(), this, settings, null);

            if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Debug(Lookup.ResourceLookup.GetString(4420));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveFileDialogOpening(object sender, EventArgs e)
        {
            // The name-format form gets the current preset's extension first, then is shown as a
            // dialog owned by the main window.
            GetNameFormatForm().Extension = GetPresetExtension();
            ShowFormDialog(GetNameFormatForm(), this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnShowConversionDialog(object sender, EventArgs e)
        {
            IList<ConversionItem> items = CollectConversionItems(true);
            // Only a true result from the tags form writes the possibly edited items back over the
            // selected entries.
            if (GetTagsForm().ShowModal(this, items))
            {
                ReplaceSelectedItems(items);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormClosing2(object sender, CancelEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHelpClick(object sender, EventArgs e)
        {
            // Local help is preferred: when the file at the application path exists, it is started
            // with the current thread's culture name as its argument.
            System.Diagnostics.Process procStart = new System.Diagnostics.Process();
            SetProcessFileName(GetProcessStartInfo(procStart), AlnoZa.Utils.Functions.GetAppPath(appAsmName));
            if (FileExists(GetProcessFileName(GetProcessStartInfo(procStart))))
            {
                SetProcessArguments(GetProcessStartInfo(procStart), GetCultureName(GetThreadCurrentCulture(GetCurrentThread())));
                StartProcess(procStart);
                return;
            }

            // Otherwise a web address is built from the root URL, then a locale segment (formatted
            // from a resource string, only when a locale id exists for the culture), then the
            // program page path. The address is then started as a process.
            StringBuilder url = new StringBuilder(AlnoZa.Utils.Programs.CompanyRootUrl);
            string locStr = AlnoZa.Utils.LocaleUtils.GetDvsLocaleId((string)GetCultureName(GetThreadCurrentCulture(GetCurrentThread())), false);
            if (!IsNullOrEmptyString(locStr))
            {
                AppendFormatOneArg(url, Lookup.ResourceLookup.GetString(4468), locStr);
            }
            AppendText(url, AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(AlnoZa.Utils.Programs.ID.FreeDVDVideoConverter));
            StartProcessByPath(url.ToString());
        }
    }
}
