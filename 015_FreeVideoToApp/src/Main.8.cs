/*
 * Event handlers for the main form: launching a companion program or its web page, checking every
 * file-list item, keeping a selection in the file list, toggling playback of the selected file,
 * and restarting. Playback handlers share the AudioPlayer and keep ActionMenuItem's caption in
 * step with it.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.VideoUtils;


namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		//---------------------------------------------------------------------------
		private void LaunchProgramPage(object e, EventArgs o)
		{
			Process process = new Process();
			process.StartInfo.FileName = Functions.GetAppPath(appAsmName);

			if (File.Exists(process.StartInfo.FileName))
			{
				// The UI culture name, such as "de-DE", is passed as the only argument.
				process.StartInfo.Arguments = Thread.CurrentThread.CurrentUICulture.Name;
				process.Start();
				process.Dispose();
				return;
			}

			process.Dispose();
			// When the program file is missing, the URL is built from the company root, an
			// optional locale segment and the program page part.
			StringBuilder msSb = new StringBuilder(Programs.CompanyRootUrl);
			string localeId = LocaleUtils.GetDvsLocaleId(Thread.CurrentThread.CurrentUICulture.Name, false);
			if (!string.IsNullOrEmpty(localeId))
				msSb.AppendFormat(StringTables.ResourceKeys.GetString(4468), localeId);
			msSb.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));
			using (Process.Start(msSb.ToString())) { }
		}
		private void CheckAllItems(object e, EventArgs o)
		{
			foreach (ListViewItem item in FileList.Items)
				item.Checked = true;
		}
		private void OnRefreshTimerTick(object e, EventArgs o)
		{
			// Stopping first makes each timer start produce a single update.
			AnimationTimer.Stop();
			UpdateSelectedIndex();
		}
		private void HandleItemListMouseDown(object e, MouseEventArgs o)
		{
			if (FileList.SelectedIndices.Count != 0)
				return;
			if (FileList.Items.Count <= 0)
				return;
			// With nothing selected, the last item is selected; with 5 items, index 4.
			FileList.SelectedIndices.Add(FileList.Items.Count - 1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}
		//---------------------------------------------------------------------------
		private void TogglePlayback(object e, EventArgs o)
		{
			// Requires at least one selected item.
			string fileName = FileList.Items[FileList.SelectedIndices[0]].Text;
			// True for files that are not a video format.
			bool by = !VideoDefs.IsVideoFormat(fileName);

			// For a non-video file, a second click while playing acts as stop.
			if (by && AudioPlayer.IsOpen)
			{
				AudioPlayer.Close();
				ActionMenuItem.Text = GetPlayCaption();
				return;
			}

			if (!by && AudioPlayer.IsOpen)
				AudioPlayer.Close();

			AudioPlayer.Open(fileName);
			if (!AudioPlayer.IsOpen)
			{
				ActionMenuItem.Text = GetPlayCaption();
				return;
			}

			AudioPlayer.Play(false);
			// Only non-video files switch the caption to stop.
			if (by)
				ActionMenuItem.Text = GetStopCaption();
		}


		//---------------------------------------------------------------------------
		private void OnRestartClick(object e, EventArgs o)
		{
			Restart(true);
		}
		private void OnNoOpClick(object e, EventArgs o)
		{
		}
	}
}
