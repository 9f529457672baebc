/*
 * Event handlers for a form partial that manage a list of input files and the output folder
 * setting. Files come into fileList from an open-file dialog or a saved list file, and each goes
 * through AddFileToList. Failures are collected into one message box, not shown one per file.
 * Handlers that add or remove files refresh FbmX9FTamo, update xo1XOQuttm through
 * UpdateSelectionIndex, and notify appExtender with ItemsChanged. The output folder box uses its
 * Tag as a flag that the user edited it, and validation only creates and persists a rooted, edited
 * path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AppFxApi.Defs;
using System.Runtime.CompilerServices;

namespace FreeVideoToApp
{
    public sealed partial class Main: DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFilesFromDialog(object e, EventArgs o)
        {
            addFilesDialog.Multiselect = true;
            addFilesDialog.RestoreDirectory = true;
            StringBuilder notAdded = new StringBuilder();

            if (addFilesDialog.ShowDialog() == DialogResult.OK)
            {
                UseWaitCursor = true;
                Update();
                Cursor.Current = Cursors.WaitCursor;

                string[] fileNames = addFilesDialog.FileNames;
                // Hides the list while adding if the final count would pass 10, to avoid
                // repainting per item; e.g. 4 listed plus 7 chosen gives 11, so the list is
                // hidden.
                if (fileNames.Length > 10 || fileNames.Length + fileList.Items.Count > 10)
                {
                    fileList.Visible = false;
                }

                for (int i = 0; i < fileNames.Length; i++)
                {
                    string fileName = fileNames[i];
                    try
                    {
                        // Each file is added on its own, so one failure skips only that file and
                        // its name is appended to notAdded.
                        AddFileToList(fileName);
                    }
                    catch (FileAdditionException exc)
                    {
                        notAdded.AppendFormat(Loader.NativeLoader.DecryptString(3478), Path.GetFileName(fileName));
                        // Duplicates get extra text in the user message; other addition errors are
                        // logged instead.
                        if (exc.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
                        {
                            notAdded.Append(Loader.NativeLoader.DecryptString(3490));
                        }
                        else if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                        {
                            AlnoZa.AppFx.LocalizableForm.Log.Error(string.Concat(Loader.NativeLoader.DecryptString(3538), exc.Message));
                        }
                    }
                    catch (Exception exc)
                    {
                        notAdded.AppendFormat(Loader.NativeLoader.DecryptString(3588), Path.GetFileName(fileName));
                        if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                        {
                            AlnoZa.AppFx.LocalizableForm.Log.Error(string.Concat(Loader.NativeLoader.DecryptString(3600), fileName, Loader.NativeLoader.DecryptString(3634), exc.Message));
                        }
                    }
                }
            }

            // Runs even when the dialog was cancelled, so the list is never left hidden.
            fileList.Visible = true;
            if (fileList.Items.Count > 0)
            {
                // Selects, focuses and scrolls to the last item, which after an add is the newest
                // file.
                int lastIndex = fileList.Items.Count - 1;
                fileList.SelectedItems.Clear();
                fileList.Items[lastIndex].Selected = true;
                fileList.Focus();
                fileList.Items[lastIndex].Focused = true;
                fileList.EnsureVisible(lastIndex);
                FbmX9FTamo.Invalidate();
            }
            Cursor.Current = Cursors.Default;
            UseWaitCursor = false;

            if (notAdded.Length > 0)
            {
                MessageBox.Show(this, string.Concat(Environment.NewLine, Loader.NativeLoader.DecryptString(3644), notAdded.ToString()), Loader.NativeLoader.DecryptString(3652), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(Loader.NativeLoader.DecryptString(3670));
            }
            // Raised on every call, including a cancelled dialog.
            appExtender.DoAction(ACT.ItemsChanged.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSelectionIndex()
        {
            // -1 unless exactly one item is selected, in which case it holds that item's index.
            xo1XOQuttm = -1;
            if (fileList.Items.Count != 0 && fileList.SelectedItems.Count == 1)
            {
                xo1XOQuttm = fileList.SelectedItems[0].Index;
            }
            UpdateButtonStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveSelectedFiles(object e, EventArgs o)
        {
            fileList.BeginUpdate();
            int selectedCount = fileList.SelectedItems.Count;
            // Early exit still calls EndUpdate to balance the BeginUpdate above.
            if (selectedCount < 1)
            {
                fileList.EndUpdate();
                return;
            }

            // Index of the first selected item, kept so a nearby item can be selected after
            // removal.
            int index = fileList.SelectedItems[0].Index;
            // Always takes SelectedItems[0], because removing an item shifts the remaining
            // selection down; the loop runs once per originally selected item.
            for (int i = 0; i < selectedCount; i++)
            {
                // If the item being removed is the file loaded in audioPlayer, PlayVideoFile is
                // invoked as if from clearMenuItem before removal.
                if (string.Equals(audioPlayer.FileName, fileList.SelectedItems[0].Name))
                {
                    PlayVideoFile(clearMenuItem, new EventArgs());
                }
                fileList.SelectedItems[0].Remove();
            }

            if (fileList.Focused && fileList.FocusedItem != null)
            {
                fileList.FocusedItem.Selected = true;
                fileList.FocusedItem.EnsureVisible();
            }
            else if (fileList.Items.Count != 0)
            {
                // Clamps to the new last item; e.g. removing items 3 and 4 from 5 leaves 3 items,
                // so index 3 becomes 2.
                if (index >= fileList.Items.Count)
                {
                    index = fileList.Items.Count - 1;
                }
                fileList.Items[index].Focused = true;
                fileList.Items[index].Selected = true;
            }

            fileList.Focus();
            fileList.EndUpdate();
            FbmX9FTamo.Invalidate();
            UpdateSelectionIndex();
            if (AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
            {
                AlnoZa.AppFx.LocalizableForm.Log.Trace(Loader.NativeLoader.DecryptString(3742));
            }
            appExtender.DoAction(ACT.ItemsChanged.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPollTimerTick(object e, EventArgs o)
        {
            // Stopping and starting restarts the timer's interval from this tick.
            refreshTimer.Stop();
            refreshTimer.Start();
            fileList.Refresh(false);
            // Closes any open audio and resets the menu icon to the play image.
            if (audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                clearMenuItem.Image = Properties.Resources.Play;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyAudioTrackSelection(object e, EventArgs o)
        {
            // Does nothing unless GetSingleSelectedItem returns an item.
            AlnoZa.Utils.ConversionItem item = GetSingleSelectedItem();
            if (item == null)
            {
                return;
            }

            // Writes 0 into the first slot of SelectedAudioTrackIds, then checks the menu item
            // that raised the event.
            int trackId = 0;
            AlnoZa.Utils.ConversionInfo info = (AlnoZa.Utils.ConversionInfo)item.Info;
            info.SelectedAudioTrackIds[0] = trackId;
            (e as ToolStripMenuItem).Checked = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SyncSelectionState(object e, EventArgs o)
        {
            // Empties the whole list, then refreshes FbmX9FTamo and the selection index, which
            // becomes -1.
            fileList.Items.Clear();
            FbmX9FTamo.Invalidate();
            UpdateSelectionIndex();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveListToFile(object e, EventArgs o)
        {
            if (saveDialog.ShowDialog(this) == DialogResult.OK)
            {
                int count = fileList.Items.Count;
                StringBuilder list = new StringBuilder();
                // Each item's Name is written using the same per-item format string, in list
                // order.
                for (int i = 0; i < count; i++)
                {
                    list.AppendFormat(Loader.NativeLoader.DecryptString(3814), fileList.Items[i].Name);
                }

                StreamWriter writer = new StreamWriter(saveDialog.FileName);
                writer.Write(list.ToString());
                writer.Close();
            }
        }

        /// <summary>
        /// Replaces the current list with the paths read from a file, one per line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadListFromFile(object e, EventArgs o)
        {
            if (loadListDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Clears the existing list first, so the loaded file replaces it rather than adding to
            // it.
            SyncSelectionState(e, o);
            StringBuilder notAdded = new StringBuilder();
            TextReader reader = new StreamReader(loadListDialog.FileName);
            try
            {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Blank lines are skipped.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                try
                {
                    AddFileToList(line);
                }
                catch (FileAdditionException exc)
                {
                    notAdded.AppendFormat(Loader.NativeLoader.DecryptString(3828), Path.GetFileName(line));
                    if (exc.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
                    {
                        notAdded.Append(Loader.NativeLoader.DecryptString(3840));
                    }
                    else if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                    {
                        AlnoZa.AppFx.LocalizableForm.Log.Error(string.Concat(Loader.NativeLoader.DecryptString(3890), exc.Message));
                    }
                }
            }
            }
            finally
            {
                reader.Close();
            }

            if (notAdded.Length > 0)
            {
                MessageBox.Show(string.Concat(Environment.NewLine, Loader.NativeLoader.DecryptString(3940), notAdded.ToString()), Application.ProductName);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateOutputFolder(object e, EventArgs o)
        {
            string lastFolder = settings.GetString(LastOutputFolder_PN);
            try
            {
                // Called only for its exception: an ArgumentException here reverts the box to the
                // last saved folder.
                Path.IsPathRooted(outputFolderBox.Text);
            }
            catch (ArgumentException exc)
            {
                if (AlnoZa.AppFx.LocalizableForm.Log.IsErrorEnabled)
                {
                    AlnoZa.AppFx.LocalizableForm.Log.Error(string.Concat(Loader.NativeLoader.DecryptString(3946), exc.Message, Loader.NativeLoader.DecryptString(4058)));
                }
                outputFolderBox.Text = lastFolder;
                outputFolderBox.Tag = false;
                return;
            }

            // Empty or relative paths also revert to the last saved folder and clear the edited
            // flag.
            if (string.Equals(outputFolderBox.Text, "") || !Path.IsPathRooted(outputFolderBox.Text))
            {
                outputFolderBox.Text = lastFolder;
                outputFolderBox.Tag = false;
            }

            // Continues only when the Tag says the box was edited and nothing above reverted it.
            if (outputFolderBox.Tag == null || !(bool)outputFolderBox.Tag)
            {
                return;
            }

            // On success, the edited flag is cleared and the folder is stored in both the registry
            // and settings.
            if (AlnoZa.Utils.FileUtils.CreateDirectoryWithAlternate(outputFolderBox.Text, appPersonalProfileDir))
            {
                outputFolderBox.Tag = false;
                registry.SetValueSafe(LastOutputFolder_PN, outputFolderBox.Text);
                settings.Set(LastOutputFolder_PN, outputFolderBox.Text);
                return;
            }

            // If creation failed, falls back to the personal profile folder when it exists; Tag
            // stays true on this path, so the next validation tries again.
            if (Directory.Exists(appPersonalProfileDir))
            {
                settings.Set(LastOutputFolder_PN, appPersonalProfileDir);
                outputFolderBox.Text = appPersonalProfileDir;
            }
            outputFolderBox.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOutputFolderKeyDown(object e, KeyEventArgs o)
        {
            // Any key except Tab marks the box as edited, so moving focus alone does not trigger
            // creation.
            if (o.KeyCode != Keys.Tab)
            {
                outputFolderBox.Tag = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCategoryChanged(object e, EventArgs o)
        {
            // Reloads presets for the chosen category and stores its index in settings.
            LoadPresets2((e as ComboBox).SelectedIndex);
            settings.Set(LastCategoryIndex_PN, (e as ComboBox).SelectedIndex);
        }
    }
}
