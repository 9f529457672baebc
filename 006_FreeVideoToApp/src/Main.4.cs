/*
 * Builds the main form's list of source files and starts conversions from it. AddFileToList opens
 * a file through the AV converter to read its duration, video and audio tracks, frame rate and,
 * where possible, media tags, then adds a row to the list view c76lTHSleg whose Tag holds a
 * ConversionItem. OnConvertClick first offers the action to appExtender; if that does not handle
 * it, the method builds a ConversionItem for every row, logs them, notifies the extender and
 * starts the conversion with a progress form. Smaller helpers select presets, cache tag-reader
 * availability and serve the output-folder buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
using AlnoZa.AppFx.LocalizableForm;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Item i goes to the i-th selected row, so items must hold at least as many entries as
        /// there are selected rows.
        /// </summary>
        private void AssignConversionItems(IList<ConversionItem> items)
        {
            for (int i = 0; i < c76lTHSleg.SelectedItems.Count; i++)
            c76lTHSleg.SelectedItems[i].Tag = items[i];
        }


        /// <summary>
        /// With appendToOutSelectedFiles true only selected rows are built, otherwise every row.
        /// currOutFileNames gathers the output base names built so far and is handed to each
        /// PrepareOutputItem call, so every item is prepared knowing the names before it.
        /// </summary>
        private IList<ConversionItem> BuildConversionItems(bool appendToOutSelectedFiles)
        {
            List<ConversionItem> itemsTotal = new List<ConversionItem>();
            Preset selPreset = SelectedPreset();
            List<string> currOutFileNames = new List<string>();
            if (appendToOutSelectedFiles)
            {
                // Create new array containing items selected in the file list
                for (int i = 0; i < c76lTHSleg.SelectedItems.Count; i++)
                {
                    itemsTotal.Add(PrepareOutputItem(i, selPreset.Extension, appendToOutSelectedFiles, currOutFileNames));
                    // itemsTotal[i] is the item just added, because each pass adds exactly one
                    // item.
                    currOutFileNames.Add(Path.GetFileNameWithoutExtension(itemsTotal[i].OutFileName));
                }
            }
            else
            {
                // Create new array containing all items in the file list
                for (int i = 0; i < c76lTHSleg.Items.Count; i++)
                {
                    itemsTotal.Add(PrepareOutputItem(i, selPreset.Extension, appendToOutSelectedFiles, currOutFileNames));
                    currOutFileNames.Add(Path.GetFileNameWithoutExtension(itemsTotal[i].OutFileName));
                }
            }
            return itemsTotal;
        }

        public void AddFileToList(string fileName)
        {
            // Test if file already exists in list
            foreach (ListViewItem existingListItem in c76lTHSleg.Items)
            {
                // The comparison ignores case, so "C:\A.avi" and "c:\a.AVI" count as the same
                // file, and the exception is thrown before the file is opened.
                if (String.Compare(existingListItem.Text, fileName, true) == 0)
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
            }

            // Obtain some info from specified file
            EnsureAvConverter().Open(fileName);

            // Read right after Open and used only for the row's text; -1 is treated below as an
            // unknown duration.
            double fileDuration = AvConverter.Duration;

            ConversionInfo conversionInfo = new ConversionInfo();

            // Each probe has its own try block, so a failure is only logged, that field keeps its
            // default and the file is still added.
            try
            {
                conversionInfo.SelectedVideoTrackId = EnsureAvConverter().FirstVideoTrackIndex;
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(StringTable.DxClNC2uY(2716) + e.Message);
            }

            try
            {
                conversionInfo.Duration = EnsureAvConverter().Duration;
                conversionInfo.OriginalFrameRate = EnsureAvConverter().OriginalFrameRate;
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(StringTable.DxClNC2uY(2778) + e.Message);
            }

            string durationString;
            if (fileDuration == -1)
            {
                durationString = StringTable.DxClNC2uY(2878);
            }
            else
            {
                // Obtain duration in seconds
                TimeSpan durationSpan = new TimeSpan((long)(fileDuration * 10000000L));
                // A TimeSpan tick is 100 ns, so seconds are multiplied by 10,000,000; 125.5 s
                // gives "00:02:05.5000000", cut to "00:02:05", dropping the fraction.
                durationString = durationSpan.ToString().Substring(0, 8);
            }

            ListViewItem pendingItem = c76lTHSleg.Items.Add(fileName);
            pendingItem.SubItems.Add(durationString);

            GetNameFormatForm().Extension = GetPresetExtension();

            // Audio tracks are read while the file is still open, before Close.
            TrackSet audioTracks = EnsureAvConverter().GetAudioTracks() as TrackSet;

            EnsureAvConverter().Close();

            // With at least one audio track, the first selected audio track id is set to 0; with
            // none the list is emptied, so no audio track is selected.
            if (audioTracks.Tracks.Count > 0)
                conversionInfo.SelectedAudioTrackIds[0] = 0;
            else
                conversionInfo.SelectedAudioTrackIds.Clear();

            BasicInfo conversionItemTags = null;
            // Tags are read only when a tags writer exists and the format is taggable, by casting
            // the writer to IMediaTagsReader; any failure is logged and leaves the tag fields
            // unset.
            try
            {
                // obtain meta data from specified file
                if (GetMediaTagsWriter() != null)
                {
                    // Try to read tags only for taggable formats
                    if (VideoDefs.IsTaggableFormat(fileName))
                    {
                        conversionItemTags = (GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);
                        // If file has tags, then fill appropriate fields
                        if (conversionItemTags != null)
                        {
                            conversionInfo.TagAlbum = conversionItemTags.TagAlbum;
                            conversionInfo.TagArtist = conversionItemTags.TagArtist;
                            conversionInfo.TagArtWork = conversionItemTags.TagArtWork;
                            conversionInfo.TagComment = conversionItemTags.TagComment;
                            conversionInfo.TagGenreName = conversionItemTags.TagGenreName;
                            conversionInfo.TagTitle = conversionItemTags.TagTitle;
                            conversionInfo.TagTrack = conversionItemTags.TagTrack;
                            conversionInfo.TagYear = conversionItemTags.TagYear;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(StringTable.DxClNC2uY(2888) + e.Message);
            }

            // The file's base name becomes the default output name; other methods read this Tag
            // back as a ConversionItem.
            pendingItem.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), conversionInfo, audioTracks);

            SelectedIndex = pendingItem.Index;

            if (Log.IsTraceEnabled)
                Log.Trace(StringTable.DxClNC2uY(2944));

            // The extender is told about the new row only after its Tag is complete.
            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        private bool CanReadTags()
        {
            // TagReaderAvailable is set to false before the probe, so an exception leaves it
            // false; once set it is never null again, so the probe runs only once.
            if (TagReaderAvailable == null)
            {
                TagReaderAvailable = false;
                try
                {
                    TagReaderAvailable = IsITunesInstalled();
                }
                catch
                {
                }
            }

            return (bool)TagReaderAvailable;
        }

        /// <summary>
        /// An empty string stands for no preset selected.
        /// </summary>
        private string GetPresetExtension()
        {
            Preset preset = this.SelectedPreset();
            if (preset != null)
                return preset.Extension;
            return "";
        }

        // Determine whether we have one selected file
        private ConversionItem GetSingleSelectedItem()
        {
            if (this.c76lTHSleg.SelectedItems.Count == 1)
                return (ConversionItem)this.c76lTHSleg.SelectedItems[0].Tag;
            return null;
        }

        private void RefreshPresetSelection(Preset preset)
        {
            // If presetBox does not list the preset, the full presets collection is searched; a
            // preset absent there too leaves the selection unchanged, otherwise its category is
            // selected and presetBox is searched again.
            int presetIndex = presetBox.IndexOf(preset);

            if (presetIndex == -1)
            {
                presetIndex = presets.Presets.IndexOf(preset);

                if (presetIndex == -1)
                    return;

                // Select category
                categoryBox.SelectedIndex = GetCategoryIndex(preset.Category);

                presetIndex = presetBox.IndexOf(preset);
            }

            // Select preset
            presetBox.SelectedIndex = presetIndex;
            presetBox.Refresh();
        }

        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            bool fileDialogResults;

            fileDialogResults = FolderDialog.ShowDialog() == DialogResult.OK;

            if (fileDialogResults)
            {
                outputFolderBox.Text = FolderDialog.SelectedPath;
                outputFolderBox.Tag = true;
                outputFolderBox.Focus();
            }
        }

        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string folderName = GetOutputFolder();

            // CreateDirectory does nothing when the folder already exists, so the folder being
            // opened is always present.
            Directory.CreateDirectory(folderName);
            FileUtils.OpenDirectory(folderName);
        }

        private void OnConvertClick(object sender, EventArgs e)
        {
            System.Text.StringBuilder tempMessage;
            object handleInit;

            if (Log.IsTraceEnabled)
                Log.Trace(StringTable.DxClNC2uY(3012));

            if (Log.IsTraceEnabled)
                Log.Trace(StringTable.DxClNC2uY(3058));

            // The extender may take over the main action; only a returned boxed true counts as
            // handled, while null or false go on to the normal conversion.
            handleInit = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, SelectedPreset(), null);

            bool handled = handleInit != null && (bool)handleInit;
            if (handled)
            {
                if (Log.IsInfoEnabled)
                    Log.Info(StringTable.DxClNC2uY(3136));
                return;
            }

            Directory.CreateDirectory(GetOutputFolder());

            // This mode is set again after the items are built, from their count, which covers
            // every row.
            if (c76lTHSleg.SelectedItems.Count > 1)
                CreateProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            else
                CreateProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;

            // Passing false builds items for every row in the list, not only the selected ones.
            conversionItems = BuildConversionItems(false);

            tempMessage = new StringBuilder();

            if (Log.IsDebugEnabled)
                Log.Debug(StringTable.DxClNC2uY(3256));

            foreach (ConversionItem currItem in conversionItems)
            {
                // The builder is reused for each item, so it is emptied first.
                tempMessage.Remove(0, tempMessage.Length);
                tempMessage.AppendFormat(StringTable.DxClNC2uY(3334), currItem.OutFileName);

                TrackSet audioTracks = currItem.TrackSet as TrackSet;

                // The track count is added only when an item has no audio track or more than one,
                // e.g. 0 or 2, never for exactly 1.
                if (audioTracks != null && (audioTracks.Tracks.Count > 1 || audioTracks.Tracks.Count == 0))
                    tempMessage.AppendFormat(StringTable.DxClNC2uY(3348), audioTracks.Tracks.Count);

                if (Log.IsDebugEnabled)
                    Log.Debug(tempMessage.ToString());
            }

            if (Log.IsTraceEnabled)
                Log.Trace(StringTable.DxClNC2uY(3378));

            // The extender sees the finished item list before the conversion starts.
            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

            CreateProgressForm().DisplayMode = conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
            StartConversion(conversionItems);

            CreateProgressForm().ShowProgressForm(GetOutputFolder());

            // The field is cleared only after the conversion has been started and the progress
            // form shown.
            conversionItems = null;
        }
    }
}
