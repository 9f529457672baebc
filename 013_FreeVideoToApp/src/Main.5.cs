/*
 * Turns the rows of the file list view into conversion tasks and runs the form's add-file, folder
 * and convert actions. AddFileToList opens a media file through the converter, reads its duration,
 * first video track, audio tracks and optional tags, and stores a ConversionItem in the new row's
 * Tag. OnConvertClick lets the extender handle the main action first; otherwise
 * BuildConversionItems walks the rows and, through PrepareOutputItem and ResolveOutputName, gives
 * each item a unique output path with the selected preset's extension. The extender then sees the
 * finished list before ConvertItems runs and the progress form opens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;

using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.Controls;
using System.Runtime.CompilerServices;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Preparation extact

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private ConversionItem ResolveOutputName(ConversionItem item)
        {
            // The output name is the source file name without its extension, passed through the
            // name format form and made safe, then placed in the output folder; the item is
            // changed in place and the same instance is returned.
            item.OutFileName = Path.Combine(GetOutputFolder(), FileUtils.MakeSafeName(GetNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true)));
            return item;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private ConversionItem PrepareOutputItem(int i, string sPresetExt, bool isSelected, List<string> addedNames)
        {
            ConversionItem item;
            if (isSelected)
            {
                // Index i counts within the selected collection here and within the whole
                // collection below, so callers must loop over the matching collection.
                item = (ConversionItem)fileListView.SelectedItems[i].Tag;
            }
            else
            {
                item = (ConversionItem)fileListView.Items[i].Tag;
            }
            ResolveOutputName(item);
            // A file already on disk gets an index appended so the conversion does not overwrite
            // it.
            if (File.Exists(item.OutFileName))
            {
                item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);
            }
            string sFileNameNoExt = Path.GetFileNameWithoutExtension(item.OutFileName);
            // addedNames holds the names without extension already given to earlier items in this
            // batch. For example, two sources both named clip in different folders resolve to the
            // same path, so the second one gets an index. The check is case-sensitive and is made
            // only once.
            if (addedNames.Contains(sFileNameNoExt))
            {
                // The index is appended to the bare name and the directory and extension are put
                // back around it.
                item.OutFileName = Path.GetDirectoryName(item.OutFileName) + Path.DirectorySeparatorChar + FileUtils.AppendIndexToFileName(sFileNameNoExt) + Path.GetExtension(item.OutFileName);
            }
            // Compared case-insensitively, so an existing .MP4 against a preset .mp4 is left as
            // is; otherwise the preset's extension replaces whatever the name format produced.
            if (Path.GetExtension(item.OutFileName).ToLower() != sPresetExt.ToLower())
            {
                item.OutFileName = Path.ChangeExtension(item.OutFileName, sPresetExt);
            }
            return item;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ApplySelectedItems(IList<ConversionItem> items)
        {
            // Writes back by position, so items must be in selected-item order and hold at least
            // as many entries as there are selected rows.
            for (int i = 0; i < fileListView.SelectedItems.Count; i++)
            {
                fileListView.SelectedItems[i].Tag = items[i];
            }
        }

        /// <summary>
        /// Creates list of output file names for items in listview
        /// </summary>
        /// <param name="isSelected">Manages which type of items collection will be used: using selected items or all collection items</param>
        /// <returns>List of conversion items (conversion tasks) to be sent in conversion engine</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private IList<ConversionItem> BuildConversionItems(bool isSelected)
        {
            List<ConversionItem> items = new List<ConversionItem>();
            // preset.Extension is read below without a null check, so a preset has to be selected
            // when this runs.
            Preset preset = GetSelectedPreset();
            List<string> addedNames = new List<string>();

            if (isSelected)
            {
                for (int i = 0; i < fileListView.SelectedItems.Count; i++)
                {
                    items.Add(PrepareOutputItem(i, preset.Extension, isSelected, addedNames));
                    // items[i] is the item just added, because one item is appended per pass;
                    // recording its name lets later items detect the clash.
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }
            else
            {
                for (int i = 0; i < fileListView.Items.Count; i++)
                {
                    items.Add(PrepareOutputItem(i, preset.Extension, isSelected, addedNames));
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }
            return items;
        }
        #endregion

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void AddFileToList(string fileName)
        {
            ListViewItem newItem;
            double selectionDuration;
            ConversionInfo conversionInfo;
            string strDuration;
            TrackSet tracks;
            BasicInfo tags;

            // Row text is the full file name, so the same path in any letter case is rejected
            // before the file is opened.
            foreach (ListViewItem existsItem in fileListView.Items)
            {
                if (string.Compare(existsItem.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            // The converter stays open until the audio tracks have been read; all later converter
            // queries depend on this Open call.
            CreateConverter().Open(fileName);

            selectionDuration = avConverter.Duration;

            conversionInfo = new ConversionInfo();

            try
            {
                // A failure to read the video track or the duration is only logged, so the file is
                // still added with default values.
                conversionInfo.SelectedVideoTrackId = CreateConverter().FirstVideoTrackIndex;
            }
            catch (Exception e)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error("Setting of video tracks" + e.ToString());
                }
            }

            try
            {
                conversionInfo.Duration = CreateConverter().Duration;

                conversionInfo.OriginalFrameRate = CreateConverter().OriginalFrameRate;
            }
            catch (Exception e)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error("Setting Duration" + e.ToString());
                }
            }

            // A duration of -1 is treated as unknown and shown as zero.
            if (selectionDuration == -1d)
            {
                strDuration = "00:00:00";
            }
            else
            {
                // Seconds times 10^7 gives ticks. For example, 125.5 s becomes 1,255,000,000
                // ticks, which prints as 00:02:05.5000000 and is cut to 00:02:05.
                TimeSpan ts = new TimeSpan((long)(selectionDuration * Math.Pow(10d, 7d)));
                strDuration = ts.ToString().Substring(0, 8);
            }

            newItem = fileListView.Items.Add(fileName);
            newItem.SubItems.Add(strDuration);

            // Keeps the name format form's extension in step with the current preset.
            GetNameFormatForm().Extension = GetSelectedExtension();

            tracks = CreateConverter().GetAudioTracks() as TrackSet;

            CreateConverter().Close();

            // With at least one audio track, the first selected audio id is set to track 0. This
            // relies on SelectedAudioTrackIds already holding an entry at index 0. Without tracks
            // the list is emptied.
            if (tracks.Tracks.Count > 0)
            {
                conversionInfo.SelectedAudioTrackIds[0] = 0;
            }
            else
            {
                conversionInfo.SelectedAudioTrackIds.Clear();
            }

            tags = null;

            try
            {
                // Tags are read only when a tag writer exists and the file format supports tags;
                // any error is logged and the item keeps empty tag fields.
                if (GetMediaTagsWriter() != null)
                {
                    if (VideoDefs.IsTaggableFormat(fileName))
                    {
                        tags = (GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);

                        if (tags != null)
                        {
                            conversionInfo.TagComment = tags.TagComment;

                            conversionInfo.TagTitle = tags.TagTitle;

                            conversionInfo.TagYear = tags.TagYear;

                            conversionInfo.TagAlbum = tags.TagAlbum;

                            conversionInfo.TagArtWork = tags.TagArtWork;

                            conversionInfo.TagArtist = tags.TagArtist;

                            conversionInfo.TagGenreName = tags.TagGenreName;

                            conversionInfo.TagTrack = tags.TagTrack;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error("Reading tags: " + e.ToString());
                }
            }

            // The row already exists at this point; attaching the ConversionItem here is what
            // later lets BuildConversionItems and GetSingleSelectedItem read it back from Tag.
            newItem.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), conversionInfo, tracks);

            // itemIndex points at the row just added, which the AddItem action below can use.
            itemIndex = newItem.Index;

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace("Add ACTION");
            }

            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool CheckMediaTagsAvailable()
        {
            // The nullable cache is filled on the first call only. An exception caches false, so
            // the check is not retried for the lifetime of the form.
            if (availabilityCache == null) try { availabilityCache = CanExecuteExtension(); }
                catch { availabilityCache = false; }
            return (bool)availabilityCache;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string GetSelectedExtension()
        {
            // Returns an empty string when no preset is selected, unlike BuildConversionItems,
            // which needs a preset.
            Preset pr = GetSelectedPreset();
            if (pr != null)
                return pr.Extension;
            else
                return "";
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private ConversionItem GetSingleSelectedItem()
        {
            // Returns null unless exactly one row is selected.
            if (fileListView.SelectedItems.Count == 1)
                return (ConversionItem)fileListView.SelectedItems[0].Tag;
            else
                return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SelectPreset(Preset pr)
        {
            // The preset combo lists only the current category, so a preset missing from it is
            // first looked up in the full preset list.
            int index = presetCombo.IndexOf(pr);
            if (index == -1)
            {
                index = presets.Presets.IndexOf(pr);
                // A preset unknown to the full list leaves the selection unchanged.
                if (index == -1) return;

                // Switching to the preset's category changes what the combo holds, so its index is
                // searched again.
                categoryCombo.SelectedIndex = FindCategoryIndex(pr.Category);

                index = presetCombo.IndexOf(pr);
            }
            presetCombo.SelectedIndex = index;
            presetCombo.Refresh();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                outputFolderBox.Text = folderBrowser.SelectedPath;

                // Marks the output folder box with a true Tag once a folder has been picked in the
                // dialog.
                outputFolderBox.Tag = true;

                outputFolderBox.Focus();
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string fileName = GetOutputFolder();
            // Creating the folder first means opening it works even before any conversion has
            // written to it; the call does nothing if the folder already exists.
            Directory.CreateDirectory(fileName);
            FileUtils.OpenDirectory(fileName);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnConvertClick(object sender, EventArgs e)
        {
            StringBuilder messageList;
            object retval;

            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace("Go to convert");

            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace("OnMainAction ACTION!!!");

            // The extender gets the selected preset and can take over the whole conversion; a
            // non-null result must be a bool, and true means it was handled.
            retval = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null);

            bool handled = retval != null ? (bool)retval : false;
            if (handled)
            {
                if (LocalizableForm.Log.IsInfoEnabled)
                {
                    LocalizableForm.Log.Info("");
                }
                return;
            }

            // Creates the output folder before any output paths are resolved or written.
            Directory.CreateDirectory(GetOutputFolder());

            GetProgressForm().DisplayMode = fileListView.SelectedItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;

            // Passing false builds tasks for every row, not only the selected ones.
            conversionItems = BuildConversionItems(false);

            messageList = new StringBuilder();

            if (LocalizableForm.Log.IsDebugEnabled)
            {
                LocalizableForm.Log.Debug("Go through conversion items and tags");
            }

            foreach (ConversionItem item in conversionItems)
            {
                // The builder is reused and cleared on each pass; the text serves only the debug
                // log.
                messageList.Remove(0, messageList.Length);

                messageList.AppendFormat(Strings.OutFileName, item.OutFileName);

                TrackSet tracks = item.TrackSet as TrackSet;

                // The audio track count is added only when an item has other than exactly one
                // track.
                if (tracks != null && tracks.Tracks.Count != 1)
                {
                    messageList.AppendFormat(Strings.AudioTracks, tracks.Tracks.Count);
                }

                if (LocalizableForm.Log.IsDebugEnabled)
                {
                    LocalizableForm.Log.Debug(messageList.ToString());
                }
            }

            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace("OnCreateConversionItems ACTION");

            // The extender receives the finished list before conversion and may act on it, which
            // is why the display mode is set again from the list's count.
            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

            GetProgressForm().DisplayMode = conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;

            // Conversion runs before the progress form is shown for the output folder; the list is
            // then released.
            ConvertItems(conversionItems);

            GetProgressForm().ShowProgressForm(GetOutputFolder());

            conversionItems = null;
        }
    }
}
