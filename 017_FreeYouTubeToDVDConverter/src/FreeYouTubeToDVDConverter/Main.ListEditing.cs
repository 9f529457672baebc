/*
 * Lets users build and reorder the video list, and fill it from the clipboard or from dropped
 * files. AddUrls is the common path: drag-and-drop reads each matching dropped file's lines into
 * it, and auto-paste passes clipboard text on through AddLinksFromInput. WndProc handles two
 * window messages and forwards them to hostHandle, refreshing the paste controls as it does so.
 * The move helpers reorder a single row and keep the selection on the row that moved, and the
 * selection handlers call them in an order that stops rows from passing one another.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DVSDVDVideoCreater;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.YoutubeUtils;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.Resources;
using AlnoZa.VideoUtils;

using Convert = System.Convert;
using Env = System.Environment;

namespace FreeYouTubeToDVDConverter
{
    public partial class Main : DvsMain
    {
        private void AddUrls(string fileName, string[] urls)
        {
            // An empty list only shows a notice naming the file, so nothing is locked, hidden or
            // reselected.
            if (urls.Length == 0)
            {
                string message = string.Concat(fileName, StringTable.StringLookup.fh(2706));
                MessageBox.Show(string.Concat(message, Env.NewLine), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            SetControlsBusy(true);
            // The empty-list panel stays hidden while adding and is shown again only if the list
            // is still empty once the loop ends.
            listViewPanel.Visible = false;
            CHttpVideoDownloadClass downloader = new CHttpVideoDownloadClass();
            InitializeDownloader(downloader);
            for (int index = 0; index < urls.Length; index++)
            {
                string url = urls[index];
                // Pumps pending messages before each URL so the window keeps repainting during a
                // long batch.
                Application.DoEvents();
                // A false result stops the whole batch, so the remaining URLs are not tried.
                if (!YouTubeFunctions.AddUrlToList(url, downloader, youTubePlaylist, videoListView, false))
                    break;
            }

            listViewPanel.Visible = videoListView.Items.Count == 0;
            SetControlsBusy(false);
            // If nothing is selected after adding, the last row is selected, so there is always a
            // current item when the list has rows.
            if (videoListView.SelectedIndices.Count == 0 && videoListView.Items.Count != 0)
            {
                videoListView.Items[videoListView.Items.Count - 1].Selected = true;
            }

            UpdateSizeLabels();
        }

        private void ContextMenuOpening(object sender, CancelEventArgs e)
        {
            removeMenuItem.Enabled = videoListView.SelectedIndices.Count != 0;
            copyMenuItem.Enabled = videoListView.SelectedIndices.Count != 0;
            copyUrlMenuItem.Enabled = videoListView.SelectedIndices.Count != 0;
            checkAllMenuItem.Enabled = videoListView.Items.Count != 0;
            // Open-link and playlist act on one item, so they need exactly one row selected rather
            // than at least one.
            openLinkMenuItem.Enabled = videoListView.SelectedIndices.Count == 1;
            playlistMenuItem.Enabled = videoListView.SelectedIndices.Count == 1;
            saveListMenuItem.Enabled = videoListView.Items.Count != 0;
        }

        private void TryAutoPasteUrl()
        {
            // Reading the clipboard can throw; any exception is swallowed, and the three paste
            // controls keep their previous enabled state.
            try
            {
                pasteButton.Enabled = Clipboard.ContainsText();
                pasteMenuItem.Enabled = pasteButton.Enabled;
                pasteAndConvertMenuItem.Enabled = pasteButton.Enabled;
            }
            catch (Exception)
            {
            }

            if (!Visible)
                return;
            if (!pasteButton.Enabled)
                return;
            // Auto-paste runs only when the form is visible, the clipboard holds text and the
            // AutoPasteUrl setting is on.
            if (!propsProvider.GetBool(((object)Defs.PN.AutoPasteUrl).ToString()))
                return;
            autoPasteDone = true;
            AddLinksFromInput(this, null);
        }

        protected override void WndProc(ref Message m)
        {
            int message = m.Msg;
            // Handling this message also refreshes the paste controls and may auto-paste, then
            // passes the message on to hostHandle.
            if (message == 776)
            {
                TryAutoPasteUrl();
                WinApi.SendMessage(hostHandle, m.Msg, m.WParam, m.LParam);
                return;
            }

            if (message == 781)
            {
                // When WParam matches the stored handle, LParam replaces it; any other value is
                // forwarded to hostHandle unchanged.
                if (m.WParam == hostHandle)
                {
                    hostHandle = m.LParam;
                }
                else
                {
                    WinApi.SendMessage(hostHandle, m.Msg, m.WParam, m.LParam);
                }

                return;
            }

            base.WndProc(ref m);
        }

        private void MoveItemUp(int index)
        {
            // Index 0 is already at the top, so nothing happens.
            if (index < 1)
                return;
            videoListView.BeginUpdate();
            ListViewItem item = videoListView.Items[index];
            videoListView.Items.RemoveAt(index);
            videoListView.Items.Insert(index - 1, item);
            videoListView.Focus();
            // After the swap, the row at index is the one that was above, so it is deselected and
            // the selection moves with the item.
            videoListView.Items[index].Selected = false;
            videoListView.Items[index - 1].Focused = true;
            videoListView.Items[index - 1].Selected = true;
            videoListView.Items[index - 1].EnsureVisible();
            videoListView.EndUpdate();
        }

        private void MoveItemDown(int index)
        {
            // The last row is index Count - 1, so any index past Count - 2 cannot move down; with
            // 5 rows, index 4 is rejected.
            if (index > videoListView.Items.Count - 2)
                return;
            videoListView.BeginUpdate();
            ListViewItem item = videoListView.Items[index];
            videoListView.Items.RemoveAt(index);
            videoListView.Items.Insert(index + 1, item);
            videoListView.Focus();
            videoListView.Items[index].Selected = false;
            videoListView.Items[index + 1].Focused = true;
            videoListView.Items[index + 1].Selected = true;
            videoListView.Items[index + 1].EnsureVisible();
            videoListView.EndUpdate();
        }

        private void MoveSelectedItemsUp(object sender, EventArgs e)
        {
            // If the first selected row is already at the top, no row moves, which keeps the
            // block's spacing; the list only gets focus.
            if (videoListView.SelectedIndices.Count != 0 && videoListView.SelectedIndices[0] < 1)
            {
                videoListView.Focus();
                return;
            }

            foreach (int index in videoListView.SelectedIndices)
            {
                MoveItemUp(index);
            }
        }

        private void MoveSelectedItemsDown(object sender, EventArgs e)
        {
            int count = videoListView.SelectedIndices.Count;
            if (count != 0 && videoListView.SelectedIndices[count - 1] > videoListView.Items.Count - 2)
            {
                videoListView.Focus();
                return;
            }

            // Goes from the last selected row to the first, so a lower row moves before the one
            // above it. With rows 1 and 2 selected, row 2 moves to 3 first, leaving room for row 1
            // to move to 2.
            int position = count - 1;
            while (position >= 0)
            {
                MoveItemDown(videoListView.SelectedIndices[position]);
                position--;
            }
        }

        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; every other kind of data shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            foreach (string file in files)
            {
                try
                {
                    // Only files whose lowercased name ends with the looked-up suffix are read,
                    // one URL per line.
                    if (file.ToLower().EndsWith(StringTable.StringLookup.fh(2714)))
                    {
                        string[] urls = File.ReadAllLines(file);
                        AddUrls(file, urls);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs once after all files are handled, even when none matched.
            UpdateListButtons();
        }

        private void HandleDragOver(object sender, DragEventArgs e)
        {
            HandleDragEnter(sender, e);
        }

        private void HandleDropPreview(object sender, DragEventArgs e)
        {
            HandleDragDrop(sender, e);
        }

        private void HandleDropFinal(object sender, DragEventArgs e)
        {
            HandleDragDrop(sender, e);
        }

        private void HandleDragOverCopy(object sender, DragEventArgs e)
        {
            HandleDragEnter(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // components may be null, so it is checked before being disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
