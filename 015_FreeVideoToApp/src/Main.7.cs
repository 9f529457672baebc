/*
 * Event handlers for the main window: they react to category changes, dropped files, reordering of
 * the file list, preset editing, the options dialog and a close timer. The handlers share state on
 * the form: Props, SecondaryProps and OptionsProps, presetCollection, FileList and the two combos.
 * Notifications go to appExtender.DoAction by action name. The preset editor, options form and
 * other dialogs come from Ensure... helpers and are shown modally, and only a confirmed result
 * leads to saving or applying changes.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		void OnCategoryChanged(object sender, EventArgs e)
		{
			// The chosen index is also stored in Props under LastCategoryIndex_PN.
			LoadPresetsForCategory(((ComboBox)sender).SelectedIndex);
			Props.Set(LastCategoryIndex_PN, ((ComboBox)sender).SelectedIndex);
		}

		void OnCheckButtonsStateRequested(object sender, EventArgs e)
		{
		    if (Log.IsTraceEnabled)
		        Log.Trace(StringTables.ResourceKeys.du(4064));
			// Only the action name is passed, with all three arguments null.
			appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		private void lvFiles_ContextMenuOpening(object sender, EventArgs e)
		{
		}

		private void OnFilesDropped(object sender, DragEventArgs e)
		{
			string[] a = (string[])e.Data.GetData(DataFormats.FileDrop);
			if(null == a)
				return;
			foreach(string file in a)
			{
				// A file is skipped unless its lowercased extension occurs as text in the open
				// dialog's filter.
				if(!openFileDialog.Filter.Contains(Path.GetExtension(file).ToLower()))
					continue;
				try
				{
					AddFileToList(file);
				}
				catch (FileAdditionException ex)
				{
					// Files already in the list are skipped silently; other addition errors are
					// logged and the loop goes on to the next file.
					if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
						Log.Error(ex.Message);
				}
			}
			// Scrolls to the last item so the newly added files are visible.
			if(0 < FileList.Items.Count)
				FileList.EnsureVisible(FileList.Items.Count - 1);
			BorderAdjuster.Adjust();
			UpdateButtonStates();
		}

		private void OnDragEnterSetCopy(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}

		private void OnSelectedItemsRemoved(object sender, EventArgs e)
		{
			FileList.BeginUpdate();
			// Each selected item is swapped with the item above it. Nothing moves when the first
			// selected index is 0, because no item is above it.
			if (0 < FileList.SelectedIndices.Count && FileList.SelectedIndices[0] < 1)
			{
				FileList.EndUpdate();
				return;
			}
			foreach (int idx in FileList.SelectedIndices)
			{
				// Clones are stored because a ListViewItem cannot sit in two places of a list at
				// once.
				var li = FileList.Items[idx].Clone() as ListViewItem;
				FileList.Items[idx] = FileList.Items[idx - 1].Clone() as ListViewItem;
				FileList.Items[idx - 1] = li;
				FileList.EndUpdate();

				// Selection and focus follow the item to its new position.
				FileList.Items[idx].Selected = false;
				FileList.Items[idx - 1].Focused = true;
				FileList.Items[idx - 1].Selected = true;
				FileList.Items[idx - 1].EnsureVisible();
			}
			FileList.Focus();
		}

		private void OnSelectedItemsMoved(object sender, EventArgs e)
		{
			FileList.BeginUpdate();
			int count = FileList.SelectedIndices.Count;
			// Nothing moves when the last selected item is already at the bottom. The loop runs
			// from the last selection upward. With five items and 1 and 2 selected, item 2 swaps
			// with 3 first, then item 1 swaps with 2.
			if (0 < count && FileList.SelectedIndices[count - 1] > FileList.Items.Count - 2)
			{
				FileList.EndUpdate();
				return;
			}
			for (int i = count - 1; i >= 0; i--)
			{
				int idx = FileList.SelectedIndices[i];
				var li = FileList.Items[idx].Clone() as ListViewItem;
				FileList.Items[idx] = FileList.Items[idx + 1].Clone() as ListViewItem;
				FileList.Items[idx + 1] = li;
				FileList.EndUpdate();

				FileList.Items[idx].Selected = false;
				FileList.Items[idx + 1].Focused = true;
				FileList.Items[idx + 1].Selected = true;
				FileList.Items[idx + 1].EnsureVisible();
			}
			FileList.Focus();
		}
		
		private void RefreshPresetList(object sender, EventArgs e)
		{
			// Without an editor the handler does nothing.
			IPresetEditor editor = EnsurePresetEditor();

			if(null == editor) return;

			// Indices are kept so the selection can be restored after both combos are rebuilt.
			int categoryIndex = categoryCombo.SelectedIndex;
			int presetIndex = presetCombo.SelectedIndex;

			// The editor receives the converter's formats, codecs and extensions under keys it
			// defines. The extender is passed only when it is not a DummyExtender and not already
			// set.
			SecondaryProps.Set(editor.SupportedVideoFormatsKey, CreateConverter().SupportedVideoFormats);
			SecondaryProps.Set(editor.SupportedVideoCodecsKey, CreateConverter().SupportedVideoCodecs);
			if (!(appExtender is DummyExtender) && !SecondaryProps.ContainsKey(editor.AppExtenderKey))
				SecondaryProps.Set(editor.AppExtenderKey, appExtender);
			SecondaryProps.Set(editor.VideoExtensionsKey, CreateConverter().VideoExtensions);
			editor.PresetCollection = presetCollection;

			Preset editedPreset;
			// The selected preset is edited, or a new empty preset when nothing is selected.
			if(null != presetCombo.SelectedItem)
				editedPreset = (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
			else
				editedPreset = new Preset();

			if(editor.ShowModal(this, SecondaryProps, editedPreset, out editedPreset))
			{
				presetCollection = (PresetCollection)editor.PresetCollection;
				presetCollection.Save();
				LoadPresetsForCategory(categoryCombo.SelectedIndex);

				categoryCombo.Items.Clear();
				foreach(string name in presetCollection.Categories)
					categoryCombo.Items.Add(name);
				// A category index that no longer exists falls back to 0.
				if(categoryIndex >= categoryCombo.Items.Count)
					categoryIndex = 0;
				LoadCategories();
				categoryCombo.SelectedIndex = categoryIndex;

				// A preset index is restored only when it is above 0 and in range. Otherwise the
				// first item is chosen, or -1 for an empty list.
				if(presetIndex < presetCombo.Items.Count && presetIndex > 0)
					presetCombo.SelectedIndex = presetIndex;
				else
					presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;

				presetCombo.Refresh();
				categoryCombo.Refresh();
			}

			// Runs even when the dialog was not confirmed, using the preset returned through the
			// out parameter.
			if(null != editedPreset)
				SelectPresetInCombo(editedPreset);
		}

		private void OnElapsedTimerTick(object sender, EventArgs e)
		{
			// Counter adds up the interval in milliseconds. With a 100 ms interval and an InitStep
			// of 1000, the form closes on the eleventh tick, at 1100.
			Counter += (sender as System.Windows.Forms.Timer).Interval;
			if (Counter > InitStep)
				Close();
		}

		private void SaveOptions(Object sender, EventArgs e)
		{
			if (Log.IsDebugEnabled)
				Log.Debug(StringTables.ResourceKeys.du(4152));

			string iTunesPlaylist = propman[iTunesPlaylistEnabled_PN];
			// iTunes counts as not installed when the setting is empty or equals either of two
			// resource strings. Otherwise ResolveCachedFlag decides.
			if (string.IsNullOrEmpty(iTunesPlaylist)
				|| iTunesPlaylist == StringTables.ResourceKeys.du(4200)
				|| iTunesPlaylist == StringTables.ResourceKeys.du(4214))
				OptionsProps.Set(OptionsForm.ITunesInstalled_PN, false);
			else
				OptionsProps.Set(OptionsForm.ITunesInstalled_PN, ResolveCachedFlag());

			OptionsProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			OptionsProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader == null ? "" : themeLoader.Name);
			OptionsProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			OptionsProps.Set(Defs.PN.VersionStr.ToString(), versionStr);
			EnsureOptionsForm();

			if (Log.IsTraceEnabled)
				Log.Trace(StringTables.ResourceKeys.du(4220));
			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, Props, null);

			// Options are written to the registry only on OK. The extender is told both before the
			// dialog and after it, whatever the result.
			if(DialogResult.OK == EnsureOptionsForm().ShowModal(OptionsProps))
				OptionsProps.SaveTo(new RegistryPropsWriter(appRegKey));

			if (Log.IsTraceEnabled)
				Log.Trace(StringTables.ResourceKeys.du(4326));
			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, Props, null);

			if (Log.IsDebugEnabled)
				Log.Debug(StringTables.ResourceKeys.du(4420));
		}

		private void OnRegisterExtension(object sender, EventArgs e)
		{
			EnsureNameFormatForm().Extension = GetPresetExtension();
			EnsureNameFormatForm().ShowDialog(this);
		}

		private void OnConversionItemsEdit(object sender, EventArgs e)
		{
			IList<ConversionItem> items = BuildConversionItems(true);
			// Changes are applied only when the editor returns true.
			if (EnsureConversionItemsEditor().ShowModal(this, items))
				AssignConversionItems(items);
		}

		/// <summary>
		/// e.Cancel is left untouched, so closing goes ahead.
		/// </summary>
		void OnClosingNoOp(Object sender, CancelEventArgs e)
		{
		}
	}
}
