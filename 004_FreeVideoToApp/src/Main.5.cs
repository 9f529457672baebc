/*
 * Adds media files to the list view and turns all rows, or the selected ones, into a conversion
 * batch for the preset chosen in the combo box. AddFileToList probes each file through the
 * converter, fills a ConversionInfo with tracks, duration and tags, and stores a ConversionItem in
 * the row's Tag. BuildConversionItems reads those Tags back and gives each item an output path
 * that avoids existing files and names already used earlier in the same batch. ConvertItems then
 * hands the batch to the converter along with a playlist flag, while the remaining methods handle
 * preset selection and the output folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using AlnoZa.Controls;
using AlnoZa.AppFx ;
using AlnoZa.AppFxApi ;
using AlnoZa.PresetEditor ;
using AlnoZa.Resources ;
using AlnoZa.Utils;
using AlnoZa.AVConverter;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        void ConvertItems(IList<ConversionItem> items)
        {
            if (Log.IsDebugEnabled)
                Log.Debug("In AddProcess");

            // Compared in lower case, so a preset extension that differs only in case still counts
            // as MP3.
            bool bMp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);

            // An exception from the flag or from the option lookup is swallowed and leaves the
            // playlist off. bPlaylist ends true only when four things hold: the cached flag, the
            // saved option equal to 1, the enabled property, and an MP3 or .m4b preset extension.
            bool bPlaylist = false;
            try { bPlaylist = (true == ReadPlaylistFlag() && 1 == optionProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN)); }
            catch { }
            bool bPlaylistEnabled = false;
            try { bPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]); }
            catch { }
            bPlaylist &= bPlaylistEnabled;
            bPlaylist &= (bMp3 || GetSelectedPreset().Extension.ToLower() == ".m4b");

            // Both progress bars start at 1 before Convert runs.
            progressDialog = GetProgressForm();
            progressDialog.SetProgress(1);
            progressDialog.SetTotalProgress(1);

            Preset preset = GetSelectedPreset();

            if (Log.IsInfoEnabled)
                Log.Info(String.Format("Conversion to {0}: {1}", preset.Name, preset.Description));

            CreateConverter().Convert(items, preset, bPlaylist);

            if (Log.IsDebugEnabled)
                Log.Debug("Leaving AddProcess");
        }

        /// <summary>
        /// Returns null when nothing is selected in presetCombo; otherwise it unwraps the preset
        /// from the CustomListItem's Object.
        /// </summary>
        Preset GetSelectedPreset()
        {
            if (presetCombo.SelectedItem == null) { return null; }
            return (presetCombo.SelectedItem
                as CustomListItem<CustomListItemRow>).
                Object as Preset;
        }

        /// <summary>
        /// Changes the item in place and returns it. The folder and the safe name are joined by
        /// plain concatenation, so no separator is added here.
        /// </summary>
        ConversionItem SetOutputFileName(ConversionItem ci)
        {
            ci.OutFileName = GetOutputFolder() + FileUtils.MakeSafeName(
                GetNameFormatForm().MakeName((string)GetFileTitle(ci.FileName), true)
                ) ;

            return ci;
        }

        /// <summary>
        /// nItemIndex indexes SelectedItems when bM is true and Items otherwise. An index is
        /// appended once if the target file already exists on disk, and once more if its base name
        /// is already in addedNames; neither check is repeated. The extension is forced to ext
        /// last.
        /// </summary>
        ConversionItem GetUniqueOutputItem(int nItemIndex, string ext, bool bM, List<string> addedNames)
        {
            ConversionItem itm;
            if (bM)
            {
                itm = (ConversionItem)fileListView.SelectedItems[nItemIndex].Tag;
            }
            else
            {
                itm = (ConversionItem)fileListView.Items[nItemIndex].Tag;
            }
            SetOutputFileName(itm);

            if (System.IO.File.Exists(itm.OutFileName))
            {
                itm.OutFileName = FileUtils.AppendIndexToFileName(itm.OutFileName);
            }

            String fileName = System.IO.Path.GetFileNameWithoutExtension(itm.OutFileName);
            if (addedNames.Contains(fileName))
            {
                itm.OutFileName = System.IO.Path.GetDirectoryName(itm.OutFileName) + '\\' +
                    FileUtils.AppendIndexToFileName(fileName) +
                    System.IO.Path.GetExtension(itm.OutFileName);
            }

            // Case-insensitive, so .MP3 and .mp3 count as the same extension and the path is left
            // alone.
            if (System.IO.Path.GetExtension(itm.OutFileName).ToLower() != ext.ToLower())
            {
                itm.OutFileName = System.IO.Path.ChangeExtension(itm.OutFileName, ext);
            }

            return itm;
        }

        /// <summary>
        /// Pairs items with the selected rows by position. items must have at least as many entries
        /// as the selection, in the same order, as BuildConversionItems(true) produces.
        /// </summary>
        void AssignSelectedItems(IList<ConversionItem> items)
        {
            for (int i = 0; i < fileListView.SelectedItems.Count; ++i)
            {
                fileListView.SelectedItems[i].Tag = items[i];
            }
        }

        /// <summary>
        /// Walks rows in list order, and addedNames collects each finished base name. Example: two
        /// files in different folders whose names both format to clip give clip for the first and
        /// an indexed name for the second.
        /// </summary>
        IList<ConversionItem> BuildConversionItems(bool bSelected)
        {
            List<ConversionItem> aItems = new List<ConversionItem>();

            Preset preset = GetSelectedPreset();

            List<string> addedNames = new List<string>();
            if (bSelected)
            {
                for (int i = 0; i < fileListView.SelectedItems.Count; ++i)
                {
                    aItems.Add(GetUniqueOutputItem(i, preset.Extension, bSelected, addedNames));
                    // Recorded after the item is finished, so later rows are checked against the
                    // name actually used.
                    addedNames.Add(System.IO.Path.GetFileNameWithoutExtension(aItems[i].OutFileName));
                }
            }
            else
            {
                for (int i = 0; i < fileListView.Items.Count; ++i)
                {
                    aItems.Add(GetUniqueOutputItem(i, preset.Extension, bSelected, addedNames));
                    addedNames.Add(System.IO.Path.GetFileNameWithoutExtension(aItems[i].OutFileName));
                }
            }

            return aItems;
        }

        //here we add file to the list
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFileToList(string fileName)
        {
            // Duplicates are matched against the row text, which is the path as added, ignoring
            // case. They are reported by throwing before the converter opens anything.
            foreach (ListViewItem lvItem in fileListView.Items)
            {
                if (String.Compare(lvItem.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            CreateConverter().Open(fileName);

            double itemDuration = avConverter.Duration;

            ConversionInfo info = new ConversionInfo();

            // The track, duration and tag lookups only log their failures, so a file with partial
            // info is still added.
            try
            {
                info.SelectedVideoTrackId = CreateConverter().FirstVideoTrackIndex;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("Error getting video track: " + ex.Message);
            }

            try
            {
                info.Duration = CreateConverter().Duration;
                info.OriginalFrameRate = CreateConverter().OriginalFrameRate;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("Error getting duration: " + ex.Message);
            }

            string strLengthStr = "";
            // -1 marks an unknown duration and leaves the length column empty. Otherwise seconds
            // times 10^7 gives ticks: 95.5 s becomes 955,000,000 ticks, whose text
            // 00:01:35.5000000 is cut to 00:01:35.
            if (itemDuration != -1)
            {
                TimeSpan iLength = new TimeSpan((long)(itemDuration * Math.Pow(10, 7)));
                strLengthStr = iLength.ToString().Substring(0, 8);
            }

            ListViewItem listItem = fileListView.Items.Add(fileName);
            listItem.SubItems.Add(strLengthStr);

            GetNameFormatForm().Extension = GetPresetExtension();

            // Audio tracks are read before Close, since the converter is released right after.
            TrackSet audioTracks = CreateConverter().GetAudioTracks() as TrackSet;
            CreateConverter().Close();

            // With at least one audio track, the first slot of SelectedAudioTrackIds is set to
            // track 0; with none, the list is emptied.
            if (audioTracks.Tracks.Count > 0)
                info.SelectedAudioTrackIds[0] = 0;
            else
                info.SelectedAudioTrackIds.Clear();

            try
            {
                // Tags are read only when a tags writer exists and the file type is taggable. A
                // null result leaves the tag fields as they were created.
                if (GetTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName))
                {
                    BasicInfo tags = (GetTagsWriter() as IMediaTagsReader).Read(fileName);

                    if (tags != null)
                    {
                        info.TagAlbum = tags.TagAlbum;
                        info.TagArtist = tags.TagArtist;
                        info.TagTitle = tags.TagTitle;
                        info.TagTrack = tags.TagTrack;
                        info.TagYear = tags.TagYear;
                        info.TagGenreName = tags.TagGenreName;
                        info.TagComment = tags.TagComment;
                        info.TagArtWork = tags.TagArtWork;
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("Error getting media info: " + ex.Message);
            }

            listItem.Tag = new ConversionItem(fileName, (string)GetFileTitle(fileName), info, audioTracks);

            // itemIndex keeps the new row's index, and the AddItem action is raised only after the
            // row's Tag is complete.
            itemIndex = listItem.Index;

            if (Log.IsTraceEnabled)
                Log.Trace("Leaving AddFG");

            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPlaylistFlag()
        {
            // The network check runs on the first call only, and later calls return the cached
            // value. A check that throws leaves the value false.
            if (null == cachedResult)
            {
                cachedResult = false;
                try
                {
                    cachedResult = NetworkInterface.GetIsNetworkAvailable();
                }
                catch
                {
                }
            }
            return (bool)cachedResult;
        }

        /// <summary>
        /// Returns an empty string when no preset is selected.
        /// </summary>
        string GetPresetExtension()
        {
            Preset curPreset = GetSelectedPreset();
            if (curPreset != null)
            {
                return curPreset.Extension;
            }
            return "";
        }

        /// <summary>
        /// Returns null unless exactly one row is selected.
        /// </summary>
        ConversionItem GetSingleSelectedItem()
        {
            if (fileListView.SelectedItems.Count == 1)
            {
                return (ConversionItem)fileListView.SelectedItems[0].Tag;
            }
            return null;
        }

        void SelectPreset(Preset p)
        {
            int index = presetCombo.IndexOf(p);

            // If the preset is missing from the combo, it is looked up in the full preset list.
            // When it is absent there too, nothing changes. Otherwise the category combo is
            // switched and the index is looked up again, which relies on that switch refilling
            // presetCombo.
            if (index == -1)
            {
                index = presets.Presets.IndexOf(p);
                if (index == -1)
                    return;

                categoryComboBox.SelectedIndex = FindCategoryIndex(p.Category);
                index = presetCombo.IndexOf(p);
            }

            presetCombo.SelectedIndex = index;
            presetCombo.Refresh();
        }

        void OnBrowseClick(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves both the text and its Tag unchanged.
            if (iendZeK2Oi.ShowDialog() != DialogResult.OK)
                return;
            outputFolderTextBox.Text = iendZeK2Oi.SelectedPath;
            outputFolderTextBox.Tag = true;
            outputFolderTextBox.Focus();
        }

        void BrowseOutputFolder(object sender, EventArgs e)
        {
            string outputDir = GetOutputFolder();

            // Created first so that opening a folder that does not exist yet still works;
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(outputDir);
            FileUtils.OpenDirectory(outputDir);
        }
    }
}
