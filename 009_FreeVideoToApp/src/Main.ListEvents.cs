/*
 * Event handlers for the main window cover the output-folder box, the file list (drag-drop and
 * reordering), the category and preset combos, an idle button refresh and a timer that closes the
 * window. HandleKeyUp sets folderPathBox.Tag to true to mark the path as edited, and
 * ValidateOutputFolder reads that flag to decide whether to create the folder and save it to
 * appProps. A Tag of false or null means no edit is pending. The last folder and the last category
 * index are kept in appProps.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.AppFxApi;

namespace FreeVideoToApp
{
  public sealed partial class Main : DvsMain
  {
    private void ValidateOutputFolder(object sender, EventArgs e)
    {
      string initialDir = appProps.GetString(LastOutputFolder_PN);
      // The result is discarded; the call only checks whether it throws ArgumentException, and if
      // it does the box goes back to the saved folder.
      try {
        Path.IsPathRooted(folderPathBox.Text);
      }
      catch (ArgumentException ex) {
        if (Log.IsErrorEnabled)
          Log.Error(string.Concat("Bad directory name", ex.Message, "The last output folder is preserved."));
        folderPathBox.Text = initialDir;
        folderPathBox.Tag = false;
        return;
      }
      // An empty or relative path such as "videos\out" goes back to the saved folder and clears
      // the edit flag, so no folder is created.
      if (folderPathBox.Text == "" || !Path.IsPathRooted(folderPathBox.Text))
      {
        folderPathBox.Text = initialDir;
        folderPathBox.Tag = false;
      }
      if (folderPathBox.Tag != null && (bool)folderPathBox.Tag)
      {
        // On failure the flag stays true, so the next validation tries again; the profile folder
        // is used as a fallback only if it exists.
        if (FileUtils.CreateDirectoryWithAlternate(folderPathBox.Text, appPersonalProfileDir))
        {
          folderPathBox.Tag = false;
          appProps.Set(LastOutputFolder_PN, folderPathBox.Text);
        }
        else {
          if (Directory.Exists(appPersonalProfileDir))
          {
            appProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
            folderPathBox.Text = appPersonalProfileDir;
          }
          folderPathBox.Focus();
        }
      }
    }
    private void HandleKeyUp(object sender, KeyEventArgs e)
    {
      // Tab does not count as an edit, so moving focus through the box does not trigger folder
      // creation.
      if(e.KeyCode != Keys.Tab){
        folderPathBox.Tag = true;
      }

    }
    private void OnCategorySelected(object sender, EventArgs e)
    {
      LoadCategoryPresets((sender as ComboBox).SelectedIndex);
      appProps.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
    }
    void OnIdleUpdateButtons(object sender, EventArgs e)
    {
      if (Log.IsTraceEnabled)
      {
        Log.Trace("IsAppRunning()");
      }
      // Runs on every idle event, so the extender recomputes the button states again and again.
      appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
    }
    private void OnUnusedEvent(object sender, EventArgs e)
    {
    }
    private void OnFilesDropped(object sender, DragEventArgs e)
    {
      // GetData returns null when the drop holds no file list; the empty array then makes the loop
      // do nothing.
      string[] files = (string[])e.Data.GetData(DataFormats.FileDrop) ?? new string[0];
      foreach (string file in files)
      {
        var fileExt = Path.GetExtension(file).ToLower();
        // The lowercased extension is matched as a substring of the dialog's filter text; files
        // with no extension are skipped.
        if (fileExt.Length > 0 && addFilesDialog.Filter.Contains(fileExt))
        {
          try
          {
            AddFileToList(file);
          }
          catch (FileAdditionException ex)
          {
            // Duplicate files are skipped without logging; other failures are logged, and the
            // remaining files are still added.
            if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
              Log.Error("STR_CANNOT_ADD_FILE_$1$" + ex.Message);
          }
        }
      }
      if (fileListView.Items.Count > 0)
        fileListView.EnsureVisible(fileListView.Items.Count - 1);
      dropTarget.Hide();
      UpdateButtonStates();
    }
    private void OnDragEnterCopy(object sender, DragEventArgs e)
    {
      e.Effect = DragDropEffects.Copy;
    }
    private void MoveSelectedItemUp(object sender, EventArgs e)
    {
      ListViewItem listItem;

      fileListView.BeginUpdate();
      // If the topmost selected item is already at index 0, nothing moves.
      if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
      {
        fileListView.EndUpdate();
        fileListView.Focus();
        return;
      }
      foreach (int selectedItemIndex in fileListView.SelectedIndices)
      {
        // The item above is taken out and put back below, so the selected item moves up one place;
        // for example, with the selection at 2, the item at 1 moves to 2 and the selected item
        // ends up at 1.
        listItem = fileListView.Items[selectedItemIndex - 1];
        fileListView.Items.RemoveAt(selectedItemIndex - 1);
        fileListView.Items.Insert(selectedItemIndex, listItem);
        fileListView.Focus();
        fileListView.Items[selectedItemIndex].Selected = false;
        fileListView.Items[selectedItemIndex - 1].Focused = true;
        fileListView.Items[selectedItemIndex - 1].Selected = true;
        fileListView.Items[selectedItemIndex - 1].EnsureVisible();
      }
      fileListView.EndUpdate();
      UpdateSelectedIndex();
    }
    private void MoveSelectedItemDown(object sender, EventArgs e)
    {
      int lastItemIndex, selectedItemIndex, i;
      ListViewItem listItem;

      fileListView.BeginUpdate();
      // This holds the number of selected items, not an item index.
      lastItemIndex = fileListView.SelectedIndices.Count;
      // If the last selected item is already the final row, nothing moves.
      if (lastItemIndex != 0 && fileListView.SelectedIndices[lastItemIndex - 1] > fileListView.Items.Count - 2)
      {
        fileListView.EndUpdate();
        fileListView.Focus();
        return;
      }
      // Goes from the bottom selection upward, so the lower moves are done first; for example,
      // with 5 items and the selection at 3, the item at 4 is reinserted at 3 and the selection
      // ends at 4.
      for (i = lastItemIndex - 1; i >= 0; i--)
      {
        selectedItemIndex = fileListView.SelectedIndices[i];
        listItem = fileListView.Items[selectedItemIndex + 1];
        fileListView.Items.RemoveAt(selectedItemIndex + 1);
        fileListView.Items.Insert(selectedItemIndex, listItem);
        fileListView.Focus();
        fileListView.Items[selectedItemIndex].Selected = false;
        fileListView.Items[selectedItemIndex + 1].Focused = true;
        fileListView.Items[selectedItemIndex + 1].Selected = true;
        fileListView.Items[selectedItemIndex + 1].EnsureVisible();
      }
      fileListView.EndUpdate();
      UpdateSelectedIndex();
    }
    private void EditPresetSettings(object sender, EventArgs e)
    {
      IPresetEditor presetEditor;
      int iCatIndex, iPresIndex;
      Preset preset, preset1;

      presetEditor = CreatePresetEditor();

      if (presetEditor == null)
        return;

      iCatIndex = categoryCombo.SelectedIndex;
      iPresIndex = presetCombo.SelectedIndex;

      // The converter's formats, codecs and extensions reach the editor through cacheProps, under
      // keys that the editor supplies.
      cacheProps.Set(presetEditor.SupportedFormatsKey, GetAvConverter().SupportedVideoFormats);
      cacheProps.Set(presetEditor.SupportedCodecsKey, GetAvConverter().SupportedVideoCodecs);
      // The extender is stored only once, and never when it is a DummyExtender.
      if (!(appExtender is DummyExtender) && !cacheProps.ContainsKey(presetEditor.ConvertersMapKey))
        cacheProps.Set(presetEditor.ConvertersMapKey, appExtender);
      cacheProps.Set(presetEditor.VideoExtensionsKey, GetAvConverter().VideoExtensions);

      presetEditor.Presets = presets;

      if (presetCombo.SelectedItem != null)
        preset1 = (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
      else
        preset1 = new Preset();

      // If the edit is accepted, the edited collection replaces presets, is saved, and both combos
      // are rebuilt.
      if (presetEditor.ShowModal(this, cacheProps, preset1, out preset))
      {
        presets = (PresetCollection)presetEditor.Presets;
        presets.Save();

        LoadCategoryPresets(categoryCombo.SelectedIndex);

        categoryCombo.Items.Clear();
        foreach (string category in presets.Categories)
        {
          categoryCombo.Items.Add(category);
        }
        // If the old category index is now out of range, the first category is used.
        if (iCatIndex >= categoryCombo.Items.Count)
          iCatIndex = 0;
        LoadPresetCategories();
        categoryCombo.SelectedIndex = iCatIndex;

        // The old preset index is kept only when it is above 0 and still in range; otherwise the
        // first item is chosen, or -1 if the list is empty.
        if (iPresIndex < presetCombo.Items.Count && iPresIndex > 0)
          presetCombo.SelectedIndex = iPresIndex;
        else
          presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;
        presetCombo.Refresh();
        categoryCombo.Refresh();
      }

      // The preset returned by the editor is selected whether or not the dialog was accepted.
      if (preset != null)
      {
        SelectPresetInCombos(preset);
      }
    }

    void OnTimerTick(object sender, EventArgs e)
    {
      // Each tick adds the timer interval in milliseconds; for example, with a 100 ms interval and
      // an initStep of 3000, the window closes on the 31st tick.
      columnOffset += (sender as Timer).Interval;

      if (columnOffset > initStep)
      {
        Close();
      }
    }
  }
}
