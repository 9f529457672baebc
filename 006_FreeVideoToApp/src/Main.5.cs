/*
 * Manages the main form's conversion file list: adding files from a dialog or a saved list file,
 * removing the selected entries, saving the list and tracking the selection, along with closing
 * the audio preview player and settling the output folder. Both add paths pass each name to
 * AddFileToList and gather failures into one warning, so one bad file does not stop the rest.
 * Removing and clearing rerun borderAdjuster through RunHostStep and recompute SelectedIndex, and
 * adding or removing raises the ItemsChanged action on appExtender. The output folder box uses its
 * Tag as an edited flag: key presses set it, and LoadLastOutputFolder clears it when it falls back
 * to the stored folder or has created and stored the edited one.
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
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Adds every file chosen in the open dialog and then selects and scrolls to the last list
        /// item. Failed names are listed in one warning at the end. The ItemsChanged action is
        /// raised even when the dialog is cancelled.
        /// </summary>
        private void AddFilesFromDialog(object sender, EventArgs e)
        {
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;

            // Each failed file adds a line with its name, so the length stays zero only when every
            // file was added.
            StringBuilder sbErrorFiles = new StringBuilder();

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                UseWaitCursor = true;
                Refresh();
                Cursor.Current = Cursors.WaitCursor;

                // hide the list while adding many files
                if (openFileDialog.FileNames.Length > 10 || openFileDialog.FileNames.Length + c76lTHSleg.Items.Count > 10)
                {
                    c76lTHSleg.Visible = false;
                }

                for (int i = 0; i < openFileDialog.FileNames.Length; i++)
                {
                    string fileName = openFileDialog.FileNames[i];
                    try
                    {
                        AddFileToList(fileName);
                    }
                    catch (FileAdditionException ex)
                    {
                        // A duplicate gets a visible reason. Other addition errors only show the
                        // name, and their message goes to the log.
                        sbErrorFiles.AppendFormat("\r\n{0}", GetFileNameOnly(fileName));
                        switch (ex.ErrorType)
                        {
                            case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                sbErrorFiles.Append(" - already in the list");
                                break;

                            default:
                                if (Log.IsErrorEnabled)
                                {
                                    Log.Error(string.Format("Error while adding {0}", ex.Message));
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        sbErrorFiles.AppendFormat("\r\n{0}", GetFileNameOnly(fileName));
                        if (Log.IsErrorEnabled)
                        {
                            Log.Error(string.Format("Error while opening file {0}: {1}", fileName, ex.Message));
                        }
                    }
                } // for
            }

            // Restored unconditionally, so the list is visible again after a cancel or after the
            // hidden bulk add.
            c76lTHSleg.Visible = true;
            if (c76lTHSleg.Items.Count > 0)
            {
                // Clearing first leaves the last item as the only selection, so RefreshSelection
                // can later resolve a single index.
                c76lTHSleg.SelectedItems.Clear();
                c76lTHSleg.Items[c76lTHSleg.Items.Count - 1].Selected = true;
                c76lTHSleg.Select();
                c76lTHSleg.Items[c76lTHSleg.Items.Count - 1].Focused = true;
                c76lTHSleg.EnsureVisible(c76lTHSleg.Items.Count - 1);
                RunHostStep(borderAdjuster);
            }
            Cursor.Current = Cursors.Default;
            UseWaitCursor = false;

            if (sbErrorFiles.Length > 0)
            {
                ShowMessageBox(this, GetFilesNotOpenedMessage() + ":" + Environment.NewLine + sbErrorFiles.ToString(), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace("n.DoAction(Defs.ACT.ItemsChanged);");
            }
            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// SelectedIndex is -1 unless exactly one item is selected. For example, two selected items
        /// give -1 and one selected item at row 4 gives 4. The control states are then updated from
        /// that value.
        /// </summary>
        private void RefreshSelection()
        {
            SelectedIndex = -1;
            if (c76lTHSleg.Items.Count != 0)
            {
                if (c76lTHSleg.SelectedItems.Count == 1)
                {
                    SelectedIndex = c76lTHSleg.SelectedItems[0].Index;
                }
            }
            UpdateControlStates();
        }

        /// <summary>
        /// Removes every selected item from the list, even though its name suggests only a state
        /// update. The selection then moves to the focused item, or else to the row where the first
        /// removed item was.
        /// </summary>
        private void UpdateItemsState(object sender, EventArgs e)
        {
            c76lTHSleg.BeginUpdate();
            int count = c76lTHSleg.SelectedItems.Count;
            if (count < 1)
            {
                // BeginUpdate was already called, so the early return must end the update as well.
                c76lTHSleg.EndUpdate();
                return;
            }

            // Remembered before removal so that the item that slides into this row can be selected
            // afterwards.
            int insertIndex = c76lTHSleg.SelectedItems[0].Index;
            for (int i = 0; i < count; i++)
            {
                // stop the player if the removed file is playing
                if (audioPlayer.FileName == c76lTHSleg.SelectedItems[0].Text)
                {
                    OnPlayButtonClick(languageMenuItem, new EventArgs());
                }
                // Each Remove drops the item from SelectedItems, so index 0 always points to the
                // next selected item, and the count taken beforehand bounds the loop.
                c76lTHSleg.SelectedItems[0].Remove();
            }

            if (c76lTHSleg.Focused && c76lTHSleg.FocusedItem != null)
            {
                c76lTHSleg.FocusedItem.Selected = true;
                c76lTHSleg.FocusedItem.EnsureVisible();
            }
            else if (c76lTHSleg.Items.Count != 0)
            {
                if (insertIndex >= c76lTHSleg.Items.Count)
                {
                    // Clamps when the removed items were at the end. For example, removing rows 3
                    // and 4 of 5 leaves 3 items, so row 2 is chosen.
                    insertIndex = c76lTHSleg.Items.Count - 1;
                }
                c76lTHSleg.Items[insertIndex].Focused = true;
                c76lTHSleg.Items[insertIndex].Selected = true;
            }

            c76lTHSleg.Select();
            c76lTHSleg.EndUpdate();
            RunHostStep(borderAdjuster);
            RefreshSelection();

            if (Log.IsTraceEnabled)
            {
                Log.Trace("n.DoAction(Defs.ACT.ItemsChanged);");
            }
            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Restarts refreshTimer2 from a full interval and redraws the list. If the player is open,
        /// it closes the player and resets the play menu item text.
        /// </summary>
        private void ShutdownPlayer(object sender, EventArgs e)
        {
            refreshTimer2.Stop();
            refreshTimer2.Start();
            c76lTHSleg.Refresh(false);
            if (audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                SetToolStripItemText(languageMenuItem, GetPlayText());
            }
        }

        /// <summary>
        /// Sets the first audio track id of the single selected item to 0 and checks the clicked
        /// menu item. This requires SelectedAudioTrackIds to have at least one element. Nothing
        /// happens when no single item is selected.
        /// </summary>
        private void UpdateAudioTrackMenu(object sender, EventArgs e)
        {
            ConversionItem item = GetSingleSelectedItem();
            if ((object)item != null)
            {
                int trackId = 0;
                ConversionInfo ps = (ConversionInfo)item.Info;
                ps.SelectedAudioTrackIds[0] = trackId;
                (sender as ToolStripMenuItem).Checked = true;
            }
        }

        private void RefreshListAndSelection(object sender, EventArgs e)
        {
            // Empties the list and then reruns the border step and the selection refresh.
            // SelectedIndex therefore ends at -1.
            c76lTHSleg.Items.Clear();
            RunHostStep(borderAdjuster);
            RefreshSelection();
        }

        /// <summary>
        /// Writes each item's text followed by CRLF, which is the one-name-per-line format that
        /// LoadListFromFile reads back.
        /// </summary>
        private void SaveListToFile(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                int count = c76lTHSleg.Items.Count;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < count; i++)
                {
                    sb.AppendFormat("{0}\r\n", c76lTHSleg.Items[i].Text);
                }
                StreamWriter fWriter = new StreamWriter(saveFileDialog.FileName);
                fWriter.Write(sb.ToString());
                fWriter.Close();
            }
        }

        private void LoadListFromFile(object sender, EventArgs e)
        {
            if (loadListDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Clears the current list first, so a loaded list replaces the existing entries
                // instead of merging with them.
                RefreshListAndSelection(sender, e);

                StringBuilder sbError = new StringBuilder();
                using (StreamReader reader = new StreamReader(loadListDialog.FileName))
                {
                    string fileName;
                    while ((fileName = reader.ReadLine()) != null)
                    {
                        // Blank lines, such as a trailing empty line, are skipped and are not
                        // counted as errors.
                        if (fileName.Length == 0) continue;
                        try
                        {
                            AddFileToList(fileName);
                        }
                        catch (FileAdditionException ex)
                        {
                            sbError.AppendFormat("\r\n{0}", GetFileNameOnly(fileName));
                            switch (ex.ErrorType)
                            {
                                case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                    sbError.Append(" - already in the list");
                                    break;

                                default:
                                    if (Log.IsErrorEnabled)
                                    {
                                        Log.Error(string.Format("Error while adding {0}", ex.Message));
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            sbError.AppendFormat("\r\n{0}", GetFileNameOnly(fileName));
                            if (Log.IsErrorEnabled)
                            {
                                Log.Error(string.Format("Error while opening file {0}: {1}", fileName, ex.Message));
                            }
                        }
                    }
                }
                if (sbError.Length > 0)
                {
                    ShowMessage(GetFilesNotOpenedMessage() + ":" + Environment.NewLine + sbError.ToString(), GetWarningCaption());
                }
            }
        }

        /// <summary>
        /// Validates the output folder text. An invalid or unrooted path is replaced by the stored
        /// last folder. A folder the user has edited is created and then stored.
        /// </summary>
        private void LoadLastOutputFolder(object sender, EventArgs e)
        {
            string lastFolder = Arsl8b9Lkv.GetString(LastOutputFolder_PN);

            try
            {
                // The result is discarded; the call is made only so that a path with invalid
                // characters raises ArgumentException.
                Path.IsPathRooted(outputFolderBox.Text);
            }
            catch (ArgumentException ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(string.Format("Invalid output folder path ({0})", ex.Message));
                }
                outputFolderBox.Text = lastFolder;
                outputFolderBox.Tag = false;
                return;
            }

            // Empty or relative text falls back to the stored folder, and the edited flag is
            // cleared so no directory is created from it.
            if (outputFolderBox.Text == "" || !Path.IsPathRooted(outputFolderBox.Text))
            {
                outputFolderBox.Text = lastFolder;
                outputFolderBox.Tag = false;
            }

            // the folder was edited by the user
            if (outputFolderBox.Tag != null && (bool)outputFolderBox.Tag)
            {
                // On success the flag is cleared and the folder is stored in both the registry and
                // Arsl8b9Lkv. On failure the flag stays true, so a later call tries again.
                if (FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
                {
                    outputFolderBox.Tag = false;
                    registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
                    Arsl8b9Lkv.Set(LastOutputFolder_PN, outputFolderBox.Text);
                }
                else
                {
                    // Switches to the profile directory only if it exists, and focuses the box so
                    // the user can correct the path.
                    if (Directory.Exists(appPersonalProfileDir))
                    {
                        Arsl8b9Lkv.Set(LastOutputFolder_PN, appPersonalProfileDir);
                        outputFolderBox.Text = appPersonalProfileDir;
                    }
                    outputFolderBox.Focus();
                }
            }
        }

        /// <summary>
        /// Tab only moves focus, so every other key marks the folder text as edited for
        /// LoadLastOutputFolder.
        /// </summary>
        private void OnOutputFolderKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Tab)
            {
                outputFolderBox.Tag = true;
            }
        }
    }
}
