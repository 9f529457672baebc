/*
 * Event handlers for the main form's output-folder box, drag-and-drop file list, preset editing
 * and close timer. The output-folder box uses its Tag as an "edited" flag: OnOutputFolderKeyDown
 * sets it, and ValidateOutputFolder reads and clears it before it creates, saves or reverts the
 * path. The list reorder handlers swap cloned items with their neighbours. OnEditPresets hands the
 * preset collection to an editor and then rebuilds both combo boxes. Stored settings go through
 * profileProps, and the output folder is also written to the registry.
 */
using System;

namespace FreeVideoToApp
{
	// ----------------------------------------------------------------------

	public sealed partial class Main : AlnoZa.AppFx.DvsMain
	{
		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ValidateOutputFolder(object sender, System.EventArgs e)
		{
			// The last saved folder is the fallback for every revert below.
			string dlgResult = profileProps.GetString(LastOutputFolder_PN);

			try
			{
				// The result is discarded: the call is made only so that a malformed path throws
				// ArgumentException, which reverts the box before the rooted check further down.
				System.IO.Path.IsPathRooted(outputFolderBox.Text);
			}
			catch (System.ArgumentException __exc)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Error(string.Format("DisplayFolderSelectDlg, invalid default dir {0}, {1}"
						, outputFolderBox.Text, __exc.Message));
				}

				outputFolderBox.Text = dlgResult;
				outputFolderBox.Tag = false;
				return;
			}

			// Empty or relative paths are reverted too. Clearing Tag makes the next check return,
			// so nothing is created or saved.
			if (outputFolderBox.Text == "" || !System.IO.Path.IsPathRooted(outputFolderBox.Text))
			{
				outputFolderBox.Text = dlgResult;
				outputFolderBox.Tag = false;
			}

			// A null or false Tag means the text was not edited since the last validation, so
			// there is nothing to create or persist.
			if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
			{
				return;
			}

			// Creates the typed folder, with appPersonalProfileDir passed as an alternate. On
			// success the edit flag is cleared and the path is stored in both the registry and the
			// profile.
			if (AlnoZa.Utils.FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
			{
				outputFolderBox.Tag = false;
				registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
				profileProps.Set(LastOutputFolder_PN, outputFolderBox.Text);
				return;
			}

			// On failure the box falls back to the personal profile directory if it exists. Tag
			// stays true, so leaving the box again retries validation, and focus returns so the
			// user can correct the path.
			if (System.IO.Directory.Exists(appPersonalProfileDir))
			{
				profileProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
				outputFolderBox.Text = appPersonalProfileDir;
			}

			outputFolderBox.Focus();
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnOutputFolderKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Tab only moves focus, so it is not counted as an edit. Any other key marks the text
			// for ValidateOutputFolder.
			if (e.KeyCode == System.Windows.Forms.Keys.Tab)
				return;
			outputFolderBox.Tag = true;
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnCategoryIndexChanged(object sender, System.EventArgs e)
		{
			// Reloads the preset list for the new category and persists the index so it can be
			// restored later.
			LoadPresets2((sender as System.Windows.Forms.ComboBox).SelectedIndex);
			profileProps.Set(LastCategoryIndex_PN, (sender as System.Windows.Forms.ComboBox).SelectedIndex);
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnAppIdle(object sender, System.EventArgs e)
		{
			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace("onLocalize");
			}

			// On every idle pass the extender is asked to run its CheckButtonsState action.
			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnIgnoredEvent(object sender, System.EventArgs e)
		{
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnFilesDropped(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The result is null when the drop carries no file list, and the handler then does
			// nothing.
			var files = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);

			if (files == null)
			{
				return;
			}

			foreach (var file in files)
			{
				// A file is accepted only if its lowercased extension, such as ".mp4", appears as
				// text in the add-files dialog's filter string. Files without an extension are
				// skipped.
				if (System.IO.Path.GetExtension(file) == "" || !addFilesDialog.Filter.Contains(System.IO.Path.GetExtension(file).ToLower()))
				{
					continue;
				}

				try
				{
					AddFileToList(file);
				}
				catch (AlnoZa.AppFxApi.FileAdditionException ex)
				{
					// Duplicates are ignored silently, and other addition failures are only
					// logged, so one bad file does not stop the rest.
					if (ex.ErrorType != AlnoZa.AppFxApi.FileAdditionException.ErrorTypeEnum.AlreadyExist && AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
						AlnoZa.AppFx.LocalizableForm.Log.Error(ex.Message);
				}
			}

			if (fileListView.Items.Count > 0)
			{
				// Scrolls to the last item so the newly added files show.
				fileListView.EnsureVisible(fileListView.Items.Count - 1);
			}

			borderAdjuster.Adjust();
			UpdateButtonStates();
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRemoveSelectedFiles(object sender, System.EventArgs e)
		{
			fileListView.BeginUpdate();

			// Swaps each selected item with the one above it. If index 0 is selected, no block can
			// move up, so nothing changes.
			if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
			{
				fileListView.EndUpdate();
				fileListView.Focus();
				return;
			}

			foreach (int selectedIndex in fileListView.SelectedIndices)
			{
				// Clones are written back rather than the items themselves, because WinForms
				// rejects putting an item into a list view that already holds it.
				var selItem = fileListView.Items[selectedIndex].Clone() as System.Windows.Forms.ListViewItem;

				// Ascending order moves a block up intact: with {2,3} selected, 2 swaps with 1 and
				// then 3 swaps with 2.
				fileListView.Items[selectedIndex] = fileListView.Items[selectedIndex - 1].Clone() as System.Windows.Forms.ListViewItem;
				fileListView.Items[selectedIndex - 1] = selItem;

				fileListView.Focus();
				fileListView.Items[selectedIndex].Selected = false;
				fileListView.Items[selectedIndex - 1].Focused = true;
				fileListView.Items[selectedIndex - 1].Selected = true;
				fileListView.Items[selectedIndex - 1].EnsureVisible();
			}

			fileListView.EndUpdate();
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnMoveSelectedFiles(object sender, System.EventArgs e)
		{
			fileListView.BeginUpdate();

			var selectedItemsCount = fileListView.SelectedIndices.Count;

			// If the last selected index is beyond Count-2, the final item is selected and cannot
			// move down. For example, 5 items with index 4 selected returns unchanged.
			if (selectedItemsCount != 0 && fileListView.SelectedIndices[selectedItemsCount - 1] > fileListView.Items.Count - 2)
			{
				fileListView.EndUpdate();
				fileListView.Focus();
				return;
			}

			// Walks the selection from the bottom so each lower neighbour is moved before the item
			// above it takes its place.
			for (var lvItemIdx = selectedItemsCount - 1; lvItemIdx >= 0; lvItemIdx--)
			{
				var selectedIndex = fileListView.SelectedIndices[lvItemIdx];

				var lvItem = fileListView.Items[selectedIndex].Clone() as System.Windows.Forms.ListViewItem;

				fileListView.Items[selectedIndex] = fileListView.Items[selectedIndex + 1].Clone() as System.Windows.Forms.ListViewItem;
				fileListView.Items[selectedIndex + 1] = lvItem;

				fileListView.Focus();
				fileListView.Items[selectedIndex].Selected = false;
				fileListView.Items[selectedIndex + 1].Focused = true;
				fileListView.Items[selectedIndex + 1].Selected = true;
				fileListView.Items[selectedIndex + 1].EnsureVisible();
			}

			fileListView.EndUpdate();
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnEditPresets(object sender, System.EventArgs e)
		{
			var presetEditor = GetPresetEditor();

			if (presetEditor == null)
			{
				return;
			}

			// Both indices are captured before the editor runs, so they can be restored after the
			// combos are rebuilt.
			var selectedCategoryIndex = categoryCombo.SelectedIndex;
			var selectedIndex = jHGNER5Hie.SelectedIndex;

			appPropsProvider.Set(presetEditor.VideoFormatsPropName, CreateAvConverter().SupportedVideoFormats);
			appPropsProvider.Set(presetEditor.VideoCodecsPropName, CreateAvConverter().SupportedVideoCodecs);

			// The extender is passed only when it is a real one and was not stored on an earlier
			// call.
			if (!(appExtender is AlnoZa.AppFxApi.DummyExtender) && !appPropsProvider.ContainsKey(presetEditor.AppExtenderPropName))
			{
				appPropsProvider.Set(presetEditor.AppExtenderPropName, appExtender);
			}

			appPropsProvider.Set(presetEditor.VideoExtensionsPropName, CreateAvConverter().VideoExtensions);

			presetEditor.Presets = presets;

			AlnoZa.Utils.Preset selectedPreset;

			if (jHGNER5Hie.SelectedItem != null)
			{
				var presetItem = jHGNER5Hie.SelectedItem as AlnoZa.Utils.CustomListItem<AlnoZa.Utils.CustomListItemRow>;

				selectedPreset = presetItem.Object as AlnoZa.Utils.Preset;
			}
			else
			{
				// With nothing selected, the editor opens on a blank preset.
				selectedPreset = new AlnoZa.Utils.Preset();
			}

			AlnoZa.Utils.Preset newPreset;

			if (presetEditor.ShowModal(this, appPropsProvider, selectedPreset, out newPreset))
			{
				presets = presetEditor.Presets;
				presets.Save();

				LoadPresets2(categoryCombo.SelectedIndex);

				categoryCombo.Items.Clear();

				foreach (var kind in presets.Categories)
				{
					categoryCombo.Items.Add(kind);
				}

				// Clamps the saved category index to 0 if the edit left fewer categories.
				if (selectedCategoryIndex >= categoryCombo.Items.Count)
				{
					selectedCategoryIndex = 0;
				}

				LoadCategories();
				categoryCombo.SelectedIndex = selectedCategoryIndex;

				// The old preset index is reused only if it is still in range. Otherwise the first
				// item is chosen, or -1 when the list is empty.
				if (selectedIndex < jHGNER5Hie.Items.Count && selectedIndex > 0)
				{
					jHGNER5Hie.SelectedIndex = selectedIndex;
				}
				else
				{
					jHGNER5Hie.SelectedIndex = jHGNER5Hie.Items.Count > 0 ? 0 : -1;
				}

				jHGNER5Hie.Refresh();
				categoryCombo.Refresh();
			}

			// Runs whatever ShowModal returned, because the editor can produce a new preset even
			// when the dialog is not confirmed.
			if (newPreset != null)
			{
				SyncPresetSelection(newPreset);
			}
		}

		// ----------------------------------------------------------------------

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnTimerTick(object sender, System.EventArgs e)
		{
			// Interval is in milliseconds, so elapsedTicks counts elapsed time. With Interval 100
			// and itemCounter 250, the ticks at 100 and 200 return, and the tick at 300 closes the
			// form.
			elapsedTicks += (sender as System.Windows.Forms.Timer).Interval;

			if (elapsedTicks <= itemCounter)
			{
				return;
			}

			Close();
		}

		// ----------------------------------------------------------------------
	}

	// ----------------------------------------------------------------------
}
