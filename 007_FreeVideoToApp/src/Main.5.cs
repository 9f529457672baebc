/*
 * Manages the converter window's file list and conversion run. AddFileToList probes each new
 * source file and stores a ConversionItem in its list row's Tag. When Convert is clicked,
 * CreateConversionItems walks every row through PrepareOutputItem, which gives each item an output
 * path that is unique on disk and within the batch. The list then goes to the extension hook and
 * to ConvertItems. ApplyItemsToSelection writes items back to the selected rows by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
#pragma warning disable 1591

namespace FreeVideoToApp
{
  public sealed partial class Main : DvsMain
  {
    /// <summary>
    /// Takes the row's item from either the selected rows or all rows, at the same index. It first
    /// assigns the default output path and indexes it if that file already exists. It then indexes
    /// the base name again if an earlier item in this batch already used it. Finally it forces the
    /// preset extension, comparing case-insensitively. The item is changed in place and also
    /// returned.
    /// </summary>
    private ConversionItem PrepareOutputItem(int index, string extension, bool selectedOnly, List<string> addedNames)
    {
      ConversionItem item;
      if (selectedOnly)
      {
        item = (ConversionItem)fileListView.SelectedItems[index].Tag;
      }
      else
      {
        item = (ConversionItem)fileListView.Items[index].Tag;
      }

      SetOutputFileName(item);
      if (File.Exists(item.OutFileName))
      {
        item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);
      }

      string name = Path.GetFileNameWithoutExtension(item.OutFileName);
      if (addedNames.Contains(name))
      {
        // Only the base name gets the index. The directory and extension are put back around it,
        // joined with a backslash.
        item.OutFileName = Path.GetDirectoryName(item.OutFileName) + @"\" + FileUtils.AppendIndexToFileName(name) + Path.GetExtension(item.OutFileName);
      }

      // The disk check above ran on the path before this extension change, so existence was tested
      // against the name SetOutputFileName produced.
      if (Path.GetExtension(item.OutFileName).ToLower() != extension.ToLower())
      {
        item.OutFileName = Path.ChangeExtension(item.OutFileName, extension);
      }

      return item;
    }

    /// <summary>
    /// Items are matched to selected rows by position. The list needs at least as many entries as
    /// there are selected rows, in the order CreateConversionItems(true) built them.
    /// </summary>
    private void ApplyItemsToSelection(IList<ConversionItem> items)
    {
      for (int i = 0, loopTo = fileListView.SelectedItems.Count - 1; i <= loopTo; i++)
      {
        fileListView.SelectedItems[i].Tag = items[i];
      }
    }

    /// <summary>
    /// Expects a preset to be selected, because preset.Extension is read for every row. addedNames
    /// grows after each item, so item i is checked only against the names of items 0 to i-1.
    /// </summary>
    private IList<ConversionItem> CreateConversionItems(bool selectedOnly)
    {
      var items = new List<ConversionItem>();
      Preset preset = GetSelectedPreset();
      var addedNames = new List<string>();
      if (selectedOnly)
      {
        for (int i = 0, loopTo = fileListView.SelectedItems.Count - 1; i <= loopTo; i++)
        {
          items.Add(PrepareOutputItem(i, preset.Extension, selectedOnly, addedNames));
          // items[i] is the item just added, because items grows in step with i.
          addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
        }
      }
      else
      {
        for (int i = 0, loopTo1 = fileListView.Items.Count - 1; i <= loopTo1; i++)
        {
          items.Add(PrepareOutputItem(i, preset.Extension, selectedOnly, addedNames));
          addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
        }
      }

      return items;
    }

    /// <summary>
    /// Throws FileAdditionException for a path already listed, compared case-insensitively, before
    /// the file is opened. Track and timing probes each sit in their own try block, so a failure
    /// only leaves defaults in conversionInfo and logs the error.
    /// </summary>
    public void AddFileToList(string fileName)
    {
      foreach (ListViewItem existing in fileListView.Items)
      {
        if (string.Compare(existing.Text, fileName, true) == 0)
        {
          throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
        }
      }

      CreateConverter().Open(fileName);
      // A duration of -1 means unknown and is shown as the text from the string table.
      double duration = avConverter.Duration;
      var conversionInfo = new ConversionInfo();
      try
      {
        conversionInfo.SelectedVideoTrackId = CreateConverter().FirstVideoTrackIndex;
      }
      catch (Exception ex)
      {
        if (Log.IsErrorEnabled)
          Log.Error("exception in conversionInfo.SelectedVideoTrackId = Converter.FirstVideoTrackIndex : " + ex);
      }

      try
      {
        conversionInfo.Duration = CreateConverter().Duration;
        conversionInfo.OriginalFrameRate = CreateConverter().OriginalFrameRate;
      }
      catch (Exception ex)
      {
        if (Log.IsErrorEnabled)
          Log.Error("exception in conversionInfo.OriginalFrameRate = Converter.OriginalFrameRate : " + ex);
      }

      string durationText;
      if (duration == -1d)
      {
        durationText = StringTable.Get(2878);
      }
      else
      {
        // Seconds become ticks at 10^7 per second. For example, 75.5 s gives "00:01:15.5000000",
        // which is cut to "00:01:15".
        var time = new TimeSpan((long)(duration * 10000000.0d));
        durationText = time.ToString().Substring(0, 8);
      }

      ListViewItem listItem = fileListView.Items.Add(fileName);
      listItem.SubItems.Add(durationText);
      GetNameFormatForm().Extension = GetPresetExtension();

      // Audio tracks must be read before Close below.
      TrackSet audioTracks = CreateConverter().GetAudioTracks() as TrackSet;
      CreateConverter().Close();
      // With no audio tracks the selection is emptied; otherwise the first slot selects track 0.
      if (audioTracks.Tracks.Count <= 0)
      {
        conversionInfo.SelectedAudioTrackIds.Clear();
      }
      else
      {
        conversionInfo.SelectedAudioTrackIds[0] = 0;
      }

      BasicInfo tags = null;
      try
      {
        // Tags are read only when a writer exists and the format is taggable. A failure is logged,
        // and the item is still added with empty tags.
        if (GetMediaTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName))
        {
          tags = (GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);
          if (tags != null)
          {
            conversionInfo.TagAlbum = tags.TagAlbum;
            conversionInfo.TagArtist = tags.TagArtist;
            conversionInfo.TagArtWork = tags.TagArtWork;
            conversionInfo.TagComment = tags.TagComment;
            conversionInfo.TagGenreName = tags.TagGenreName;
            conversionInfo.TagTitle = tags.TagTitle;
            conversionInfo.TagTrack = tags.TagTrack;
            conversionInfo.TagYear = tags.TagYear;
          }
        }
      }
      catch (Exception ex)
      {
        if (Log.IsErrorEnabled)
          Log.Error("Exception in reading tags!\n" + ex);
      }

      // The item's name is the source file name without its extension.
      listItem.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), conversionInfo, audioTracks);
      itemCount = listItem.Index;
      if (Log.IsTraceEnabled)
        Log.Trace(StringTable.Get(2944));
      appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
    }

    /// <summary>
    /// Computed once and cached: whether converter item 0 has chapters. Any exception leaves false
    /// cached, so there is no retry.
    /// </summary>
    private bool CheckAvailability()
    {
      if (cachedResult == null)
      {
        cachedResult = false;
        try
        {
          cachedResult = avConverter.MediaHasChapters(avConverter.GetItem(0));
        }
        catch
        {
        }
      }

      return (bool)cachedResult;
    }

    private string GetPresetExtension()
    {
      Preset preset = GetSelectedPreset();
      if (preset != null)
      {
        return preset.Extension;
      }

      return "";
    }

    private ConversionItem GetSingleSelectedItem()
    {
      if (fileListView.SelectedItems.Count == 1)
        return (ConversionItem)fileListView.SelectedItems[0].Tag;
      return null;
    }

    /// <summary>
    /// A preset missing from presetCombo is looked up in the full list. The category combo is then
    /// switched to the preset's category and presetCombo is searched again. Presets found in
    /// neither are ignored.
    /// </summary>
    private void SelectPreset(Preset preset)
    {
      int index = presetCombo.IndexOf(preset);
      if (index == -1)
      {
        index = presets.Presets.IndexOf(preset);
        if (index == -1)
        {
          return;
        }

        categoryCombo.SelectedIndex = FindCategoryIndex(preset.Category);
        index = presetCombo.IndexOf(preset);
      }

      presetCombo.SelectedIndex = index;
      presetCombo.Refresh();
    }

    private void OnBrowseClick(object sender, EventArgs e)
    {
      if (folderDialog.ShowDialog() == DialogResult.OK)
      {
        outputFolderTextBox.Text = folderDialog.SelectedPath;
        outputFolderTextBox.Tag = true;
        outputFolderTextBox.Focus();
      }
    }

    private void OnOpenFolderClick(object sender, EventArgs e)
    {
      string folder = GetOutputFolder();
      // Creates the folder if it is missing, so there is always something to open.
      Directory.CreateDirectory(folder);
      FileUtils.OpenDirectory(folder);
    }

    private void OnConvertClick(object sender, EventArgs e)
    {
      if (Log.IsTraceEnabled)
        Log.Trace(StringTable.Get(3012));
      if (Log.IsTraceEnabled)
        Log.Trace(StringTable.Get(3058));

      // An extension can take over the action. A non-null true result skips the built-in
      // conversion.
      object result = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null);
      bool handled = result != null && (bool)result;
      if (handled)
      {
        if (Log.IsInfoEnabled)
          Log.Info(StringTable.Get(3136));
        return;
      }

      Directory.CreateDirectory(GetOutputFolder());
      // This mode is replaced at 289 by one based on item count, since
      // CreateConversionItems(false) takes every row whatever the selection.
      if (fileListView.SelectedItems.Count > 1)
        GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
      else
        GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;

      conversionItems = CreateConversionItems(false);
      var message = new StringBuilder();
      if (Log.IsDebugEnabled)
        Log.Debug(StringTable.Get(3256));

      foreach (ConversionItem item in conversionItems)
      {
        // One builder is reused, so it is cleared for each item.
        message.Remove(0, message.Length);
        message.AppendFormat(StringTable.Get(3334), item.OutFileName);
        TrackSet trackSet = item.TrackSet as TrackSet;
        // The track count is logged only when it is not exactly one.
        if (trackSet != null && trackSet.Tracks.Count != 1)
        {
          message.AppendFormat(StringTable.Get(3348), trackSet.Tracks.Count);
        }

        if (Log.IsDebugEnabled)
          Log.Debug(message.ToString());
      }

      if (Log.IsTraceEnabled)
        Log.Trace(StringTable.Get(3378));

      // Extensions see the finished item list before conversion starts.
      appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);
      GetProgressForm().DisplayMode = conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
      ConvertItems(conversionItems);
      GetProgressForm().ShowProgressForm(GetOutputFolder());
      // The batch list is released once the progress form is shown.
      conversionItems = null;
    }
  }
}
