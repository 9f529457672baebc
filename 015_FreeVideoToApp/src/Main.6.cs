/*
 * Manages the main form's file list and output folder box. Files are added either from a
 * multiselect open dialog or from an imported text list. Both paths pass each path to
 * AddFileToList, collect per-file failures into a StringBuilder through AppendSummaryLine, and
 * show them in one message box at the end. Adding, removing and clearing items call
 * BorderAdjuster.Adjust; removing and clearing also refresh Index through UpdateSelectedIndex.
 * Adding and removing report the ItemsChanged action to appExtender. The output box's bool Tag is
 * set by key presses and read by LoadOutputFolder to decide whether a typed folder should be
 * created and saved.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.ApplicationRes;
using AlnoZa.Utils;
using StringTables;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Custom events
        /// <summary>
        /// Adds every file chosen in the dialog, then selects the last list item and reports
        /// ItemsChanged. The code after the dialog block also runs when the dialog is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSelectedFiles(object sender, EventArgs e)
        {
            StringBuilder sb;

            // OpenFileDialog vars
            string strFilePath;
            int i;

            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;

            sb = new StringBuilder();

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                UseWaitCursor = true;
                Refresh();
                Cursor.Current = Cursors.WaitCursor;

                // The list is disabled during the batch when more than ten files are chosen or the
                // list would exceed ten items. For example, 4 chosen with 8 listed gives 12, so it
                // stays disabled until re-enabled below.
                if (openFileDialog.FileNames.Length > 10 ||
                    openFileDialog.FileNames.Length + FileList.Items.Count > 10)
                {
                    FileList.Enabled = false;
                }

                for (i = 0; i < openFileDialog.FileNames.Length; i++)
                {
                    strFilePath = openFileDialog.FileNames[i];

                    // A failing file only adds summary lines, so the loop goes on to the remaining
                    // paths.
                    try
                    {
                        AddFileToList(strFilePath);
                    }
                    catch (FileAdditionException faex)
                    {
                        AppendSummaryLine(sb, StubRes.UnableToAddFileId(), Path.GetFileName(strFilePath));

                        // A duplicate gets a second summary line explaining it. Other addition
                        // errors are logged instead.
                        if (FileAdditionException.ErrorTypeEnum.AlreadyExist ==
                            faex.ErrorType)
                        {
                            AppendSummaryLine(sb, StubRes.FileAlreadyExist());
                        }
                        else
                        {
                            Log.ErrorFormat("FileAdditionException: {0}", faex.ToFullString());
                        }
                    }
                    catch (Exception ex)
                    {
                        AppendSummaryLine(sb, StubRes.MsgFailedToGetFileParams(), 
                            Path.GetFileName(strFilePath));

                        Log.ErrorFormat(
                            "Failed to add '{0}': {1}",
                            strFilePath, ex.ToFullString()
                            );
                    }
                }
            }

            // Re-enabled unconditionally, since it may have been disabled above.
            FileList.Enabled = true;

            if (FileList.Items.Count > 0)
            {
                // Select newly added item
                FileList.SelectedItems.Clear();
                // This is the last item in the list, which is not the new file if the final chosen
                // path failed.
                FileList.Items[FileList.Items.Count - 1].Selected = true;
                FileList.Focus();
                FileList.Items[FileList.Items.Count - 1].Focused = true;
                FileList.EnsureVisible(FileList.Items.Count - 1);
                BorderAdjuster.Adjust();
            }

            Cursor.Current = Cursors.Default;
            UseWaitCursor = false;

            // The summary is shown once, after the wait cursor has been cleared.
            if (sb.Length > 0)
            {
                MessageBox.Show(this, StubRes.MsgSomeErrorsOccured() + "\r" + sb.ToString(),
                    StubRes.AppName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(StubRes.Tracing_BtnItemAdd_Exiting());
            }

            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Index ends as -1 unless exactly one item is selected, in which case it is that item's
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSelectedIndex()
        {
            Index = -1;

            int nItemCount = FileList.Items.Count;

            if (nItemCount != 0 && FileList.SelectedItems.Count == 1)
            {
                Index = FileList.SelectedItems[0].Index;
            }

            UpdateButtonStates();
        }

        /// <summary>
        /// Removes every selected item, then selects a neighbour and reports ItemsChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveChecked(object sender, EventArgs e)
        {
            int nSelectedCount;
            int nSelectedIndex;
            int i;

            // BeginUpdate must be matched by EndUpdate, including on the early return below.
            FileList.BeginUpdate();

            nSelectedCount = FileList.SelectedItems.Count;

            if (nSelectedCount < 1)
            {
                FileList.EndUpdate();
                return;
            }

            // Remembered so an item near the removed block can be reselected when the list lacks
            // focus.
            nSelectedIndex = FileList.SelectedItems[0].Index;

            // The selected count is captured beforehand, and SelectedItems[0] is removed each pass
            // because the selection shrinks with every removal.
            for (i = 0; i < nSelectedCount; i++)
            {
                // TogglePlayback is called when the player's file name equals the item text,
                // before that item disappears.
                if (AudioPlayer.FileName == FileList.SelectedItems[0].Text)
                {
                    TogglePlayback(ActionMenuItem, new EventArgs());
                }

                FileList.SelectedItems[0].Remove();
            }

            if (FileList.Focused && FileList.FocusedItem != null)
            {
                FileList.FocusedItem.Selected = true;
                FileList.FocusedItem.EnsureVisible();
            }
            else if (FileList.Items.Count != 0)
            {
                // Clamps the remembered index to the shortened list. Removing items 3 and 4 from
                // five leaves three, so index 3 becomes 2.
                if (nSelectedIndex >= FileList.Items.Count)
                {
                    nSelectedIndex = FileList.Items.Count - 1;
                }

                FileList.Items[nSelectedIndex].Focused = true;
                FileList.Items[nSelectedIndex].Selected = true;
            }

            FileList.Focus();
            FileList.EndUpdate();

            BorderAdjuster.Adjust();
            // Runs after EndUpdate so Index reflects the new selection.
            UpdateSelectedIndex();

            if (Log.IsTraceEnabled)
            {
                Log.Trace(ResourceKeys.du(3742));
            }

            appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        /// <summary>
        /// Stops and disposes AnimationTimer, closes the player if it is open, and resets the menu
        /// text to Play.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClosePlayer(object sender, EventArgs e)
        {
            AnimationTimer.Stop();
            AnimationTimer.Dispose();

            FileList.Refresh(false);

            if (AudioPlayer.IsOpen)
            {
                AudioPlayer.Close();

                ActionMenuItem.Text = StubRes.BtnAudioPlayer_Play();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyAudioTrack(object sender, EventArgs e)
        {
            // Returns without change when GetSingleSelectedItem yields null.
            ConversionItem item = GetSingleSelectedItem();

            if (null == item)
            {
                return;
            }

            int trackId = 0;
            ConversionInfo info = (ConversionInfo)item.Info;

            // The first entry of SelectedAudioTrackIds is set to 0; the sender menu item is then
            // shown checked.
            info.SelectedAudioTrackIds[0] = trackId;

            (sender as ToolStripMenuItem).Checked = true;
        }

        /// <summary>
        /// Empties the list; UpdateSelectedIndex then leaves Index at -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildSelection(object sender, EventArgs e)
        {
            FileList.Items.Clear();

            BorderAdjuster.Adjust();
            UpdateSelectedIndex();
        }
        #endregion


        #region ListView related functions
        /// <summary>
        /// Writes the text of every list item to the chosen file, one formatted line each via
        /// AppendSummaryLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportList(object sender, EventArgs e)
        {
            StreamWriter sw;
            StringBuilder sb;
            int i;
            int nItemCount;

            if (SaveDialog.ShowDialog(this) == DialogResult.OK)
            {
                nItemCount = FileList.Items.Count;

                sb = new StringBuilder();

                for (i = 0; i < nItemCount; i++)
                {
                    AppendSummaryLine(sb, ResourceKeys.du(3814), FileList.Items[i].Text);
                }

                sw = new StreamWriter(SaveDialog.FileName);

                // WriteLine adds one more line break after the built text.
                sw.WriteLine(sb.ToString());
                sw.Close();
            }
        }

        /// <summary>
        /// Replaces the current list with the paths read from a text file, skipping empty lines.
        /// Unlike AddSelectedFiles, it selects nothing and does not report ItemsChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportList(object sender, EventArgs e)
        {
            StringBuilder sb;
            TextReader tr;
            string tmp;
            if (OpenListDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The list is cleared first, so imported paths replace it rather than extend it.
                RebuildSelection(sender, e);

                sb = new StringBuilder();

                tr = new StreamReader(OpenListDialog.FileName);

                for (tmp = tr.ReadLine(); tmp != null; tmp = tr.ReadLine())
                {
                    if (String.IsNullOrEmpty(tmp))
                    {
                        continue;
                    }

                    try
                    {
                        AddFileToList(tmp);
                    }
                    catch (Exception ex) when (!(ex is FileAdditionException))
                    {
                        AppendSummaryLine(sb, StubRes.MsgFailedToGetFileParams(), Path.GetFileName(tmp));

                        Log.ErrorFormat("Failed to add '{0}': {1}", tmp, ex.ToFullString());
                    }
                    catch (FileAdditionException faex)
                    {
                        AppendSummaryLine(sb, StubRes.UnableToAddFileId(), Path.GetFileName(tmp));

                        if (FileAdditionException.ErrorTypeEnum.AlreadyExist ==
                            faex.ErrorType)
                        {
                            AppendSummaryLine(sb, StubRes.FileAlreadyExist());
                        }
                        else
                        {
                            Log.ErrorFormat("FileAdditionException: {0}", faex.ToFullString());
                        }
                    }
                }

                tr.Close();

                if (sb.Length > 0)
                {
                    MessageBox.Show(StubRes.MsgSomeErrorsOccured() + ResourceKeys.du(3940) + sb.ToString(),
                        StubRes.AppName());
                }
            }
        }
        #endregion

        #region Other functions
        /// <summary>
        /// Checks the output box when it is left. An unusable entry reverts to the stored last
        /// folder. An edited entry (Tag true) is created and saved when possible.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadOutputFolder(object sender, EventArgs e)
        {
            string strLastFolder = Props.GetString(LastOutputFolder_PN);

            try
            {
                // The result is discarded; the call is kept only so an ArgumentException it throws
                // for invalid path text can be caught.
                Path.IsPathRooted(OutputFolderBox.Text);
            }
            catch (ArgumentException ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(ResourceKeys.du(3946) + ex.ToFullString() + ResourceKeys.du(4058));
                }

                OutputFolderBox.Text = strLastFolder;
                OutputFolderBox.Tag = false;

                return;
            }

            // Empty or relative text reverts to the last folder and clears Tag, so the next check
            // returns.
            if (OutputFolderBox.Text == "" || !Path.IsPathRooted(OutputFolderBox.Text))
            {
                OutputFolderBox.Text = strLastFolder;
                OutputFolderBox.Tag = false;
            }

            // Nothing more happens unless a key other than Tab marked the box as edited.
            if (OutputFolderBox.Tag == null || !(bool)OutputFolderBox.Tag)
            {
                return;
            }

            // On success the folder is saved to both the registry and Props, and Tag is cleared.
            if (FileUtils.CreateDirectoryWithAlternate(OutputFolderBox.Text, appPersonalProfileDir))
            {
                OutputFolderBox.Tag = false;

                registry.SetValueSafe(LastOutputFolder_PN, OutputFolderBox.Text);
                Props.Set(LastOutputFolder_PN, OutputFolderBox.Text);

                return;
            }

            // Falls back to the personal profile folder when it exists. Tag stays set and focus
            // returns to the box.
            if (Directory.Exists(appPersonalProfileDir))
            {
                Props.Set(LastOutputFolder_PN, appPersonalProfileDir);
                OutputFolderBox.Text = appPersonalProfileDir;
            }

            OutputFolderBox.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOutputKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is excluded so that tabbing into the box does not mark it as edited.
            if (e.KeyCode != Keys.Tab)
            {
                OutputFolderBox.Tag = true;
            }
        }
        #endregion
    }
}
