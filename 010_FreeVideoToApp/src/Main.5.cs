/*
 * Turns media files into list rows and later into converted output files. AddFileToList probes
 * each file through the converter and a tag reader, builds a ConversionInfo, and stores a
 * ConversionItem in the row's Tag. OnConvertAction first offers the job to the extender. If the
 * extender declines, CollectConversionItems walks the rows and calls BuildOutputItem, which uses
 * ApplySafeFileName to give each item a unique output path with the selected preset's extension.
 * The resulting list is kept in conversionItems while ConvertItems runs and the progress form is
 * shown.
 */
#pragma warning disable CC0004 // Catch block cannot be empty
#pragma warning disable 168

using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using VideoDefs = AlnoZa.Utils.VideoDefs;
using System.Windows.Forms;
namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		///     Returns selected preset.
		/// </summary>
		/// <returns>The instance of Preset class.</returns>
		private Preset GetSelectedPreset()
		{
			if (jHGNER5Hie.SelectedItem == null)
				return null;

			// The row's Object is cast to Preset with "as", so a row holding any other object
			// yields null.
			return (jHGNER5Hie.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
		}

		/// <summary>
		///     Generate new name for the conversion item e.
		///     This name is unsafe, because there could already exist files with the same name.
		/// </summary>
		/// <param name="e">Conversion item</param>
		/// <returns>Conversion item with OutFileName attribute filled</returns>
		private ConversionItem ApplySafeFileName(ConversionItem e)
		{
			// The base name comes from the source name without its extension, passed through
			// XJaspFR0i().MakeName and then FileUtils.MakeSafeName. It is placed in the output
			// folder, and the item is changed in place.
			e.OutFileName = Path.Combine(GetOutputFolder(),
				AlnoZa.Utils.FileUtils.MakeSafeName(
				XJaspFR0i().MakeName(
				Path.GetFileNameWithoutExtension(e.FileName),
				true)));
			return e;
		}

		/// <summary>
		///     Generate safe + appended name for the conversion item e.
		/// </summary>
		/// <param name="e">Conversion item</param>
		/// <param name="o">Item extension</param>
		/// <param name="as">is selected</param>
		/// <param name="addedNames">List of already added names</param>
		/// <returns>Conversion item</returns>
		private ConversionItem BuildOutputItem(int e, string o, bool @as, List<string> addedNames)
		{
			ConversionItem by;
			if (@as)
			{
				by = (ConversionItem)fileListView.SelectedItems[e].Tag;
			}
			else
			{
				by = (ConversionItem)fileListView.Items[e].Tag;
			}

			this.ApplySafeFileName(by);

			// Only a clash with a file already on disk is resolved here; clashes within the
			// current batch are handled below.
			if (File.Exists(by.OutFileName))
				by.OutFileName =
					AlnoZa.Utils.FileUtils.AppendIndexToFileName(by.OutFileName);

			//new names without directory and extension
			string @do = Path.GetFileNameWithoutExtension(by.OutFileName);

			// Names given earlier in the same batch are not on disk yet, so they are checked
			// separately. For example, if "clip" and "clip_1" are taken, the loop yields "clip_2".
			if (addedNames.Contains(@do))
			{
				string stem = @do;
				int index = 1;
				while (addedNames.Contains(@do))
					@do = stem + "_" + index++;
				by.OutFileName =
					Path.GetDirectoryName(by.OutFileName) +
					@"\" +
					@do +
					Path.GetExtension(by.OutFileName);
			}

			// The comparison ignores case, so "Movie.MP4" with "mp4" expected stays as it is,
			// while "movie.avi" is switched to the preset's extension.
			if (Path.GetExtension(by.OutFileName).ToLower() != o.ToLower())
				by.OutFileName =
					Path.ChangeExtension(by.OutFileName, o);

			return by;
		}

		/// <summary>
		///     Fill Tag attribute of fileListView.SelectedItems.
		/// </summary>
		/// <param name="items">IList of ConversionItem to be filled</param>
		private void AssignItemsToSelection(IList<ConversionItem> items)
		{
			// Items are matched to selected rows by position, so the list must hold at least
			// SelectedItems.Count entries.
			for (int e = 0; e < fileListView.SelectedItems.Count; e++)
				fileListView.SelectedItems[e].Tag = items[e];
		}

		/// <summary>
		///     Map conversion items adding extensions to out file names.
		/// </summary>
		/// <param name="e">Select whether we should use fileListView.Items or fileListView.SelectedItems</param>
		/// <returns>IList of ConversionItem</returns>
		private IList<ConversionItem> CollectConversionItems(bool e)
		{
			List<ConversionItem> o = new List<ConversionItem>();
			// The preset's Extension is read for every item without a null check, so a preset must
			// be selected before this runs.
			Preset @as = this.GetSelectedPreset();

			//list of added names
			List<string> by = new List<string>();

			if (e)
			{
				for (int @do = 0; @do < fileListView.SelectedItems.Count; @do++)
				{
					// Each finished base name is added to the list right after its item is built,
					// so later items see it and receive a numbered suffix instead.
					o.Add(BuildOutputItem(@do, @as.Extension, e, by));

					//add name without directory and extension
					by.Add(Path.GetFileNameWithoutExtension(o[@do].OutFileName));
				}
			}
			else
			{
				for (int @do = 0; @do < fileListView.Items.Count; @do++)
				{
					o.Add(BuildOutputItem(@do, @as.Extension, e, by));

					by.Add(Path.GetFileNameWithoutExtension(o[@do].OutFileName));
				}
			}

			return o;
		}

		public void AddFileToList(string fileName)
		{
			double o;
			ConversionInfo @as;
			string dv;
			ListViewItem dw;
			TrackSet dx;
			BasicInfo dy;
			TimeSpan ec;

			foreach (ListViewItem e in this.fileListView.Items)
			{
				// The match is case-insensitive against each row's text, which holds the full
				// path, so the same file cannot be added twice in different casing.
				if (string.Compare(e.Text, fileName, true) == 0)
				{
					throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
				}
			}

			this.CreateAvConverter().Open(fileName);

			o = this.d9TYMP75Wt.Duration;

			@as = new ConversionInfo();

			// A failure here or in the next block is only logged; the ConversionInfo keeps its
			// defaults and the file is still added.
			try
			{
				@as.SelectedVideoTrackId = this.CreateAvConverter().FirstVideoTrackIndex;
			}
			catch (Exception by)
			{
				if (Log.IsErrorEnabled)
					Log.Error("Bad selected video track. Exception: " + by.Message);
			}

			try
			{
				@as.Duration = this.CreateAvConverter().Duration;
				@as.OriginalFrameRate = this.CreateAvConverter().OriginalFrameRate;
			}
			catch (Exception @do)
			{
				if (Log.IsErrorEnabled)
					Log.Error("Bad duration. Exception: " + @do.Message);
			}

			// The duration is in seconds and a TimeSpan tick is 100 ns. For example, 90.5 s
			// becomes 905,000,000 ticks, which prints as "00:01:30.5000000" and is cut to
			// "00:01:30"; a duration of -1 shows "???".
			ec = new TimeSpan((long)(o * 10000000.0));
			dv = ((o == -1.0) ? "???" : ec.ToString().Substring(0, 8));

			dw = this.fileListView.Items.Add(fileName);
			dw.SubItems.Add(dv);

			this.XJaspFR0i().Extension = GetPresetExtension();

			dx = this.CreateAvConverter().GetAudioTracks() as TrackSet;
			// The converter is closed after its audio tracks are read, so every converter query
			// for this file must come before this line.
			this.CreateAvConverter().Close();

			if (dx.Tracks.Count > 0)
			{
				// When the file has audio, the first selected track id is set to 0; otherwise the
				// list is emptied, leaving no audio track selected.
				@as.SelectedAudioTrackIds[0] = 0;
			}
			else
			{
				@as.SelectedAudioTrackIds.Clear();
			}

			dy = null;

			try
			{
				// Tags are read only when a tags writer exists and the format is taggable. Reader
				// errors are logged and leave the tag fields unset.
				if (this.GetMediaTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName))
				{
					dy = (this.GetMediaTagsWriter() as IMediaTagsReader).Read(fileName);

					if (dy != null)
					{
						@as.TagTitle = dy.TagTitle;
						@as.TagArtist = dy.TagArtist;
						@as.TagAlbum = dy.TagAlbum;
						@as.TagTrack = dy.TagTrack;
						@as.TagGenreName = dy.TagGenreName;
						@as.TagComment = dy.TagComment;
						@as.TagYear = dy.TagYear;
						@as.TagArtWork = dy.TagArtWork;
					}
				}
			}
			catch (Exception dz)
			{
				if (Log.IsErrorEnabled)
					Log.Error("Bad tag. Exception: " + dz.Message);
			}

			dw.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), @as, dx);
			this.layoutStep = dw.Index;

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
				AlnoZa.AppFx.LocalizableForm.Log.Trace("Adding file to list.");

			// The extender is notified only after the row and its Tag are complete.
			this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.AddItem.ToString(), this, null, null);
		}

		/// <summary>
		///     Evaluates the flag once and caches it.
		/// </summary>
		/// <returns>The cached flag</returns>
		private bool ResolveCachedFlag()
		{
			if (cachedFlag == null)
			{
				// The flag is set to false before the call, so if ExcludeAvCheck throws, false is
				// cached and the check is never retried.
				cachedFlag = false;
				try
				{
					cachedFlag = ExcludeAvCheck();
				}
				catch
				{ }
			}
			return (bool) cachedFlag;
		}

		/// <summary>
		///     Obtain an extension assigned to the currently selected preset.
		/// </summary>
		/// <returns>Extension as string</returns>
		private string GetPresetExtension()
		{
			Preset e = GetSelectedPreset();
			if (e != null)
				return e.Extension;
			// With no preset selected, an empty string is returned rather than null.
			return "";
		}

		/// <summary>
		///     Obtains the currently selected item from fileListView.
		/// </summary>
		/// <returns>The selected ConversionItem if exactly one item is selected, otherwise null.</returns>
		private ConversionItem GetSingleSelectedItem()
		{
			// Null is returned both when no row is selected and when several are.
			if (fileListView.SelectedItems.Count == 1)
				return (ConversionItem) fileListView.SelectedItems[0].Tag;

			return null;
		}

		/// <summary>
		///     Make preset e the currently selected one.
		/// </summary>
		/// <param name="e">Selected preset to be displayed</param>
		private void SyncPresetSelection(Preset e)
		{
			int o;
			o = this.jHGNER5Hie.IndexOf(e);
			if (o == -1)
			{
				// A preset missing from the visible list but present in presets.Presets is reached
				// by switching to its category and then looking up its index again. A preset
				// missing from both lists leaves the selection unchanged.
				if (presets.Presets.IndexOf(e) == -1)
					return;

				this.categoryCombo.SelectedIndex = this.FindCategoryIndex(e.Category);
				o = this.jHGNER5Hie.IndexOf(e);
			}
			this.jHGNER5Hie.SelectedIndex = o;
			this.jHGNER5Hie.Invalidate();
		}

		private void OnBrowseButtonClick(object e, EventArgs o)
		{
			if (this.folderBrowser.ShowDialog() == DialogResult.OK)
			{
				this.outputFolderBox.Text = this.folderBrowser.SelectedPath;
				// The Tag is set to true only after a folder is picked; cancelling leaves the text
				// and the Tag as they were.
				this.outputFolderBox.Tag = true;
				this.outputFolderBox.Refresh();
			}
		}

		private void OnOpenFolderClick(object e, EventArgs o)
		{
			string @as;

			@as = this.GetOutputFolder();

			// CreateDirectory does nothing if the folder already exists, and it ensures the folder
			// exists before it is opened.
			Directory.CreateDirectory(@as);
			AlnoZa.Utils.FileUtils.OpenDirectory(@as);
		}

		private void OnConvertAction(object e, EventArgs o)
		{
			object @as;
			StringBuilder @do;
			TrackSet dw;

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
				AlnoZa.AppFx.LocalizableForm.Log.Trace("Convert action started");

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
				AlnoZa.AppFx.LocalizableForm.Log.Trace("Calling main action of the extender");

			@as = this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnMainAction.ToString(), this, this.GetSelectedPreset(), null);

			// Only a boxed true from the extender stops the built-in conversion; null or false
			// lets it continue.
			bool by = (@as != null) ? (bool)@as : false;
			if (by)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsInfoEnabled)
					AlnoZa.AppFx.LocalizableForm.Log.Info("Main action handled by the extender");
				return;
			}

			Directory.CreateDirectory(this.GetOutputFolder());

			if ((this.fileListView.SelectedItems.Count > 1))
			{
				this.GetProgressForm().DisplayMode = AlnoZa.AppFxApi.ProgressDisplayMode.ProgressDetailed;
			}
			else
			{
				this.GetProgressForm().DisplayMode = AlnoZa.AppFxApi.ProgressDisplayMode.ProgressSimple;
			}
			// Every row is converted, not only the selected ones.
			this.conversionItems = this.CollectConversionItems(false);

			@do = new StringBuilder();

			if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
				AlnoZa.AppFx.LocalizableForm.Log.Debug("Conversion items:");

			foreach (ConversionItem dv in this.conversionItems)
			{
				// One builder is reused, so it is cleared before each item's line is written.
				@do.Remove(0, @do.Length);
				@do.AppendFormat("File: {0}. ", dv.OutFileName);

				dw = dv.TrackSet as TrackSet;

				// The track count is logged only when it differs from one.
				if (dw != null && dw.Tracks.Count != 1)
				{
					@do.AppendFormat("Track Count: {0}", dw.Tracks.Count);
				}

				if (AlnoZa.AppFx.LocalizableForm.Log.IsDebugEnabled)
					AlnoZa.AppFx.LocalizableForm.Log.Debug(@do.ToString());
			}

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
				AlnoZa.AppFx.LocalizableForm.Log.Trace("Starting Convert Thread");

			this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCreateConversionItems.ToString(), this, this.conversionItems, null);

			// The mode is set again from the number of items actually being converted, so this
			// value, not the one chosen above, is the one in effect.
			this.GetProgressForm().DisplayMode = (this.conversionItems.Count > 1)
				? AlnoZa.AppFxApi.ProgressDisplayMode.ProgressDetailed
				: AlnoZa.AppFxApi.ProgressDisplayMode.ProgressSimple;

			this.ConvertItems(this.conversionItems);

			this.GetProgressForm().ShowProgressForm(this.GetOutputFolder());

			// The shared list is cleared once the progress form call returns.
			this.conversionItems = null;
		}
	}
}
