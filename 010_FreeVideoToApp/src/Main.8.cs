/*
 * Event handlers for the main form: opening the options, preset and tags dialogs, launching help,
 * keeping the file list selected, playing the selected file and disposing the form. The options
 * handler fills optionProps from current state, brackets the modal dialog with two extension
 * actions, and writes the properties to the application registry key only when the dialog returns
 * OK. The play handler acts as a toggle: a second call on an open non-video file closes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using DialogResult = System.Windows.Forms.DialogResult;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Implementation

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigurationChanged(
            object sender,
            EventArgs e
        )
        {
            if (Log.IsDebugEnabled) Log.Debug(LocalStrings.StringLookup.GetString(4152));

            // The installed flag is resolved only when the stored playlist setting is non-empty
            // and differs from both looked-up strings; otherwise it is forced to false.
            string oldValue = propman[iTunesPlaylistEnabled_PN];

            if (!String.IsNullOrEmpty(oldValue)
                && (oldValue != LocalStrings.StringLookup.GetString(4200))
                && (oldValue != LocalStrings.StringLookup.GetString(4214)))
                optionProps.Set(OptionsForm.ITunesInstalled_PN, ResolveCachedFlag());
            else
                optionProps.Set(OptionsForm.ITunesInstalled_PN, false);

            optionProps.Set(AlnoZa.AppFxApi.Defs.PN.AvailableThemes.ToString(),
                             availableThemes);

            // With no theme loader the current theme is stored as a blank name rather than null.
            optionProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), (themeLoader != null)
                ? themeLoader.Name : "");

            optionProps.Set(AlnoZa.AppFxApi.Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);

            optionProps.Set(AlnoZa.AppFxApi.Defs.PN.VersionStr.ToString(),           versionStr);

            GetOptionsForm();

            if (Log.IsTraceEnabled) Log.Trace(LocalStrings.StringLookup.GetString(4220));

            // Extensions get the before action ahead of the dialog and the after action once it
            // closes, whether the user accepted or cancelled.
            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.BeforeConfigurationChanged.ToString(),
                                 this, profileProps, null);

            if (GetOptionsForm().ShowModal(optionProps) == DialogResult.OK)
                ((IPropsSaveToHelper) optionProps).SaveTo(new RegistryPropsWriter(appRegKey));

            if (Log.IsTraceEnabled) Log.Trace(LocalStrings.StringLookup.GetString(4326));

            appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ConfigurationChanged.ToString(),
                                 this, profileProps, null);

            if (Log.IsDebugEnabled) Log.Debug(LocalStrings.StringLookup.GetString(4420));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveDialogOpening(
            object sender,
            EventArgs e
        )
        {
            // The extension is assigned before ShowDialog so the preset form opens with the
            // current preset's extension.
            GetPresetForm().Extension = GetPresetExtension();
            GetPresetForm().ShowDialog(this);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConvertClick(
            object sender,
            EventArgs e
        )
        {
            // The tags form may edit the collected items; they are applied to the selection only
            // when it returns true.
            IList<ConversionItem> items = CollectConversionItems(true);

            if (GetTagsForm().ShowModal(this, items))
                AssignItemsToSelection(items);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormClosing2(
            object sender,
            CancelEventArgs e
        )
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHelpLinkClicked(
            object sender,
            EventArgs e
        )
        {
            // When the path from GetAppPath exists, that program starts with the UI culture name
            // as its argument and the method returns; otherwise the unstarted process is disposed
            // and a web URL is built instead.
            Process process = new Process();

            process.StartInfo.FileName = Functions.GetAppPath(appAsmName);

            if (File.Exists(process.StartInfo.FileName))
            {
                process.StartInfo.Arguments = Thread.CurrentThread.CurrentUICulture.Name;
                using (process) process.Start();
                return;
            }

            process.Dispose();

            StringBuilder builder = new StringBuilder(Programs.CompanyRootUrl);

            string locale_ = LocaleUtils.GetDvsLocaleId(Thread.CurrentThread.CurrentUICulture.Name, false);

            // For a culture that maps to no locale id, this step is skipped and the URL is just
            // the root followed by the program page part.
            if (!String.IsNullOrEmpty(locale_))
                builder.AppendFormat(LocalStrings.StringLookup.GetString(4468), locale_);

            builder.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

            // Only the returned Process object is disposed here; the started browser keeps
            // running.
            using (Process.Start(builder.ToString())) { }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectAllItemsClick(
            object sender,
            EventArgs e
        )
        {
            foreach (ListViewItem item_ in fileListView.Items)
            { item_.Selected = true; }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRefreshTimerTick(
            object sender,
            EventArgs e
        )
        {
            // The timer is stopped first, so each start produces a single sync and
            // SyncPlaybackState runs with the timer off.
            progressTimer.Stop();
            SyncPlaybackState();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFileListMouseUp(
            object sender,
            MouseEventArgs e
        ){
            // A click that leaves nothing selected reselects the last item, so a non-empty list
            // keeps a selection; with three items, index 2 is selected.
            if ((fileListView.SelectedIndices.Count == 0) && (fileListView.Items.Count > 0))
            {
                fileListView.SelectedIndices.Add(fileListView.Items.Count - 1);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPlayerUpdate(
            object sender,
            EventArgs e
        )
        {
            string path = (string)fileListView.SelectedItems[0].Tag;

            bool notVideo = !VideoDefs.IsVideoFormat(path);

            // A non-video file that is already open is closed and the menu text reset to play,
            // making the second call a stop.
            if (notVideo && audioPlayer.IsOpen)
            {
                audioPlayer.Close();

                aboutMenuItem.Text = GetPlayText();
                return;
            }

            // Any previously open file is closed before the selected path is opened, so only one
            // file plays at a time.
            if (audioPlayer.IsOpen) audioPlayer.Close();

            audioPlayer.Open(path);

            // If opening fails, the menu text goes back to play and nothing starts.
            if (!audioPlayer.IsOpen)
            {
                aboutMenuItem.Text = GetPlayText();
                return;
            }

            audioPlayer.Play(false);

            // Only non-video files switch the text to stop; for video files the text is left as it
            // was.
            if (notVideo) aboutMenuItem.Text = GetStopText();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRestartClick(
            object sender,
            EventArgs e
        )
        {
            Restart(true);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormShown(
            object sender,
            EventArgs e
        )
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(
            bool disposing
        )
        {
            // Designer components are released only on an explicit Dispose call, where disposing
            // is true, not from the finalizer path.
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        #endregion
    }
}
