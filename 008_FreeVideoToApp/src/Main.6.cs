/*
 * Part of the main form: it disposes components, starts a sibling converter program or falls back
 * to opening its web page, toggles audio playback of the selected list item, restarts the form on
 * request or timer tick, and adjusts list selection. The playback handler shares audioPlayer with
 * the menu text, keeping the menu label in step with the player state.
 */
namespace FreeVideoToApp
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	using AlnoZa.AppFx;
	using AlnoZa.AVConverter;
	using AlnoZa.Controls;
	using AlnoZa.PresetEditor;
	using AlnoZa.Resources;
	using AlnoZa.Utils;

	public sealed partial class Main : DvsMain
	{
		#region Protected methods
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose( );
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Private methods
		private void LaunchConverterPage( object sender, EventArgs e )
		{
			Process currentProcess = new Process( );

			// If the converter executable exists it is started with the current language as its
			// only argument; otherwise the method builds a web address instead.
			currentProcess.StartInfo.FileName = Functions.GetAppPath( appAsmName );

			if ( File.Exists( currentProcess.StartInfo.FileName ) )
			{
				currentProcess.StartInfo.Arguments = CurLang;

				currentProcess.Start( );
				currentProcess.Dispose( );
				return;
			}

			currentProcess.Dispose( );

			StringBuilder supportUrl = new StringBuilder( Programs.CompanyRootUrl );

			string localeID = LocaleUtils.GetDvsLocaleId( CurLang, false );

			// With a locale id L the address becomes root + "/L" + page substring; an empty id
			// leaves the root unprefixed.
			if ( !String.IsNullOrEmpty( localeID ) )
			{
				supportUrl.AppendFormat( @"/{0}", localeID );
			}

			supportUrl.Append( Programs.GetProgramPageUrlSubstring( Programs.ID.FreeDVDVideoConverter ) );

			Process.Start( supportUrl.ToString( ) );
		}

		private void UpdatePlayback( object sender, EventArgs e )
		{
			// Assumes at least one item is selected; the item's Tag holds the file path.
			string fileName = (string)fileListView.Items[ fileListView.SelectedIndices[ 0 ] ].Tag;
			
			bool isAllowOpenFile = !VideoDefs.IsVideoFormat( fileName );

			// For non-video files a second click acts as Stop: it closes the open player and
			// resets the label to Play.
			if ( isAllowOpenFile && audioPlayer.IsOpen )
			{
				audioPlayer.Close( );

				audioTrackMenu.Text = MenuLanguageItems.GetString( MenuLangKeys.MenuControlTextKeys.MenuTools_Play );
				return;
			}

			if ( audioPlayer.IsOpen )
			{
				audioPlayer.Close( );
			} 

			audioPlayer.Open( fileName );

			if ( audioPlayer.IsOpen )
			{
				audioPlayer.Play( false );

				// Video files are played without switching the label to Stop.
				if ( isAllowOpenFile )
				{
					audioTrackMenu.Text = MenuLanguageItems.GetString( MenuLangKeys.MenuControlTextKeys.MenuTools_Stop );
				}
			}
			else
			{
				audioTrackMenu.Text = MenuLanguageItems.GetString( MenuLangKeys.MenuControlTextKeys.MenuTools_Play );
			}
		}

		private void OnRestartRequested( object sender, EventArgs e )
		{
			this.Restart( true );
		}

		private void HandleNoOp( object sender, EventArgs e )
		{
		}

		private void OnRefreshTick( object sender, EventArgs e )
		{
			// Stopping the timer first makes the restart run once per start.
			this.playbackTimer.Stop( );
			this.Restart( );
		}

		private void SelectAllItems( object sender, EventArgs e )
		{
			foreach ( ListViewItem listViewItem in fileListView.Items )
			{
				listViewItem.Selected = true;
			}
		}

		private void RemoveSelectedItems( object sender, MouseEventArgs e )
		{
			// Only acts when nothing is selected and the list is non-empty, then selects the last
			// item.
			if ( fileListView.SelectedIndices.Count == 0 && fileListView.Items.Count > 0 )
			{
				fileListView.SelectedIndices.Add( fileListView.Items.Count - 1 );
			}
		}
		#endregion
    }
}
