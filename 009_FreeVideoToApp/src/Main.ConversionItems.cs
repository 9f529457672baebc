/*
 * Handles the main form's file list, from adding source files to starting a conversion.
 * AddFileToList opens each file in the shared converter to read its duration, frame rate, video
 * track and audio tracks, closes it, then reads optional tags and stores a ConversionItem in the
 * new row's Tag. When Convert is clicked, BuildConversionItems reads those Tags back in row order,
 * and PrepareOutputItem gives each one an output path that is unique within the batch and on disk.
 * The extender sees each step through DoAction calls and can take over the convert action
 * entirely.
 */
namespace FreeVideoToApp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    using AlnoZa.AppFx;
    using AlnoZa.AppFxApi;
    using AlnoZa.Controls;
    using AlnoZa.DialogForms;
    using AlnoZa.PresetEditor;
    using AlnoZa.Utils;
    using AlnoZa.VideoUtils;

    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Combo entries wrap presets in CustomListItem; the wrapped Object is cast with as, so a
        /// non-Preset object yields null just like an empty selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Preset GetSelectedPreset()
        {
            if (this.presetCombo.SelectedItem == null)
            {
                return null;
            }

            return (this.presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
        }

        /// <summary>
        /// The output folder and the formatted name are joined by plain string concatenation, so
        /// GetOutputFolder must return a path ending in a separator; the item is changed in place
        /// and also returned.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ConversionItem PrepareConversionItem(ConversionItem item)
        {
            item.OutFileName = this.GetOutputFolder() + FileUtils.MakeSafeName(this.GetNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true)); 
            return item;
        }

        /// <summary>
        /// Throws FileAdditionException when the path is already listed, or rethrows when the
        /// duration can't be read; in both cases no row is added.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddFileToList(string fileName)
        {
            foreach (ListViewItem listItem in this.fileListView.Items)
            {
                // Row Text holds the full source path, so paths differing only in letter case
                // count as duplicates; this runs before Open, so a duplicate never reaches the
                // converter.
                if (string.Compare(listItem.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            this.GetAvConverter().Open(fileName);
            double duration;
            try
            {
                // Duration is the one probe that must succeed: the converter is closed before
                // rethrowing so it is not left open on a failed add.
                duration = this.avConverter.Duration;
            }
            catch
            {
                this.GetAvConverter().Close();
                throw;
            }

            // Each probe below has its own try, so a failing video track, duration or frame rate
            // read is only logged and leaves that field at its default.
            var mediaInfo = new ConversionInfo();
            try
            {
                mediaInfo.SelectedVideoTrackId = this.GetAvConverter().FirstVideoTrackIndex;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("Error of video track reading: " + ex.Message);
                }
            }

            try
            {
                mediaInfo.Duration = this.GetAvConverter().Duration;
                mediaInfo.OriginalFrameRate = this.GetAvConverter().OriginalFrameRate;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("Error of duration or frame rate reading: " + ex.Message);
                }
            }

            string durationText;
            // A duration of -1 means the length is unknown.
            if (duration == -1d)
            {
                durationText = "N/A";
            }
            else
            {
                // Seconds times 10^7 gives TimeSpan ticks of 100 ns; for example 125.5 s gives
                // 1,255,000,000 ticks, formatted "00:02:05.5000000" and cut to "00:02:05", so
                // fractions are dropped rather than rounded.
                var durationSpan = new TimeSpan((long)(duration * Math.Pow(10d, 7d)));
                durationText = durationSpan.ToString().Substring(0, 8);
            }

            ListViewItem listViewItem = this.fileListView.Items.Add(fileName);
            listViewItem.SubItems.Add(durationText);
            // Keeps the name format form's extension in step with the currently selected preset.
            this.GetNameFormatForm().Extension = this.GetPresetExtension();

            TrackSet audioTracks;
            try
            {
                audioTracks = this.GetAvConverter().GetAudioTracks() as TrackSet;
            }
            finally
            {
                // Closing in finally releases the file whether or not the audio track list was
                // read.
                this.GetAvConverter().Close();
            }

            // With any audio track the first selection slot is set to track 0; with none the
            // selection is emptied so no audio track is requested.
            if (audioTracks.Tracks.Count > 0)
            {
                mediaInfo.SelectedAudioTrackIds[0] = 0;
            }
            else
            {
                mediaInfo.SelectedAudioTrackIds.Clear();
            }

            try
            {
                if (this.GetMediaTagsWriter() != null)
                {
                    if (VideoDefs.IsTaggableFormat(fileName))
                    {
                        // The tags writer object doubles as the reader; tags are read only when a
                        // writer exists and the file format is taggable, and any failure is only
                        // logged.
                        IMediaTagsReader tagsReader = this.GetMediaTagsWriter() as IMediaTagsReader;

                        // read tags
                        BasicInfo tags = tagsReader.Read(fileName);
                        if (tags != null)
                        {
                            mediaInfo.TagAlbum = tags.TagAlbum;
                            mediaInfo.TagArtist = tags.TagArtist;
                            mediaInfo.TagComment = tags.TagComment;
                            mediaInfo.TagGenreName = tags.TagGenreName;
                            mediaInfo.TagTitle = tags.TagTitle;
                            mediaInfo.TagTrack = tags.TagTrack;
                            mediaInfo.TagYear = tags.TagYear;
                            mediaInfo.TagArtWork = tags.TagArtWork;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("Error of music tags reading!!!" + ex.Message);
                }
            }

            // The row's Tag is where BuildConversionItems, GetSingleSelectedItem and
            // UpdateSelectedTags later find this item.
            listViewItem.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), mediaInfo, audioTracks);
            this.listIndex = listViewItem.Index;

            if (Log.IsTraceEnabled)
            {
                Log.Trace("Before AddItem action");
            }

            // The extender is notified only after the row and its Tag are complete.
            this.appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasTagReader()
        {
            // Caches the answer in a nullable field; false is stored before the probe, so a
            // throwing probe stays cached as false and is never retried.
            if (cachedResult == null)
            {
                this.cachedResult = false;

                try
                {
                    // True unless the version string is empty.
                    this.cachedResult = this.avConverter.TranscodeExeVersion != string.Empty;
                }
                catch
                {
                    ;
                }
            }

            return (bool)this.cachedResult;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetPresetExtension()
        {
            Preset preset = this.GetSelectedPreset();
            if (preset != null)
            {
                return preset.Extension;
            }

            // Callers get an empty extension, never null, when no preset is selected.
            return "";
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectPresetInCombos(Preset preset)
        {
            int presetIndex = this.presetCombo.IndexOf(preset);
            // If the preset isn't in the current category's list, it is looked up in the full
            // preset collection; a preset not found there leaves both combos unchanged.
            if (presetIndex == -1)
            {
                presetIndex = this.presets.Presets.IndexOf(preset);
                if (presetIndex == -1)
                {
                    return;
                }

                // Switches the category first, then searches presetCombo again for the preset.
                this.categoryCombo.SelectedIndex = this.FindCategoryIndex(preset.Category);
                presetIndex = this.presetCombo.IndexOf(preset);
            }

            this.presetCombo.SelectedIndex = presetIndex;
            this.presetCombo.Refresh();
        }

        /// <summary>
        /// Index counts selected rows when useOnlySelected is true, otherwise all rows; addedNames
        /// holds the base names already given to earlier items in the same batch.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ConversionItem PrepareOutputItem(int index, string ext, bool useOnlySelected, List<string> addedNames)
        {
            ConversionItem item;
            
            if (useOnlySelected)
            {
                item = (ConversionItem)this.fileListView.SelectedItems[index].Tag;
            }
            else
            {
                item = (ConversionItem)this.fileListView.Items[index].Tag;
            }
            this.PrepareConversionItem(item);
            if (File.Exists(item.OutFileName))
            {
                // A name already taken on disk gets an index from FileUtils before the batch check
                // below.
                item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);
            }
            
            string outFileNameBase = Path.GetFileNameWithoutExtension(item.OutFileName);
            if (addedNames.Contains(outFileNameBase))
            {
                string outFileNameStem = outFileNameBase;
                // Suffixes start at 1 because the stem itself is known to be taken; e.g. with
                // "clip" used and clip_1.mp4 on disk, the loop tries clip_1, then settles on
                // clip_2.
                for (int suffix = 1; addedNames.Contains(outFileNameBase) ||
                        File.Exists(Path.Combine(Path.GetDirectoryName(item.OutFileName), outFileNameBase + ext)); suffix++)
                {
                    outFileNameBase = outFileNameStem + "_" + suffix;
                }
                item.OutFileName = Path.Combine(Path.GetDirectoryName(item.OutFileName),
                                    outFileNameBase + Path.GetExtension(item.OutFileName));
            }
                        
            // The extension is compared case-insensitively, so ".MP4" is left alone for ".mp4",
            // and anything else is replaced with the preset's extension.
            if (Path.GetExtension(item.OutFileName).ToLower() != ext.ToLower())
            {
                item.OutFileName = Path.ChangeExtension(item.OutFileName, ext);
            }

            return item;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateSelectedTags(IList<ConversionItem> items)
        {
            // Items must be in selection order and at least as many as the selected rows; items[i]
            // throws when the list is shorter.
            for (int i = 0; i < this.fileListView.SelectedItems.Count; i++)
            {
                this.fileListView.SelectedItems[i].Tag = items[i];
            }
        }

        /// <summary>
        /// Requires a selected preset, since its Extension is read for every row; rows are
        /// processed in order, so earlier rows keep the plain names and later ones get suffixes.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IList<ConversionItem> BuildConversionItems(bool useOnlySelected)
        {
            var items = new List<ConversionItem>();
            Preset preset = this.GetSelectedPreset();
            var addedNames = new List<string>();

            if (useOnlySelected)
            {
                for (int random = 0; random < this.fileListView.SelectedItems.Count; random++)
                {
                    items.Add(PrepareOutputItem(random, preset.Extension, useOnlySelected, addedNames));
                    // Recording the final base name lets PrepareOutputItem steer later rows away
                    // from it.
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[random].OutFileName));
                }
            }
            else
            {
                for (int random = 0; random < this.fileListView.Items.Count; random++)
                {
                    items.Add(PrepareOutputItem(random, preset.Extension, useOnlySelected, addedNames));
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[random].OutFileName));
                }
            }

            return items;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (this.folderDialog.ShowDialog() == DialogResult.OK)
            {
                this.folderPathBox.Text = this.folderDialog.SelectedPath;
                // Tag is set to true only after a folder is picked in the dialog.
                this.folderPathBox.Tag = true;
                FocusControl(this.folderPathBox);
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string directory = this.GetOutputFolder();
            // Creating the folder first means the open call never targets a missing directory; an
            // existing folder is left as is.
            Directory.CreateDirectory(directory);
            AlnoZa.Utils.FileUtils.OpenDirectory(directory);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ConversionItem GetSingleSelectedItem()
        {
            // Returns null for zero or several selected rows.
            if (fileListView.SelectedItems.Count == 1)
            {
                return (ConversionItem)fileListView.SelectedItems[0].Tag;
            }
            return null;    
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnConvertClick(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("Before set");
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace("before dlg");
            }

            object actionResult = this.appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, this.GetSelectedPreset(), null);
         
            // A true result means the extender handled the action, so no conversion runs; null or
            // false falls through to the built-in conversion.
            if (actionResult != null && (bool)actionResult)
            {
                if (Log.IsInfoEnabled)
                {
                    Log.Info("Was act on OnMainAction");
                }

                return;
            }

            Directory.CreateDirectory(this.GetOutputFolder());

            if (this.fileListView.SelectedItems.Count > 1)
            {
                this.GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            }
            else
            {
                this.GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
            }

            // Passing false builds items for every row, not only the selected ones.
            this.conversionItems = BuildConversionItems(false);

            var stringBuilder = new StringBuilder();

            if (Log.IsDebugEnabled)
            {
                Log.Debug("Before getting tracks");
            }

            foreach (var item in this.conversionItems)
            {
                // The builder is reused, so it is emptied for each item.
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.AppendFormat("{0} : ", item.OutFileName);

                var tracksSet = item.TrackSet as TrackSet;
                if (tracksSet != null)
                {
                    // Only a track count of 0 or above 1 is appended, so an item with exactly one
                    // audio track logs just its output name.
                    if (tracksSet.Tracks.Count > 1)
                    {
                        stringBuilder.AppendFormat("{0}", tracksSet.Tracks.Count);
                    }
                    else
                    {
                        if (tracksSet.Tracks.Count == 0)
                        {
                            stringBuilder.AppendFormat("{0}", tracksSet.Tracks.Count);
                        }
                    }
                }

                if (Log.IsDebugEnabled)
                {
                    Log.Debug(stringBuilder.ToString());
                }
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace("After getting tracks");
            }

            // The extender sees the finished list before conversion starts.
            this.appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, this.conversionItems, null);

            // Recomputed from the item count, because all rows are converted whatever the
            // selection; this replaces the selection-based mode set above.
            this.GetProgressForm().DisplayMode = this.conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
            this.ConvertItems(this.conversionItems);
            this.GetProgressForm().ShowProgressForm(this.GetOutputFolder());

            // The field holds the batch only while this handler runs.
            this.conversionItems = null;
        }
    }
}
