/*
 * Manages the main form's list of media files and turns it into a conversion batch. Adding a file
 * opens it through the converter to read its duration, first video track, frame rate, audio tracks
 * and tags. It then stores a ConversionItem in the list row's Tag and notifies the extender.
 * Starting a conversion first offers the action to the extender. If the extender does not handle
 * it, each list row gets an output name that avoids existing files and names already used in the
 * batch and carries the preset's extension. The batch is then logged, handed to the extender and
 * converted while the progress form is shown.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;

using System.Windows.Forms;

using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Helpers

        /// <summary>
        /// Changes the passed item in place and returns that same instance. The name comes from the
        /// name-format form applied to the source name without its extension, made safe, and placed
        /// in the output folder.
        /// </summary>
        private ConversionItem ApplyOutputFileName(ConversionItem item)
        {
            item.OutFileName = Path.Combine(GetOutputFolder(), FileUtils.MakeSafeName(
                GetNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true)));

            return item;
        }

        /// <summary>
        /// When mode is true, li indexes the selected rows; otherwise it indexes all rows. The item
        /// is the object stored in the row's Tag, so the name changes below persist in the list.
        /// </summary>
        private ConversionItem BuildOutputItem(int li /* list item index */, string strExtension, bool mode, List<string> addedNames)
        {
            ConversionItem item;

            if (mode)
                item = (ConversionItem)fileListView.SelectedItems[li].Tag;
            else
                item = (ConversionItem)fileListView.Items[li].Tag;

            ApplyOutputFileName(item);

            // Handles a clash with a file already on disk.
            if (File.Exists(item.OutFileName))
                item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);

            string fileName = Path.GetFileNameWithoutExtension(item.OutFileName);

            // Handles a second clash with names already chosen earlier in this batch. Each check
            // runs once, so a renamed result is not re-checked.
            if (addedNames.Contains(fileName))
                item.OutFileName = Path.GetDirectoryName(item.OutFileName) + @"\" + FileUtils.AppendIndexToFileName(fileName) + Path.GetExtension(item.OutFileName);

            // The compare ignores case, so "clip.MP4" against ".mp4" keeps the name, while
            // "clip.avi" becomes "clip.mp4".
            if (Path.GetExtension(item.OutFileName).ToLower() != strExtension.ToLower())
                item.OutFileName = Path.ChangeExtension(item.OutFileName, strExtension);

            return item;
        }

        /// <summary>
        /// Writes items back to the selected rows by position. items must hold at least as many
        /// entries as there are selected rows, in the same order.
        /// </summary>
        private void RestoreSelectedItemTags(IList<ConversionItem> items)
        {
            for (int li = 0; li < fileListView.SelectedItems.Count; li++)
            {
                fileListView.SelectedItems[li].Tag = items[li];
            }
        }

        /// <summary>
        /// Returns an empty list when there are no rows. GetSelectedPreset must return a preset
        /// here, because its Extension is read for every row.
        /// </summary>
        private IList<ConversionItem> CollectConversionItems(bool selected)
        {
            IList<ConversionItem> items = new List<ConversionItem>();
            Preset p = GetSelectedPreset();
            
            // Base names already assigned in this batch, so that later rows are compared against
            // earlier ones.
            List<string> addedNames = new List<string>();


            if(selected)
            {
                for (int li = 0; li < fileListView.SelectedItems.Count; li++)
                {
                    items.Add(BuildOutputItem(li, p.Extension, selected, addedNames));

                    addedNames.Add(Path.GetFileNameWithoutExtension(items[li].OutFileName));
                }

            }else
            {
                for (int li = 0; li < fileListView.Items.Count; li++)
                {
                    items.Add(BuildOutputItem(li, p.Extension, selected, addedNames));

                    addedNames.Add(Path.GetFileNameWithoutExtension(items[li].OutFileName));
                }

            }

            return items;
        }

        #endregion

        #region Methods impl

        /// <summary>
        /// The duplicate check compares the row text, which is the path given here, ignoring case.
        /// It throws before the file is opened.
        /// </summary>
        public void AddFileToList(string fileName)
        {
            foreach (ListViewItem i in fileListView.Items)
            {
                if (string.Compare(i.Text, fileName, true) == 0)
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
            }

            CreateConverter().Open(fileName);

            // A value of -1 means the duration is unknown and is shown as a placeholder below.
            double l = avConverter.Duration;

            ConversionInfo info = new ConversionInfo();

            // A failure here only logs, so the info keeps its default track index.
            try
            {
                info.SelectedVideoTrackId = CreateConverter().FirstVideoTrackIndex;
            }
            catch (Exception ex)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                    LocalizableForm.Log.Error("AddFileToList(Error getting media Video Streams)" + ex.Message);
            }
            try
            {
                info.Duration = CreateConverter().Duration;
                info.OriginalFrameRate = CreateConverter().OriginalFrameRate;
            }
            catch (Exception ex)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                    LocalizableForm.Log.Error("AddFileToList(Error getting media Properties)" + ex.Message);
            }

            string timeDuration;
            if (l != -1)
            {
                // Seconds times 10^7 gives TimeSpan ticks. For example, 75.5 s gives 755,000,000
                // ticks, which prints "00:01:15.5000000"; its first 8 characters are "00:01:15".
                TimeSpan ts1 = new TimeSpan((long)(l * Math.Pow(10, 7)));
                timeDuration = ts1.ToString().Substring(0, 8);
            }
            else
            {
                timeDuration = "--:--:--";
            }

            ListViewItem itemInList = fileListView.Items.Add(fileName);
            itemInList.SubItems.Add(timeDuration);

            // Updated on every add so the name-format form uses the current preset's extension.
            GetNameFormatForm().Extension = GetPresetExtension();

            // The audio tracks are read before Close, while the file is still open.
            TrackSet ts = CreateConverter().GetAudioTracks() as TrackSet;
            CreateConverter().Close();

            // With audio present, the first selected audio id is set to track 0; without audio,
            // the selection is emptied.
            if (ts.Tracks.Count > 0)
                info.SelectedAudioTrackIds[0] = 0;
            else
                info.SelectedAudioTrackIds.Clear();

            BasicInfo stags = null;
            try
            {
                // Tags are read only when a tags writer exists and the format is taggable. Errors
                // are logged and leave the tag fields at their defaults.
                if (GetMediaTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName))
                {
                    stags = (GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);
                    if (stags != null)
                    {
                        info.TagAlbum = stags.TagAlbum;
                        info.TagArtist = stags.TagArtist;
                        info.TagArtWork = stags.TagArtWork;
                        info.TagComment = stags.TagComment;
                        info.TagGenreName = stags.TagGenreName;
                        info.TagTitle = stags.TagTitle;
                        info.TagTrack = stags.TagTrack;
                        info.TagYear = stags.TagYear;
                    }
                }
            }
            catch (Exception ex)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                    LocalizableForm.Log.Error("AddFileToList: Tag reader: exception" + ex.Message);
            }

            // Later methods read this Tag as a ConversionItem.
            itemInList.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), info, ts);

            // Keeps the new row's index in form state.
            addedIndex = itemInList.Index;

            if (LocalizableForm.Log.IsTraceEnabled)
                LocalizableForm.Log.Trace("AddFileToList: Call AddItem");

            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        /// <summary>
        /// The nullable cachedFlag is set to false before querying, so an exception leaves false
        /// cached and the query is not retried.
        /// </summary>
        private bool IsAvailable()
        {
            if (cachedFlag == null)
            {
                cachedFlag = false;
                try
                {
                    cachedFlag = QueryAvailability();
                }
                catch { }
            }
            return (bool)cachedFlag;
        }


        /// <summary>
        /// Returns an empty string when no preset is selected.
        /// </summary>
        private string GetPresetExtension()
        {
            Preset extenPreset = GetSelectedPreset();

            if (extenPreset != null)
            {
                return extenPreset.Extension;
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

            else
                return null;
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// If the preset is not in the combo, it is looked up in the full collection and its
        /// category is selected. The combo is then searched again. A preset missing from both
        /// leaves the selection unchanged.
        /// </summary>
        private void SelectPreset(Preset p)
        {
            int presetIndex = presetCombo.IndexOf(p);

            if (presetIndex == -1)
            {
                presetIndex = presetCollection.Presets.IndexOf(p);

                if (presetIndex == -1)
                    return;

                categoryCombo.SelectedIndex = GetCategoryIndex(p.Category);
                presetIndex = presetCombo.IndexOf(p);
            }

            presetCombo.SelectedIndex = presetIndex;
            presetCombo.Refresh();
        }

        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            // On OK, the chosen path is copied to the box, which is focused with its text
            // selected.
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                outputFolderBox.Text = folderBrowser.SelectedPath;
                outputFolderBox.Focus();
                outputFolderBox.SelectAll();
            }
        }

        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string path = GetOutputFolder();
            // Creates the folder first, which does nothing if it already exists, so the open call
            // targets an existing directory.
            Directory.CreateDirectory(path);
            FileUtils.OpenDirectory(path);
        }

        private void OnStartConversion(object sender, EventArgs e)
        {
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                AlnoZa.AppFx.LocalizableForm.Log.Trace("m_pConvert_Click");

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Call OnMainAction");

            // The extender may return a bool; null or false means the action was not handled.
            var resAction = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null);

            bool actionHandled = false;
            
            if (resAction != null)
                actionHandled = (bool)resAction;

            if (actionHandled)
            {
                if (LocalizableForm.Log.IsInfoEnabled)
                    LocalizableForm.Log.Info("DoAction(ConvertStart)");
                return;
            }

            Directory.CreateDirectory(GetOutputFolder());

            if (fileListView.SelectedItems.Count > 1)
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            }
            else
            {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
            }

            // Passing false collects every row, not only the selected ones.
            conversionItems = CollectConversionItems(false);

            var sb = new StringBuilder();

            if (LocalizableForm.Log.IsDebugEnabled)
                LocalizableForm.Log.Debug("Actions called");

            foreach (ConversionItem item in conversionItems)
            {
                // One builder is reused, so it is cleared for each item.
                sb.Remove(0, sb.Length);

                sb.AppendFormat("\tOUTPUT FILE: {0}", item.OutFileName);

                TrackSet tm = item.TrackSet as TrackSet;

                if (tm != null)
                {
                    // The audio track count is logged only when it differs from one.
                    if (tm.Tracks.Count != 1)
                        sb.AppendFormat("\tAudio tracks: {0}", tm.Tracks.Count);
                }

                if (LocalizableForm.Log.IsDebugEnabled)
                    LocalizableForm.Log.Debug(sb.ToString());
            }

            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
                AlnoZa.AppFx.LocalizableForm.Log.Trace("Call OnCreateConversionItems");

            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

            // Recomputed from the collected items, because all rows are converted regardless of
            // the selection.
            GetProgressForm().DisplayMode = conversionItems.Count > 1
                ? ProgressDisplayMode.ProgressDetailed
                : ProgressDisplayMode.ProgressSimple;

            ConvertItems(conversionItems);

            GetProgressForm().ShowProgressForm(GetOutputFolder());

            // Cleared once the progress form has been shown.
            conversionItems = null;
        }

        #endregion

    }
}
