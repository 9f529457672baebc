/*
 * Event handlers for the main form. They start a conversion, add files through an open dialog,
 * remove selected list items, track which single item is selected, and stop audio preview on a
 * timer tick. Each handler works on the shared fileListView and calls fileListManager.Refresh
 * after changing it. After a list change the appExtender is notified with ItemsChanged; during a
 * conversion it gets OnMainAction and OnCreateConversionItems.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region eventHandlers
		private void RunConversionWorkflow(object sender, System.EventArgs e)
		{
			object _resultObj = null;

			if (Log.IsTraceEnabled)
				Log.Trace("Begin preparing items for conversion.");

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Nothing to convert.");
			}

			// The extender gets the first chance to handle the action. A non-null result is
			// unboxed to bool, and true means it was handled, so the method returns early.
			_resultObj = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, GetSelectedPreset(), null);
			if ((null != _resultObj) && ((bool)_resultObj))
			{
				if (Log.IsInfoEnabled)
				{
					Log.Info("End - Preparing items for conversion.");
				}
				return;
			}

			GetProgressOwner().Update();

			if (fileListView.SelectedItems.Count <= 1)
			{
				GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
			}
			else
			{
				GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
			}

			conversionItems = BuildConversionItems(false);

			StringBuilder sb = new StringBuilder();

			if (Log.IsDebugEnabled)
				Log.Debug("Finish - Preparing items for conversion.");

			foreach (ConversionItem item in conversionItems)
			{
				// The builder is reused, so it is cleared so that each debug line describes only
				// one item.
				sb.Remove(0, sb.Length);
				sb.AppendFormat("Source file {0}", item.OutFileName);

				TrackSet trackSet = item.TrackSet as TrackSet;
				// The clone count is appended for zero or several tracks, never for exactly one.
				// For example, 3 tracks gives "cloned 3 times."
				if ((null != trackSet) && ((trackSet.Tracks.Count > 1) || (trackSet.Tracks.Count == 0)))
				{
					sb.AppendFormat(" cloned {0} times.", trackSet.Tracks.Count);
				}

				if (Log.IsDebugEnabled)
				{
					Log.Debug(sb.ToString());
				}
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("");
			}

			// The extender sees the built list before ConvertItems runs.
			appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

			GetProgressForm().DisplayMode = conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;
			ConvertItems(conversionItems);

			GetProgressForm().ShowProgressForm(GetProgressOwner());

			conversionItems = null;
		}

		private void HandleAddFilesClick(object o, System.EventArgs e)
		{
			fileOpenDialog.Multiselect = true;
			fileOpenDialog.RestoreDirectory = true;

			StringBuilder sb = new StringBuilder();

			if (DialogResult.OK == fileOpenDialog.ShowDialog()) {

				UseWaitCursor = true;
				Update();
				Cursor.Current = Cursors.WaitCursor;

				if ((fileOpenDialog.FileNames.Length > 10) || ((fileOpenDialog.FileNames.Length + fileListView.Items.Count) > 10))
				{
					fileListView.ShowItemToolTips = false;
				}

				for (int i = 0; i < fileOpenDialog.FileNames.Length; i++)
				{
					string mediaFilePath = fileOpenDialog.FileNames[i];
					try
					{
						AddFileToList(mediaFilePath);
					}
					catch (AlnoZa.AppFxApi.FileAdditionException addEx)
					{
						// Failures are collected rather than shown at once, so one bad file does
						// not stop the remaining ones. A duplicate gets an explanatory note, and
						// other add errors are only logged.
						sb.AppendFormat("Cannot add file: {0}", Path.GetFileName(mediaFilePath));
						AlnoZa.AppFxApi.FileAdditionException.ErrorTypeEnum errType = addEx.ErrorType;

						if (errType == AlnoZa.AppFxApi.FileAdditionException.ErrorTypeEnum.AlreadyExist)
						{
							sb.Append(" - File already added in list.");
						}
						else
						{
							if (Log.IsErrorEnabled)
							{
								Log.Error("AppFx Error: " + FFmpegApi.Exceptions.Exceptions.GetAllInnerMessages(addEx));
							}
						}
					}
					catch (Exception ex)
					{
						sb.AppendFormat(CommonStrings.CannotAddFile, Path.GetFileName(mediaFilePath));
						if (Log.IsErrorEnabled)
						{
							Log.Error("Cannot add file \"" + mediaFilePath + "\": " + FFmpegApi.Exceptions.Exceptions.GetAllInnerMessages(ex));
						}
					}
				}
			}

			fileListView.ShowItemToolTips = true;

			// The last list item is selected, focused and scrolled into view.
			if (fileListView.Items.Count > 0)
			{
				int lastIndex = fileListView.Items.Count - 1;

				fileListView.SelectedItems.Clear();
				fileListView.Items[lastIndex].Selected = true;
				fileListView.Focus();
				fileListView.Items[lastIndex].Focused = true;
				fileListView.EnsureVisible(lastIndex);

				fileListManager.Refresh();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			// All collected failures appear together in one message box.
			if (sb.ToString().Length > 0)
			{
				MessageBox.Show(this, sb.ToString(), "Conversion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("");
			}

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void UpdateSelectedIndex()
		{
			// Any state other than exactly one selected item leaves the index at -1.
			itemIndex = -1;

			if ((fileListView.Items.Count != 0) && (fileListView.SelectedItems.Count == 1))
			{
				itemIndex = fileListView.SelectedItems[0].Index;
			}

			UpdateButtonStates();
		}

		private void HandleSelectionChanged(object o, System.EventArgs e)
		{
			fileListView.Items.Clear();
			fileListManager.Refresh();
			UpdateSelectedIndex();
		}

		private void HandleTimerTick(object sender, System.EventArgs e)
		{
			// The timer is one-shot and is disposed on its first tick.
			pollTimer.Stop();
			pollTimer.Dispose();
			fileListView.Refresh(false);

			// If the preview is still open, it is closed and the menu text is reset to PlayAll.
			if (audioPlayer.IsOpen)
			{
				audioPlayer.Close();
				actionMenuItem.Text = CommonStrings.PlayAll;
			}
		}

		private void HandleAudioTrackSelected(object sender, System.EventArgs e)
		{
			// This handler only acts when exactly one item is resolved.
			ConversionItem item = GetSingleSelectedItem();
			if (null == item)
			{
				return;
			}

			int trackId = 0;
			ConversionInfo info = (ConversionInfo)item.Info;
			info.SelectedAudioTrackIds[0] = trackId;

			(sender as ToolStripMenuItem).Checked = true;
		}

		private void HandleItemCommand(object o, System.EventArgs e)
		{
			// Both exits call EndUpdate to match this BeginUpdate.
			fileListView.BeginUpdate();

			int selectedCount = fileListView.SelectedItems.Count;
			if (selectedCount < 1)
			{
				fileListView.EndUpdate();
				return;
			}

			// The first selected index is kept so a nearby item can be reselected after removal.
			int index = fileListView.SelectedItems[0].Index;

			for (int i = 0; i < selectedCount; i++)
			{
				// If the audio player has this file open, OnPreviewClick runs before the item is
				// removed.
				if (audioPlayer.FileName == fileListView.SelectedItems[0].Text)
				{
					OnPreviewClick(actionMenuItem, new System.EventArgs());
				}

				// Removing shifts the collection, so index 0 is taken each pass while the count
				// was captured earlier.
				fileListView.SelectedItems[0].Remove();
			}

			if (fileListView.Focused && (null != fileListView.FocusedItem))
			{
				fileListView.FocusedItem.Selected = true;
				fileListView.FocusedItem.EnsureVisible();
			}
			else if (fileListView.Items.Count != 0)
			{
				// The index is clamped when the tail was removed. For example, with 5 items and
				// items 3 and 4 removed, index 3 becomes 2.
				if (index >= fileListView.Items.Count)
				{
					index = fileListView.Items.Count - 1;
				}

				fileListView.Items[index].Focused = true;
				fileListView.Items[index].Selected = true;
			}

			fileListView.Focus();
			fileListView.EndUpdate();

			fileListManager.Refresh();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
			{
				Log.Trace("");
			}

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}
		#endregion
	}
}
