/*
 * Event handlers for the main form's file list and audio preview: selecting all items or the last
 * one, a one-shot timer that refreshes the selection, a play/stop toggle for the selected file,
 * and a restart.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckAllItems(object sender, EventArgs e)
		{
			foreach (ListViewItem item in fileListView.Items)
				item.Selected = true;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPollTimerTick(object sender, EventArgs e)
		{
			// Stopping first makes each timer start fire only once.
			offerTimer.Stop();
			RefreshSelectedIndex();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectLastItem(object sender, MouseEventArgs e)
		{
			// With nothing selected and, say, 3 items, index 2 gets selected.
			if(fileListView.SelectedIndices.Count == 0 && fileListView.Items.Count > 0)
				fileListView.SelectedIndices.Add(fileListView.Items.Count - 1);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TogglePlayback(object e, EventArgs o)
		{
			// Needs a selection, and the item's Tag must hold the file path.
			string path = (string)this.fileListView.Items[fileListView.SelectedIndices[0]].Tag;
			bool isAudio = !VideoDefs.IsVideoFormat(path);
			
			// For a non-video file that is already open, the command acts as stop.
			if(isAudio && audioPlayer.IsOpen)
			{
				audioPlayer.Close();
				audioTrackMenuItem.Text = GlobalRes.GetResource("str_PlayAudio");
				return;
			}
			
			if(audioPlayer.IsOpen)
				audioPlayer.Close();
			
			audioPlayer.Open(path);
			if(!audioPlayer.IsOpen)
			{
				audioTrackMenuItem.Text = GlobalRes.GetResource("str_PlayAudio");
				return;
			}
			
			audioPlayer.Play(false);
			// Only non-video files switch the label to stop.
			if(isAudio)
				audioTrackMenuItem.Text = GlobalRes.GetResource("str_StopAudio");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRestartClick(object e, EventArgs o)
		{
			Restart(true);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleBlankEvent(object e, EventArgs o)
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
	}
}
