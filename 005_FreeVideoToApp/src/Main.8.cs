/*
 * Handles the main window's context-menu and list events: opening the program's support page,
 * selecting every file, playing or stopping the selected file and restarting. The file list's
 * selection drives playback, and the one audioPlayer instance and the play menu item's text are
 * shared state. For audio files, a play click toggles between playing and stopping, and the menu
 * text follows that state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;
using AlnoZa.Controls;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Context menu handlers
        void OpenSupportPage(Object sender, EventArgs e)
        {
            using (var process = new Process())
            {
                // The URL is the company root, then "/localized/<locale>" only when that locale is
                // localized, then this program's page path; explorer receives it as its argument.
                var sb = new StringBuilder(Programs.CompanyRootUrl);
                var locale = LocaleUtils.GetDvsLocaleId(Thread.CurrentThread.CurrentUICulture.Name, false);
                {
                    if (Programs.IsLocalized(locale))
                    {
                        sb.Append(@"/localized");
                        sb.Append(@"/");
                        sb.Append(locale);
                    }
                    sb.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));
                    process.StartInfo.FileName = @"explorer";
                    process.StartInfo.Arguments = sb.ToString();
                    process.Start();
                }
            }
        }
        void SelectAllItems(Object sender, EventArgs e)
        {
            foreach (ListViewItem item in fileListView.Items)
                item.Selected = true;
        }
        void fileListView_MouseWheel(Object sender, MouseEventArgs e)
        {
            // With an empty selection and a non-empty list, the last item is selected, so later
            // handlers that read SelectedIndices[0] find one; an empty list is left unchanged.
            if (0 == fileListView.SelectedIndices.Count && 0 < fileListView.Items.Count)
                fileListView.SelectedIndices.Add(fileListView.Items.Count - 1);
        }
        #endregion

        void PlayCurrentFile(Object sender, EventArgs e)
        {
            if (0 == fileListView.SelectedIndices.Count)
                return;
            // Only the first selected item is used, and its Tag must hold the file path string.
            string file = (string)(fileListView.Items[fileListView.SelectedIndices[0]].Tag);
            bool isAudio = !AlnoZa.Utils.VideoDefs.IsVideoFormat(file);

            // An audio file clicked while the player is open only stops playback, without
            // reopening; a video file always closes and reopens.
            if (isAudio && audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                contextMenuItem.Text = stringTable.GetString(250, 0);
                return;
            }

            if (audioPlayer.IsOpen)
                audioPlayer.Close();
            audioPlayer.Open(file);

            // If Open fails, the player stays closed, so the menu text is reset and Play is
            // skipped.
            if (!audioPlayer.IsOpen)
            {
                contextMenuItem.Text = stringTable.GetString(250, 0);
                return;
            }

            audioPlayer.Play(false);
            if (isAudio)
                contextMenuItem.Text = stringTable.GetString(159, 0);
        }

        void OnRefreshTick(object sender, EventArgs e)
        {
            // Stopping the timer first makes each Start produce a single refresh.
            playTimer.Stop();
            UpdateSelectedIndex();
        }

        void RestartOnClick(object e, EventArgs o)
        {
            Restart(true);
        }

        void OnIdleClick(System.Object sender, System.EventArgs e)
        {

        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

    }
} //namespace FreeVideoToApp
