/*
 * Handles the main form's menu, timer, mouse and list-view events: opening the product page,
 * selecting list items, and starting or stopping playback of the selected file. The handlers share
 * the file list view, the audio player, the poll timer and the help item's text. UpdatePlayback
 * needs a selected item, which MoveSelectedItem supplies by selecting the last entry when none is
 * selected.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.DialogForms;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        void OpenProductPage(object sender, EventArgs e)
        {
            Process p = new Process();

            p.StartInfo.FileName = Functions.GetAppPath(appAsmName);

            // The installed program takes priority and gets the current locale name as its
            // argument; the web URL is built only when the file is missing.
            if (File.Exists(p.StartInfo.FileName))
            {
                p.StartInfo.Arguments = GetLocaleData().GetCurrentLocaleName();
                p.Start();
                p.Dispose();
                return;
            }

            StringBuilder tSB = new StringBuilder(Programs.CompanyRootUrl);

            string locale = LocaleUtils.GetDvsLocaleId(GetLocaleData().GetCurrentLocaleName(), false);

            // An empty locale id leaves out the locale segment, so the URL becomes the root
            // followed by the page substring.
            if (!string.IsNullOrEmpty(locale))
            {
                tSB.Append(UiStrSupport.uiStrLocalePath);
                tSB.Append(locale);
            }

            string url = Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter);

            tSB.Append(url);

            OpenWithBrowser(tSB.ToString());
        }

        void CheckAllItems(object sender, EventArgs e)
        {
            foreach (ListViewItem item in fileListView.Items)
            {
                item.Selected = true;
            }
        }

        void OnPollTick(object sender, EventArgs e)
        {
            // Disabling the timer first makes each tick a one-shot restore.
            pollTimer.Enabled = false;
            RestoreSelection();
        }

        void MoveSelectedItem(object sender, MouseEventArgs e)
        {
            // Acts only when nothing is selected; an empty list is left alone.
            if (fileListView.SelectedIndices.Count == 0)
            {
                if (fileListView.Items.Count > 0)
                    fileListView.SelectedIndices.Add(fileListView.Items.Count - 1);
            }
        }

        void UpdatePlayback(object sender, EventArgs e)
        {
            // Throws if nothing is selected; the item's Tag holds the file path.
            string path = (string)fileListView.Items[fileListView.SelectedIndices[0]].Tag;

            bool isAudio = !VideoDefs.IsVideoFormat(path);

            if (isAudio)
            {
                // For an audio file, an open player works as a toggle: closing and returning stops
                // playback instead of restarting it.
                if (audioPlayer.IsOpen)
                {
                    audioPlayer.Close();
                    helpItem.Text = GetMenuPlayerControl().TitleStream;
                    return;
                }
            }
            else
            {
                // For a video, the previous stream is closed before reopening, so a second click
                // restarts playback rather than stopping it.
                if (audioPlayer.IsOpen)
                {
                    audioPlayer.Close();
                }
            }

            audioPlayer.Open(path);

            // A failed open resets the item text and skips Play.
            if (!audioPlayer.IsOpen)
            {
                helpItem.Text = GetMenuPlayerControl().TitleStream;
                return;
            }

            audioPlayer.Play(false);

            if (isAudio)
            {
                helpItem.Text = GetMenuPlayerControl().TitleVideo;
            }
        }

        void OnRestartClick(object sender, EventArgs e)
        {
            Restart(true);
        }

        void OnNoOpClick(object sender, EventArgs e)
        {
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && null != components)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
