/*
 * Handles the main window's list actions: reading links from the clipboard into the video list,
 * choosing whether a link is added as a single video or as a whole playlist, removing rows,
 * picking the output folder and reopening the options. AddLinksFromInput splits the clipboard text
 * and stores each URL in the shared currentUrl field before it calls AddVideoOrPlaylist or
 * YouTubeFunctions.AddUrlToList. AddVideoOrPlaylist and HandleRemoveConfirmation read that field
 * rather than taking the URL as a parameter. The autoPasteDone flag stops HandleRemoveConfirmation
 * from showing its duplicate message and is passed on to the YouTubeFunctions add methods. Each
 * row's Tag holds the DownloadingInfo that the other methods cast and use.
 */
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Utils;
using AlnoZa.YoutubeUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace FreeYouTubeToDVDConverter
{
    /// <summary>
    /// Програма по додаванню нових файлів в список програми по конвертації файлів з ютубного формата для запису
    /// на DVD диск
    /// </summary>
    public partial class Main : AlnoZa.AppFx.DvsMain
    {
        private void LoadSettingsAndShowOptions(object sender, EventArgs e)
        {
            // Both flags are read before the options dialog so they can be compared with the
            // values the user leaves behind.
            bool skipAutoPaste = propsProvider.GetBool(StringTable.StringLookup.fh(1608));
            bool oldBrowserIntegration = propsProvider.GetBool(StringTable.StringLookup.fh(1634));
            propsProvider.Set(Defs.PN.VersionStr.ToString(), versionStr);
            optionsForm.ShowModal(propsProvider);
            // The proxy settings may have changed in the dialog, so they are applied to the
            // playlist helper again.
            ApplyProxy(youTubePlaylist);

            // Auto paste runs only if the fh(1692) setting is on after the dialog and
            // skipAutoPaste was false before it. autoPasteDone is set first, so duplicate links
            // are selected without a message box.
            if (!skipAutoPaste && propsProvider.GetBool(StringTable.StringLookup.fh(1692)))
            {
                autoPasteDone = true;
                AddLinksFromInput(sender, e);
            }

            // Browser integration is rewritten only when its flag differs from the value read
            // before the dialog.
            if (oldBrowserIntegration != propsProvider.GetBool(StringTable.StringLookup.fh(1718)))
                EnvironmentUtils.AddBrowserContextMenuIntegration(appRegKey, propsProvider.GetBool(StringTable.StringLookup.fh(1776)));
        }

        private void ShowSelectedPlaylistInfo(object sender, EventArgs e)
        {
            // Only the first selected row is used. Rows whose Tag is null or is not a playlist are
            // ignored.
            if (videoListView.SelectedItems.Count == 0)
                return;

            ListViewItem item = videoListView.SelectedItems[0];
            DownloadingInfo downloadInfo = (DownloadingInfo)item.Tag;
            if (downloadInfo == null || !downloadInfo.IsPlaylist)
                return;

            playlistForm.ShowPlaylistVideos(downloadInfo);

            // Once the playlist form has been shown, the video count and the total duration are
            // recomputed from downloadInfo and written to columns 1 and 2.
            int videosCount = YouTubeFunctions.PlaylistVideosCount(downloadInfo);
            item.SubItems[1].Text = videosCount.ToString() + StringTable.StringLookup.fh(1834) + StringResources.Videos;

            double duration = YouTubeFunctions.PlaylistVideosDuration(downloadInfo);
            // A duration of 3725 seconds is shown by TimeSpan as 01:02:05. A zero or negative
            // duration shows the fh(1840) text instead.
            if (duration > 0d)
                item.SubItems[2].Text = TimeSpan.FromSeconds(duration).ToString();
            else
                item.SubItems[2].Text = StringTable.StringLookup.fh(1840);

            UpdateSizeLabels();
        }

        private void BrowseOutputFolder(object sender, EventArgs e)
        {
            string folder;
            // The dialog starts in the typed folder if it exists. Otherwise it starts from the
            // registry value under fh(1846), with the box text passed as the fallback.
            if (Directory.Exists(OutputFolderBox.Text))
                folder = OutputFolderBox.Text;
            else
                folder = (string)registry.GetValue(StringTable.StringLookup.fh(1846), OutputFolderBox.Text);

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = folder;
            // Cancelling leaves both the text box and the registry unchanged.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            folder = dialog.SelectedPath;
            OutputFolderBox.Text = folder;
            registry.SetValue(StringTable.StringLookup.fh(1882), folder);
        }

        private void OpenOutputFolder(object sender, EventArgs e)
        {
            FileUtils.OpenDirectory(OutputFolderBox.Text);
        }

        /// <summary>
        /// Returns false when currentUrl is already listed in the form that the answer asks for:
        /// Yes means playlist, No means single video. For example, with Yes, a row with the same
        /// URL and IsPlaylist true is a duplicate, so that row is selected and false is returned.
        /// The same URL stored as a single video is not a duplicate, and the loop goes on.
        /// </summary>
        private bool HandleRemoveConfirmation(DialogResult answer)
        {
            foreach (ListViewItem item in videoListView.Items)
            {
                DownloadingInfo downloadInfo = item.Tag as DownloadingInfo;
                if (downloadInfo.URL != currentUrl)
                    continue;

                int index = item.Index;
                if (index < 0)
                    continue;

                bool isPlaylist = (videoListView.Items[index].Tag as DownloadingInfo).IsPlaylist;
                bool isDuplicate = (answer == DialogResult.Yes && isPlaylist)
                    || (answer == DialogResult.No && !isPlaylist);
                if (!isDuplicate)
                    continue;

                if (!autoPasteDone)
                    MessageBox.Show(currentUrl + StringTable.StringLookup.fh(1918) + StringResources.AlreadyAdded,
                        StringResources.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                videoListView.Items[index].Selected = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// When asking is enabled, a dialog with a don't-ask-again box decides, and both answers
        /// are saved so later links reuse the choice. The ask flag is stored inverted from the
        /// check box. A false return makes AddLinksFromInput stop its loop.
        /// </summary>
        private bool AddVideoOrPlaylist(CHttpVideoDownloadClass http_downloader)
        {
            bool askUser = propsProvider.GetBool(StringTable.StringLookup.fh(1926));
            bool addPlaylist = propsProvider.GetBool(StringTable.StringLookup.fh(1966));
            DialogResult answer;

            if (askUser)
            {
                CheckedMessageBox messageBox = new CheckedMessageBox(this);
                bool dontAskAgain;
                answer = messageBox.Show(StringResources.Warning, StringResources.AddWholePlaylistQuestion,
                    StringResources.DontAskAgain, out dontAskAgain);
                propsProvider.Set(StringTable.StringLookup.fh(2006), !dontAskAgain);
                propsProvider.Set(StringTable.StringLookup.fh(2046), answer == DialogResult.Yes);
            }
            else
                answer = addPlaylist ? DialogResult.Yes : DialogResult.No;

            if (!HandleRemoveConfirmation(answer))
                return false;

            // The branch is chosen from the setting read back via fh(2086), not from the local
            // answer.
            if (propsProvider.GetBool(StringTable.StringLookup.fh(2086)))
                return YouTubeFunctions.AddPlaylistToList(currentUrl, http_downloader, youTubePlaylist, videoListView, autoPasteDone);

            return YouTubeFunctions.AddVideoToList(currentUrl, http_downloader, youTubePlaylist, videoListView, autoPasteDone);
        }

        /// <summary>
        /// Додавання в список задач YouTube посилань з буфера обміну
        /// </summary>
        /// <param name="sender">Відправник</param>
        /// <param name="e">Аргументи</param>
        private void AddLinksFromInput(object sender, EventArgs e)
        {
            // Re-entry is ignored while a batch is already running.
            if (isBusy)
                return;
            try
            {
                if (!Clipboard.ContainsText())
                    return;

                videoListView.SelectedItems.Clear();
                string clipboardText = Clipboard.GetText(TextDataFormat.Text);
                // RemoveEmptyEntries drops the blank pieces between consecutive separators from
                // urlList.
                List<string> list_urls = new List<string>(clipboardText.Split(urlList.ToArray()
                    , StringSplitOptions.RemoveEmptyEntries));
                SetControlsBusy(true);
                listViewPanel.Visible = false;

                int YoutubeLinksCount;
                // Links beyond YouTubeFunctions.YoutubeLinksCountOverflow are ignored.
                if (list_urls.Count > YouTubeFunctions.YoutubeLinksCountOverflow)
                    YoutubeLinksCount = YouTubeFunctions.YoutubeLinksCountOverflow;
                else
                    YoutubeLinksCount = list_urls.Count;

                CHttpVideoDownloadClass http_downloader = new CHttpVideoDownloadClass();
                ApplyProxy(http_downloader);
                // savedAutoPaste keeps the caller's flag, which is true when called from
                // LoadSettingsAndShowOptions. It decides whether the proxy prompt may appear and
                // is restored after a proxy reset.
                bool savedAutoPaste = autoPasteDone;
                autoPasteDone = propsProvider.GetBool(StringTable.StringLookup.fh(2126)) || autoPasteDone;

                for (int  urlIndex = 0; urlIndex < YoutubeLinksCount; urlIndex++)
                {
                    // DoEvents lets a Cancel click set isCancelRequested, which is checked after
                    // each URL.
                    Application.DoEvents();
                    currentUrl = list_urls[urlIndex];
                    // A GetTypeW result of 3 sends the URL to the video-or-playlist choice; every
                    // other result goes to AddUrlToList.
                    if (youTubePlaylist.GetTypeW(currentUrl) == 3)
                    {
                        if (!AddVideoOrPlaylist(http_downloader))
                            break;
                    }
                    else if (!YouTubeFunctions.AddUrlToList(list_urls[urlIndex], http_downloader, youTubePlaylist, videoListView, autoPasteDone))
                    {
                        // After a failed add, the loop stops unless the fh(2146) setting is on and
                        // the paste was started by hand. In that case the user is asked whether to
                        // drop the proxy.
                        if (!propsProvider.GetBool(StringTable.StringLookup.fh(2146)) || savedAutoPaste)
                            break;

                        string message = string.Format(StringTable.StringLookup.fh(2166),
                            StringResources.SomeURLsNotOpen, StringResources.TurnOffProxy);
                        if (MessageBox.Show(message, StringResources.Warning
                            , MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
                            break;

                        // The proxy is cleared on both downloader objects and its setting is
                        // turned off. urlIndex is decremented so the loop's increment retries the
                        // same URL: a failure at index 2 becomes 1 and then 2 again.
                        http_downloader.SetProxy(string.Empty, null, null);
                        youTubePlaylist.SetProxy(string.Empty, null, null);
                        propsProvider.Set(StringTable.StringLookup.fh(2186), false);
                        autoPasteDone = savedAutoPaste;
                        urlIndex--;
                    }

                    Application.DoEvents();
                    if (isCancelRequested)
                        break;
                }

                // These lines run after the loop ends, including after a break. An exception skips
                // them, and autoPasteDone then stays set.
                SetControlsBusy(false);
                UpdateListButtons();
                UpdateSizeLabels();
                autoPasteDone = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void RemoveSelectedItems(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate keep the list from redrawing for each removed row.
            videoListView.BeginUpdate();
            foreach (ListViewItem item in videoListView.SelectedItems)
                videoListView.Items.Remove(item);

            // After removal, the focused row is selected if one remains; otherwise the last row is
            // selected.
            if (videoListView.FocusedItem != null)
            {
                videoListView.FocusedItem.Selected = true;
                videoListView.FocusedItem.EnsureVisible();
            }
            else if (videoListView.Items.Count != 0)
            {
                videoListView.Items[videoListView.Items.Count - 1].Selected = true;
                videoListView.Items[videoListView.Items.Count - 1].EnsureVisible();
            }
            videoListView.EndUpdate();

            UpdateListButtons();
            UpdateSizeLabels();
        }

        private void CancelDownloads(object sender, EventArgs e)
        {
            // Only the flag is set here. The loop in AddLinksFromInput sees it after its next
            // DoEvents.
            isCancelRequested = true;
            Application.DoEvents();
        }

        private void RunDownloadQueue(object sender, EventArgs e)
        {
            RunConversion();
        }

        private void DisposeDownloader()
        {
            Converter.Dispose();
        }

        /// <summary>
        /// Очищення інформації про завантажені файли, якщо змінилась папка для збереження
        /// </summary>
        private void ClearAllDownloadedInfo()
        {
            // The method returns early when the fh(2206) setting equals DefaultOutputFolder.
            // Otherwise the downloaded-file information is cleared on every row's DownloadingInfo.
            if (DefaultOutputFolder == propsProvider.GetString(StringTable.StringLookup.fh(2206)))
                return;

            for (int i = 0; i < videoListView.Items.Count; i++)
            {
                DownloadingInfo downloadInfo;
                downloadInfo = (DownloadingInfo)videoListView.Items[i].Tag;
                downloadInfo.clearDownloadedFilesInformation();
            }
        }
    }
}
