/*
 * Handles the main form's file list: adding files from a dialog or a saved list file, removing
 * selected entries, saving the list to a text file, and keeping the output folder box valid. Each
 * handler that changes the list ends by refreshing conversionQueue, calling UpdateSelectedIndex,
 * or sending ACT.ItemsChanged through appExtender, so the other views stay in step. The output
 * folder box uses its Tag as an edited flag: OnOutputFolderKeyDown sets it, and LoadOutputFolder
 * reads and clears it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AppFxApi.Defs;
using AlnoZa.Utils;

using FreeVideoToApp.ProductResources;

namespace FreeVideoToApp
{
	/// <summary>
	/// Main form.
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		#region Private members

		#region Methods

		#region Event handlers

		private void OnAddFilesClicked(object sender, EventArgs e)
		{
			openFileDialog.Multiselect = true;
			openFileDialog.RestoreDirectory = true;

			StringBuilder problemFiles = new StringBuilder();

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				UseWaitCursor = true;
				Refresh();
				Cursor.Current = Cursors.WaitCursor;

				// The list is hidden while adding more than ten items in total, to avoid redrawing
				// it for each one. For example, 4 items already listed plus 7 chosen is 11, so it
				// is hidden.
				if (openFileDialog.FileNames.Length > 10
					|| openFileDialog.FileNames.Length + fileListView.Items.Count > 10)
				{
					fileListView.Visible = false;
				}

				foreach (String file in openFileDialog.FileNames)
				{
					try
					{
						AddFileToList(file);
					}
					catch (FileAdditionException fe)
					{
						// A failing file does not stop the loop. Its message is gathered and shown
						// once at the end; a file that is already listed gets an extra note, and
						// other addition errors are only logged.
						problemFiles.AppendFormat(Res.AddingfailedNotSupportedFile, Path.GetFileName(file));

						switch (fe.ErrorType)
						{
							case FileAdditionException.ErrorTypeEnum.AlreadyExist:
								problemFiles.Append(Res.AlreadyExisteInList);
								break;
							default:
								if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
								{
									AlnoZa.AppFx.LocalizableForm.Log.Error("AddFileToList: " + fe.ToString());
								}
								break;
						}
					}
					catch (Exception ex)
					{
						problemFiles.AppendFormat(Res.AddingfailedWrongValue, Path.GetFileName(file));

						if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
						{
							AlnoZa.AppFx.LocalizableForm.Log.Error("OnSelectItemButton_Click: " + file + " skipped " + ex.ToString());
						}
					}
				}
			}

			// This runs even when the dialog was cancelled, so the list is never left hidden.
			fileListView.Visible = true;

			if (fileListView.Items.Count > 0)
			{
				int lastIndex = fileListView.Items.Count - 1;

				// Selects, focuses and scrolls to the last item, which is the most recently added
				// file.
				fileListView.SelectedItems.Clear();
				fileListView.Items[lastIndex].Selected = true;
				fileListView.Focus();
				fileListView.Items[lastIndex].Focused = true;
				fileListView.EnsureVisible(lastIndex);

				conversionQueue.Refresh();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (problemFiles.Length > 0)
			{
				MessageBox.Show(this,
					Res.FailedItemsOnLoadList + "\n" + problemFiles.ToString(),
					ProductProfile.Res.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
			}

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace("OnAddFilesClicked: SendMessage triggered");
			}

			appExtender.DoAction(ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void OnRemoveSelectedClicked(object sender, EventArgs e)
		{
			fileListView.BeginUpdate();

			int selectedCount = fileListView.SelectedItems.Count;
			if (selectedCount < 1)
			{
				fileListView.EndUpdate();
				return;
			}

			// The first selected position is kept so the selection can be restored near the
			// removed block afterwards.
			int index = fileListView.SelectedItems[0].Index;

			// Removing an item shrinks SelectedItems, so index 0 always holds the next item to
			// remove. The count is taken before the loop starts.
			for (int ind = 0; ind < selectedCount; ++ind)
			{
				// If the file loaded in audioPlayer is about to be removed, PlayCurrentFile is
				// called before the item goes.
				if (audioPlayer.FileName == GetItemInFileName(fileListView.SelectedItems[0]))
				{
					PlayCurrentFile(contextMenuItem, new EventArgs());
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
				// Clamps to the new last item. For example, removing items 3 and 4 from a list of
				// five leaves three items, so index 3 becomes 2.
				if (index >= fileListView.Items.Count)
				{
					index = fileListView.Items.Count - 1;
				}

				fileListView.Items[index].Focused = true;
				fileListView.Items[index].Selected = true;
			}

			fileListView.Focus();
			fileListView.EndUpdate();

			conversionQueue.Refresh();
			UpdateSelectedIndex();

			if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace("OnRemoveSelectedClicked: SendMessage triggered");
			}

			appExtender.DoAction(ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void OnPlayerStateTick(object sender, EventArgs e)
		{
			// The timer is stopped and disposed on its first tick, so this handler acts only once
			// per timer.
			playTimer.Stop();
			playTimer.Dispose();

			fileListView.Refresh(false);

			if (!audioPlayer.IsOpen)
			{
				return;
			}

			audioPlayer.Close();

			contextMenuItem.Text = Res.Play;
		}

		private void OnAudioTrackChanged(object sender, EventArgs e)
		{
			ConversionItem conversionItem = GetSingleSelectedItem();
			if (conversionItem == null)
			{
				return;
			}

			int trackId = 0;
			ConversionInfo ci = (ConversionInfo)conversionItem.Info;
			// Always stores track id 0 in the first slot of the selected item's audio tracks,
			// whichever menu item raised the event.
			ci.SelectedAudioTrackIds[0] = trackId;

			(sender as ToolStripMenuItem).Checked = true;
		}

		private void RefreshFileListState(object sender, EventArgs e)
		{
			// Clears the list, so opening a saved list replaces the current entries instead of
			// appending to them.
			fileListView.Items.Clear();

			conversionQueue.Refresh();

			UpdateSelectedIndex();
		}

		private void OnSaveLogClicked(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				int itemsCount = fileListView.Items.Count;

				StringBuilder sb = new StringBuilder();

				for (int ind = 0; ind < itemsCount; ++ind)
				{
					// Writes one input path per line. WriteLine adds a final line break, so the
					// file ends with an empty line.
					sb.AppendFormat("{0}\r\n", GetItemInFileName(fileListView.Items[ind]));
				}

				StreamWriter file = new StreamWriter(saveFileDialog.FileName);

				file.WriteLine(sb.ToString());

				file.Close();
			}
		}

		private void OnOpenListClicked(object sender, EventArgs e)
		{
			if (appendFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			RefreshFileListState(sender, e);

			StringBuilder sb = new StringBuilder();

			StreamReader file = new StreamReader(appendFileDialog.FileName);

			string st = file.ReadLine();

			// Reading stops at the end of the file or at the first empty line, so any paths after
			// a blank line are not loaded.
			while (!string.IsNullOrEmpty(st))
			{
				try
				{
					AddFileToList(st);
				}
				catch (FileAdditionException fe)
				{
					sb.AppendFormat(Res.AddingfailedNotSupportedFile, Path.GetFileName(st));

					switch (fe.ErrorType)
					{
						case FileAdditionException.ErrorTypeEnum.AlreadyExist:
							sb.Append(Res.AlreadyExisteInList);
							break;
						default:
							if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
							{
								AlnoZa.AppFx.LocalizableForm.Log.Error("AddFileToList: " + fe.ToString());
							}
							break;
					}
				}
				catch (Exception ex)
				{
					sb.AppendFormat(Res.AddingfailedWrongValue, Path.GetFileName(st));

					if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
					{
						AlnoZa.AppFx.LocalizableForm.Log.Error("OnOpenListClicked: " + st + " skipped " + ex.ToString());
					}
				}

				st = file.ReadLine();
			}

			file.Close();

			if (sb.Length > 0)
			{
				MessageBox.Show(Res.FailedItemsOnLoadList + "\n" + sb.ToString(),
					ProductProfile.Res.ProductName);
			}
		}

		private void LoadOutputFolder(object sender, EventArgs e)
		{
			string lastOutputFolder = categoryProps.GetString(LastOutputFolder_PN);

			try
			{
				// The result is discarded; the call is used only for the ArgumentException it
				// throws when the text is not a usable path.
				Path.IsPathRooted(outputFolderBox.Text);
			}
			catch (ArgumentException ex)
			{
				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
				{
					AlnoZa.AppFx.LocalizableForm.Log.Error("LoadOutputFolder: " + ex.ToString() + " output folder restored");
				}

				outputFolderBox.Text = lastOutputFolder;
				outputFolderBox.Tag = false;
				return;
			}

			// Empty or relative paths are replaced by the last saved folder, and the edited flag
			// is cleared.
			if (outputFolderBox.Text == "" || !Path.IsPathRooted(outputFolderBox.Text))
			{
				outputFolderBox.Text = lastOutputFolder;
				outputFolderBox.Tag = false;
			}

			// Continues only if the user typed in the box since the last save.
			if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
			{
				return;
			}

			// If the folder can be created or already exists, it is saved to the registry and
			// categoryProps and the edited flag is cleared.
			if (FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
			{
				outputFolderBox.Tag = false;
				registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
				categoryProps.Set(LastOutputFolder_PN, outputFolderBox.Text);
				return;
			}

			// On failure the flag stays set. The box falls back to the personal profile folder if
			// that folder exists, and it keeps focus so the user can correct the path.
			if (Directory.Exists(appPersonalProfileDir))
			{
				categoryProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
				outputFolderBox.Text = appPersonalProfileDir;
			}

			outputFolderBox.Focus();
		}

		private void OnOutputFolderKeyDown(object sender, KeyEventArgs e)
		{
			// Tab only moves focus, so it does not mark the folder text as edited.
			if (e.KeyCode != Keys.Tab)
			{
				outputFolderBox.Tag = true;
			}
		}

		#endregion

		#region Other non-public methods

		private void UpdateSelectedIndex()
		{
			// addedIndex is -1 unless exactly one item is selected.
			addedIndex = -1;

			if (fileListView.Items.Count != 0 && fileListView.SelectedItems.Count == 1)
			{
				addedIndex = fileListView.SelectedItems[0].Index;
			}

			UpdateButtonStates();
		}

		#endregion

		#endregion

		#endregion
	}
}
