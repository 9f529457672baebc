/*
 * Handles the main form's file list: adding files picked in a dialog or read from a saved list,
 * removing selected items, clearing, exporting paths to a text file, and checking the output
 * folder text. Each path goes through AddFileToList, and failures are gathered into one message
 * shown at the end, so one bad file does not stop the rest. After the dialog add and the remove,
 * the selection is reset, the border adjuster is refreshed, and the app extender is told the item
 * list changed. The output folder check falls back to the stored last folder and saves a new
 * folder only when the text box Tag is true.
 */
using System;
using System.IO;
using System.Text;

using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.PresetEditor;
using AlnoZa.AVConverter;


namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Opens the multi-select file dialog and adds each chosen path, recording a failure and
        /// moving on to the next file. Re-enabling the list, selecting the last item and notifying
        /// the extender also happen when the dialog is cancelled.
        /// </summary>
        private void AddSelectedFiles(object e, EventArgs o)
        {
            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;

            var failed = new StringBuilder();

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                UseWaitCursor = true;
                Refresh();
                Cursor.Current = Cursors.WaitCursor;

                // Disables the list while adding when the picked files, or picked plus existing,
                // exceed 10. For example, 4 picked with 8 listed gives 12 and disables it.
                if (10 < openFileDialog.FileNames.Length || 10 < openFileDialog.FileNames.Length + fileListView.Items.Count)
                    fileListView.Enabled = false;

                int i = 0;
                while (i < openFileDialog.FileNames.Length)
                {
                    string path = openFileDialog.FileNames[i];

                    try
                    {
                        AddFileToList(path);
                    }
                    catch (FileAdditionException fae)
                    {
                        // A failed file gets a localized prefix plus its name. A duplicate adds a
                        // second "already in list" line, while other error types are only logged.
                        failed.AppendLine(String.Concat(tr.rm.GetString("FailedToAdd"), Path.GetFileName(path)));

                        switch (fae.ErrorType)
                        {
                            case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                failed.AppendLine(String.Concat(" ... ", tr.rm.GetString("FILE_ALREADY_IN_LIST")));
                                break;
                            default:
                                if (Log.IsErrorEnabled)
                                {
                                    Log.Error(String.Concat("AddButton - AddFileToList(", FileAdditionException.GetExceptionMessage(fae)));
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is also reported by file name and logged with the
                        // full path.
                        failed.AppendLine(String.Concat(tr.rm.GetString("FailedToAdd"), Path.GetFileName(path)));

                        if (Log.IsErrorEnabled)
                        {
                            Log.Error(String.Concat("AddButton - AddFileToList(", path, ") exception: ", FileAdditionException.GetExceptionMessage(ex)));
                        }
                    }

                    i++;
                }
            }

            // Re-enabled on every path, including cancel, so the disabled state from above never
            // lasts past this call.
            fileListView.Enabled = true;

            // The last item in the list gets selection and focus and is scrolled into view.
            if (fileListView.Items.Count > 0)
            {
                fileListView.SelectedItems.Clear();
                fileListView.Items[fileListView.Items.Count - 1].Selected = true;
                fileListView.Focus();
                fileListView.Items[fileListView.Items.Count - 1].Focused = true;
                fileListView.EnsureVisible(fileListView.Items.Count - 1);
                borderAdjuster.Refresh();
            }

            Cursor.Current = Cursors.Default;
            UseWaitCursor = false;

            // The summary appears only when at least one file failed, and the message box is owned
            // by this form.
            if (0 < failed.Length)
            {
                MessageBox.Show(
                    this
                  , String.Concat(tr.rm.GetString("CompleteWithErrors"), "\n\n", failed.ToString())
                  , tr.rm.GetString("Warning")
                  , MessageBoxButtons.OK
                  , MessageBoxIcon.Asterisk);
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Checking if device selected item settings are supported...");
            }

            // Notificate extender that ITEM list changed
            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Stores the index of the single selected item in itemCount, or -1 when the list is empty
        /// or zero or several items are selected, then updates control states. For example,
        /// selecting items 2 and 5 gives -1.
        /// </summary>
        private void UpdateSelectedIndex()
        {
            itemCount = -1;

            if (fileListView.Items.Count != 0 && fileListView.SelectedItems.Count == 1)
            {
                itemCount = fileListView.SelectedItems[0].Index;
            }

            UpdateControlStates();
        }

        private void RemoveSelectedFiles(object e, EventArgs o)
        {
            fileListView.BeginUpdate();

            // Captured before the loop because each Remove shrinks SelectedItems. Since the loop
            // always removes SelectedItems[0], exactly count items go.
            int count = fileListView.SelectedItems.Count;
            if (count < 1)
            {
                fileListView.EndUpdate();
                return;
            }

            // Index of the first selected item, used afterwards to put the selection back at the
            // same position.
            int index = fileListView.SelectedItems[0].Index;

            for (int i = 0; i < count; i++)
            {
                // If the item being removed is the file open in the audio player, the play menu
                // handler runs first, the same path as a user click.
                if (audioPlayer.FileName == fileListView.SelectedItems[0].Text)
                    OnPlayMenuItemClick(contextMenuItem, new EventArgs());

                fileListView.SelectedItems[0].Remove();
            }

            if (fileListView.Focused && fileListView.FocusedItem != null)
            {
                fileListView.FocusedItem.Selected = true;
                fileListView.FocusedItem.EnsureVisible();
            }
            else if (fileListView.Items.Count != 0)
            {
                // Clamps the saved index. Removing items 3 and 4 from a 5-item list leaves 3
                // items, so index 3 becomes 2.
                if (index >= fileListView.Items.Count)
                    index = fileListView.Items.Count - 1;

                fileListView.Items[index].Focused = true;
                fileListView.Items[index].Selected = true;
            }

            fileListView.Focus();
            fileListView.EndUpdate();
            borderAdjuster.Refresh();
            UpdateSelectedIndex();

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Checking if device selected item settings are supported...");
            }

            // Notificate extender that ITEM list changed
            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Stops and disposes autoSaveTimer and repaints the list. If the audio player is open, it
        /// closes it and resets the menu caption to "Play".
        /// </summary>
        private void OnPlaybackTimerTick(object e, EventArgs o)
        {
            autoSaveTimer.Stop();
            autoSaveTimer.Dispose();

            fileListView.Refresh(false);

            if (audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                contextMenuItem.Text = tr.rm.GetString("Play");
            }
        }

        /// <summary>
        /// Acts only when GetSingleSelectedItem returns an item. It writes track id 0 into the
        /// first slot of SelectedAudioTrackIds and checks the sender, which must be a
        /// ToolStripMenuItem, or the cast gives null and the last line throws.
        /// </summary>
        private void UpdateAudioTrackMenu(object e, EventArgs o)
        {
            ConversionItem srcItm;
            if ((srcItm = GetSingleSelectedItem()) == null)
                return;

            int id = 0;
            var info = (ConversionInfo)srcItm.Info;

            info.SelectedAudioTrackIds[0] = id;

            (e as ToolStripMenuItem).Checked = true;
        }

        /// <summary>
        /// Removes every item, so UpdateSelectedIndex then sets itemCount to -1.
        /// </summary>
        private void RefreshSelection(object e, EventArgs o)
        {
            fileListView.Items.Clear();
            borderAdjuster.Refresh();
            UpdateSelectedIndex();
        }

        /// <summary>
        /// Writes each item's Text on its own line, the one-path-per-line format that
        /// ImportFileList reads back.
        /// </summary>
        private void ExportFileList(object e, EventArgs o)
        {
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            int cnt = fileListView.Items.Count;
            StringBuilder list = new StringBuilder();

            for (int i = 0; i < cnt; i++)
            {
                list.AppendLine(fileListView.Items[i].Text);
            }

            // This StreamWriter constructor overwrites an existing file and uses UTF-8 by default.
            StreamWriter sw = new StreamWriter(saveFileDialog.FileName);
            sw.Write(list.ToString());
            sw.Close();
        }

        /// <summary>
        /// Replaces the list with paths read line by line from the chosen file. The list is cleared
        /// first, so duplicates can only come from repeated lines in the file.
        /// </summary>
        private void ImportFileList(object e, EventArgs o)
        {
            if (openListDialog.ShowDialog(this) != DialogResult.OK)
                return;

            RefreshSelection(e, o);

            StringBuilder failed = new StringBuilder();
            TextReader reader = new StreamReader(openListDialog.FileName);

            string path;
            while ((path = reader.ReadLine()) != null)
            {
                // Lines that are empty or only whitespace are skipped rather than reported as
                // failures.
                if (path.Trim().Length == 0)
                    continue;

                try
                {
                    AddFileToList(path);
                }
                catch (FileAdditionException fae)
                {
                    failed.AppendLine(String.Concat(tr.rm.GetString("FailedToAdd"), Path.GetFileName(path)));

                    switch (fae.ErrorType)
                    {
                        case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                            failed.AppendLine(String.Concat(" ... ", tr.rm.GetString("FILE_ALREADY_IN_LIST")));
                            break;
                        default:
                            if (Log.IsErrorEnabled)
                            {
                                Log.Error(String.Concat("AddButton - AddFileToList(", FileAdditionException.GetExceptionMessage(fae)));
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    failed.AppendLine(String.Concat(tr.rm.GetString("FailedToAdd"), Path.GetFileName(path)));

                    if (Log.IsErrorEnabled)
                    {
                        Log.Error(String.Concat("AddButton - AddFileToList(", path, ") exception: ", FileAdditionException.GetExceptionMessage(ex)));
                    }
                }
            }

            reader.Close();

            if (0 < failed.Length)
            {
                // Unlike the dialog add, this summary has no owner window and uses the program
                // name as its caption.
                MessageBox.Show(
                    String.Concat(tr.rm.GetString("CompleteWithErrors"), "\n\n", failed.ToString())
                  , tr.rm.GetString("PROGRAM_NAME"));
            }
        }

        /// <summary>
        /// Checks the output folder text and falls back to the stored folder when it is unusable.
        /// The Tag acts as a flag: the folder is created and saved only when Tag is true.
        /// </summary>
        private void ValidateOutputFolder(object e, EventArgs o)
        {
            string defdest = settings.GetString(LastOutputFolder_PN);

            try
            {
                // The result is discarded. The call is used only because it throws
                // ArgumentException for some malformed path text, and in that case the text
                // reverts to the stored folder.
                Path.IsPathRooted(outputFolderTextBox.Text);
            }
            catch (ArgumentException ae)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(String.Concat("Changing output directory - exception: ", FileAdditionException.GetExceptionMessage(ae), ")"));
                }
                outputFolderTextBox.Text = defdest;
                outputFolderTextBox.Tag = false;
                return;
            }

            // Empty or relative text also reverts. For example, "videos\out" is not rooted and is
            // replaced by the stored folder.
            if (String.Empty == outputFolderTextBox.Text || !Path.IsPathRooted(outputFolderTextBox.Text))
            {
                outputFolderTextBox.Text = defdest;
                outputFolderTextBox.Tag = false;
            }

            if (null == outputFolderTextBox.Tag || !(bool)outputFolderTextBox.Tag)
            {
                return;
            }

            // If the folder, or its alternate, can be created, the flag is cleared and the text is
            // saved to both the registry and the settings.
            if (AlnoZa.Utils.FileUtils.CreateDirectoryWithAlternate(outputFolderTextBox.Text, appPersonalProfileDir))
            {
                outputFolderTextBox.Tag = false;

                registry.SetValueSafe(LastOutputFolder_PN, outputFolderTextBox.Text);
                settings.Set(LastOutputFolder_PN, outputFolderTextBox.Text);
                return;
            }

            // Otherwise the personal profile directory is used if it exists, saved only to
            // settings. Focus then returns to the text box with Tag still true.
            if (Directory.Exists(appPersonalProfileDir))
            {
                settings.Set(LastOutputFolder_PN, appPersonalProfileDir);
                outputFolderTextBox.Text = appPersonalProfileDir;
            }

            outputFolderTextBox.Focus();
        }
    }
}
