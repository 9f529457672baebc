/*
 * Runs the conversion workflow and the URL-list commands of the main window's video list.
 * StartConversion checks the list count, both output folders, the user's confirmations and the
 * burner choice in turn, then passes every list item's DownloadingInfo to Converter.Download. The
 * other handlers read the list items' Text or their DownloadingInfo.URL to copy them to the
 * clipboard, open them, or save them to a text file; the open-file handler reads text files and
 * passes their lines to AddUrls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.YoutubeUtils;

namespace FreeYouTubeToDVDConverter
{
    public partial class Main : DvsMain
    {
        private void StartConversion()
        {
            // The count comes from YouTubeFunctions rather than Items.Count, and it is passed to
            // the download context separately from the full item list built below.
            int videosCount = YouTubeFunctions.CommonVideosCount(videoListView);
            if (videosCount == 0)
            {
                MessageBox.Show(StringResources.NoMoreTasks, VersionCommon.WindowCaption, MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                return;
            }

            string WorkingOutputFolder = string.Empty;
            string outputFolderError;
            // The second check runs only if the first succeeds, so WorkingOutputFolder stays empty
            // when the first one fails.
            if (!FileUtils.CheckOutputFolder((string)OutputFolderBox.Tag, out outputFolderError) ||
                !FileUtils.CheckOutputFolder(propsProvider.GetString(StringTable.StringLookup.fh(2242)),
                                             out WorkingOutputFolder))
            {
                // Shows the first check's error when it has one; if that text is empty, it shows
                // whatever the second check wrote into WorkingOutputFolder.
                string message = string.IsNullOrEmpty(outputFolderError) ? WorkingOutputFolder : outputFolderError;

                MessageBox.Show(message, VersionCommon.WindowCaption, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                return;
            }

            // When KeepExistingOutput is set, anything but Yes on this prompt stops before any
            // downloaded info is cleared.
            if (KeepExistingOutput)
            {
                if (MessageBox.Show(StringResources.NotSpaceOnDVDDisc, VersionCommon.WindowCaption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            ClearAllDownloadedInfo();
            // The path tested is the output folder with a looked-up string appended to it. If that
            // path exists, the user must confirm before going on.
            if (Directory.Exists(OutputFolderBox.Tag + StringTable.StringLookup.fh(2278)))
            {
                if (MessageBox.Show(StringResources.VIDEO_TSExists, VersionCommon.WindowCaption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // Lets pending window messages be processed after the message box closes and
                // before the burner dialog opens.
                Application.DoEvents();
            }

            if (DialogResult.Cancel == BurnerSelection.ShowDialog())
            {
                return;
            }
            // This flag is set only after every check and dialog has passed, so cancelling at any
            // earlier step leaves it unchanged.
            showOfferScreen = true;

            ProgressView.SetPosition(false, FormStartPosition.CenterParent, 0, 0);
            ProgressView.ShowProgressInCaption = true;

            // Every item is added whether checked or not. An item whose Tag is not a
            // DownloadingInfo adds a null entry.
            List<DownloadingInfo> tl = new List<DownloadingInfo>();
            foreach (ListViewItem li in videoListView.Items)
            {
                tl.Add(li.Tag as DownloadingInfo);
            }

            // A new downloader is created and initialized for each run.
            CHttpVideoDownloadClass downloader = new CHttpVideoDownloadClass();
            InitializeDownloader(downloader);

            // The current tick count, given as a string, differs on each run. The burner index
            // chosen in the dialog is passed along with the output folder and the settings values.
            ConversionJobs.DownloadContext downloadingProcess =
                new ConversionJobs.DownloadContext(downloader, ActivePreset, tl, videosCount,
                                                   propsProvider.GetInt(StringTable.StringLookup.fh(2298)),
                                                   BurnerSelection.Index,
                                                   propsProvider.GetString(StringTable.StringLookup.fh(2324)),
                                                   (string)OutputFolderBox.Tag, DateTime.Now.Ticks.ToString(),
                                                   propsProvider.GetBool(StringTable.StringLookup.fh(2360)),
                                                   propsProvider.GetBool(StringTable.StringLookup.fh(2390)),
                                                   propsProvider.GetBool(StringTable.StringLookup.fh(2410)));

            Converter.Download(ProgressView, downloadingProcess);
            ProgressView.ShowProgressForm((string)OutputFolderBox.Tag);

            // Converter.Succeeded is read only after ShowProgressForm returns. The settings are
            // saved and written to the registry before Shutdown and Application.Exit, so they
            // persist past the exit.
            if (Converter.Succeeded && propsProvider.GetBool(StringTable.StringLookup.fh(2446)) &&
                BurnerSelection.Index == 2)
            {
                SaveSettings();
                ((IPropsSaveToHelper)propsProvider).SaveTo(RegistryWriter);
                Functions.Shutdown(false, true);
                Application.Exit();
            }

            // Runs after every conversion attempt that does not exit, resetting
            // DefaultOutputFolder from the stored settings.
            DefaultOutputFolder = propsProvider.GetString(StringTable.StringLookup.fh(2466));
        }

        private void PasteAndConvert(object sender, EventArgs e)
        {
            AddLinksFromInput(sender, e);
            // The count includes items that were already in the list, so the queue runs even if
            // the pasted input added nothing.
            if (videoListView.Items.Count == 0)
            {
                return;
            }
            RunDownloadQueue(sender, e);
        }

        private void CheckAllItems(object sender, EventArgs e)
        {
            // When the list shows no checkboxes, checking items would have no visible effect, so
            // nothing is changed.
            if (!videoListView.CheckBoxes)
            {
                return;
            }

            foreach (ListViewItem Li in videoListView.Items)
            {
                Li.Checked = true;
            }
        }

        private void ClearList(object sender, EventArgs e)
        {
            videoListView.BeginUpdate();
            // The items are copied into an ArrayList first, because removing items while
            // enumerating the live collection would break the enumeration. BeginUpdate and
            // EndUpdate hold off redrawing until all items are gone.
            foreach (ListViewItem item in new System.Collections.ArrayList(videoListView.Items))
            {
                item.Remove();
            }
            videoListView.EndUpdate();
            UpdateListButtons();
            UpdateSizeLabels();
        }

        private void CopyAllItemsToClipboard(object sender, EventArgs e)
        {
            // Despite the name, only the selected items' display text is joined, with a looked-up
            // separator placed between entries but not before the first.
            if (videoListView.SelectedItems.Count == 0)
            {
                return;
            }
            try
            {
                string fileToOpen = "";
                foreach (ListViewItem item in videoListView.SelectedItems)
                {
                    if (!string.IsNullOrEmpty(fileToOpen))
                    {
                        fileToOpen += StringTable.StringLookup.fh(2550);
                    }
                    fileToOpen += item.Text;
                }
                // Any exception from building the text or setting the clipboard is caught and
                // ignored.
                Clipboard.SetText(fileToOpen);
            }
            catch (Exception)
            {
            }
        }

        private void CopySelectedUrls(object sender, EventArgs e)
        {
            if (videoListView.SelectedItems.Count == 0)
            {
                return;
            }
            try
            {
                string fileToOpen = "";
                foreach (ListViewItem item in videoListView.SelectedItems)
                {
                    if (!string.IsNullOrEmpty(fileToOpen))
                    {
                        fileToOpen += StringTable.StringLookup.fh(2558);
                    }
                    // Same join as above, but with each item's stored URL instead of its display
                    // text.
                    fileToOpen += (item.Tag as DownloadingInfo).URL;
                }
                Clipboard.SetText(fileToOpen);
            }
            catch (Exception)
            {
            }
        }

        private void OpenSelectedUrl(object sender, EventArgs e)
        {
            // Acts only when exactly one item is selected, since a single URL is opened.
            if (videoListView.SelectedItems.Count != 1)
            {
                return;
            }
            DownloadingInfo dinf = videoListView.SelectedItems[0].Tag as DownloadingInfo;
            YouTubeFunctions.ShowURL(dinf.URL);
        }

        private void SaveUrlListOnClick(object sender, EventArgs e)
        {
            if (videoListView.Items.Count == 0)
            {
                return;
            }
            SaveUrlListToFile();
        }

        /// <summary>
        /// Returns false only when writing the file throws. A cancelled dialog also returns true.
        /// </summary>
        private bool SaveUrlListToFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = StringTable.StringLookup.fh(2566);
            // The filter is built by appending a second looked-up string to the first.
            saveFileDialog.Filter = saveFileDialog.Filter + StringTable.StringLookup.fh(2600);
            saveFileDialog.Title = StringTable.StringLookup.fh(2624);

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;
                string[] ArrayTE = new string[videoListView.Items.Count];
                DownloadingInfo dinf;
                foreach (ListViewItem Li in videoListView.Items)
                {
                    dinf = Li.Tag as DownloadingInfo;
                    // Each URL is stored at its item's Index, so the file keeps the list order,
                    // with one URL per line.
                    ArrayTE[Li.Index] = dinf.URL;
                }

                try
                {
                    File.WriteAllLines(fileName, ArrayTE);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, VersionCommon.WindowCaption, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                    return false;
                }
            }

            return true;
        }

        private void AddFilesFromDialog(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = StringTable.StringLookup.fh(2636);
            openFileDialog.Filter = openFileDialog.Filter + StringTable.StringLookup.fh(2670);
            openFileDialog.Title = StringTable.StringLookup.fh(2694);

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Multiselect is left at its default, so FileNames holds the single chosen file.
            foreach (string fileName in openFileDialog.FileNames)
            {
                string[] urls;
                try
                {
                    // If a file cannot be read, the error is shown and the loop moves on to the
                    // next file. Each line that was read is passed to AddUrls together with the
                    // file name.
                    urls = File.ReadAllLines(fileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, VersionCommon.WindowCaption, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                    continue;
                }
                AddUrls(fileName, urls);
            }
        }
    }
}
