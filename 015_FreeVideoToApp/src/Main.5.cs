/*
 * Manages the main form's list of source files and starts their conversion. Adding a file opens it
 * with the converter to read duration, first video track, frame rate and audio tracks, copies any
 * media tags, and stores the result as a ConversionItem in the row's Tag. Starting conversion
 * first offers the action to the extension, then builds items with output names, passes them to
 * the extension, and hands them to StartConversion before showing progress. Smaller handlers
 * select presets, manage the output folder and cache a flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    /// <summary>
    /// Summary description for Main.
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Writes items back onto the selected rows by position, so items must hold at least as
        /// many entries as there are selected rows, or indexing it throws.
        /// </summary>
        private void AssignConversionItems(IList<ConversionItem> items)
        {
            for (int n = 0; n < FileList.SelectedItems.Count; n++)
            {
                FileList.SelectedItems[n].Tag = items[n];
            }
        }

        /// <summary>
        /// When allItems is true only the selected rows are processed, and when false every row in
        /// the list is. Each call to PrepareItemOutput receives the output names chosen for earlier
        /// rows, and the new name without its extension is appended afterwards, so row n sees names
        /// 0 to n-1.
        /// </summary>
        private IList<ConversionItem> BuildConversionItems(bool allItems)
        {
            List<ConversionItem> items = new List<ConversionItem>();

            Preset preset = GetSelectedPreset();
            List<string> conversionFileNames = new List<string>();

            if (allItems)
            {
                for (int n = 0; n < FileList.SelectedItems.Count; n++)
                {
                    items.Add(PrepareItemOutput(n, preset.Extension, allItems, conversionFileNames));
                    conversionFileNames.Add(Path.GetFileNameWithoutExtension(items[n].OutFileName));
                }
            }
            else
            {
                for (int n = 0; n < FileList.Items.Count; n++)
                {
                    items.Add(PrepareItemOutput(n, preset.Extension, allItems, conversionFileNames));
                    conversionFileNames.Add(Path.GetFileNameWithoutExtension(items[n].OutFileName));
                }
            }

            return items;
        }

        /// <summary>
        /// The duplicate check is case-insensitive on the row text and throws before the converter
        /// opens anything, so a repeated path adds no row.
        /// </summary>
        public void AddFileToList(string fileName)
        {
            foreach (ListViewItem existingItem in FileList.Items)
            {
                if (string.Compare(existingItem.Text, fileName, true) == 0)
                {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            CreateConverter().Open(fileName);
            double duration = Converter.Duration;
            ConversionInfo cInfo = new ConversionInfo();

            // If the first video track cannot be read, the failure is only logged and cInfo keeps
            // its default track id.
            try
            {
                cInfo.SelectedVideoTrackId = CreateConverter().FirstVideoTrackIndex;
            }
            catch (Exception exception)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error(StringTables.ResourceKeys.du(2716) + exception.Message);
                }
            }

            try
            {
                cInfo.Duration = CreateConverter().Duration;
                cInfo.OriginalFrameRate = CreateConverter().OriginalFrameRate;
            }
            catch (Exception exception)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error(StringTables.ResourceKeys.du(2778) + exception.Message);
                }
            }

            string numberAsString;
            // A duration of -1 marks an unknown length and shows a localized text instead of a
            // time.
            if (duration == -1d)
            {
                numberAsString = StringTables.ResourceKeys.du(2878);
            }
            else
            {
                // Seconds become 100 ns ticks: 83.5 s gives 835,000,000 ticks, TimeSpan prints
                // "00:01:23.5000000", and the first 8 characters give "00:01:23".
                TimeSpan time = new TimeSpan((long)(duration * Math.Pow(10.0, 7.0)));
                numberAsString = time.ToString().Substring(0, 8);
            }

            ListViewItem listViewItem = FileList.Items.Add(fileName);
            listViewItem.SubItems.Add(numberAsString);

            EnsureNameFormatForm().Extension = GetPresetExtension();

            // Audio tracks are read before Close because the converter is released right after.
            TrackSet trackSet = CreateConverter().GetAudioTracks() as TrackSet;
            CreateConverter().Close();

            // With at least one audio track, the first selected slot is set to track 0. Without
            // any, the selection is emptied.
            if (trackSet.Tracks.Count > 0)
            {
                cInfo.SelectedAudioTrackIds[0] = 0;
            }
            else
            {
                cInfo.SelectedAudioTrackIds.Clear();
            }

            BasicInfo info = null;
            // Tags are read only when a tag writer exists and the format is taggable. A read
            // failure is logged and the file is still added without tags.
            try
            {
                if (EnsureMediaTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName))
                {
                    info = (EnsureMediaTagsWriter() as IMediaTagsReader).Read(fileName);
                    if (info != null)
                    {
                        cInfo.TagAlbum = info.TagAlbum;
                        cInfo.TagArtist = info.TagArtist;
                        cInfo.TagArtWork = info.TagArtWork;
                        cInfo.TagComment = info.TagComment;
                        cInfo.TagGenreName = info.TagGenreName;
                        cInfo.TagTitle = info.TagTitle;
                        cInfo.TagTrack = info.TagTrack;
                        cInfo.TagYear = info.TagYear;
                    }
                }
            }
            catch (Exception exception)
            {
                if (LocalizableForm.Log.IsErrorEnabled)
                {
                    LocalizableForm.Log.Error(StringTables.ResourceKeys.du(2888) + exception.Message);
                }
            }

            // The item is attached only after all reads succeed or are logged. Index then points
            // at the new row, and the extension is told an item was added.
            listViewItem.Tag = new ConversionItem(fileName, Path.GetFileName(fileName), cInfo, trackSet);
            Index = listViewItem.Index;

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2944));
            }

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.AddItem.ToString(), this, null, null);
        }

        /// <summary>
        /// The flag is computed once and kept in StateSnapshot. It is set to false before reading,
        /// so if ReadFlagValue throws, false is cached and later calls do not retry.
        /// </summary>
        private bool ResolveCachedFlag()
        {
            if (StateSnapshot != null)
            {
                return (bool)StateSnapshot;
            }

            StateSnapshot = false;
            try
            {
                StateSnapshot = ReadFlagValue();
            }
            catch
            {
            }

            return (bool)StateSnapshot;
        }

        /// <summary>
        /// Returns an empty string when no preset is selected, so callers always get a non-null
        /// extension.
        /// </summary>
        private string GetPresetExtension()
        {
            Preset preset = GetSelectedPreset();
            if (preset != null)
            {
                return preset.Extension;
            }
            return "";
        }

        /// <summary>
        /// Returns null unless exactly one row is selected, including when several rows are
        /// selected.
        /// </summary>
        private ConversionItem GetSingleSelectedItem()
        {
            if (FileList.SelectedItems.Count == 1)
            {
                return (ConversionItem)FileList.SelectedItems[0].Tag;
            }
            return null;
        }

        /// <summary>
        /// If the preset is not in the current combo, it is searched in the full collection. If it
        /// is missing there too, the selection is left unchanged. Otherwise the category combo is
        /// switched to the preset's category and the preset is looked up in the combo again.
        /// </summary>
        private void SelectPresetInCombo(Preset preset)
        {
            int index = presetCombo.IndexOf(preset);
            if (index == -1)
            {
                index = presetCollection.Presets.IndexOf(preset);
                if (index == -1)
                {
                    return;
                }

                categoryCombo.SelectedIndex = GetCategoryIndex(preset.Category);
                index = presetCombo.IndexOf(preset);
            }

            presetCombo.SelectedIndex = index;
            presetCombo.Refresh();
        }

        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            if (FolderDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            OutputFolderBox.Text = FolderDialog.SelectedPath;
            // Tag is set to true to record that the path came from the folder dialog, not typed
            // text.
            OutputFolderBox.Tag = true;
            OutputFolderBox.Focus();
        }

        private void OnOpenFolderClick(object sender, EventArgs e)
        {
            string outputFolder = GetOutputFolder();
            // The folder is created first so opening it works even before any conversion has
            // written there.
            Directory.CreateDirectory(outputFolder);
            FileUtils.OpenDirectory(outputFolder);
        }

        private void OnStartConversion(object sender, EventArgs e)
        {
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(3012));
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(3058));
            }

            // The extension gets the first chance to handle the action. Only a boxed true stops
            // here, while null or false continue with the built-in conversion.
            object actionResult = appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null);
            bool handled = actionResult != null && (bool)actionResult;
            if (handled)
            {
                if (LocalizableForm.Log.IsInfoEnabled)
                {
                    LocalizableForm.Log.Info(StringTables.ResourceKeys.du(3136));
                }
                return;
            }

            // The output folder must exist before conversion writes into it.
            Directory.CreateDirectory(GetOutputFolder());

            if (FileList.SelectedItems.Count > 1)
            {
                EnsureProgressForm().DisplayMode = AlnoZa.AppFxApi.ProgressDisplayMode.ProgressDetailed;
            }
            else
            {
                EnsureProgressForm().DisplayMode = AlnoZa.AppFxApi.ProgressDisplayMode.ProgressSimple;
            }

            // Passing false builds items for every row in the list, not just the selected ones.
            conversionItems = BuildConversionItems(allItems: false);

            StringBuilder sw = new StringBuilder();
            if (LocalizableForm.Log.IsDebugEnabled)
            {
                LocalizableForm.Log.Debug(StringTables.ResourceKeys.du(3256));
            }

            foreach (ConversionItem conversionItem in conversionItems)
            {
                // The builder is cleared and reused for each item's log line. The track count is
                // added only when an item has other than exactly one track.
                sw.Remove(0, sw.Length);
                sw.AppendFormat(StringTables.ResourceKeys.du(3334), conversionItem.OutFileName);

                TrackSet trackSet = conversionItem.TrackSet as TrackSet;
                if (trackSet != null && trackSet.Tracks.Count != 1)
                {
                    sw.AppendFormat(StringTables.ResourceKeys.du(3348), trackSet.Tracks.Count);
                }

                if (LocalizableForm.Log.IsDebugEnabled)
                {
                    LocalizableForm.Log.Debug(sw.ToString());
                }
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(3378));
            }

            // The extension receives the full item list before conversion starts.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

            // The display mode is set again from the number of items actually built, replacing the
            // earlier choice based on selected rows.
            EnsureProgressForm().DisplayMode = conversionItems.Count > 1
                ? AlnoZa.AppFxApi.ProgressDisplayMode.ProgressDetailed
                : AlnoZa.AppFxApi.ProgressDisplayMode.ProgressSimple;
            StartConversion(conversionItems);

            EnsureProgressForm().ShowProgressForm(GetOutputFolder());
            // The list is released once conversion has been handed off and the progress form is
            // shown.
            conversionItems = null;
        }
    }
}
