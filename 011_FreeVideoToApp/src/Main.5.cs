/*
 * Turns the files in the main form's list into conversion items and drives a conversion run.
 * AddFileToList opens a file through the shared AV converter and reads its duration, frame rate,
 * first video track, audio tracks and, where it can, its tags. It then stores them as a
 * ConversionItem in the new list row's Tag. OnConvertClicked lets the app extender cancel the run,
 * ensures the output folder exists, builds one item per row with BuildConversionItems, passes them
 * to StartConversion and shows the progress form. The other helpers read the preset extension and
 * the single selected row, sync the preset combo, and serve the output folder buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using Loader;

namespace FreeVideoToApp
{
    #region class Main
    public sealed partial class Main : DvsMain
    {
        #region BuildConversionItems

        /// <summary>
        /// Builds one item per row, or per selected row when bSelectionOnly is set. output_names
        /// grows by one base name after each item, so PrepareOutputItem always sees the output
        /// names already chosen for the earlier items.
        /// </summary>
        private IList<ConversionItem> BuildConversionItems(bool bSelectionOnly)
        {
            List<ConversionItem> items = new List<ConversionItem>();
            // Unlike GetPresetExtension, there is no null check here, so a preset must be selected
            // whenever there is at least one row to loop over.
            Preset p = SelectedPreset;
            List<string> output_names = new List<string>();
            if (bSelectionOnly)
            {
                for (int i = 0; i < this.fileList.SelectedItems.Count; i++)
                {
                    items.Add(PrepareOutputItem(i, p.Extension, bSelectionOnly, output_names));
                    // items[i] is the item added just above, because the list grows by exactly one
                    // per pass.
                    output_names.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }
            else
            {
                for (int i = 0; i < this.fileList.Items.Count; i++)
                {
                    items.Add(PrepareOutputItem(i, p.Extension, bSelectionOnly, output_names));
                    output_names.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }
            return items;
        }

        #endregion

        #region AddFileToList

        public void AddFileToList(string fileName)
        {
            double duration = 0.0;
            ConversionInfo info = null;
            string t = null;
            ListViewItem lvitem = null;
            TrackSet tracks = null;
            BasicInfo bi = null;

            // Row text is the full path and the comparison ignores case, so a duplicate is
            // rejected before the file is opened.
            foreach (ListViewItem item in this.fileList.Items)
            {
                if (string.Compare(item.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            // Open must come before the duration, track and frame-rate reads below, and Close only
            // follows the audio-track read.
            GetAVConverter().Open(fileName);
            duration = this.avConverter.Duration;
            info = new ConversionInfo();

            // Each probe has its own try, so a file with no readable video track or duration is
            // still added with default values and the error is only logged.
            try
            {
                info.SelectedVideoTrackId = GetAVConverter().FirstVideoTrackIndex;
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(NativeLoader.DecryptString(2716) + GetFullExceptionInfoString(e));
                }
            }

            try
            {
                info.Duration = GetAVConverter().Duration;
                info.OriginalFrameRate = GetAVConverter().OriginalFrameRate;
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(NativeLoader.DecryptString(2778) + GetFullExceptionInfoString(e));
                }
            }

            // A duration of -1 means it is unknown, and the column then shows a fixed text instead
            // of a time.
            if (duration == -1d)
            {
                t = NativeLoader.DecryptString(2878);
            }
            else
            {
                // Seconds become ticks at 10^7 per second: 83.5 s gives 835,000,000 ticks, shown
                // as "00:01:23.5000000", and the first eight characters give "00:01:23".
                TimeSpan span = new TimeSpan((long)(duration * Math.Pow(10d, 7d)));
                t = span.ToString().Substring(0, 8);
            }

            lvitem = this.fileList.Items.Add(fileName);
            lvitem.SubItems.Add(t);
            // Keeps the name format form's extension in step with the current preset, or empty
            // when none is selected.
            GetNameFormatForm().Extension = GetPresetExtension();

            tracks = GetAVConverter().GetAudioTracks() as TrackSet;
            GetAVConverter().Close();
            // With at least one audio track the first selected slot points at track 0; otherwise
            // no audio track is selected.
            if (tracks.Tracks.Count > 0)
            {
                info.SelectedAudioTrackIds[0] = 0;
            }
            else
            {
                info.SelectedAudioTrackIds.Clear();
            }

            try
            {
                #region init tags

                // Tags are read only when a tag writer exists and the file is of a taggable
                // format. A failure here is logged and the file is still added with empty tags.
                if (GetMediaTagsWriter() != null)
                {
                    if (VideoDefs.IsTaggableFormat(fileName))
                    {
                        bi = (GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);
                    }
                    if (bi != null)
                    {
                        info.TagArtist = bi.TagArtist;
                        info.TagComment = bi.TagComment;
                        info.TagAlbum = bi.TagAlbum;
                        info.TagGenreName = bi.TagGenreName;
                        info.TagTitle = bi.TagTitle;
                        info.TagTrack = bi.TagTrack;
                        info.TagArtWork = bi.TagArtWork;
                        info.TagYear = bi.TagYear;
                    }

                }

                #endregion
            }

            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("Main.AddFileToList()" + GetFullExceptionInfoString(e));
                }
            }

            // The row's Tag carries the ConversionItem that GetSingleSelectedItem casts back.
            lvitem.Tag = new ConversionItem(fileName, Path.GetFileName(fileName), info, tracks);
            this.lastAddedIndex = lvitem.Index;

            if (Log.IsTraceEnabled)
            {
                Log.Trace(NativeLoader.DecryptString(2944));
            }

            // The extender is notified only after the row and its item are complete.
            this.appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        #endregion

        #region bool ResolveCachedFlag

        /// <summary>
        /// The flag is worked out once. It starts at false, and any exception from
        /// SocialActivator.CanClose leaves it false. Later calls return the cached value without
        /// asking again.
        /// </summary>
        private bool ResolveCachedFlag()
        {
            if (this.cachedFlag == null)
            {
                this.cachedFlag = false;
                try
                {
                    this.cachedFlag = SocialActivator.CanClose;
                }
                catch { }
            }
            return (bool)this.cachedFlag;
        }
        #endregion

        #region string GetPresetExtension

        private string GetPresetExtension()
        {
            Preset p = SelectedPreset;
            if (p != null)
            {
                return p.Extension;
            }
            return "";
        }

        #endregion

        #region ConversionItem GetSingleSelectedItem

        /// <summary>
        /// Returns null when no row or more than one row is selected.
        /// </summary>
        private ConversionItem GetSingleSelectedItem()
        {
            if (this.fileList.SelectedItems.Count == 1)
            {
                return (ConversionItem)this.fileList.SelectedItems[0].Tag;
            }
            return null;
        }
        #endregion

        #region void UpdatePresetSelection(Preset preset)

        /// <summary>
        /// If the combo's current list lacks the preset, the full collection is searched. An
        /// unknown preset leaves the selection unchanged. Otherwise the category box is switched to
        /// the preset's category and the combo is searched again.
        /// </summary>
        private void UpdatePresetSelection(Preset preset)
        {
            int PresetIndex;

            PresetIndex = this.presetCombo.IndexOf(preset);

            if (PresetIndex == -1)
            {
                PresetIndex = this.presetCollection.Presets.IndexOf(preset);
                if (PresetIndex == -1)
                {
                    return;
                }
                this.categoryBox.SelectedIndex = FindCategoryIndex(preset.Category);
                PresetIndex = this.presetCombo.IndexOf(preset);
            }

            this.presetCombo.SelectedIndex = PresetIndex;
            this.presetCombo.Refresh();
        }

        #endregion

        #region  void OnBrowseFolderClicked

        /// <summary>
        /// Text and Tag change only on OK, so cancelling the dialog keeps the previous folder.
        /// </summary>
        private void OnBrowseFolderClicked(object Sender, EventArgs e)
        {
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.outputFolderBox.Text = this.folderBrowserDialog.SelectedPath;
                this.outputFolderBox.Tag = true;
                this.outputFolderBox.Focus();
            }
        }
        #endregion

        #region void OnOpenOutputFolderClicked

        private void OnOpenOutputFolderClicked(object Sender, EventArgs e)
        {
            string path;
            path = GetOutputFolder();
            // CreateDirectory does nothing for an existing folder, so the folder can be opened
            // even before any conversion has written to it.
            Directory.CreateDirectory(path);
            FileUtils.OpenDirectory(path);
        }
        #endregion

        #region void OnConvertClicked

        private void OnConvertClicked(object Sender, EventArgs e)
        {
            object bIsCancelled;

            if (Log.IsTraceEnabled)
            {
                Log.Trace("button_convert_Click...");
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(NativeLoader.DecryptString(3058));
            }

            // The extender may return a bool, and true stops the run before any folder or item is
            // created. Null or false lets it go on.
            bIsCancelled = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, SelectedPreset, null);
            if (bIsCancelled != null && (bool)bIsCancelled)
            {
                if (Log.IsInfoEnabled)
                {
                    Log.Info(NativeLoader.DecryptString(3136));
                }
                return;
            }

            Directory.CreateDirectory(GetOutputFolder());

            #region if (this.fileList.SelectedItems.Count > 1)

            // This mode comes from the selection count. It is set again from the number of built
            // items just before the run starts.
            if (this.fileList.SelectedItems.Count > 1)
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            }
            else
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
            }

            // False means every row is converted, not only the selected ones.
            this.conversionItems = BuildConversionItems(false);

            StringBuilder sb = new StringBuilder();
            if (Log.IsDebugEnabled)
            {
                Log.Debug(NativeLoader.DecryptString(3256));
            }
            foreach (ConversionItem c in this.conversionItems)
            {
                // The builder is emptied at the start of each pass so each debug line holds one
                // item: its output name, plus the track count when that count isn't exactly one.
                sb.Remove(0, sb.Length);
                sb.AppendFormat(NativeLoader.DecryptString(3334), c.OutFileName);
                TrackSet tracks = c.TrackSet as TrackSet;
                if (tracks != null && tracks.Tracks.Count != 1)
                {
                    sb.AppendFormat(NativeLoader.DecryptString(3348), tracks.Tracks.Count);
                }
                if (Log.IsDebugEnabled)
                    Log.Debug(sb.ToString());
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(NativeLoader.DecryptString(3378));
            }

            #endregion

            // The extender sees the finished item list before StartConversion receives it.
            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, this.conversionItems, null);
            GetProgressForm().DisplayMode = this.conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
            StartConversion(this.conversionItems);
            GetProgressForm().ShowProgressForm(GetOutputFolder());
            // The field holds the list only while this handler runs.
            this.conversionItems = null;
        }
        #endregion
    }
    #endregion
}
