/*
 * Handles the file list of the main form: adding files from a dialog or an imported text list,
 * removing, clearing and exporting entries, and checking the output folder box. Each add goes
 * through AddFileToList, and per-file failures are collected into one message shown at the end.
 * The add and remove handlers finish by recording the single selected index in itemIndex and, with
 * the import handler, by raising the ItemsChanged action through appExtender. The import handler
 * first clears the list through OnMoveItemClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using System.Diagnostics;

using AlnoZa.Controls;

using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.AVConverter;

using AlnoZa.AppFx;

using AlnoZa.PresetEditor;
using AlnoZa.DialogForms;

using AlnoZa.AppFxApi;

namespace FreeVideoToApp
{
	/// <summary>
	/// Summary description for Main.
	/// </summary>
	public sealed partial class Main : DvsMain 
	{
		private void OnAddFilesClick2(object sender, System.EventArgs e)
		{
			openFileDialog.Multiselect = true;
			openFileDialog.RestoreDirectory = true;

			StringBuilder errors = new StringBuilder();

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				UseWaitCursor = true;
				Update();
				Cursor.Current = Cursors.WaitCursor;

				// The list view is hidden while more than ten items would be present afterwards,
				// e.g. 4 existing plus 7 chosen gives 11. This avoids a repaint per added item.
				if (openFileDialog.FileNames.Length > 10 ||
					openFileDialog.FileNames.Length + fileListView.Items.Count > 10)
				{
					fileListView.Visible = false;
				}

				for (int i = 0; i < openFileDialog.FileNames.Length; i++)
				{
					string fileName = openFileDialog.FileNames[i];
					try
					{
						AddFileToList(fileName);
					}
					catch (FileAdditionException ex)
					{
						// A failure on one file never stops the loop. Duplicates get an extra note
						// in the message, and other addition errors are logged instead.
						errors.AppendFormat(AppResources.KeyLookup.ac9NJx2mh(3478), Path.GetFileName(fileName));
						if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
						{
							errors.Append(AppResources.KeyLookup.ac9NJx2mh(3490));
						}
						else if (Log.IsErrorEnabled)
						{
							Log.Error(AppResources.KeyLookup.ac9NJx2mh(3538) + ex.Message);
						}
					}
					catch (Exception ex)
					{
						errors.AppendFormat(AppResources.KeyLookup.ac9NJx2mh(3588), Path.GetFileName(fileName));
						if (Log.IsErrorEnabled)
						{
							Log.Error(AppResources.KeyLookup.ac9NJx2mh(3600) + fileName + AppResources.KeyLookup.ac9NJx2mh(3634) + ex.Message);
						}
					}
				}
			}

			// Runs even when the dialog was cancelled, so the view is never left hidden.
			fileListView.Visible = true;

			if (fileListView.Items.Count > 0)
			{
				// The newest entry is selected, focused and scrolled into view so the user sees
				// where the additions ended.
				int lastIndex = fileListView.Items.Count - 1;
				fileListView.SelectedItems.Clear();
				fileListView.Items[lastIndex].Selected = true;
				fileListView.Focus();
				fileListView.Items[lastIndex].Focused = true;
				fileListView.EnsureVisible(lastIndex);
				formAdjuster.Refresh();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (errors.Length > 0)
			{
				MessageBox.Show(this, LocalizedText.FilesNotAdded + AppResources.KeyLookup.ac9NJx2mh(3644) + errors.ToString(),
					AppResources.KeyLookup.ac9NJx2mh(3652), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			if (Log.IsTraceEnabled)
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(3670));

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void RestoreSelection()
		{
			// itemIndex stays -1 unless exactly one item is selected. Multi-selection and an empty
			// list both leave it at -1 before the button states are updated.
			itemIndex = -1;

			int count = fileListView.Items.Count;
			if (count != 0 && fileListView.SelectedItems.Count == 1)
			{
				itemIndex = fileListView.SelectedItems[0].Index;
			}

			UpdateButtonStates();
		}

		private void OnRemoveSelectedClick(object sender, System.EventArgs e)
		{
			int selectedCount = fileListView.SelectedItems.Count;
			if (selectedCount < 1)
				return;

			fileListView.BeginUpdate();

			// The first selected index is saved so the selection can move to the item that shifts
			// into its place.
			int index = fileListView.SelectedItems[0].Index;

			for (int i = 0; i < selectedCount; i++)
			{
				// Removing an item reindexes SelectedItems, so index 0 is taken on each pass.
				// Playback is toggled through UpdatePlayback first when the player holds the file
				// being removed.
				if (audioPlayer.FileName == fileListView.SelectedItems[0].Text)
				{
					UpdatePlayback(helpItem, new EventArgs());
				}
				fileListView.SelectedItems[0].Remove();
			}

			if (fileListView.Focused && fileListView.FocusedItem != null)
			{
				fileListView.FocusedItem.Selected = true;
				fileListView.FocusedItem.EnsureVisible();
			}
			else if (fileListView.Items.Count != 0)
			{
				// The index is clamped to the end of the list. With items 0–4 and items 3 and 4
				// removed, index 3 becomes 2.
				if (index >= fileListView.Items.Count)
					index = fileListView.Items.Count - 1;

				fileListView.Items[index].Focused = true;
				fileListView.Items[index].Selected = true;
			}

			fileListView.Focus();
			fileListView.EndUpdate();
			formAdjuster.Refresh();
			RestoreSelection();

			if (Log.IsTraceEnabled)
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(3742));

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void OnRefreshTick(object sender, System.EventArgs e)
		{
			// Stopping and starting the timer again restarts its interval from this tick.
			pollTimer.Stop();
			pollTimer.Start();
			fileListView.Refresh(false);

			if (!audioPlayer.IsOpen)
				return;

			// An open player is closed and the play/pause item goes back to the Play image.
			audioPlayer.Close();
			helpItem.Image = AppImages.Play;
		}

		private void OnAudioTrackMenuClick(object sender, System.EventArgs e)
		{
			ConversionItem conversionItem = GetSingleSelectedItem();
			if (conversionItem == null)
				return;

			// The first entry of SelectedAudioTrackIds is always set to track 0, whichever menu
			// item raised the event.
			int trackId = 0;
			ConversionInfo conversionInfo = (ConversionInfo)conversionItem.Info;
			conversionInfo.SelectedAudioTrackIds[0] = trackId;
			(sender as ToolStripMenuItem).Checked = true;
		}

		private void OnMoveItemClick(object sender, System.EventArgs e)
		{
			// Empties the whole list, then resets the layout and the stored selection.
			fileListView.Items.Clear();
			formAdjuster.Refresh();
			RestoreSelection();
		}

		private void OnExportListClick(object sender, System.EventArgs e)
		{
			if (exportSaveDialog.ShowDialog(this) != DialogResult.OK)
				return;

			int count = fileListView.Items.Count;
			StringBuilder list = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				// Each item's text is written through a resource format string, one entry per list
				// item in display order.
				list.AppendFormat(AppResources.KeyLookup.ac9NJx2mh(3814), fileListView.Items[i].Text);
			}

			StreamWriter writer = new StreamWriter(exportSaveDialog.FileName);
			try
			{
				writer.Write(list.ToString());
			}
			finally
			{
				writer.Close();
			}
		}

		private void OnImportListClick(object sender, System.EventArgs e)
		{
			if (importListDialog.ShowDialog(this) != DialogResult.OK)
				return;

			// Clears the current list before the imported entries are added.
			OnMoveItemClick(sender, e);

			StringBuilder errors = new StringBuilder();
			TextReader reader = new StreamReader(importListDialog.FileName);
			try
			{
			string fileName = reader.ReadLine();
			while (fileName != null)
			{
				// Blank lines are skipped. Only FileAdditionException is caught per line, so any
				// other exception leaves the loop, and the finally block still closes the reader.
				if (fileName.Length == 0)
				{
					fileName = reader.ReadLine();
					continue;
				}
				try
				{
					AddFileToList(fileName);
				}
				catch (FileAdditionException ex)
				{
					errors.AppendFormat(AppResources.KeyLookup.ac9NJx2mh(3828), Path.GetFileName(fileName));
					if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
					{
						errors.Append(AppResources.KeyLookup.ac9NJx2mh(3840));
					}
					else if (Log.IsErrorEnabled)
					{
						Log.Error(AppResources.KeyLookup.ac9NJx2mh(3890) + ex.Message);
					}
				}
				fileName = reader.ReadLine();
			}
			}
			finally
			{
				reader.Close();
			}

			if (errors.Length > 0)
			{
				MessageBox.Show(LocalizedText.FilesNotAdded + AppResources.KeyLookup.ac9NJx2mh(3940) + errors.ToString(), Application.ProductName);
			}
		}

		private void ValidateOutputFolder(object sender, System.EventArgs e)
		{
			string lastOutputFolder = configProps.GetString(LastOutputFolder_PN);

			try
			{
				// The return value is discarded. The call is made so that a path with invalid
				// characters raises ArgumentException, which restores the last saved folder.
				Path.IsPathRooted(outputFolderBox.Text);
			}
			catch (ArgumentException ex)
			{
				if (Log.IsErrorEnabled)
				{
					Log.Error(AppResources.KeyLookup.ac9NJx2mh(3946) + ex.Message + AppResources.KeyLookup.ac9NJx2mh(4058));
				}
				outputFolderBox.Text = lastOutputFolder;
				outputFolderBox.Tag = false;
				return;
			}

			// An empty or relative path is replaced by the last saved folder. Tag is set to false
			// so nothing below is created or saved.
			if (outputFolderBox.Text == "" || !Path.IsPathRooted(outputFolderBox.Text))
			{
				outputFolderBox.Text = lastOutputFolder;
				outputFolderBox.Tag = false;
			}

			// Only a Tag of true lets the folder be created and stored. Null or false returns
			// here.
			if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
				return;

			// On success the folder is saved to both the registry and configProps, and Tag is
			// cleared. On failure the personal profile folder is used if it exists, and focus
			// returns to the box.
			if (FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
			{
				outputFolderBox.Tag = false;
				registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
				configProps.Set(LastOutputFolder_PN, outputFolderBox.Text);
			}
			else
			{
				if (Directory.Exists(appPersonalProfileDir))
				{
					configProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
					outputFolderBox.Text = appPersonalProfileDir;
				}
				outputFolderBox.Focus();
			}
		}
	}
}
