/*
 * Event handlers for the main form cover several areas: the conversion file list, the output
 * folder box, the category combo and idle-time button refresh. The file list is filled by
 * importing a text file, by dropping files onto the form, or through AddFileToList, which reports
 * a rejected file by throwing FileAdditionException. The list can also be exported to a text file,
 * and selected entries can be moved up or down one row. The output folder box shares its Tag with
 * OnOutputFolderKeyUp, which marks it as edited, and with ValidateOutputFolder, which only creates
 * and persists a folder after such an edit.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    /// <summary>
    /// Main application form
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Writes one entry per list item, using each item's Text and a resource-supplied format
        /// string. The whole text is built in memory before the file is written, and an existing
        /// file is overwritten.
        /// </summary>
        private void ExportFileList(object sender, EventArgs e)
        {
            if (reportSaveDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            int count = fileListView.Items.Count;
            StringBuilder outputString = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                outputString.AppendFormat(StringResources.Resolver.WbMdQgdet(3814), fileListView.Items[i].Text);
            }
            StreamWriter streamWriter = new StreamWriter(reportSaveDialog.FileName);
            streamWriter.Write(outputString.ToString());
            streamWriter.Close();
        }

        private void ImportFileList(object sender, EventArgs e)
        {
            if (listOpenDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // The handler runs before any file is read, so it works on the list as it stood when
            // the user confirmed the dialog.
            HandleSelectionChanged(sender, e);
            StringBuilder visibleString = new StringBuilder();
            TextReader textReader = new StreamReader(listOpenDialog.FileName);
            try
            {
            string fileToAdd = textReader.ReadLine();
            // Reading stops at the end of the file or at the first empty line, so entries after a
            // blank line are not imported.
            while (!string.IsNullOrEmpty(fileToAdd))
            {
                try
                {
                    AddFileToList(fileToAdd);
                }
                catch (FileAdditionException fileAdditionException)
                {
                    // Each rejected file adds its name to the summary. Duplicates also get an
                    // explanatory text, while other errors are written to the log instead.
                    visibleString.AppendFormat(StringResources.Resolver.WbMdQgdet(3828), Path.GetFileName(fileToAdd));
                    if (fileAdditionException.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
                    {
                        visibleString.Append(StringResources.Resolver.WbMdQgdet(3840));
                    }
                    else if (LocalizableForm.Log.IsErrorEnabled)
                    {
                        LocalizableForm.Log.Error(string.Concat(StringResources.Resolver.WbMdQgdet(3890), fileAdditionException.Message));
                    }
                }
                fileToAdd = textReader.ReadLine();
            }
            }
            finally
            {
                textReader.Close();
            }
            // The message box appears only if at least one line could not be added.
            if (visibleString.Length > 0)
            {
                MessageBox.Show(string.Concat(Environment.NewLine, StringResources.Resolver.WbMdQgdet(3940), visibleString.ToString()), Application.ProductName);
            }
        }

        /// <summary>
        /// Runs in stages. Text with invalid path characters, empty text or a relative path is
        /// replaced by the last saved folder. Only text the user edited, shown by Tag being true,
        /// goes on to creation. A created folder is saved to the registry and to propsProvider. If
        /// creation fails and the personal profile folder is writable, that folder is used instead.
        /// </summary>
        private void ValidateOutputFolder(object sender, EventArgs e)
        {
            string savedFolder = propsProvider.GetString(LastOutputFolder_PN);
            try
            {
                // The result is ignored; the call is only a check for characters that make
                // Path.IsPathRooted throw ArgumentException.
                Path.IsPathRooted(outputFolderTextBox.Text);
            }
            catch (ArgumentException argumentException)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error(string.Concat(StringResources.Resolver.WbMdQgdet(3946), argumentException.Message, StringResources.Resolver.WbMdQgdet(4058)));
                }
                outputFolderTextBox.Text = savedFolder;
                outputFolderTextBox.Tag = false;
                return;
            }
            if (outputFolderTextBox.Text == "" || !Path.IsPathRooted(outputFolderTextBox.Text))
            {
                outputFolderTextBox.Text = savedFolder;
                outputFolderTextBox.Tag = false;
            }
            // A null Tag, meaning the box was never edited, is treated the same as false.
            if (outputFolderTextBox.Tag == null || !(bool)outputFolderTextBox.Tag)
            {
                return;
            }
            if (FileUtils.CreateDirectoryWithAlternate(outputFolderTextBox.Text, appPersonalProfileDir))
            {
                outputFolderTextBox.Tag = false;
                registry.SetValueSafe(LastOutputFolder_PN, outputFolderTextBox.Text);
                propsProvider.Set(LastOutputFolder_PN, outputFolderTextBox.Text);
                return;
            }
            if (FileUtils.DirectoryHasEnoughPermissions(appPersonalProfileDir))
            {
                propsProvider.Set(LastOutputFolder_PN, appPersonalProfileDir);
                outputFolderTextBox.Text = appPersonalProfileDir;
            }
            outputFolderTextBox.Refresh();
        }

        /// <summary>
        /// Any key except Tab marks the text as edited. Tabbing into or out of the box alone does
        /// not trigger folder creation.
        /// </summary>
        private void OnOutputFolderKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Tab)
            {
                outputFolderTextBox.Tag = true;
            }
        }

        /// <summary>
        /// Loads the presets of the newly chosen category and saves the index, so the same category
        /// can be restored later.
        /// </summary>
        private void OnCategorySelectedIndexChanged(object sender, EventArgs e)
        {
            LoadPresets2((sender as ComboBox).SelectedIndex);
            propsProvider.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
        }

        /// <summary>
        /// Called whenever the application goes idle, it asks appExtender to run the button state
        /// check by the action's name.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringResources.Resolver.WbMdQgdet(4064));
            }
            appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
        }

        private void OnDoNothing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A dropped file is accepted when its lower-cased extension appears anywhere in the open
        /// dialog's Filter string. A non-file drop yields null and is ignored.
        /// </summary>
        private void OnFilesDropped(object sender, DragEventArgs e)
        {
            string[] array = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (array == null)
            {
                return;
            }
            foreach (string file in array)
            {
                if (fileOpenDialog.Filter.Contains(Path.GetExtension(file).ToLower()))
                {
                    try
                    {
                        AddFileToList(file);
                    }
                    catch (FileAdditionException fileAdditionException)
                    {
                        // Duplicates are skipped silently; other rejections are only logged.
                        if (fileAdditionException.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && LocalizableForm.Log.IsErrorEnabled)
                        {
                            LocalizableForm.Log.Error(string.Concat(StringResources.Resolver.WbMdQgdet(3890), fileAdditionException.Message));
                        }
                    }
                }
            }
            // Scrolls to the last row so newly added files are visible, then refreshes dependent
            // state.
            if (fileListView.Items.Count > 0)
            {
                fileListView.EnsureVisible(fileListView.Items.Count - 1);
            }
            fileListManager.Refresh();
            UpdateButtonStates();
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Every drag is offered as a copy; filtering happens in OnFilesDropped.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Swaps each selected row with the row above it, using the ListViewItem held in each
        /// item's Tag, and moves the selection up with it.
        /// </summary>
        private void OnRemoveSelected(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();
            // If the first selected index is 0, nothing moves, because there is no row above it.
            if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
            {
                fileListView.Refresh();
                fileListView.EndUpdate();
                return;
            }
            foreach (int index in fileListView.SelectedIndices)
            {
                ListViewItem listViewItem = fileListView.Items[index].Tag as ListViewItem;
                fileListView.Items[index] = fileListView.Items[index - 1].Tag as ListViewItem;
                fileListView.Items[index - 1] = listViewItem;
                fileListView.Refresh();
                fileListView.Items[index].Selected = false;
                fileListView.Items[index - 1].Focused = true;
                fileListView.Items[index - 1].Selected = true;
                fileListView.Items[index - 1].EnsureVisible();
            }
            fileListView.EndUpdate();
        }

        /// <summary>
        /// Swaps each selected row with the row below it. It works from the last selected row
        /// backwards, so each row moves into a slot its neighbour has already left.
        /// </summary>
        private void MoveSelectedFiles(object sender, EventArgs e)
        {
            fileListView.BeginUpdate();
            int count = fileListView.SelectedIndices.Count;
            // If the last selected row is already at the bottom, nothing moves. For example, with
            // 5 items, a selected index greater than 3 stops the move.
            if (count != 0 && fileListView.SelectedIndices[count - 1] > fileListView.Items.Count - 2)
            {
                fileListView.Refresh();
                fileListView.EndUpdate();
                return;
            }
            for (int i = count - 1; i >= 0; i--)
            {
                int index = fileListView.SelectedIndices[i];
                ListViewItem listViewItem = fileListView.Items[index].Tag as ListViewItem;
                fileListView.Items[index] = fileListView.Items[index + 1].Tag as ListViewItem;
                fileListView.Items[index + 1] = listViewItem;
                fileListView.Refresh();
                fileListView.Items[index].Selected = false;
                fileListView.Items[index + 1].Focused = true;
                fileListView.Items[index + 1].Selected = true;
                fileListView.Items[index + 1].EnsureVisible();
            }
            fileListView.EndUpdate();
        }
    }
}
