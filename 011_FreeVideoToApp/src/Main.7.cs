/*
 * Event handlers of the main conversion window. They handle idle button checks, dropping files
 * onto the list, moving the selected rows up or down, editing presets and conversion items, the
 * options dialog, and a timer that closes the form. Most handlers work on the shared fileList,
 * presetCombo, categoryBox, mainProps and appProps. Button and configuration events are passed to
 * appExtender through DoAction, keyed by the names of Defs.ACT values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.AVConverter;
using AlnoZa.PresetEditor;

using Loader;

namespace FreeVideoToApp {
	public sealed partial class Main : DvsMain {
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnIdleCheckButtons(object e, EventArgs o) {
			if (LocalizableForm.Log.IsTraceEnabled) {
				LocalizableForm.Log.Trace(NativeLoader.DecryptString(4064));
			}
			// Checking button state is handed to appExtender, with no sender, settings or extra
			// data.
			appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEmptyEvent(object e, EventArgs o) {}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFileDrop(object e, DragEventArgs o) {
			string[] files = (string[])o.Data.GetData(DataFormats.FileDrop);
			if (files != null) {
				foreach (string file in files) {
					// Lower-casing the extension means that only lower-case patterns in the dialog
					// filter can match.
					string ext = Path.GetExtension(file).ToLower();
					// The filter gets a trailing "|" so the last pattern can end in "|" as well.
					// With filter "Video|*.mp4;*.avi", ".mp4" matches "*.mp4;" and ".avi" matches
					// "*.avi|". The check ext.Length > 1 drops files with no extension.
					string filter = addFilesDialog.Filter + "|";
					if (ext.Length > 1 && (filter.Contains("*" + ext + ";") || filter.Contains("*" + ext + "|"))) {
						try {
							AddFileToList(file);
						} catch (FileAdditionException ex) {
							// A duplicate file is skipped silently. Other addition errors are
							// logged and the remaining files are still tried.
							if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && LocalizableForm.Log.IsErrorEnabled)
								LocalizableForm.Log.Error(ex.Message);
						}
					}
				}
			}

			if (fileList.Items.Count > 0) {
				// The list scrolls to its last row, where the dropped files were added.
				fileList.EnsureVisible(fileList.Items.Count - 1);
			}
			FbmX9FTamo.Activate();
			UpdateButtonStates();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFileDragEnter(object e, DragEventArgs o) {
			o.Effect = DragDropEffects.Copy;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RebuildFileList(object e, EventArgs o) {
			fileList.BeginUpdate();
			// SelectedIndices is ascending, so this checks the topmost selected row. If it is
			// already row 0, nothing moves.
			if (fileList.SelectedIndices.Count == 0 || fileList.SelectedIndices[0] < 1) {
				fileList.EndUpdate();
				return;
			}

			// Rows are swapped with the row above, top to bottom. With rows 2 and 3 selected, 2
			// swaps with 1 and then 3 with 2, so the block ends at rows 1 and 2. Clones are
			// assigned because an item that already belongs to a ListView cannot be inserted
			// again.
			foreach (int index in fileList.SelectedIndices) {
				ListViewItem item = fileList.Items[index].Clone() as ListViewItem;
				fileList.Items[index] = fileList.Items[index - 1].Clone() as ListViewItem;
				fileList.Items[index - 1] = item;
				fileList.EndUpdate();

				fileList.Items[index].Selected = false;
				fileList.Items[index - 1].Focused = true;
				fileList.Items[index - 1].Selected = true;
				fileList.Items[index - 1].EnsureVisible();
			}
			fileList.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MoveSelectedFiles(object e, EventArgs o) {
			fileList.BeginUpdate();
			int selectedCount = fileList.SelectedIndices.Count;
			// If the bottom selected row is already the last row, nothing moves. With 5 rows, the
			// last selected index must be 3 or less.
			if (selectedCount == 0 || fileList.SelectedIndices[selectedCount - 1] > fileList.Items.Count - 2) {
				fileList.EndUpdate();
				return;
			}

			// Rows go bottom to top, so each one moves into a slot that is already free. With rows
			// 2 and 3 selected, 3 swaps with 4 first and then 2 with 3.
			for (int i = selectedCount - 1; i >= 0; i--) {
				int index = fileList.SelectedIndices[i];
				ListViewItem item = fileList.Items[index].Clone() as ListViewItem;
				fileList.Items[index] = fileList.Items[index + 1].Clone() as ListViewItem;
				fileList.Items[index + 1] = item;
				fileList.EndUpdate();

				fileList.Items[index].Selected = false;
				fileList.Items[index + 1].Focused = true;
				fileList.Items[index + 1].Selected = true;
				fileList.Items[index + 1].EnsureVisible();
			}
			fileList.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEditPresets(object e, EventArgs o) {
			IPresetEditor editor = GetPresetEditor();
			if (editor == null)
				return;

			int categoryIndex = categoryBox.SelectedIndex;
			int presetIndex = presetCombo.SelectedIndex;

			// The editor receives the converter's formats, codecs and extensions through
			// mainProps. The extender is added only once, and only if it is real.
			mainProps.Set(editor.VideoFormatsPropName, GetAVConverter().SupportedVideoFormats);
			mainProps.Set(editor.VideoCodecsPropName, GetAVConverter().SupportedVideoCodecs);
			if (!(appExtender is DummyExtender) && !mainProps.ContainsKey(editor.AppExtenderPropName)) {
				mainProps.Set(editor.AppExtenderPropName, appExtender);
			}
			mainProps.Set(editor.VideoExtensionsPropName, GetAVConverter().VideoExtensions);
			editor.PresetCollection = presetCollection;

			Preset preset;
			if (presetCombo.SelectedItem != null)
				preset = (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
			else
				preset = new Preset();

			Preset editedPreset;
			if (editor.ShowModal(this, mainProps, preset, out editedPreset)) {
				presetCollection = (PresetCollection)editor.PresetCollection;
				presetCollection.Save();
				LoadPresets2(categoryBox.SelectedIndex);

				categoryBox.Items.Clear();
				foreach (string category in presetCollection.Categories) {
					categoryBox.Items.Add(category);
				}

				// If the category count shrank, the selection falls back to the first category.
				if (categoryIndex >= categoryBox.Items.Count)
					categoryIndex = 0;
				LoadCategories();
				categoryBox.SelectedIndex = categoryIndex;

				// Any saved preset index that is out of range falls back to the first item, or to
				// -1 if the list is empty.
				if (presetIndex < presetCombo.Items.Count && presetIndex > 0)
					presetCombo.SelectedIndex = presetIndex;
				else
					presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;

				presetCombo.Refresh();
				categoryBox.Refresh();
			}

			// The edited preset is applied even when the editor returned false.
			if (editedPreset != null)
				UpdatePresetSelection(editedPreset);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTimerTick(object e, EventArgs o) {
			// The timer's interval is added up on each tick. The form closes once the total
			// exceeds itemCount.
			elapsedTicks += (e as Timer).Interval;
			if (elapsedTicks > itemCount) {
				Close();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyConfiguration(object e, EventArgs o) {
			if (LocalizableForm.Log.IsDebugEnabled)
				LocalizableForm.Log.Debug(NativeLoader.DecryptString(4152));

			string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
			// The iTunes flag is resolved only when the playlist setting is non-empty and differs
			// from both excluded values. Otherwise it is forced to false.
			if (!string.IsNullOrEmpty(playlistEnabled)
				&& playlistEnabled != NativeLoader.DecryptString(4200)
				&& playlistEnabled != NativeLoader.DecryptString(4214)) {
				appProps.Set(OptionsForm.ITunesInstalled_PN, ResolveCachedFlag());
			}
			else {
				appProps.Set(OptionsForm.ITunesInstalled_PN, false);
			}

			appProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			appProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
			appProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			appProps.Set(Defs.PN.VersionStr.ToString(), versionStr);
			GetOptionsForm();

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(NativeLoader.DecryptString(4220));
			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, settings, null);

			// Settings are written to the registry only on OK. ConfigurationChanged is still
			// raised after a cancel.
			if (GetOptionsForm().ShowModal(appProps) == DialogResult.OK) {
				((IPropsSaveToHelper)appProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(NativeLoader.DecryptString(4326));
			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, settings, null);

			if (LocalizableForm.Log.IsDebugEnabled)
				LocalizableForm.Log.Debug(NativeLoader.DecryptString(4420));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSaveDialogOpening(object e, EventArgs o) {
			GetNameFormatForm().Extension = GetPresetExtension();
			GetNameFormatForm().ShowDialog(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEditConversionItems(object e, EventArgs o) {
			// The items are edited in the tags form. The list selection is restored only if the
			// form is confirmed.
			IList<ConversionItem> items = BuildConversionItems(true);
			if (GetTagsForm().ShowModal(this, items)) {
				RestoreSelectedItems(items);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleClosing(object e, System.ComponentModel.CancelEventArgs o) { }
	}
}
