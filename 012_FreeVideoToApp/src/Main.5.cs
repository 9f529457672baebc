/*
 * Adds media files to the list view, turns list rows into conversion jobs, and starts a conversion
 * run for the main form. AddFileToList probes each new file with the converter and stores a
 * ConversionItem in the row's Tag. When conversion is prepared, CollectConversionItems calls
 * BuildOutputItem for each row to pick an output path with no clashes, and the resulting list goes
 * to StartConversion. The app extender is notified at several points and can take over the main
 * action entirely.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main :
		DvsMain
	{
		/// <summary>
		/// Gets the item from the selected rows when multiItems is set, otherwise from all rows, so
		/// idx must be valid for that collection. The output name is adjusted in three passes: an
		/// index is appended if the file already exists on disk, then again if an earlier item in
		/// this batch already took the name, and finally the extension is forced to ext, compared
		/// without regard to case.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
			private ConversionItem BuildOutputItem(int idx,
			string ext, 
			bool multiItems, 
			List<string> addedNames)
		{
			ConversionItem item;
			if (multiItems)
			{
				item = (ConversionItem) this.fileListView.SelectedItems[idx].Tag;
			}
			else
			{
				item = (ConversionItem) this.fileListView.Items[idx].Tag;
			}
			this.AssignOutputFileName(item);
			if (File.Exists(item.OutFileName))
			{
				item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);
			}
			
			string fileName = Path.GetFileNameWithoutExtension(item.OutFileName);

			// addedNames holds names without extension, so two inputs such as a.avi and a.mkv that
			// map to the same output name in one folder still get told apart.
			if (addedNames.Contains(fileName))
			{
				item.OutFileName = Path.GetDirectoryName(item.OutFileName) + @"\" + 
					FileUtils.AppendIndexToFileName(fileName) + Path.GetExtension(item.OutFileName);
			}
			
			if (Path.GetExtension(item.OutFileName).ToLower() != ext.ToLower())
			{
				item.OutFileName = Path.ChangeExtension(item.OutFileName, ext);
			}	
			return item;
		}

		/// <summary>
		/// Writes items back into the selected rows in order, so items must have at least as many
		/// entries as there are selected rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
			private void ApplyConversionItems(IList<ConversionItem> items)
		{
			for (int i = 0; i < this.fileListView.SelectedItems.Count; ++i)
				this.fileListView.SelectedItems[i].Tag = items[i];
		}

		/// <summary>
		/// Each output name is added to addedNames right after its item is built, so
		/// BuildOutputItem for a later row sees every name chosen before it in this batch. The list
		/// keeps row order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
			private IList<ConversionItem> CollectConversionItems(bool multiItems)
		{
			List<ConversionItem> items = new List<ConversionItem>();

			Preset preset = this.SelectedPreset;
			List<string> addedNames = new List<string>();
			if (multiItems)
			{
				for (int i = 0; i < this.fileListView.SelectedItems.Count; ++i)
				{
					items.Add(BuildOutputItem(i, preset.Extension, multiItems, addedNames));
					addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
				}
			}
			else
			{
				for (int i = 0; i < this.fileListView.Items.Count; ++i)
				{
					items.Add(BuildOutputItem(i, preset.Extension, multiItems, addedNames));
					addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
				}
			}
			return items;
		}

		/// <summary>
		/// Paths are compared without regard to case, so a second add of C:\A.avi after c:\a.avi
		/// throws FileAdditionException with AlreadyExist before the converter opens anything.
		/// </summary>
		[ MethodImpl(MethodImplOptions.NoInlining) ]
			public void AddFileToList(string fileName)
		{	
			foreach (ListViewItem i in this.fileListView.Items)
			{
				if (string.Compare(((ConversionItem) i.Tag).InFileName, fileName, true) == 0)
				{
					throw new FileAdditionException(@"", FileAdditionException.ErrorTypeEnum.AlreadyExist);
				}
			}

			this.EnsureAvConverter().Open(fileName);
			double duration = this.avConverter.Duration;

			ConversionInfo conversionInfo = new ConversionInfo();

			// Track and timing probes are wrapped separately. A failure is only logged, and that
			// field of conversionInfo keeps its default, so the file is still added.
			try
			{
				conversionInfo.SelectedVideoTrackId = this.EnsureAvConverter().FirstVideoTrackIndex;
			}
			catch (Exception ex)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Error(@"???? ?????????????? ???????? ?????????? ?? ???????????? - " + ex);
				}
			}

			try
			{
				conversionInfo.Duration = this.EnsureAvConverter().Duration;
				conversionInfo.OriginalFrameRate = this.EnsureAvConverter().OriginalFrameRate;
			}
			catch (Exception ex)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Error(@"???? ?????????????? ???????? ?????????????????????? ?? ???????????? - " + ex);
				}
			}

			string durationString;
			// When the converter reports a duration of -1, a resource string is shown in place of
			// a time. Otherwise the seconds become ticks and the first eight characters of the
			// TimeSpan text are kept. For example, 3725.5 s gives "01:02:05.5000000", which is cut
			// to "01:02:05".
			if (duration == -1)
			{
				durationString = ResourceStrings.ResourceKeys.q2HPv9tfm(2878);
			}
			else
			{
				durationString = new TimeSpan((long)(duration * TimeSpan.TicksPerSecond)).ToString().Substring(0, 8);
			}

			ListViewItem item = this.fileListView.Items.Add(fileName);
			item.SubItems.Add(durationString);

			this.GetNameFormatForm().Extension = this.GetPresetExtension();

			// The audio tracks are read before Close, while the file is still open, and the
			// converter is closed before the tag reader touches the same file.
			TrackSet tracks = this.EnsureAvConverter().GetAudioTracks() as TrackSet;
			this.EnsureAvConverter().Close();

			// With at least one audio track, the first selection slot is pointed at track 0. With
			// none, the selection list is emptied.
			if (tracks.Tracks.Count > 0)
			{
				conversionInfo.SelectedAudioTrackIds[0] = 0;
			}
			else
			{
				conversionInfo.SelectedAudioTrackIds.Clear();
			}

			BasicInfo tags = null;
			try
			{
				// Tags are copied only when a tag writer exists, the format is taggable and the
				// read returns data. Any exception here is logged and the item keeps its empty
				// tags.
				if (this.GetMediaTagsWriter() != null)
				{
					if (VideoDefs.IsTaggableFormat(fileName))
					{
						tags = (this.GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);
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
			}
			catch (Exception ex)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Error(@"???? ?????????????? ???????? ?????????? ?? ???????????? - " + ex);
				}
			}

			item.Tag = new ConversionItem(
				fileName, 
				Path.GetFileNameWithoutExtension(fileName),
				conversionInfo,
				tracks);
			// itemIndex records the row just added, then extensions get the AddItem action.
			this.itemIndex = item.Index;

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace(@"???????? AVConverter.OpenFormat");
			}
			this.appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
		}

		/// <summary>
		/// The check runs at most once: cachedResult is set to false first, so an exception in the
		/// platform check leaves a cached false instead of retrying.
		/// </summary>
		[ MethodImpl(MethodImplOptions.NoInlining) ]
			private bool HasMediaTagReader()
		{
			if (this.cachedResult == null)
			{
				this.cachedResult = false;
				try
				{
					this.cachedResult = PlatformUtils.IsWindowsXPLastPage();
				}
				catch
				{
				}
			}
			return (bool) this.cachedResult;
		}

		/// <summary>
		/// Returns an empty string when no preset is selected.
		/// </summary>
		[ MethodImpl(MethodImplOptions.NoInlining) ]
			private string GetPresetExtension()
		{
			Preset selectedPreset = this.SelectedPreset;
			if (selectedPreset != null)
			{
				return selectedPreset.Extension;
			}
			return "";
		}

		[ MethodImpl(MethodImplOptions.NoInlining) ]
			private ConversionItem GetSingleSelectedItem()
		{
			if (this.fileListView.SelectedItems.Count == 1)
			{
				return (ConversionItem) this.fileListView.SelectedItems[0].Tag;
			}
			return null;
		}

		/// <summary>
		/// If the preset isn't in the visible combo, it is looked up in the full preset list. When
		/// found there, its category is selected, then its index is read again from the combo. A
		/// preset found in neither list leaves the selection unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
			private void SelectPreset(Preset preset)
		{
			int index = this.presetComboBox.IndexOf(preset);

			if (index == -1)
			{
				index = this.presets.Presets.IndexOf(preset);
				if (index == -1)
				{
					return;
				}

				this.categoryComboBox.SelectedIndex = this.FindCategoryIndex(preset.Category);
				index = this.presetComboBox.IndexOf(preset);
			}
			this.presetComboBox.SelectedIndex = index;
			this.presetComboBox.DestroyDropDown();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBrowseFolderClick(object sender, EventArgs e)
		{
			if (this.folderBrowser.ShowDialog() == DialogResult.OK)
			{
				this.outputFolderBox.Text = this.folderBrowser.SelectedPath;
				// The Tag is set to true alongside the text as a flag that the folder came from
				// the browse dialog.
				this.outputFolderBox.Tag = true;
				this.outputFolderBox.Focus();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnOpenFolderClick(object sender, EventArgs e)
		{
			string path = this.GetOutputFolder();
			// The folder is created first so that opening it works even before any output exists.
			Directory.CreateDirectory(path);
			FileUtils.OpenDirectory(path);
		}
		
		[ MethodImpl(MethodImplOptions.NoInlining) ]
			private void OnPrepareConversion(object sender, EventArgs e)
		{
			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace(@"?????????? SelectedPreset");
			}
			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace(@"?????????? ??????????????????????");
			}
			// An extension that returns true for OnMainAction takes over the whole action, and
			// nothing below runs.
			object handled = this.appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, this.SelectedPreset, null);

			if (handled != null && (bool) handled)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsInfoEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Info(@"???????????? ????????????????");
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

			// Passing false builds items from every row in the list, not just the selected ones.
			// The field holds them so that extensions called during this run can reach them, and
			// it is cleared once the progress form has been shown.
			this.conversionItems = this.CollectConversionItems(false);

			StringBuilder str = new StringBuilder();
			if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Debug(@"???????????? ?????????? ??????????????????????");
			}

			foreach (ConversionItem itemInfo in this.conversionItems)
			{
				// The builder is reused for each item and emptied before every log line.
				str.Remove(0, str.Length);
				str.AppendFormat(@" OutFile '{0}'", itemInfo.OutFileName);

				TrackSet trackSet = itemInfo.TrackSet as TrackSet;
				if (trackSet != null && trackSet.Tracks.Count != 1)
				{
					str.AppendFormat(@"NormalizeAudio (off) Audio Track {0}", trackSet.Tracks.Count);
				}

				if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Debug(str.ToString());
				}
			}

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace(@"???????????? ?????????????????? ?????????????? ????????????????");
			}
			this.appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, this.conversionItems, null);

			// The display mode is set again from the number of items actually built, and this
			// overrides the earlier choice made from the selection count.
			this.GetProgressForm().DisplayMode = this.conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
			this.StartConversion(this.conversionItems);
			this.GetProgressForm().ShowProgressForm(this.GetOutputFolder());
			this.conversionItems = null;
		}
	}
}
