/*
 * Manages the main form's file list: adding files picked in a dialog, removing or clearing
 * entries, saving the list to a text file and loading it back, and checking the output folder.
 * Dialog and list-file additions both go through AddFileToList, gather per-file failures in a
 * StringBuilder through AppendErrors, and report them in one message box at the end. Removal and
 * clearing call adjuster.Adjust and UpdateSelectedIndex so itemIndex and the button states follow
 * the list. Dialog additions and removals notify appExtender with the ItemsChanged action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

using AlnoZa.AppFxApi;

using AlnoZa.AVConverter;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddFilesFromDialog(object sender, EventArgs e)
		{
			openFileDialog.Multiselect = true;
			openFileDialog.RestoreDirectory = true;
			StringBuilder sbErrors = new StringBuilder();

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				UseWaitCursor = true;
				Update();
				Cursor.Current = Cursors.WaitCursor;

				if (openFileDialog.FileNames.Length > 10 || openFileDialog.FileNames.Length + fileListView.Items.Count > 10)
					fileListView.Visible = false;

				for (int i = 0; i < openFileDialog.FileNames.Length; i++)
				{
					string sFileName = openFileDialog.FileNames[i];
					try
					{
						AddFileToList(sFileName);
					}
					catch (FileAdditionException fae)
					{
						// Each failed file adds one line with its title; a duplicate adds a second
						// line explaining it, and other failure kinds are logged instead.
						AppendErrors(sbErrors, res.Main_Error_FileAdditionFailed, GetFileTitle(sFileName));
						switch (fae.ErrorType)
						{
							case FileAdditionException.ErrorTypeEnum.AlreadyExist:
								AppendErrorsMore(sbErrors, res.Main_Error_FileAlreadyOnTheList);
								break;
							default: // another error
								if (Log.IsErrorEnabled)
									Log.Error(string.Concat(ResourceStrings.ResourceKeys.GetString(3538), FormatException(fae)));
								break;
						}
					}
					catch (Exception ex)
					{
						AppendErrors(sbErrors, res.Main_Error_UnhandledFileAdditionException, GetFileTitle(sFileName));
						if (Log.IsErrorEnabled)
							Log.Error(string.Concat(ResourceStrings.ResourceKeys.GetString(3600), sFileName, ResourceStrings.ResourceKeys.GetString(3634), FormatException(ex)));
					}
				}
			}

			fileListView.Visible = true;

			if (fileListView.Items.Count > 0)
			{
				fileListView.SelectedItems.Clear();
				// Selects, focuses and scrolls to the last entry, which after an addition is the
				// newest file.
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
				fileListView.Focus();
				fileListView.Items[fileListView.Items.Count - 1].Focused = true;
				fileListView.EnsureVisible(fileListView.Items.Count - 1);
				adjuster.Adjust();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (sbErrors.Length > 0)
			{
				MessageBox.Show(this, string.Concat(Environment.NewLine, ResourceStrings.ResourceKeys.GetString(3644), sbErrors.ToString()),
					ResourceStrings.ResourceKeys.GetString(3652), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			if (Log.IsTraceEnabled)
				Log.Trace(ResourceStrings.ResourceKeys.GetString(3670));
			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateSelectedIndex()
		{
			// itemIndex stays -1 unless exactly one item is selected; with two selected it is
			// still -1.
			itemIndex = -1;
			if (fileListView.Items.Count != 0 && fileListView.SelectedItems.Count == 1)
				itemIndex = fileListView.SelectedItems[0].Index;
			UpdateButtonStates();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessListUpdates(object sender, EventArgs e)
		{
			int iSelectedCount = fileListView.SelectedItems.Count;
			if (iSelectedCount < 1)
				return;
			fileListView.BeginUpdate();

			// Removing SelectedItems[0] shrinks the selection each time, so index 0 is removed
			// iSelectedCount times; iIndex keeps where the first removed item stood.
			int iIndex = fileListView.SelectedItems[0].Index;
			for (int i = 0; i < iSelectedCount; i++)
			{
				// If the entry being removed is the file open in audioPlayer, the play button
				// handler runs before the entry goes.
				if (string.Equals(audioPlayer.FileName, fileListView.SelectedItems[0].Text))
					OnPlayButtonClick(aboutMenuItem, new EventArgs());
				fileListView.SelectedItems[0].Remove();
			}

			if (fileListView.Focused && fileListView.FocusedItem != null)
			{
				fileListView.FocusedItem.Selected = true;
				fileListView.FocusedItem.EnsureVisible();
			}
			else if (fileListView.Items.Count != 0)
			{
				// Clamps the remembered position; with 5 items, a selection from index 3 of two
				// items leaves 3 items, so iIndex 3 becomes 2.
				if (iIndex >= fileListView.Items.Count)
					iIndex = fileListView.Items.Count - 1;
				fileListView.Items[iIndex].Focused = true;
				fileListView.Items[iIndex].Selected = true;
			}

			fileListView.Focus();
			fileListView.EndUpdate();
			adjuster.Adjust();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
				Log.Trace(ResourceStrings.ResourceKeys.GetString(3742));
			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshTick(object sender, EventArgs e)
		{
			// Stopping then starting restarts the timer's interval; any open audio player is
			// closed and the menu text goes back to Play.
			refreshTimer.Stop();
			refreshTimer.Start();
			fileListView.Refresh(false);
			if (audioPlayer.IsOpen)
			{
				audioPlayer.Close();
				aboutMenuItem.Text = res.Main_MenuItem_Play;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyAudioTrackSelection(object sender, EventArgs e)
		{
			ConversionItem item = GetSingleSelectedItem();
			if (item == null)
				return;
			int i = 0;
			ConversionInfo ci = (ConversionInfo)item.Info;
			ci.SelectedAudioTrackIds[0] = i;
			(sender as ToolStripMenuItem).Checked = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateListState(object sender, EventArgs e)
		{
			// Also used by LoadListFromFile, so a loaded list replaces the current one instead of
			// adding to it.
			fileListView.Items.Clear();
			adjuster.Adjust();
			UpdateSelectedIndex();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveListToFile(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				int iCount = fileListView.Items.Count;
				StringBuilder sbList = new StringBuilder();
				for (int i = 0; i < iCount; ++i)
				{
					sbList.AppendFormat(ResourceStrings.ResourceKeys.GetString(3814), fileListView.Items[i].Text);
				}
				// The writer is closed in the finally block even if writing fails.
				StreamWriter sw = new StreamWriter(saveFileDialog.FileName);
				try
				{
					sw.Write(sbList.ToString());
				}
				finally
				{
					sw.Close();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadListFromFile(object sender, EventArgs e)
		{
			if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
			{
				UpdateListState(sender, e);
				StringBuilder sbErrors = new StringBuilder();
				StreamReader sr = new StreamReader(openFileDialog2.FileName);
				String sLine = null;
				try
				{
				// Reading stops at end of file or at the first empty line, so entries after a
				// blank line are not loaded.
				while (!string.IsNullOrEmpty(sLine = sr.ReadLine()))
				{
					// Only FileAdditionException is caught per line; any other exception leaves
					// the method after the reader is closed.
					try
					{
						AddFileToList(sLine);
					}
					catch (FileAdditionException fae)
					{
						AppendErrors(sbErrors, res.Main_Error_FileAdditionFailed, GetFileTitle(sLine));
						switch (fae.ErrorType)
						{
							case FileAdditionException.ErrorTypeEnum.AlreadyExist:
								AppendErrorsMore(sbErrors, res.Main_Error_FileAlreadyOnTheList);
								break;
							default: // another error
								if (Log.IsErrorEnabled)
									Log.Error(string.Concat(ResourceStrings.ResourceKeys.GetString(3890), FormatException(fae)));
								break;
						}
					}
				}
				}
				finally
				{
					sr.Close();
				}

				if (sbErrors.Length > 0)
				{
					MessageBox.Show(string.Concat(Environment.NewLine, ResourceStrings.ResourceKeys.GetString(3940), sbErrors.ToString()), Application.ProductName);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyOutputFolder(object sender, EventArgs e)
		{
			string sFolder = appProps.GetString(LastOutputFolder_PN);

			try
			{
				// The result is discarded; the call is there so an ArgumentException for a
				// malformed path is caught below, which restores the saved folder.
				Path.IsPathRooted(outputFolderBox.Text);
			}
			catch (ArgumentException ae)
			{
				if (Log.IsErrorEnabled)
					Log.Error("Cannot create output folder specified in registry: " + FormatException(ae) + " (cs@306)");
				outputFolderBox.Text = sFolder;
				outputFolderBox.Tag = false;
				return;
			}

			// An empty or relative path also falls back to the saved folder and clears the Tag
			// flag.
			if (outputFolderBox.Text.Equals("") || !Path.IsPathRooted(outputFolderBox.Text))
			{
				outputFolderBox.Text = sFolder;
				outputFolderBox.Tag = false;
			}

			// Tag works as a pending-change flag: only a Tag of true goes on to create and store
			// the folder.
			if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
				return;

			// On success the folder is stored in both the registry and appProps, and the flag is
			// cleared.
			if (FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
			{
				outputFolderBox.Tag = false;
				registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
				appProps.Set(LastOutputFolder_PN, outputFolderBox.Text);
				return;
			}

			// If the folder could not be created, the personal profile folder is used when it
			// exists, and focus returns to the box either way.
			if (Directory.Exists(appPersonalProfileDir))
			{
				appProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
				outputFolderBox.Text = appPersonalProfileDir;
			}
			outputFolderBox.Focus();
		}
	}
}
