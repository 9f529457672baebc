/*
 * Event handlers and cleanup for the main form, mostly acting on the file list view, a shared
 * audio player and a context menu item whose text tracks playback state. One handler starts a
 * local program if its executable exists and otherwise opens a web page. Others change the list
 * selection, or turn a timer into a single deferred call to UpdateSelectedIndex. Preview toggling
 * needs at least one selected item, and it keeps only one file open in the player.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
        #region Designer methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenProductPage(object e, System.EventArgs o)
        {
            {
                Process process = new System.Diagnostics.Process();
                StringBuilder url;
                // The path comes from appAsmName; when that executable is present it is started
                // with the current language id as its argument, and the web fallback below is
                // skipped.
                process.StartInfo.FileName = AlnoZa.Utils.Functions.GetAppPath(this.appAsmName);
                if (File.Exists(process.StartInfo.FileName)) {
                    process.StartInfo.Arguments = LocaleUtils.LanguageId;
                    process.Start();
                    return;
                }
                // The URL is built in three parts: the root address, an optional locale segment,
                // then the program's page path.
                url = new System.Text.StringBuilder(AlnoZa.Utils.Programs.CompanyRootUrl);
                string localeId = AlnoZa.Utils.LocaleUtils.GetDvsLocaleId(LocaleUtils.LanguageId, false);
                // If there is no locale id for the current language, no locale segment is added
                // and the default-language page is used.
                if (!string.IsNullOrEmpty(localeId)) {
                    url.AppendFormat(AlnoZa.Utils.Programs.LocaleUrlFormatSuffix, localeId);
                }
                url.Append(AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(AlnoZa.Utils.Programs.ID.FreeDVDVideoConverter));
                System.Diagnostics.Process.Start(url.ToString());
            }
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAllItems(object e, System.EventArgs o)
        {
            {
                foreach (ListViewItem item in this.fileListView.Items) {
                    item.Selected = true;
                };
            }
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick2(object e, System.EventArgs o)
        {
            {
                // Disabling the timer first makes each tick a one-shot, so UpdateSelectedIndex
                // runs once for each time the timer is enabled.
                this.autoSaveTimer.Enabled = false;
                UpdateSelectedIndex();
            }
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnListViewMouseDown(object e, System.Windows.Forms.MouseEventArgs o)
        {
            {
                // On an empty selection the last item is selected; with 3 items that is index 2.
                // An empty list is left as it is.
                if (this.fileListView.SelectedIndices.Count == 0) {
                    if (this.fileListView.Items.Count > 0)
                        this.fileListView.SelectedIndices.Add(this.fileListView.Items.Count - 1);
                };
            }
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TogglePreview(object e, System.EventArgs o)
        {
            {
                // SelectedIndices[0] needs at least one selected item. Only the first selected
                // item is previewed.
                string fileName = this.fileListView.Items[this.fileListView.SelectedIndices[0]].Text;
                bool isAudio = !AlnoZa.Utils.VideoDefs.IsVideoFormat(fileName);
                // A second toggle on an audio file that is already open acts as Stop and restores
                // the Play label.
                if (isAudio && this.audioPlayer.IsOpen) {
                    this.audioPlayer.Close();
                    this.contextMenuItem.Text = Resources.Play;
                    return;
                }
                // Any file that is still open is closed before the new one is opened. Video files
                // never change the label to Stop.
                if (this.audioPlayer.IsOpen) {
                    this.audioPlayer.Close();
                }
                this.audioPlayer.Open(fileName);
                if (this.audioPlayer.IsOpen) {
                    this.audioPlayer.Play(false);
                    if (isAudio) {
                        this.contextMenuItem.Text = Resources.Stop;
                    }
                } else {
                    // If the open fails, the label goes back to Play.
                    this.contextMenuItem.Text = Resources.Play;
                }
            }
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRestartClick(object e, System.EventArgs o)
        {
            #region Code

            Restart(true);

            #endregion Code
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIgnoredEvent(object e, System.EventArgs o)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        override protected void Dispose(bool disposing)
		{
            // Managed components are released only on an explicit dispose. The base class is
            // always given the call.
            if (disposing)
            {
            	if (components != null)
            	{
            		this.components.Dispose();
            	}
            }

            base.Dispose(disposing);
        }

        #endregion Designer methods
        
	}
}
