 /*
  * Handles the main form's file list and output folder. Files come in from a multi-select dialog
  * or from a text file of names, and each goes through AddFileToList; per-file failures are
  * collected into one message shown at the end. Remove, Clear and selection changes keep
  * fileListView's selection, formState and the button states in step, and the player is stopped
  * via UpdatePlayback before removing the file it has open. The list can be saved as a text file
  * of item names and loaded back, and the output folder box is validated, created or reverted to a
  * stored folder.
  */
 using System;
 using System.Drawing;
 using System.Windows.Forms;
 using System.IO;
 using System.Resources;
 using System.Text;
 using AlnoZa;
 using AlnoZa.AppFx;
 using AlnoZa.AppFxApi;
 using AlnoZa.Controls;
 using AlnoZa.PresetEditor;
 using AlnoZa.Utils;
 using AlnoZa.AVConverter;
 using AlnoZa.VideoUtils;
 using AlnoZa.ResourcesApp;
 
 namespace FreeVideoToApp
 {
 	public sealed partial class Main : DvsMain
 	{
         /// <summary>
         /// Tries every chosen file even if some fail, collects the failures in sbErr, then selects
         /// the last item and shows one combined error box.
         /// </summary>
         private void btnBrowseFiles_Click(object sender, EventArgs e)
         {
             openFileDialog.Multiselect = true;
             openFileDialog.RestoreDirectory = true;
             StringBuilder sbErr = new StringBuilder();
 
             if (openFileDialog.ShowDialog() == DialogResult.OK)
             {
                 UseWaitCursor = true;
                 this.Refresh();
                 Cursor.Current = Cursors.WaitCursor;
 
                 String[] Files = openFileDialog.FileNames;
                 // The list is disabled while adding when the resulting count would exceed ten,
                 // e.g. 4 existing plus 7 chosen gives 11.
                 if (Files.Length > 10 || Files.Length + fileListView.Items.Count > 10)
                 {
                     fileListView.Enabled = false;
                 }
 
                 for (int i = 0; i < Files.Length; i++)
                 {
                     try
                     {
                         AddFileToList(Files[i]);
                     }
                     catch (FileAdditionException ex)
                     {
                         // Each failed file gets a line naming it. An AlreadyExist error adds a
                         // second line, and any other error type is only logged.
                         E.AP(sbErr, R.Strings.IDSS_12_0099, FileNameToLongName(Files[i]));
                         switch (ex.ErrorType)
                         {
                             case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                 E.AP(sbErr, R.Strings.IDSS_12_0096);
                                 break;
                             default:
                                 if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                                 {
                                     AlnoZa.AppFx.LocalizableForm.Log.Error(("SERIOUS ERROR: AddFileToList:213 unknown FileAdditionException.ErrorType: " + ex.ToLongString()));
                                 }
                                 break;
                         }
                     }
                     catch (System.Exception ex)
                     {
                         // Any other exception still names the file for the user and logs the full
                         // path with the exception text.
                         E.AP(sbErr, R.Strings.IDSS_12_0099, FileNameToLongName(Files[i]));
                         if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                         {
                             AlnoZa.AppFx.LocalizableForm.Log.Error(
                                 String.Concat("SERIOUS ERROR: AddFileToList:225 \"", Files[i], "\" ",	ex.ToLongString()));
                         }
                     }
                 }
             }
 
             // This runs on every path, including a cancelled dialog, so a disabled list is always
             // enabled again.
             fileListView.Enabled = true;
 
             // Selects, focuses and scrolls to the last item in the list, after clearing any
             // earlier selection.
             if (fileListView.Items.Count > 0)
             {
                 int last = fileListView.Items.Count - 1;
                 fileListView.SelectedItems.Clear();
                 fileListView.Items[last].Selected = true;
                 fileListView.Focus();
                 fileListView.Items[last].Focused = true;
                 fileListView.EnsureVisible(last);
                 FrameAdjuster.Adjust();
             }
 
             Cursor.Current = Cursors.Default;
             UseWaitCursor = false;
 
             // The error box appears only after the wait cursor has been reset, and only if at
             // least one file failed.
             if (sbErr.Length > 0)
             {
                 ShowError(this, E.Ms(appExtender.Sprintf("MES_0041", null, this), sbErr.ToString()), R.Captions.IDS_12_0006, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
             }
 
             if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace("AddFiles:241");
 			// ItemsChanged is raised on every click, even when the dialog was cancelled.
 			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ItemsChanged.ToString(), this, null, null);
         }
 
         /// <summary>
         /// formState is the index of the single selected item, or -1 when nothing or more than one
         /// item is selected; e.g. two selected rows give -1 before RefreshButtonStates runs.
         /// </summary>
         private void UpdateFormState()
         {
             formState = -1;
             if (fileListView.Items.Count != 0 && fileListView.SelectedItems.Count == 1)
             {
                 formState = fileListView.SelectedItems[0].Index;
             }
             RefreshButtonStates();
         }
 
         private void btnRemove_Click(object sender, EventArgs e)
         {
             // BeginUpdate is matched by EndUpdate on both the early return and the normal path.
             fileListView.BeginUpdate();
             int count = fileListView.SelectedItems.Count;
             if (count < 1)
             {
                 fileListView.EndUpdate();
                 return;
             }
 
             // The first selected index is kept so that a nearby item can be selected after the
             // removal.
             int index = fileListView.SelectedItems[0].Index;
             // Always removes SelectedItems[0], because each Remove shrinks the selection. The
             // count taken beforehand bounds the loop.
             for (int i = 0; i < count; i++)
             {
                 // If the item being removed is the file open in the player, UpdatePlayback runs
                 // first, with audioTrackMenu as sender.
                 if (audioPlayer.FileName == fileListView.SelectedItems[0].Name)
                 {
                     UpdatePlayback(audioTrackMenu, new EventArgs());
                 }
                 fileListView.SelectedItems[0].Remove();
             }
 
             // Keeps the focused item selected. Otherwise it selects the old index, clamped to the
             // new end: removing items 3 and 4 of five leaves Count 3, so index 3 becomes 2.
             if (fileListView.Focused && fileListView.FocusedItem != null)
             {
                 fileListView.FocusedItem.Selected = true;
                 fileListView.FocusedItem.EnsureVisible();
             }
             else if (fileListView.Items.Count != 0)
             {
                 if (index >= fileListView.Items.Count)
                 {
                     index = fileListView.Items.Count - 1;
                 }
                 fileListView.Items[index].Focused = true;
                 fileListView.Items[index].Selected = true;
             }
 
             fileListView.Focus();
             fileListView.EndUpdate();
             FrameAdjuster.Adjust();
             UpdateFormState();
 
             if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled) AlnoZa.AppFx.LocalizableForm.Log.Trace("btnRemove_Click");
             appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ItemsChanged.ToString(), this, null, null);
         }
 
         /// <summary>
         /// Stops and disposes the playback timer and redraws the list. If the player is open, it
         /// closes it and puts the Play image back on the track menu.
         /// </summary>
         private void StopPlayback(object sender, EventArgs e)
         {
             playbackTimer.Stop();
             playbackTimer.Dispose();
             fileListView.Refresh(false);
             if (audioPlayer.IsOpen)
             {
                 audioPlayer.Close();
                 audioTrackMenu.Image = Properties.Resources.Play;
             }
         }
 
         /// <summary>
         /// Sets the first selected audio track id of the selected item's ConversionInfo to 0 and
         /// checks the clicked menu item. Does nothing when no item is selected.
         /// </summary>
         private void audioTrackMenuItem_Click(object sender, EventArgs e)
         {
             ConversionItem item = GetSelectedItem();
             if (item == null)
             {
                 return;
             }
 
             int trackId = 0;
             ConversionInfo info = (ConversionInfo)item.Info;
             info.SelectedAudioTrackIds[0] = trackId;
             (sender as ToolStripMenuItem).Checked = true;
         }
 
         /// <summary>
         /// Empties the list, then recomputes formState, which becomes -1, and the button states.
         /// </summary>
         private void btnClear_Click(object sender, EventArgs e)
         {
             fileListView.Items.Clear();
             FrameAdjuster.Adjust();
             UpdateFormState();
         }
 
 		/// <summary>
 		/// Writes the Name of each list item, one per line, to the file chosen in exportDialog.
 		/// </summary>
 		private void saveReportToolStripMenuItem_Click(object sender, EventArgs e)
 		{
             if (DialogResult.OK == exportDialog.ShowDialog(this))
             {
                 int ics = fileListView.Items.Count;
                 StringBuilder sb = new StringBuilder();
                 int i=0;
                 while (i < ics)
                 {
                     sb.AppendLine(fileListView.Items[i].Name);
                     i++;
                 }
 
                 StreamWriter sw = new StreamWriter(exportDialog.FileName);
                 try
                 {
                     sw.Write(sb.ToString());
                 }
                 finally
                 {
                     // The writer is closed in finally, so the file handle is released even if
                     // Write throws.
                     sw.Close();
                 }
             }
 		}
 
 		/// <summary>
 		/// Replaces the current list with the names read from the chosen file, adding each one
 		/// through AddFileToList with the same error collection as the browse handler.
 		/// </summary>
 		private void loadReportToolStripMenuItem_Click(object sender, EventArgs e)
         {
             if (DialogResult.OK == EhAntclEfA.ShowDialog(this))
             {
                 System.String LogFileName = EhAntclEfA.FileName;
                 StringBuilder sb = new StringBuilder();
                 System.IO.TextReader Reader;
                 Reader = new System.IO.StreamReader(LogFileName);
                 try
                 {
                 string s = "";
 
                 // The list is cleared only after the file has been opened, so if the StreamReader
                 // fails to open it, the existing list stays as it was.
                 btnClear_Click(sender, e);
 
                 // Reading stops at end of file, when ReadLine returns null, or at the first empty
                 // line. Lines after a blank line are not loaded.
                 while (!String.IsNullOrEmpty(s = ((System.String)(Reader.ReadLine()))))
                 {
                     try
                     {
                         AddFileToList(s);
                     }
                     catch (FileAdditionException ex)
                     {
                         E.AP(sb, R.Strings.IDSS_12_0099, FileNameToLongName(s));
                         switch (ex.ErrorType)
                         {
                             case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                 E.AP(sb, R.Strings.IDSS_12_0096);
                                 break;
                             default:
                                 if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                                 {
                                     AlnoZa.AppFx.LocalizableForm.Log.Error(("SERIOUS ERROR: AddFileToList:619 unknown FileAdditionException.ErrorType: " + ex.ToLongString()));
                                 }
                                 break;
                         }
                     }
                     catch (System.Exception ex)
                     {
                         E.AP(sb, R.Strings.IDSS_12_0099, FileNameToLongName(s));
                         if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                         {
                             AlnoZa.AppFx.LocalizableForm.Log.Error(
                                 String.Concat("SERIOUS ERROR: AddFileToList:635 \"", s, "\" ", ex.ToLongString()));
                         }
                     }
                 }
 
                 }
                 finally
                 {
                     // The reader is closed whether or not the loop completes.
                     Reader.Close();
                 }
                 if (sb.Length > 0)
                 {
                     // Here the header and the collected errors are joined with a CRLF line break.
                     ShowError(this, appExtender.Sprintf("MES_0041", null, this) + "\r\n" + sb.ToString(),
                        R.Captions.IDS_12_0006, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                 }
             }
         }
 
         /// <summary>
         /// Validates outputFolderBox, falling back to the folder stored under LastOutputFolder_PN
         /// when the text is unusable.
         /// </summary>
         private void btnChangeOutputDir_Click(object e, System.EventArgs o)
 		{
             String path = UserProps.GetString(LastOutputFolder_PN);
 			try
 			{
 				// The result is ignored. The call only probes the text, because IsPathRooted
 				// throws ArgumentException for some malformed paths.
 				Path.IsPathRooted(outputFolderBox.Text);
 			}
 			catch(ArgumentException Exc)
 			{
 				if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled) AlnoZa.AppFx.LocalizableForm.Log.Error("SERIOUS ERROR: btnChangeOutputDir_Click:663 " + Exc.ToLongString() + ". Restore path");
 				outputFolderBox.Text = path;
                 outputFolderBox.Tag = false;
 
 				return;
 			}
 
 			// Empty or relative text is reverted to the stored folder, and Tag is set to false.
 			if(outputFolderBox.Text == "" || !Path.IsPathRooted(outputFolderBox.Text))
 			{
 				outputFolderBox.Text = path;
                 outputFolderBox.Tag = false;
 			}
 
             // Goes on only when Tag holds a boxed true. Null or false means there is nothing new
             // to apply.
             if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
             {
                 return;
             }
 
             // If CreateDirectoryWithAlternate reports success, the text is saved to both the
             // registry and UserProps, and Tag is cleared.
             if (FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
             {
                 outputFolderBox.Tag = false;
                 registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
                 UserProps.Set(LastOutputFolder_PN, outputFolderBox.Text);
                 return;
             }
 
             // If it fails, the text is switched to appPersonalProfileDir when that directory
             // exists, and focus goes back to the box.
             if (Directory.Exists(appPersonalProfileDir))
             {
                 UserProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
 				outputFolderBox.Text = appPersonalProfileDir;
             }
             outputFolderBox.Focus();
         }
 	}
 }
