/*
 * Handles the main form's disposal and several UI events: opening help, list selection helpers, a
 * refresh timer and playback of the selected file. Playback keys on whether the selected name is a
 * video format and on audioPlayer's open state, which also sets the play or stop menu text.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.Resources;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;

namespace FreeVideoToApp
{
	public sealed partial class Main : BrareniaMain
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose; base.Dispose runs
			// either way.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnHelpMenuClick(object sender, EventArgs e)
		{
			Process proc = new Process();
			proc.StartInfo.FileName	= Functions.GetAppPath(appAsmName);

			// A local help executable, when present, gets the culture name such as "de-DE" as its
			// argument; otherwise a web page opens.
			if (File.Exists(proc.StartInfo.FileName))
			{
				proc.StartInfo.Arguments	= Thread.CurrentThread.CurrentCulture.Name;
				proc.Start();
				proc.Dispose();
				return;
			}
			proc.Dispose();

			StringBuilder	url	= new StringBuilder(Programs.CompanyRootUrl);

			// A found locale id adds a "/lang-{id}/" segment between the root URL and the program
			// page path.
			string	lang	= LocaleUtils.GetBrareniaLocaleId(Thread.CurrentThread.CurrentCulture.Name, false);
			if (!string.IsNullOrEmpty(lang))
				url.AppendFormat(@"/lang-{0}/", lang);

			url.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

			Process.Start(url.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectAllItems(object sender, EventArgs e)
		{
			foreach(ListViewItem item in c76lTHSleg.Items)
			{
				item.Selected	= true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshTick(object sender, EventArgs e)
		{
			// Stopping first makes each Start yield a single refresh.
			refreshTimer2.Stop();
			RefreshSelection();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFileListMouseDown(object sender, MouseEventArgs e)
		{
			// When the list has items but none selected, the last item becomes selected.
			if (c76lTHSleg.SelectedIndices.Count == 0 && c76lTHSleg.Items.Count > 0)
			{
				c76lTHSleg.SelectedIndices.Add(c76lTHSleg.Items.Count - 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlayButtonClick(object sender, EventArgs e)
		{
			// Needs at least one selected item, or SelectedIndices[0] throws.
			string	audioFileName	= c76lTHSleg.Items[c76lTHSleg.SelectedIndices[0]].Text;
			bool	isAudio			= !VideoDefs.IsVideoFormat(audioFileName);

			// For audio, a click while open acts as stop; video always reopens, closing any open
			// file first.
			if (isAudio)
			{
				if (audioPlayer.IsOpen)
				{
					audioPlayer.Close();
					languageMenuItem.Text	= GetPlayText();
					return;
				}
			}
			else if (audioPlayer.IsOpen)
			{
				audioPlayer.Close();
			}

			audioPlayer.Open(audioFileName);
			// A failed open resets the menu text to the play label.
			if (!audioPlayer.IsOpen)
			{
				languageMenuItem.Text	= GetPlayText();
				return;
			}

			audioPlayer.Play(false);
			if (isAudio)
			{
				languageMenuItem.Text	= GetStopText();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void useTheSameTargetFolderCheckBox_Click(object sender, EventArgs e)
		{
			Restart(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlaceholderEvent(object sender, EventArgs e)
		{
		}
	}
}
