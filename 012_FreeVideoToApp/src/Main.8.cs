/*
 * Event handlers and disposal for the main form: opening a product page, selecting playlist items,
 * a one-shot refresh timer and a play/stop toggle for the audio player. The playlist stores each
 * file path in the item's Tag, which the play handler reads from the first selected item.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		private void OpenProductPage (object e, EventArgs o)
		{
			// Prefers launching the locally installed application, passing the UI culture name
			// (for example "de-DE") as its argument.
			Process p			= new Process ();
			p.StartInfo.FileName	= Functions.GetAppPath (appAsmName);

			if (File.Exists (p.StartInfo.FileName))
			{
				p.StartInfo.Arguments	= CultureInfo.CurrentUICulture.Name;
				p.Start ();

				return;
			}

			// Fallback web address: company root, then an optional locale segment, then the
			// program page path.
			StringBuilder sb	= new StringBuilder (Programs.CompanyRootUrl);
			string pid			= LocaleUtils.GetDvsLocaleId (CultureInfo.CurrentUICulture.Name, false);

			if (!string.IsNullOrEmpty (pid))
			{
				// Resource string 4468 is a format string that takes the locale id; the segment is
				// skipped when no id maps to the culture.
				sb.AppendFormat (appImpl.GetString (4468), pid);
			}

			sb.Append (Programs.GetProgramPageUrlSubstring (Programs.ID.FreeDVDVideoConverter));
			Process.Start (sb.ToString ());
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}

			base.Dispose (disposing);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CheckAllItems (object sender, EventArgs e)
		{
			foreach (ListViewItem ListViewItem in fileListView.Items) ListViewItem.Selected = true;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRefreshTimerTick (object sender, EventArgs e)
		{
			// Stopping before the update makes each start of the timer cause one update only.
			refreshTimer.Stop ();
			UpdateSelectedIndex ();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnPlaylistMouseDown (object sender, MouseEventArgs e)
		{
			if (fileListView.Items.Count > 0)
			{
				if (fileListView.SelectedItems.Count == 0)
				{
					// When nothing is selected, the last item is selected so a selection exists.
					fileListView.SelectedIndices.Add (fileListView.Items.Count - 1);
				}
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnPlayButtonClick (object sender, EventArgs e)
		{
			// Requires at least one selected item; indexing SelectedIndices throws otherwise.
			string s = (string)fileListView.Items [fileListView.SelectedIndices [0]].Tag;

			bool b = !VideoDefs.IsVideoFormat (s);

			// For non-video files, a second click while playing acts as stop.
			if (b && audioPlayer.IsOpen)
			{
				audioPlayer.Close ();

				aboutMenuItem.Text = appImpl.GetString (4733);

				return;
			}

			if (audioPlayer.IsOpen)
			{
				audioPlayer.Close ();
			}

			audioPlayer.Open (s);

			// If opening fails, the menu text is reset to the same text the stop path sets.
			if (!audioPlayer.IsOpen)
			{
				aboutMenuItem.Text = appImpl.GetString (4733);

				return; 
			}

			audioPlayer.Play (false);

			// Text 4732 is set only for non-video playback.
			if (b)
			{
				aboutMenuItem.Text = appImpl.GetString (4732);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRestartClick (object sender, EventArgs e)
		{
			Restart (true);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnEmptyHandler (object sender, EventArgs e)
		{
		}
	}
}
