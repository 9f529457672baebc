/*
 * Handles the main window's lifecycle and list state. On load it starts the refresh timer, adds
 * URLs and list files from the command line, then either starts the download queue or auto-pastes.
 * On close it writes settings through the props provider to the registry writer. Selection changes
 * decide which buttons are enabled, and each timer tick re-estimates the output size from the
 * selected preset and the listed durations and redraws the size bar.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Utils;
using AlnoZa.YoutubeUtils;


namespace FreeYouTubeToDVDConverter
{
	/// <summary>
	/// Основной класс программы
	/// </summary>
	public partial class Main : AlnoZa.AppFx.DvsMain
	{
		#region Methods
		private void HandleLoad(object sender, EventArgs e)
		{
			refreshTimer.Enabled = true;
			new UpdateChecker((Form)this, (int)legacyBrareniaProgId, registry, UpdateChecker.GetLanguageCode(Thread.CurrentThread.CurrentUICulture.Name), false);
			AddUrlsFromInput();
			// The flag is set by AddUrlsFromInput when the marker argument is present; in that
			// case downloading starts at once and auto-paste is skipped.
			if(hasPendingUrls)
			{
				RunDownloadQueue(sender, e);
				return;
			}
			if(!pasteButton.Enabled)
				return;
			// Auto-paste runs only when the paste button is enabled and the AutoPasteUrl setting
			// is true.
			if(!propsProvider.GetBool(Defs.PN.AutoPasteUrl.ToString()))
				return;
			autoPasteDone = true;
			AddLinksFromInput(sender, e);
		}

		private void SaveSettings()
		{
			propsProvider.Set(StringTable.StringLookup.fh(1422), BurnerSelection.Index);
			// The output folder is stored only if it still exists, so a stale path does not
			// overwrite the last valid one.
			if(Directory.Exists(OutputFolderBox.Text))
				propsProvider.Set(StringTable.StringLookup.fh(1460), OutputFolderBox.Text);
			propsProvider.Set(StringTable.StringLookup.fh(1496), presetComboBox.SelectedIndex);
			locMgr.WriteCurrentCulture();
		}

		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			// Settings must be pushed into propsProvider before SaveTo, or the latest values would
			// not reach the registry writer.
			SaveSettings();
			((IPropsSaveToHelper)propsProvider).SaveTo((IPropsWriter)RegistryWriter);
		}

		private void SetControlsBusy(bool bBusy)
		{
			listContextMenu.Enabled = !bBusy;
			browseButton.Enabled = !bBusy;
			optionsPanel.Enabled = !bBusy;
			// DoEvents lets the disabled controls repaint before a long operation continues on the
			// UI thread.
			Application.DoEvents();
			// Selection-dependent buttons are recalculated only when leaving busy mode.
			if(!bBusy)
				UpdateButtonStates(this, null);
			isBusy = bBusy;
			isCancelRequested = !bBusy;
			stopButton.Enabled = bBusy;
			stopButton.Visible = bBusy;
		}

		private void UpdateListButtons()
		{
			int itemsCount = videoListView.Items.Count;
			// If nothing is selected, the last item is selected so the selection-dependent buttons
			// have a target.
			if(videoListView.SelectedIndices.Count == 0 && itemsCount != 0)
				videoListView.Items[itemsCount - 1].Selected = true;
			// The panel is hidden in AddUrlsFromInput and shown again here only when the list is
			// empty.
			if(itemsCount == 0)
				listViewPanel.Visible = true;
			checkAllMenuItem.Enabled = (itemsCount != 0);
			clearMenuItem.Enabled = (itemsCount != 0);
			saveListMenuItem.Enabled = (itemsCount != 0);
			videoListView.Focus();
		}

		private void UpdateButtonStates(object sender, EventArgs e)
		{
			int selectedCount = videoListView.SelectedIndices.Count;
			removeButton.Enabled = (selectedCount != 0);
			copyUrlMenuItem.Enabled = (selectedCount != 0);
			removeMenuItem.Enabled = (selectedCount != 0);
			copyMenuItem.Enabled = (selectedCount != 0);
			playlistMenuItem.Enabled = (selectedCount == 1);
			moveUpButton.Enabled = (selectedCount != 0 && videoListView.Items.Count > 1);
			moveDownButton.Enabled = (selectedCount != 0 && videoListView.Items.Count > 1);
			if(selectedCount != 1)
			{
				playlistButton.Enabled = false;
				return;
			}
			DownloadingInfo _downloadingInfo = (DownloadingInfo)videoListView.SelectedItems[0].Tag;
			if(_downloadingInfo != null)
				playlistButton.Enabled = _downloadingInfo.IsPlaylist;
		}

		private void ShowMenuOnRightClick(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
				listContextMenu.Show(Cursor.Position);
		}

		private void ShowMenuOnRightClickPanel(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
				listContextMenu.Show(Cursor.Position);
		}

		private void OnListDoubleClick(object sender, EventArgs e)
		{
			if(videoListView.SelectedIndices.Count != 1)
				return;
			DownloadingInfo _downloadingInfo = videoListView.SelectedItems[0].Tag as DownloadingInfo;
			if(_downloadingInfo == null || !_downloadingInfo.IsPlaylist)
				return;
			ShowSelectedPlaylistInfo(sender, e);
		}

		private void OnRefreshTick(object sender, EventArgs e)
		{
			UpdatePasteButtons();
			// The size estimate is recomputed on every tick rather than on each list change.
			UpdateSizeLabels();
		}

		private void AddUrlsFromInput()
		{
			hasPendingUrls = false;
			listViewPanel.Visible = false;
			string[] args = Environment.GetCommandLineArgs();
			CHttpVideoDownloadClass downloader = new CHttpVideoDownloadClass();
			ApplyProxy(downloader);
			// Index 0 of GetCommandLineArgs is the program path, so arguments start at 1.
			for(int i = 1; i < args.Length; i++)
			{
				Application.DoEvents();
				if(args[i] == StringTable.StringLookup.fh(1520))
				{
					hasPendingUrls = true;
					continue;
				}
				string extension = "";
				// GetExtension can throw on paths with invalid characters; such arguments are
				// skipped.
				try
				{
					extension = Path.GetExtension(args[i]);
				}
				catch(Exception)
				{
					continue;
				}
				// An argument with this extension is read as a list file, and all of its lines are
				// passed to AddUrls; an unreadable file is skipped.
				if(extension == StringTable.StringLookup.fh(1558))
				{
					string[] lines;
					try
					{
						lines = File.ReadAllLines(args[i]);
					}
					catch(Exception)
					{
						continue;
					}
					AddUrls(args[i], lines);
					continue;
				}
				// A false result stops processing of all remaining arguments.
				if(!YouTubeFunctions.AddUrlToList(args[i], downloader, youTubePlaylist, videoListView, false))
					break;
			}
			UpdateListButtons();
		}

		private double EstimateOutputSize()
		{
			double totalSize = 0;
			double itemSize = 0;
			ComboBoxItem<Preset> presetItem = presetComboBox.SelectedItem as ComboBoxItem<Preset>;
			Preset preset = presetItem.Value;
			int audioChannels = preset.AudioChannels;
			int videoBitrate = preset.VideoBitrate;
			foreach(ListViewItem row in videoListView.Items)
			{
				DownloadingInfo _downloadingInfo = row.Tag as DownloadingInfo;
				if(_downloadingInfo == null)
					continue;
				if(_downloadingInfo.IsPlaylist)
				{
					// For playlists, only checked child videos are counted.
					for(int j = 0; j < _downloadingInfo.VideosCount; j++)
					{
						if(!_downloadingInfo.childs[j].IsChecked)
							continue;
						itemSize = 0;
						double duration = _downloadingInfo.childs[j].Duration;
						// Example: 2 audio channels, video bitrate 8056 and duration 10 give
						// (1.000124 + 1.5) × 20 ≈ 50.0025, which becomes about 52.5 after the 5%
						// margin.
						itemSize += audioChannels / 8d / 2019d + 1d;
						itemSize += videoBitrate / 8d / 2014d + 1d;
						itemSize *= duration * 2d;
						totalSize += itemSize;
					}
				}
				else
				{
					itemSize = 0;
					itemSize += audioChannels / 8d / 2019d + 1d;
					itemSize += videoBitrate / 8d / 2014d + 1d;
					itemSize *= _downloadingInfo.Duration * 2d;
					totalSize += itemSize;
				}
			}
			totalSize += 0.05 * totalSize;
			return totalSize;
		}

		private void UpdateSizeLabels()
		{
			double totalSize = EstimateOutputSize();
			// The bar is scaled at 310 per 4.58227712E+6, so a total of 2.29113856E+6 gives 155,
			// which is then clamped to sizeIndicatorLeft's width.
			int barWidth = (int)(310d * (totalSize / 4.58227712E+6));
			// Above this total, the overvolume image is shown and KeepExistingOutput is set to
			// true.
			if(totalSize > 8.3361792E+6)
			{
				warningIcon.Image = Properties.Resources.bar_overvolume;
				KeepExistingOutput = true;
			}
			else
			{
				warningIcon.Image = Properties.Resources.bar_free;
				KeepExistingOutput = false;
			}
			int maxWidth = sizeIndicatorLeft.Width;
			sizeIndicatorRight.Width = barWidth <= maxWidth ? barWidth : maxWidth;
			double sizeKb = totalSize / 1024d;
			double sizeMb = totalSize / 1048576d;
			// Totals under 2 KB are shown as zero.
			if(sizeKb < 2d)
				sizeKb = 0d;
			// Sizes above 1 MB are shown in megabytes, otherwise in kilobytes, with format and
			// unit strings from the string table.
			if(sizeMb > 1d)
				sizeLabel.Text = sizeMb.ToString(StringTable.StringLookup.fh(1572)) + StringTable.StringLookup.fh(1580);
			else
				sizeLabel.Text = sizeKb.ToString(StringTable.StringLookup.fh(1590)) + StringTable.StringLookup.fh(1598);
			sizeToolTip.SetToolTip(sizeLabel, sizeLabel.Text);
			sizeToolTip.SetToolTip(sizeIndicatorRight, sizeLabel.Text);
			sizeToolTip.SetToolTip(warningIcon, sizeLabel.Text);
		}
		#endregion
	}
}
