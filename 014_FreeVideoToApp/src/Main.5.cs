/*
 * Adds source files to the list view, prepares and starts their conversion, and handles the
 * output-folder buttons. AddFileToList opens the media info wrapper and reads its track, duration
 * and frame-rate data into a ConversionInfo. It also reads audio tracks and optional tags, then
 * stores everything as a ConversionItem in the new row's Tag. OnPrepareConversionItems lets the
 * app extender cancel, then collects items into AtAtspdWZf, logs them and starts conversion with
 * the progress form. The smaller helpers cover preset lookup and selection, the single selected
 * item and a memoized cache setting.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text;
using AlnoZa;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        public void AddFileToList(string fileName)
        {
            foreach (ListViewItem curItem in fileListView.Items)
            {
                // The match ignores case, so "C:\a.mp4" and "c:\A.MP4" count as the same file and
                // raise AlreadyExist.
                if (string.Compare(curItem.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            // The wrapper must be opened before its track, duration and frame-rate properties are
            // read; it is closed only after GetAudioTracks.
            GetMediaInfoWrapper().Open(fileName);
            double dur = avConverter.Duration;
            ConversionInfo ci = new ConversionInfo();
            // A failure here is logged and swallowed, so ci keeps its default video track and
            // adding the file still goes on.
            try
            {
                ci.SelectedVideoTrackId = GetMediaInfoWrapper().FirstVideoTrackIndex;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("GetFirstVideoTrackIndex=" + HelperBLL.ExceptionInfo(ex));
                }
            }
            try
            {
                ci.Duration = GetMediaInfoWrapper().Duration;
                ci.OriginalFrameRate = GetMediaInfoWrapper().OriginalFrameRate;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("GetDurationOrOriginalFrameRate=" + HelperBLL.ExceptionInfo(ex));
                }
            }
            string tempStartDur;
            // The displayed duration comes from avConverter, not from the wrapper; -1 selects the
            // resource text instead of a time.
            if (dur != -1)
            {
                // Seconds are turned into ticks at 10^7 per second, so 90.5 gives 905,000,000
                // ticks, "00:01:30.5000000", cut to "00:01:30".
                TimeSpan ts = new TimeSpan((long)(dur * (long)Math.Pow(10, 7)));
                tempStartDur = ts.ToString().Substring(0, 8);
            }
            else
            {
                tempStartDur = ResourceLookup.GetString(2878);
            }
            // The row text is the full path, which is what the duplicate check above compares.
            ListViewItem elemInList = fileListView.Items.Add(fileName);
            elemInList.SubItems.Add(tempStartDur);
            GetNameFormatForm().Extension = GetPresetExtension();
            TrackSet tsInfo = GetMediaInfoWrapper().GetAudioTracks() as TrackSet;
            GetMediaInfoWrapper().Close();
            // With any audio track, the first audio slot is set to track 0; with none, the list is
            // cleared so no audio is selected.
            if (tsInfo.Tracks.Count > 0)
            {
                ci.SelectedAudioTrackIds[0] = 0;
            }
            else
            {
                ci.SelectedAudioTrackIds.Clear();
            }
            AlnoZa.Utils.BasicInfo bi = null;
            try
            {
                // Tags are read only when a tags writer exists and the file format is taggable;
                // the writer is also used as the reader. Any error is logged without stopping the
                // add.
                if (GetTagsWriter() != null)
                {
                    if (VideoDefs.IsTaggableFormat(fileName))
                    {
                        bi = (GetTagsWriter() as IMediaTagsReader).Read(fileName);
                        if (bi != null)
                        {
                            ci.TagGenreName = bi.TagGenreName;
                            ci.TagAlbum = bi.TagAlbum;
                            ci.TagYear = bi.TagYear;
                            ci.TagComment = bi.TagComment;
                            ci.TagArtWork = bi.TagArtWork;
                            ci.TagTrack = bi.TagTrack;
                            ci.TagTitle = bi.TagTitle;
                            ci.TagArtist = bi.TagArtist;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error("Error on reading tag=" + HelperBLL.ExceptionInfo(ex));
                }
            }
            // GetSingleSelectedItem later casts this Tag back to ConversionItem.
            elemInList.Tag = new ConversionItem(fileName, Path.GetFileName(fileName), ci, tsInfo);
            itemIndex = elemInList.Index;
            if (Log.IsTraceEnabled)
            {
                Log.Trace(ResourceLookup.GetString(2944));
            }
            // The extender is told only after the row and its ConversionItem are complete.
            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        /// <summary>
        /// cachedFlag is set to false before the query, so if the settings service throws, false is
        /// cached and no later call retries.
        /// </summary>
        private bool ResolveCachedFlag()
        {
            if (cachedFlag == null)
            {
                cachedFlag = false;
                try
                {
                    cachedFlag = HelperBLL.GetSoftUsageSettingsService().LocalFileCacheMode;
                }
                catch
                {
                }
            }
            return (bool)cachedFlag;
        }

        private string GetPresetExtension()
        {
            Preset temp = GetSelectedPreset();
            if (temp != null)
            {
                return temp.Extension;
            }
            return "";
        }

        /// <summary>
        /// Returns null unless exactly one row is selected.
        /// </summary>
        private ConversionItem GetSingleSelectedItem()
        {
            if (fileListView.SelectedItems.Count == 1)
            {
                return (ConversionItem)fileListView.SelectedItems[0].Tag;
            }
            return null;
        }

        /// <summary>
        /// A preset missing from the current combo but present in the full preset list causes a
        /// category switch, then a second lookup. A preset in neither list leaves the selection
        /// unchanged.
        /// </summary>
        private void SelectPreset(Preset preset)
        {
            int index = presetCombo.IndexOf(preset);
            if (index == -1)
            {
                if (presets.Presets.IndexOf(preset) == -1)
                {
                    return;
                }
                categoryCombo.SelectedIndex = FindCategoryIndex(preset.Category);
                index = presetCombo.IndexOf(preset);
            }
            presetCombo.SelectedIndex = index;
            presetCombo.Refresh();
        }

        /// <summary>
        /// Creates items to convert
        /// </summary>
        private void OnPrepareConversionItems(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("Main:OKButtonClick()");
            }
            if (Log.IsTraceEnabled)
            {
                Log.Trace(ResourceLookup.GetString(3058));
            }
            // Only a true result from the extender cancels; null or false lets conversion go
            // ahead.
            if (appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null) as Boolean? == true)
            {
                if (Log.IsInfoEnabled)
                {
                    Log.Info(ResourceLookup.GetString(3136));
                }
                return;
            }
            HelperFuncs.CreateFolder(GetOutputFolder());
            // This mode follows the selection count; the mode is set again below from the number
            // of collected items.
            if (fileListView.SelectedItems.Count > 1)
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            }
            else
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
            }
            AtAtspdWZf = CollectConversionItems(false);
            StringBuilder sb = new StringBuilder();
            if (Log.IsDebugEnabled)
            {
                Log.Debug(ResourceLookup.GetString(3256));
            }
            foreach (ConversionItem conversionItem in AtAtspdWZf)
            {
                // The builder is reused, so it is emptied before each item's text is built.
                sb.Remove(0, sb.Length);
                sb.Append("file:" + conversionItem.OutFileName + "\n");

                TrackSet ts = conversionItem.TrackSet as TrackSet;
                if (ts != null)
                {
                    // The track count is logged only when it is not exactly one.
                    if (ts.Tracks.Count > 1 || ts.Tracks.Count == 0)
                    {
                        sb.Append("ts.Tracks.Count:" + ts.Tracks.Count + "\n");
                    }
                }
                if (Log.IsDebugEnabled)
                {
                    Log.Debug(sb.ToString());
                }
            }
            if (Log.IsTraceEnabled)
            {
                Log.Trace(ResourceLookup.GetString(3378));
            }
            // The extender sees the collected list before the progress mode is recomputed and
            // conversion starts.
            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, AtAtspdWZf, null);
            GetProgressForm().DisplayMode = AtAtspdWZf.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
            StartConversion(AtAtspdWZf);
            GetProgressForm().ShowProgressForm(GetOutputFolder());
            // The field holds the list only for the length of this method.
            AtAtspdWZf = null;
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (this.XsetpsYoBl.ShowDialog() == DialogResult.OK)
            {
                this.lEXtT91Has.Text = this.XsetpsYoBl.SelectedPath;
                // Tag is set to true, marking that the folder text came from the browse dialog.
                this.lEXtT91Has.Tag = true;
                this.lEXtT91Has.Focus();
            }
        }

        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string folder = GetOutputFolder();
            // The folder is created first, so the open call gets an existing directory.
            HelperFuncs.CreateFolder(folder);
            FileUtils.OpenDirectory(folder);
        }
    }
}
