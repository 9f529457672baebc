/*
 * Manages the main form's file list: adding files picked in a dialog, removing the selected items,
 * clearing the list, and saving or loading it as a text file with one path per line. Each path
 * goes through AddFileToList. Failures are gathered in a StringBuilder and shown together in one
 * message box at the end. Adding and removing refresh dropTarget and raise the ItemsChanged action
 * on appExtender. A change of selection restarts loadTimer and closes any open audio.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		private void OnAddFilesClicked( object sender, EventArgs e )
		{
			this.addFilesDialog.Multiselect = true;
			this.addFilesDialog.CheckFileExists = true;

			StringBuilder sb = new StringBuilder();

			if( this.addFilesDialog.ShowDialog() == DialogResult.OK )
			{
				this.UseWaitCursor = true;
				this.Refresh();
				Cursor.Current = Cursors.WaitCursor;

				if( this.addFilesDialog.FileNames.Length > 10 ||
					this.addFilesDialog.FileNames.Length + this.fileListView.Items.Count > 10 )
				{
					this.fileListView.Enabled = false;
				}

				for( int i = 0; i < this.addFilesDialog.FileNames.Length; i++ )
				{
					string strFilePath = this.addFilesDialog.FileNames[i];
					try
					{
						this.AddFileToList( strFilePath );
					}
					catch( FileAdditionException ex )
					{
						// A failure message is recorded for each path that could not be added.
						// Only AlreadyExist gets extra text; other error types are logged instead.
						sb.AppendFormat( "STR_CANNOT_ADD_FILE_$1$", Path.GetFileName( strFilePath ) );
						FileAdditionException.ErrorTypeEnum ft = ex.ErrorType;
						if( ft == FileAdditionException.ErrorTypeEnum.AlreadyExist )
						{
							sb.Append( "STR_FILE_ALREADY_EXISTS_IN_THE_LIST" );
						}
						else if( Log.IsErrorEnabled )
						{
							Log.Error( "STR_CANNOT_ADD_FILE_$1$" + ex.Message );
						}
					}
					catch( Exception ex )
					{
						sb.AppendFormat( "STR_CANNOT_ADD_FILE_$1$", Path.GetFileName( strFilePath ) );
						if( Log.IsErrorEnabled )
							Log.Error( "AddFileToList( " + strFilePath + " ) " + ex.Message );
					}
				}
			}

			this.fileListView.Enabled = true;

			int iCount = this.fileListView.Items.Count;
			if( iCount > 0 )
			{
				this.fileListView.SelectedItems.Clear();
				// The last item in the list becomes the only selected, focused and visible item,
				// so the user sees the end of the list.
				this.fileListView.Items[iCount - 1].Selected = true;
				this.fileListView.Focus();
				this.fileListView.Items[iCount - 1].Focused = true;
				this.fileListView.EnsureVisible( iCount - 1 );
				this.dropTarget.Refresh();
			}

			Cursor.Current = Cursors.Default;
			this.UseWaitCursor = false;

			if( sb.Length > 0 )
			{
				MessageBox.Show( this, (string)GetFilesNotOpenedMessage() + "\r\n\r\n" + sb.ToString(), "Add Files", MessageBoxButtons.OK, MessageBoxIcon.Information );
			}

			if( Log.IsTraceEnabled )
				Log.Trace( "Files added" );

			this.appExtender.DoAction( Defs.ACT.ItemsChanged.ToString(), this, null, null );
		}

		private void UpdateSelectedIndex()
		{
			// listIndex stays -1 unless exactly one item is selected.
			listIndex = -1;

			int iCount = this.fileListView.Items.Count;
			if( iCount != 0 && this.fileListView.SelectedItems.Count == 1 )
			{
				listIndex = this.fileListView.SelectedItems[0].Index;
			}

			this.UpdateButtonStates();
		}

		private void RemoveSelectedItems( object sender, EventArgs e )
		{
			this.fileListView.Invalidate();

			int iCount = this.fileListView.SelectedItems.Count;
			if( iCount < 1 )
				return;

			// The index of the first selected item is kept so a nearby item can be reselected
			// after removal.
			int iCurIndex = this.fileListView.SelectedItems[0].Index;

			// SelectedItems[0] is removed iCount times because each removal shifts the selected
			// collection. An item whose text matches the open audio file gets OnPlayPauseClick
			// first.
			for( int i = 0; i < iCount; i++ )
			{
				if( this.audioPlayer.FileName == this.fileListView.SelectedItems[0].Text )
					this.OnPlayPauseClick( this.playMenuItem, new EventArgs() );

				RemoveListViewItem( this.fileListView.SelectedItems[0] );
			}

			if( this.fileListView.Focused && this.fileListView.FocusedItem != null )
			{
				this.fileListView.FocusedItem.Selected = true;
				this.fileListView.FocusedItem.EnsureVisible();
			}
			else if( this.fileListView.Items.Count != 0 )
			{
				// The index is clamped to the new end. For example, with 5 items and items 3 and 4
				// removed, 3 items remain and index 3 becomes 2.
				if( iCurIndex >= this.fileListView.Items.Count )
					iCurIndex = this.fileListView.Items.Count - 1;

				this.fileListView.Items[iCurIndex].Focused = true;
				this.fileListView.Items[iCurIndex].Selected = true;
			}

			this.fileListView.Focus();
			this.fileListView.Update();
			this.dropTarget.Refresh();
			this.UpdateSelectedIndex();

			if( Log.IsTraceEnabled )
				Log.Trace( "Selection changed" );

			this.appExtender.DoAction( Defs.ACT.ItemsChanged.ToString(), this, null, null );
		}

		private void OnListSelectionChanged( object sender, EventArgs e )
		{
			// Stopping then starting the timer restarts its interval, so quick selection changes
			// delay the tick until the selection settles.
			this.loadTimer.Stop();
			this.loadTimer.Start();
			this.fileListView.Refresh( false );

			if( this.audioPlayer.IsOpen )
			{
				// Audio of the previous selection is closed and the menu text goes back to the
				// play label.
				this.audioPlayer.Close();
				this.playMenuItem.Text = (string)GetPlayText();
			}
		}

		private void OnAudioTrackSelected( object sender, EventArgs e )
		{
			ConversionItem item = this.GetSingleSelectedItem();
			if( item != null )
			{
				int iTrackIndex = 0;
				ConversionInfo info = (ConversionInfo)item.Info;
				// The first selected audio track id is always set to 0, whatever menu item sent
				// the event. It acts only when GetSingleSelectedItem returns an item.
				info.SelectedAudioTrackIds[0] = iTrackIndex;
				if( sender is System.Windows.Forms.ToolStripMenuItem )
					( sender as System.Windows.Forms.ToolStripMenuItem ).Checked = true;
			}
		}

		private void ClearList( object sender, EventArgs e )
		{
			// Clearing raises no ItemsChanged action, unlike adding and removing.
			this.fileListView.Items.Clear();
			this.dropTarget.Refresh();
			this.UpdateSelectedIndex();
		}

		private void OnExportListClicked( object sender, EventArgs e )
		{
			if( this.saveFileDialog.ShowDialog( this ) == DialogResult.OK )
			{
				int iCount = this.fileListView.Items.Count;
				StringBuilder sb = new StringBuilder();
				for( int i = 0; i < iCount; i++ )
				{
					// Each item's text is written on its own line, the same format
					// OnImportListClicked reads back.
					sb.Append( this.fileListView.Items[i].Text );
					sb.Append( Environment.NewLine );
				}

				StreamWriter writer = new StreamWriter( this.saveFileDialog.FileName );
				try
				{
					writer.Write( sb.ToString() );
				}
				finally
				{
					// The writer is closed even if writing throws.
					writer.Close();
				}
			}
		}

		private void OnImportListClicked( object sender, EventArgs e )
		{
			StringBuilder sb = null;
			TextReader textReader = null;
			string strFilePath = null;
			if( this.loadFileDialog.ShowDialog( this ) == DialogResult.OK )
			{
				// Importing replaces the current list rather than appending to it.
				this.ClearList( sender, e );

				sb = new StringBuilder();
				textReader = new StreamReader( this.loadFileDialog.FileName );
				try
				{
				while( ( strFilePath = textReader.ReadLine() ) != null )
				{
					// Blank lines are skipped, so they produce no failure message.
					if( strFilePath.Length == 0 )
						continue;
					try
					{
						this.AddFileToList( strFilePath );
					}
					catch( FileAdditionException ex )
					{
						sb.AppendFormat( "STR_CANNOT_ADD_FILE_$1$", Path.GetFileName( strFilePath ) );
						FileAdditionException.ErrorTypeEnum ft = ex.ErrorType;
						if( ft == FileAdditionException.ErrorTypeEnum.AlreadyExist )
						{
							sb.Append( "STR_FILE_ALREADY_EXISTS_IN_THE_LIST" );
						}
						else if( Log.IsErrorEnabled )
						{
							Log.Error( "STR_CANNOT_ADD_FILE_$1$" + ex.Message );
						}
					}
				}
				}
				finally
				{
					// The reader is closed even if reading or adding throws.
					textReader.Close();
				}

				if( sb.Length > 0 )
				{
					// The warning appears only when at least one path failed.
					MessageBox.Show( (string)GetFilesNotOpenedMessage() + "\r\n\r\n" + sb.ToString(), (string)GetWarningText() );
				}
			}
		}
	}
}
