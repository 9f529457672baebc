/*
 * Event handlers for the main conversion window that connect its controls to the file list, the
 * preset and category combos, and the option and helper dialogs. Dropped files are checked against
 * the open-file dialog's filter before AddFileToList, then the layout and button states are
 * refreshed. The move handlers swap cloned list items with a neighbour and carry the selection
 * with them. Preset editing passes converter capabilities through presetProps, then saves the
 * edited collection and rebuilds both combos while trying to keep the old indices. Options are
 * framed by BeforeConfigurationChanged and ConfigurationChanged actions sent to appExtender and
 * are written to the registry only on OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

using Log = AlnoZa.AppFx.LocalizableForm.Log;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		void PathKeyDown(object sender, KeyEventArgs e)
		{
			// Any key except Tab, which only moves focus, sets the box's Tag to true as a marker.
			if (e.KeyCode != Keys.Tab)
				outputFolderBox.Tag = true;
		}

	#region event handlers
		void CategoryChanged(object sender, EventArgs e)
		{
			// Presets for the new index are loaded first, then the index is stored under
			// LastCategoryIndex_PN.
			LoadPresets2((sender as ComboBox).SelectedIndex);
			configProps.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
		}

		void RefreshButtonStates(object sender, EventArgs e)
		{
            if (Log.IsTraceEnabled)
				Log.Trace("we check buttons state but actually we aren't able to change anything");
            appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		void OnIdle(object sender, EventArgs e)
		{
		}

		void HandleFileDrop (object sender, DragEventArgs e)
		{
			String[] files;

			// GetData gives null when the drop holds no file list, such as dragged text, so
			// nothing is touched.
			files = (String[])e.Data.GetData(DataFormats.FileDrop);
			if (files == null)
				return;

			foreach (String file in files)
			{
                // Files whose extension is not in the open dialog's filter are skipped without a
                // message.
                if (!IsDroppedExtensionSupported(Path.GetExtension(file)))
				{
					continue;
				}

				try
				{
					AddFileToList(file);
				}
				catch (FileAdditionException ex)
				{
					// Duplicates are ignored quietly; other failures are logged and the loop goes
					// on with the next file.
					if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
						Log.Error(ex.Message);
				}
			}

			if ( fileListView.Items.Count > 0 )
			{
				fileListView.EnsureVisible(fileListView.Items.Count - 1);
			}

			// Layout and button states are refreshed even when no file was added.
			formAdjuster.Adjust();
			UpdateButtonStates();
		}

		private bool IsDroppedExtensionSupported(String ext)
		{
			// A file with no extension yields an empty string and is rejected.
			if (String.IsNullOrEmpty(ext))
				return false;
			// Splitting on both '|' and ';' separates the descriptions from each pattern:
			// "Video|*.avi;*.mp4" gives "Video", "*.avi" and "*.mp4", and ".MP4" matches "*.mp4"
			// because case is ignored.
			foreach (String pattern in openFileDialog.Filter.Split('|', ';'))
			{
				if (String.Equals(pattern.Trim(), "*" + ext, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		void HandleDragEnter (object sender, DragEventArgs e)
		{
            // Every drag is offered as a copy; filtering happens only on drop.
            e.Effect = DragDropEffects.Copy;
		}

		void MoveSelectedUp(object sender, EventArgs e)
		{
			ListViewItem lvi;

			fileListView.BeginUpdate();

			// If the top row is selected, nothing moves at all.
			if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
			{
				fileListView.EndUpdate();
				return; // Item is first line already
			}

			// Indices run in ascending order, so a selected block moves up together: with {2,3},
			// row 2 swaps with 1, then row 3 swaps with 2, leaving the pair at rows 1 and 2.
			foreach (int n in fileListView.SelectedIndices)
			{
				// Clones are assigned because the original items still belong to the list while
				// the swap is in progress.
				lvi = fileListView.Items[n].Clone() as ListViewItem;
				fileListView.Items[n] = fileListView.Items[n - 1].Clone() as ListViewItem;
				fileListView.Items[n - 1] = lvi;
				fileListView.EndUpdate();
				// The old slot is deselected and the new one selected, so the selection follows
				// the moved item.
				fileListView.Items[n].Selected = false;
				fileListView.Items[n - 1].Focused = true;
				fileListView.Items[n - 1].Selected = true;
				fileListView.Items[n - 1].EnsureVisible();
			}

			fileListView.Focus();
		}

		void MoveSelectedDown(object sender, EventArgs e)
		{
			int selectedIndex;
			int count;
			ListViewItem lvi;

			fileListView.BeginUpdate();

			count = fileListView.SelectedIndices.Count;
			// Nothing moves if the last selected index is past Items.Count - 2: with 5 rows, index
			// 4 is greater than 3.
			if (count != 0 && fileListView.SelectedIndices[count - 1] > (fileListView.Items.Count - 2))
			{
				fileListView.EndUpdate();
				return; // Item is last line already
			}

			// The loop walks from the bottom so the lower rows move first: with {2,3} in 5 rows,
			// row 3 swaps with 4, then row 2 with 3.
			for	(int i = count - 1; i >= 0; i--)
			{
				selectedIndex = fileListView.SelectedIndices[i];

				lvi = fileListView.Items[selectedIndex].Clone() as ListViewItem;
				fileListView.Items[selectedIndex] = fileListView.Items[selectedIndex + 1].Clone() as ListViewItem;
				fileListView.Items[selectedIndex + 1] = lvi;
				fileListView.EndUpdate();
				fileListView.Items[selectedIndex].Selected = false;
				fileListView.Items[selectedIndex + 1].Focused = true;
				fileListView.Items[selectedIndex + 1].Selected = true;
				fileListView.Items[selectedIndex + 1].EnsureVisible();
			}

			fileListView.Focus();
		}

		void EditPresets(object sender, EventArgs e)
		{
			IPresetEditor presetEditor;
			int categoryIndex;
			int presetIndex;
			Preset preset;
			Preset selectedPreset;

			presetEditor = GetPresetEditor();
			if (presetEditor == null)
				return;

			categoryIndex = categoryCombo.SelectedIndex;
			presetIndex = presetCombo.SelectedIndex;

			presetProps.Set(presetEditor.SupportedVideoFormatsPN, CreateConverter().SupportedVideoFormats);
			presetProps.Set(presetEditor.SupportedVideoCodecsPN, CreateConverter().SupportedVideoCodecs);
			// appExtender is stored only when it is not a DummyExtender and no value is set yet,
			// so an existing entry is kept.
			if (!(appExtender is DummyExtender) && !presetProps.ContainsKey(presetEditor.AppExtenderPN))
				presetProps.Set(presetEditor.AppExtenderPN, appExtender);
			presetProps.Set(presetEditor.VideoExtensionsPN, CreateConverter().VideoExtensions);

			presetEditor.Presets = presets;

			// With no preset selected, the editor opens on a new Preset.
			if (presetCombo.SelectedItem != null)
				preset = (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
			else
				preset = new Preset();

			if (presetEditor.ShowModal(this, presetProps, preset, out selectedPreset))
			{
				// On OK the edited collection replaces presets and is saved before the combos are
				// rebuilt.
				presets = (PresetCollection)presetEditor.Presets;
				presets.Save();
				LoadPresets2(categoryCombo.SelectedIndex);

				categoryCombo.Items.Clear();
				foreach (String category in presets.Categories)
					categoryCombo.Items.Add(category);

				// Falls back to the first category when the old index no longer exists, for
				// example after categories were removed.
				if (categoryIndex >= categoryCombo.Items.Count)
					categoryIndex = 0;

				LoadCategories();
				categoryCombo.SelectedIndex = categoryIndex;

				// The old preset index is kept only when it is in range and above 0; otherwise the
				// first preset is chosen, or -1 when the list is empty.
				if (presetIndex < presetCombo.Items.Count && presetIndex > 0)
					presetCombo.SelectedIndex = presetIndex;
				else
					presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;

				presetCombo.Refresh();
				categoryCombo.Refresh();
			}

			// A preset returned by the editor is selected even when the dialog did not return
			// true.
			if (selectedPreset != null)
				SelectPreset(selectedPreset);
		}

		void OnTimerTick(object sender, EventArgs e)
		{
			// Each tick adds the timer interval to dialogSpacing: with an interval of 100 and a
			// margin of 1000, the form closes on the 11th tick (1100 > 1000).
			dialogSpacing += (sender as System.Windows.Forms.Timer).Interval;
			if (dialogSpacing > dialogMargin)
				Close();
		}

		void ShowOptions(object sender, EventArgs e)
		{
            String iTunesPlaylistEnabled;

			if (Log.IsDebugEnabled) Log.Debug("");

			iTunesPlaylistEnabled = propman[iTunesPlaylistEnabled_PN];
			// A missing or empty value reports iTunes as not installed without calling
			// CheckMediaTagsAvailable.
			if (String.IsNullOrEmpty(iTunesPlaylistEnabled) || iTunesPlaylistEnabled == "" || iTunesPlaylistEnabled == "")
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, false);
			else
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, CheckMediaTagsAvailable());

            optionsProps.Set(Defs.PN.VersionStr.ToString(), versionStr);
            optionsProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
            optionsProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			optionsProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);

			GetOptionsForm();

			if (Log.IsTraceEnabled) Log.Trace("Теперь iTunesPlaylistEnabled и описание языков локализован языком ");
			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, configProps, null);

			if (GetOptionsForm().ShowModal(optionsProps) == DialogResult.OK)
			{
				((IPropsSaveToHelper)optionsProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if (Log.IsTraceEnabled) Log.Trace("");
			// ConfigurationChanged is sent whether or not the dialog returned OK.
			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, configProps, null);

			if (Log.IsDebugEnabled) Log.Debug("Now we are going to restart with new UI language ");
		}

		void SetOutputExtension(object sender, System.EventArgs e)
		{
            GetNameFormatForm().Extension = GetSelectedExtension();
            GetNameFormatForm().ShowDialog(this);
		}

		void EditConversionItems(object sender, EventArgs e)
		{
			IList<ConversionItem> items = BuildConversionItems(true);

			// The items are applied only when the tags form returns true.
			if (GetTagsForm().ShowModal(this, items))
				ApplySelectedItems(items);
		}

		void OnFormClosing2(object sender, CancelEventArgs e)
		{
		}
#endregion event handlers
	}
}
