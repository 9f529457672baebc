/*
 * Manages the main form's file list: adding files picked in a dialog, removing the selected
 * entries, clearing the list, and saving it to or loading it from a text file. Both the add-files
 * handler and the importer feed each path to AddFileToList one at a time. Each failed path is
 * collected into a StringBuilder, and all failures are shown together in one message box after the
 * loop. Most changes to the list end with borderAdjuster.Adjust and, on removal or clearing,
 * SyncPlaybackState, which stores the single selected index in layoutStep and then refreshes the
 * buttons.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAddFilesRequested(object sender, EventArgs e)
        {
            this.addFilesDialog.Multiselect = true;
            this.addFilesDialog.RestoreDirectory = true;
            StringBuilder stringBuilder = new StringBuilder();
            if (this.addFilesDialog.ShowDialog() == DialogResult.OK)
            {
                this.UseWaitCursor = true;
                this.Refresh();
                Cursor.Current = Cursors.WaitCursor;
                // The list is hidden while items are added when the total would exceed 10. For
                // example, 4 chosen files with 8 already listed gives 12, so the list is hidden.
                // The second test alone covers the first, because the item count is never
                // negative.
                if (this.addFilesDialog.FileNames.Length > 10 || this.addFilesDialog.FileNames.Length + this.fileListView.Items.Count > 10)
                {
                    this.fileListView.Visible = false;
                }
                for (int num = 0; num < this.addFilesDialog.FileNames.Length; num++)
                {
                    string fileName = this.addFilesDialog.FileNames[num];
                    try
                    {
                        // Each file is tried on its own, so one failure only adds text to the
                        // report and the loop moves on to the next file.
                        this.AddFileToList(fileName);
                    }
                    catch (FileAdditionException ex)
                    {
                        stringBuilder.AppendFormat(LocalStrings.StringLookup.Get(3478), CommonUtils.GetFileOrUrlTitle(fileName));
                        // A duplicate only adds a further note to the user's report, while any
                        // other addition error is also written to the error log.
                        if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
                        {
                            stringBuilder.Append(LocalStrings.StringLookup.Get(3490));
                        }
                        else if (Main.Log.IsErrorEnabled)
                        {
                            Main.Log.Error(LocalStrings.StringLookup.Get(3538) + ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is reported and logged in the same way, with the
                        // full path added to the log entry.
                        stringBuilder.AppendFormat(LocalStrings.StringLookup.Get(3588), CommonUtils.GetFileOrUrlTitle(fileName));
                        if (Main.Log.IsErrorEnabled)
                        {
                            Main.Log.Error(LocalStrings.StringLookup.Get(3600) + fileName + LocalStrings.StringLookup.Get(3634) + ex.Message);
                        }
                    }
                }
            }
            // This runs even when the dialog was cancelled, so the list always ends visible
            // whichever branch hid it.
            this.fileListView.Visible = true;
            // Selects, focuses and scrolls to the last item, then fits the border to the new item
            // count.
            if (this.fileListView.Items.Count > 0)
            {
                int lastIndex = this.fileListView.Items.Count - 1;
                this.fileListView.SelectedItems.Clear();
                this.fileListView.Items[lastIndex].Selected = true;
                this.fileListView.Focus();
                this.fileListView.Items[lastIndex].Focused = true;
                this.fileListView.EnsureVisible(lastIndex);
                this.borderAdjuster.Adjust();
            }
            Cursor.Current = Cursors.Default;
            this.UseWaitCursor = false;
            // A message box appears only if at least one file failed, and it lists all of the
            // failures.
            if (stringBuilder.Length > 0)
            {
                MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, LocalStrings.StringLookup.Get(3644), stringBuilder.ToString()), LocalStrings.StringLookup.Get(3652), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            if (Main.Log.IsTraceEnabled)
            {
                Main.Log.Trace(LocalStrings.StringLookup.Get(3670));
            }
            // Tells the app extender that the items changed, even when nothing was added.
            this.appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SyncPlaybackState()
        {
            // -1 means there is no single selection, for example when the list is empty or two
            // items are selected.
            this.layoutStep = -1;
            if (this.fileListView.Items.Count != 0 && this.fileListView.SelectedItems.Count == 1)
            {
                this.layoutStep = this.fileListView.SelectedItems[0].Index;
            }
            this.UpdateButtonStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPlaylistAction(object sender, EventArgs e)
        {
            // The count is read before the loop because SelectedItems shrinks with every Remove.
            int selectedCount = this.fileListView.SelectedItems.Count;
            if (selectedCount < 1)
            {
                return;
            }
            // BeginUpdate is paired with EndUpdate below, so the list redraws once rather than
            // after each removal.
            this.fileListView.BeginUpdate();
            // The first selected index is kept so that a nearby item can be selected once the
            // removal is done.
            int index = this.fileListView.SelectedItems[0].Index;
            for (int num = 0; num < selectedCount; num++)
            {
                // Index 0 is always used because removing an item moves the next selected item to
                // the front. If the item is the file open in audioPlayer, OnPlayerUpdate runs
                // before it is removed.
                if (this.audioPlayer.FileName == this.fileListView.SelectedItems[0].Text)
                {
                    this.OnPlayerUpdate(this.aboutMenuItem, new EventArgs());
                }
                this.fileListView.SelectedItems[0].Remove();
            }
            // If a focused item is still there, it is reselected. Otherwise the saved index is
            // clamped to the list. For example, deleting indexes 3 and 4 from five items leaves
            // three, so index 3 becomes 2.
            if (this.fileListView.Focused && this.fileListView.FocusedItem != null)
            {
                this.fileListView.FocusedItem.Selected = true;
                this.fileListView.FocusedItem.EnsureVisible();
            }
            else if (this.fileListView.Items.Count != 0)
            {
                if (index >= this.fileListView.Items.Count)
                {
                    index = this.fileListView.Items.Count - 1;
                }
                this.fileListView.Items[index].Focused = true;
                this.fileListView.Items[index].Selected = true;
            }
            this.fileListView.Focus();
            this.fileListView.EndUpdate();
            this.borderAdjuster.Adjust();
            // Recomputes layoutStep and the button states for the new selection.
            this.SyncPlaybackState();
            if (Main.Log.IsTraceEnabled)
            {
                Main.Log.Trace(LocalStrings.StringLookup.Get(3742));
            }
            this.appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnProgressTick(object sender, EventArgs e)
        {
            // The timer is stopped and disposed on its first tick, so this handler runs only once
            // for each timer instance.
            this.progressTimer.Stop();
            this.progressTimer.Dispose();
            this.fileListView.Refresh(false);
            // If a file is open, it is closed and the menu text is set back to Play.
            if (this.audioPlayer.IsOpen)
            {
                this.audioPlayer.Close();
                this.aboutMenuItem.Text = LngStrings.Play;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyAudioTrackSelection(object sender, EventArgs e)
        {
            // Nothing happens unless GetSingleSelectedItem returns an item.
            ConversionItem conversionItem = this.GetSingleSelectedItem();
            if (conversionItem == null)
            {
                return;
            }
            int audioTrackIndex = 0;
            ConversionInfo conversionInfo = (ConversionInfo)conversionItem.Info;
            // Writes index 0 into the first slot of the item's SelectedAudioTrackIds, then checks
            // the menu item that raised the event.
            conversionInfo.SelectedAudioTrackIds[0] = audioTrackIndex;
            (sender as ToolStripMenuItem).Checked = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildPlaylist(object sender, EventArgs e)
        {
            // With the list empty, SyncPlaybackState below leaves layoutStep at -1.
            this.fileListView.Items.Clear();
            this.borderAdjuster.Adjust();
            this.SyncPlaybackState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportFileList(object sender, EventArgs e)
        {
            if (this.saveDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            int count = this.fileListView.Items.Count;
            StringBuilder stringBuilder = new StringBuilder();
            // Each item's Text is put through the looked-up format string, in list order.
            for (int num = 0; num < count; num++)
            {
                stringBuilder.AppendFormat(LocalStrings.StringLookup.Get(3814), this.fileListView.Items[num].Text);
            }
            // The StreamWriter(string) constructor creates the file or overwrites it if it exists.
            StreamWriter streamWriter = new StreamWriter(this.saveDialog.FileName);
            streamWriter.Write(stringBuilder.ToString());
            streamWriter.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportFileList(object sender, EventArgs e)
        {
            if (this.importDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // The current list is cleared first, so the import replaces the list rather than
            // adding to it.
            this.RebuildPlaylist(sender, e);
            StringBuilder stringBuilder = new StringBuilder();
            TextReader reader = new StreamReader(this.importDialog.FileName);
            try
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    try
                    {
                        // Empty lines are skipped, while every other line is passed to
                        // AddFileToList as a path.
                        if (line.Length > 0)
                        {
                            this.AddFileToList(line);
                        }
                    }
                    catch (FileAdditionException ex)
                    {
                        // Only FileAdditionException is caught here, so any other exception leaves
                        // the method after the finally block closes the reader.
                        stringBuilder.AppendFormat(LocalStrings.StringLookup.Get(3828), CommonUtils.GetFileOrUrlTitle(line));
                        if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
                        {
                            stringBuilder.Append(LocalStrings.StringLookup.Get(3840));
                        }
                        else if (Main.Log.IsErrorEnabled)
                        {
                            Main.Log.Error(LocalStrings.StringLookup.Get(3890) + ex.Message);
                        }
                    }
                    line = reader.ReadLine();
                }
            }
            finally
            {
                // The reader is closed even when an exception escapes the loop.
                reader.Close();
            }
            if (stringBuilder.Length > 0)
            {
                // Any failures are reported together, with Application.ProductName as the caption.
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalStrings.StringLookup.Get(3940), stringBuilder.ToString()), Application.ProductName);
            }
        }
    }
}
