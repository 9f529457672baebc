/*
 * Handles the main window's menu and mouse events. These handlers select list items, stop the load
 * timer, open the tags, options and name-format dialogs, launch a local helper program or a web
 * page, preview the selected file in the audio player and restart the app. The options handler
 * fills shared option properties first and saves them to the registry only when the dialog returns
 * OK. It calls the extender before and after the dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Designer generated code

		/// <summary>
		/// Освобождение всех используемых ресурсов.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true, but the base class is
			// always called.
			if( disposing )
			{
				if ( components != null )
                    this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		private void SelectAllItems( object sender, EventArgs e )
		{
			foreach ( ListViewItem itm in this.fileListView.Items )
			{
				itm.Selected = true;
			}
		}

		private void StopPolling( object sender, EventArgs e )
		{
			// The timer is stopped before the selected index is refreshed, so the timer cannot
			// change the list after the refresh.
			this.loadTimer.Stop();

            UpdateSelectedIndex();
		}

		private void ShowTagsDialog( object sender, EventArgs e )
		{
            IList<ConversionItem> new_items = BuildConversionItems( true );

            // Tags are applied to the items only when the dialog returns true; otherwise the built
            // items are discarded.
            if ( GetTagsForm().ShowModal( this, new_items ) )
            {
                this.UpdateSelectedTags( new_items );
            }
		}

		private void OpenSupportPage( object sender, EventArgs e )
		{
			using ( Process pr = new Process() )
			{
				pr.StartInfo.FileName = Functions.GetAppPath( appAsmName );

				// If the local program exists, it is started with the UI culture name as its
				// argument, and the return skips the web fallback.
				if ( File.Exists( pr.StartInfo.FileName ) )
				{
					pr.StartInfo.Arguments = Thread.CurrentThread.CurrentUICulture.Name;
					pr.Start();
					return;
				}
			}

			StringBuilder strUrl = new StringBuilder( Programs.CompanyRootUrl );

			string selLCId = LocaleUtils.GetDvsLocaleId( Thread.CurrentThread.CurrentUICulture.Name, false );

			// The locale segment is added only when a locale id was found, so the URL is root,
			// then optional locale, then program page.
			if ( !string.IsNullOrEmpty( selLCId ) )
			{
				strUrl.AppendFormat( StringResources.ImageResources.WYj6UUacr( 4468 ), selLCId );
			}

			strUrl.Append( Programs.GetProgramPageUrlSubstring( Programs.ID.FreeDVDVideoConverter ) );

			OpenLink( strUrl.ToString() );
		}

        private void ShowOptionsDialog( object sender, EventArgs e )
		{
			if ( LocalizableForm.Log.IsDebugEnabled )
				LocalizableForm.Log.Debug( StringResources.ImageResources.WYj6UUacr( 4152 ) );

            string presetName = propman[iTunesPlaylistEnabled_PN];

			// The iTunes flag reflects HasTagReader() only for a non-empty preset name that
			// differs from both resource strings; otherwise it is false.
			if ( !string.IsNullOrEmpty( presetName ) &&
			     presetName != StringResources.ImageResources.WYj6UUacr( 4200 ) &&
			     presetName != StringResources.ImageResources.WYj6UUacr( 4214 ) )
			{
				optionsProps.Set( OptionsForm.ITunesInstalled_PN, HasTagReader() );
			}
			else
			{
				optionsProps.Set( OptionsForm.ITunesInstalled_PN, false );
			}

			optionsProps.Set( Defs.PN.AvailableThemes.ToString(), availableThemes );
			// An empty theme name is stored when no theme loader exists.
			optionsProps.Set( Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "" );
			optionsProps.Set( Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture );
			optionsProps.Set( Defs.PN.VersionStr.ToString(), versionStr );

			GetOptionsForm();

			if ( LocalizableForm.Log.IsTraceEnabled )
				LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 4220 ) );

			// Extensions are notified before the dialog opens.
			appExtender.DoAction( Defs.ACT.BeforeConfigurationChanged.ToString(), this, appProps, null );

			if ( DialogResult.OK == 
			     GetOptionsForm().ShowModal( optionsProps ) )
			{
				( (IPropsSaveToHelper) optionsProps ).SaveTo( new RegistryPropsWriter( appRegKey ) );
			}

			if ( LocalizableForm.Log.IsTraceEnabled )
				LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 4326 ) );

			// This runs whether the dialog was accepted or cancelled.
			appExtender.DoAction( Defs.ACT.ConfigurationChanged.ToString(), this, appProps, null );

			if ( LocalizableForm.Log.IsDebugEnabled )
				LocalizableForm.Log.Debug( StringResources.ImageResources.WYj6UUacr( 4420 ) );
		}

		private void HandleNoOp(object sender, EventArgs e)
		{
		}

		private void ShowNameFormatDialog( object sender, EventArgs e )
		{
            // The extension is refreshed on each call so the dialog matches the current preset.
            GetNameFormatForm().Extension = GetPresetExtension();
			GetNameFormatForm().ShowDialog( this );
		}

		private void OnPlayPauseClick( object sender, EventArgs e )
		{
			if ( this.fileListView.SelectedIndices.Count == 0 )
				return;
			// Only the first selected item is played.
			string fn = this.fileListView.Items[
                                    this.fileListView.SelectedIndices[ 0 ] ].Text;

            bool isNotVideo = !VideoDefs.IsVideoFormat( fn );

			// For a non-video file, the same menu item toggles: if the player is open, it closes
			// and the label resets.
			if ( isNotVideo && this.audioPlayer.IsOpen )
			{
				this.audioPlayer.Close();
				this.playMenuItem.Text = DvsHelp.Play_Audio;
				return;
			}

			if ( this.audioPlayer.IsOpen )
			{
				this.audioPlayer.Close();
			}

			this.audioPlayer.Open( fn );

			if ( this.audioPlayer.IsOpen )
			{
				this.audioPlayer.Play( false );

				// The label changes to Close_Audio only for non-video files, so video playback
				// leaves it unchanged.
				if ( isNotVideo )
				{
					this.playMenuItem.Text = DvsHelp.Close_Audio;
				}
			}
			else
			{
				this.playMenuItem.Text = DvsHelp.Play_Audio;
			}
		}

		private void OnListMenuOpening( object sender, System.ComponentModel.CancelEventArgs e )
		{
		}

		private void EnsureSelectionOnMouse( object sender, MouseEventArgs e )
		{
			if ( this.fileListView.SelectedIndices.Count == 0 )
			{
				// When nothing is selected, the last item is selected; with 5 items, index 4 is
				// chosen. An empty list is left alone.
				if ( this.fileListView.Items.Count > 0 )
				{
					this.fileListView.SelectedIndices.Add( this.fileListView.Items.Count - 1 );
				}
			}
		}

		private void OnRestartClick(object sender, EventArgs e)
		{
			Restart( true );
		}
	}
}
