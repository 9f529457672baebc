/*
 * Event handlers for the main form. They react to edits of the output path, category changes, idle
 * ticks, file drag and drop, moving rows in the file list, and the preset and options dialogs.
 * Dialog handlers first fill a shared property bag (FormatProps or AppProps) and then show the
 * dialog modally. Preset edits are then saved and the category and preset combos rebuilt, while
 * option changes are saved to the registry. The app extender gets idle and configuration-change
 * notifications through DoAction with action names from Defs.ACT.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

using Utils=AlnoZa.Utils;
using DialogForms=AlnoZa.DialogForms;
using VideoUtils=AlnoZa.VideoUtils;

using PE=AlnoZa.PresetEditor;
using AV = AlnoZa.AVConverter;
using Controls=AlnoZa.Controls;

using ConvProps=AlnoZa.AVConverter;

namespace FreeVideoToApp
{
    /// <summary>
    /// The main application form.
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        void OnPathKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Tab)
            {
                // Any key except Tab sets the box's Tag to true; Tab only moves focus and leaves
                // the flag as it was.
                outputFolderBox.Tag = true;
            }
        }


        void OnCategoryChanged(object sender, EventArgs e)
        {
            // Presets are reloaded for the new index before the index is stored, so UserProps
            // keeps the last category shown, including -1 when nothing is selected.
            LoadPresets2((sender as ComboBox).SelectedIndex);
            UserProps.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
        }

        void OnIdleCheckButtons(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled) Log.Trace("Timer_CheckButtonState_Tick");
            // Button state checking is handed to the extender as the CheckButtonsState action,
            // with no sender, props or argument.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
        }

        void OnUnused(object sender, EventArgs e)
        {
        }

        void OnFileDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // GetData yields null when the dragged data is not a file list, so nothing is added
            // and the list is not refreshed.
            if (files == null) return;

            foreach (string file_name in files)
            {
                // A file is kept only if it has an extension whose lowercase form appears in the
                // open dialog's filter text; for example "Clip.MP4" is tested as ".mp4".
                if (Path.GetExtension(file_name).Length > 0 && openFileDialog.Filter.Contains(Path.GetExtension(file_name).ToLower()))
                {
                    try
                    {
                        AddFileToList(file_name);
                    }
                    catch (FileAdditionException ex)
                    {
                        // Files already in the list are skipped silently, other addition failures
                        // are only logged, and the loop goes on to the next file.
                        if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
                            Log.Error(ex.Message);
                    }
                }
            }

            if (fileListView.Items.Count > 0)
            {
                fileListView.EnsureVisible(fileListView.Items.Count - 1);
            }
            FrameAdjuster.Adjust();
            RefreshButtonStates();
        }

        void OnFileDragEnter(object sender, DragEventArgs e)
        {
            // Every drag is offered as a copy; files are filtered only when they are dropped.
            e.Effect = DragDropEffects.Copy;
        }

        void OnRemoveSelectedClick(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();
            // Nothing moves when there is no selection or the first selected row is already at the
            // top; EndUpdate balances the BeginUpdate above.
            if (fileListView.SelectedIndices.Count == 0 || fileListView.SelectedIndices[0] < 1)
            {
                fileListView.EndUpdate();
                return;
            }

            ListViewItem item = null;

            // Each selected row trades places with the row above it through clones, and the
            // selection and focus then follow the row to its new place.
            foreach (int i in fileListView.SelectedIndices)
            {
                item = fileListView.Items[i].Clone() as ListViewItem;
                fileListView.Items[i] = fileListView.Items[i - 1].Clone() as ListViewItem;
                fileListView.Items[i - 1] = item;
                fileListView.EndUpdate();
                fileListView.Items[i].Selected = false;
                fileListView.Items[i - 1].Focused = true;
                fileListView.Items[i - 1].Selected = true;
                fileListView.Items[i - 1].EnsureVisible();
            }
            fileListView.Focus();
        }

        void OnMoveItemClick(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();
            int count = fileListView.SelectedIndices.Count;
            // The last selected row must be at most Count-2 to have a row below it; with 5 rows, a
            // selection ending at index 4 returns at once.
            if (count == 0 ||
                fileListView.SelectedIndices[count - 1] > fileListView.Items.Count - 2)
            {
                fileListView.EndUpdate();
                return;
            }

            int pos;
            ListViewItem item;
            // Rows are moved from the bottom of the selection upward; with rows 1 and 2 selected,
            // row 2 swaps with 3 first, then row 1 with 2, so the block shifts down by one.
            for (int j = count - 1; j >= 0; --j)
            {
                pos = fileListView.SelectedIndices[j];
                item = fileListView.Items[pos].Clone() as ListViewItem;
                fileListView.Items[pos] = fileListView.Items[pos + 1].Clone() as ListViewItem;
                fileListView.Items[pos + 1] = item;
                fileListView.EndUpdate();
                fileListView.Items[pos].Selected = false;
                fileListView.Items[pos + 1].Focused = true;
                fileListView.Items[pos + 1].Selected = true;
                fileListView.Items[pos + 1].EnsureVisible();
            }
            fileListView.Focus();
        }

        void OnPresetEditClick(object sender, EventArgs e)
        {
            PE.IPresetEditor presetForm = GetPresetEditor();
            if (presetForm == null) return;

            int categoryIndex = CategoryCombo.SelectedIndex;
            int presetIndex = PresetCombo.SelectedIndex;

            // The editor receives the converter's formats, codecs and extensions under property
            // names it declares itself, and the extender only when it is not a DummyExtender and
            // not set before.
            FormatProps.Set(presetForm.FormatsPropName, CreateConverter().SupportedVideoFormats);
            FormatProps.Set(presetForm.CodecsPropName, CreateConverter().SupportedVideoCodecs);
            if (!(appExtender is DummyExtender) && !FormatProps.ContainsKey(presetForm.AppExtenderPropName))
            {
                FormatProps.Set(presetForm.AppExtenderPropName, appExtender);
            }
            FormatProps.Set(presetForm.ExtensionsPropName, CreateConverter().VideoExtensions);
            presetForm.Presets = Presets;

            Utils.Preset currentPreset;
            if (PresetCombo.SelectedItem != null)
            {
                currentPreset = (PresetCombo.SelectedItem as Utils.CustomListItem<Utils.CustomListItemRow>).Object as Utils.Preset;
            }
            else
            {
                // With no preset selected, the editor starts from a new empty Preset.
                currentPreset = new Utils.Preset();
            }

            Utils.Preset preset;
            // On a true result the edited presets replace the form's own, are saved, and both
            // combos are rebuilt from them.
            if (presetForm.ShowModal(this, FormatProps, currentPreset, out preset))
            {
                Presets = presetForm.Presets;
                Presets.Save();
                LoadPresets2(CategoryCombo.SelectedIndex);

                CategoryCombo.Items.Clear();
                foreach (string category in Presets.Categories)
                {
                    CategoryCombo.Items.Add(category);
                }
                // A stored category index beyond the new category count falls back to 0.
                if (categoryIndex >= CategoryCombo.Items.Count)
                {
                    categoryIndex = 0;
                }
                LoadCategories();
                CategoryCombo.SelectedIndex = categoryIndex;

                // The old preset index is restored only when it is above 0 and still in range;
                // otherwise the first preset is chosen, or -1 if the list is empty.
                if (presetIndex < PresetCombo.Items.Count && presetIndex > 0)
                {
                    PresetCombo.SelectedIndex = presetIndex;
                }
                else
                {
                    PresetCombo.SelectedIndex = PresetCombo.Items.Count > 0 ? 0 : -1;
                }

                PresetCombo.Refresh();
                CategoryCombo.Refresh();
            }

            // The returned preset is passed on whenever it is non-null, even if ShowModal returned
            // false.
            if (preset != null)
            {
                DyaVFOC1p(preset);
            }
        }

        private void OnProgressTick(object sender, EventArgs e)
        {
            // Each tick adds the timer's Interval in milliseconds; with a 500 ms interval and a
            // threshold of 3000, the form closes on the seventh tick, when the total reaches 3500.
            RetryCount += (sender as System.Windows.Forms.Timer).Interval;
            if (RetryCount > WidcSjd4RI)
            {
                Close();
            }
        }

        private void OnApplySettings(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled) Log.Debug(Images.Messages.k4ccMNdhX(4152));

            string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
            // The iTunes check runs only when the playlist setting is non-empty and matches
            // neither of the two message values; otherwise iTunes is recorded as not installed.
            if (!string.IsNullOrEmpty(playlistEnabled) &&
                playlistEnabled != Images.Messages.k4ccMNdhX(4200) &&
                playlistEnabled != Images.Messages.k4ccMNdhX(4214))
            {
                AppProps.Set(OptionsForm.ITunesInstalled_PN, OE7aifTWL());
            }
            else
            {
                AppProps.Set(OptionsForm.ITunesInstalled_PN, false);
            }

            AppProps.Set(AlnoZa.AppFxApi.Defs.PN.AvailableThemes.ToString(), availableThemes);
            // When no theme loader exists, the current theme is stored as an empty string.
            AppProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
            AppProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
            AppProps.Set(AlnoZa.AppFxApi.Defs.PN.VersionStr.ToString(), versionStr);

            GetOptionsForm();

            if (Log.IsTraceEnabled) Log.Trace(Images.Messages.k4ccMNdhX(4220));
            // The extender is notified before the dialog opens and again after it closes, whether
            // or not the user confirmed.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.BeforeConfigurationChanged.ToString(), this, UserProps, null);

            // AppProps are written to the application's registry key only when the dialog returns
            // OK.
            if (GetOptionsForm().ShowModal(AppProps) == DialogResult.OK)
            {
                ((Utils.IPropsSaveToHelper)AppProps).SaveTo(new Utils.RegistryPropsWriter(appRegKey));
            }

            if (Log.IsTraceEnabled) Log.Trace(Images.Messages.k4ccMNdhX(4326));
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ConfigurationChanged.ToString(), this, UserProps, null);

            if (Log.IsDebugEnabled) Log.Debug(Images.Messages.k4ccMNdhX(4420));
        }

        private void OnOpenFileDialog(object sender, EventArgs e)
        {
            GetNameFormatForm().Extension = IX3ONtkJ0();
            GetNameFormatForm().ShowDialog(this);
        }

        private void OnShowConversionDialog(object sender, EventArgs e)
        {
            // Items built by xYcRXAj0K(true) are shown in the tags form, and are passed to
            // R1DsLb8n9 only if that form returns true.
            IList<Utils.ConversionItem> items = xYcRXAj0K(true);
            if (GetTagsForm().ShowModal(this, items))
            {
                R1DsLb8n9(items);
            }
        }

        private void OnFormClosing2(object sender, CancelEventArgs e)
        {
        }
    }
}
