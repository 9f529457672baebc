/*
 * Event handlers and cleanup for the main conversion window. The preset handler fills the shared
 * formatProps bag with converter capabilities, runs the preset editor modally, then saves the
 * presets and rebuilds the category and preset combos. The options handler fills optionProps,
 * shows the options dialog, writes accepted values to the registry and notifies appExtender before
 * and after. Other handlers open the program's website or a local executable, toggle preview
 * playback, change file-list checks and selection, and close the window once a timer has run long
 * enough.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.AVConverter;
using AlnoZa.PresetEditor;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;
namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private void OnEditPresetClicked(object sender, EventArgs e)
        {
            // A null editor means no editor is available, so the handler leaves presets and combos
            // unchanged.
            IPresetEditor editor = GetPresetEditor();

            if (editor == null)
            {
                return;
            }

            // Both indices are taken before the editor runs so they can be restored after the
            // combos are rebuilt.
            int startCat = categoryComboBox.SelectedIndex;
            int tmpSelected = presetCombo.SelectedIndex;

            formatProps.Set(editor.SupportedVideoFormatsPN,
                CreateConverter().SupportedVideoFormats);
            formatProps.Set(editor.SupportedVideoCodecsPN,
                CreateConverter().SupportedVideoCodecs);

            // The extender is put into the props only when it is not the dummy, and only once, so
            // a value already stored is never overwritten.
            if (!(appExtender is DummyExtender))
            {
                if (!formatProps.ContainsKey(editor.AppExtenderPN))
                {
                    formatProps.Set(editor.AppExtenderPN, appExtender);
                }
            }

            formatProps.Set(editor.VideoExtensionsPN,
                CreateConverter().VideoExtensions);

            editor.Presets = presets;

            Preset tmpPreset;
            if (presetCombo.SelectedItem != null)
            {
                // Combo items wrap their preset in CustomListItem; with no selection, an empty
                // Preset is passed to the editor instead.
                tmpPreset = (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
            }
            else
            {
                tmpPreset = new Preset();
            }

            Preset newPreset;

            // The combos are rebuilt only when ShowModal returns true, but newPreset is still
            // checked afterwards whatever the result.
            if (editor.ShowModal(this, formatProps, tmpPreset, out newPreset))
            {
                presets = editor.Presets;
                presets.Save();

                LoadPresets2(categoryComboBox.SelectedIndex);

                categoryComboBox.Items.Clear();

                foreach (string strCategory in presets.Categories)
                {
                    categoryComboBox.Items.Add(strCategory);
                }

                // The old category index may exceed the rebuilt list. For example, with startCat 4
                // and only three categories left, selection falls back to category 0.
                if (startCat >= categoryComboBox.Items.Count)
                {
                    startCat = 0;
                }

                LoadCategories();
                categoryComboBox.SelectedIndex = startCat;

                // Only a previous index above zero that still exists is restored. For example,
                // tmpSelected 3 with two presets gives index 0, and an empty combo gives -1.
                if (tmpSelected < presetCombo.Items.Count && tmpSelected > 0)
                {
                    presetCombo.SelectedIndex = tmpSelected;
                }
                else
                {
                    presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;
                }

                presetCombo.EndUpdate();
                categoryComboBox.EndUpdate();
            }

            // Selecting the preset the editor returned runs after the restore above, so it
            // overrides the restored index.
            if (newPreset != null)
            {
                SelectPreset(newPreset);
            }
        }

        private void OnProgressTick(object sender, EventArgs e)
        {
            // Each tick adds the timer's interval to elapsedTicks, and the window closes once the
            // total passes selectedIndex. For example, a 500 ms interval and a limit of 1200
            // closes the window on the third tick.
            int modulo = (sender as System.Windows.Forms.Timer).Interval;

            elapsedTicks += modulo;

            if (elapsedTicks > selectedIndex)
            {
                Close();
            }
        }

        private void OnOptionsClick(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(StringResources.Resolver.GetString(4152));
            }

            // An empty value or either of the two resource strings forces the iTunes flag to
            // false; any other value reads the flag from ReadPlaylistFlag.
            string s = propman[iTunesPlaylistEnabled_PN];

            if (string.IsNullOrEmpty(s)
                || s == StringResources.Resolver.GetString(4200)
                || s == StringResources.Resolver.GetString(4214))
            {
                optionProps.Set(OptionsForm.ITunesInstalled_PN, false);
            }
            else
            {
                optionProps.Set(OptionsForm.ITunesInstalled_PN,
                    ReadPlaylistFlag());
            }

            optionProps.Set(
                Defs.PN.AvailableThemes.ToString(), availableThemes);

            optionProps.Set(
                Defs.PN.CurrentTheme.ToString(),
                themeLoader == null ? "" : themeLoader.Name);
            optionProps.Set(
                Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);

            optionProps.Set(
                Defs.PN.VersionStr.ToString(),
                versionStr);

            // This call is made before the before-change action and again when the dialog is
            // shown.
            GetOptionsForm();

            if (Log.IsTraceEnabled)
            {
                Log.Trace(StringResources.Resolver.GetString(4220));
            }

            // Listeners get BeforeConfigurationChanged before the dialog opens and
            // ConfigurationChanged after it closes, whether or not the user pressed OK.
            appExtender.DoAction(
                Defs.ACT.BeforeConfigurationChanged.ToString(),
                this,
                propsProvider,
                null);

            if (GetOptionsForm().ShowModal(optionProps) == DialogResult.OK)
            {
                ((IPropsSaveToHelper)optionProps).SaveTo(new RegistryPropsWriter(appRegKey));
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(StringResources.Resolver.GetString(4326));
            }

            appExtender.DoAction(
                Defs.ACT.ConfigurationChanged.ToString(),
                this,
                propsProvider,
                null);

            if (Log.IsDebugEnabled)
            {
                Log.Debug(StringResources.Resolver.GetString(4420));
            }
        }

        private void OnOutputExtensionChanged(object sender, EventArgs e)
        {
            // The name-format dialog is given the current preset's extension before it is shown.
            GetNameFormatForm().Extension = GetPresetExtension();
            GetNameFormatForm().ShowDialog(this);
        }

        private void OnAddFilesClick(object sender, EventArgs e)
        {
            IList<ConversionItem> items = BuildConversionItems(true);

            // If the tags dialog is cancelled, the built items are discarded and nothing is
            // assigned.
            if (!GetTagsForm().ShowModal(this, items))
            {
                return;
            }

            AssignSelectedItems(items);
        }

        private void OnFormClosing(object sender, CancelEventArgs e)
        {
        }

        private void OnOpenWebsiteClick(object sender, EventArgs e)
        {
            Process process;
            StringBuilder sb;
            string langId;
            process = new Process();
            // A local executable, when present, takes priority over the web page and receives the
            // UI culture name as its argument.
            process.StartInfo.FileName = Functions.GetAppPath(appAsmName);

            if (File.Exists(process.StartInfo.FileName))
            {
                process.StartInfo.Arguments = Thread.CurrentThread.CurrentUICulture.Name;
                process.Start();
                process.Dispose();
                return;
            }

            // Otherwise the URL is the site root, then a locale segment when a locale id exists
            // for the UI culture, then the program page path. Process.Start opens it with the
            // shell's default handler.
            sb
                = new StringBuilder(
                Programs.CompanyRootUrl);

            langId = LocaleUtils.GetDvsLocaleId(
                Thread.CurrentThread.CurrentUICulture.Name, false);

            if (!string.IsNullOrEmpty(langId))
            {
                sb.AppendFormat(
                    StringResources.Resolver.GetString(4468), langId);
            }

            sb.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

            Process.Start(sb.ToString());
        }

        private void OnCheckAllClick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.fileListView.Items)
            {
                item.Checked = true;
            }
        }

        private void OnStopTimerClick(object sender, EventArgs e)
        {
            pollTimer.Stop();
            // The selected index is refreshed right after polling stops.
            UpdateSelectedIndex();
        }

        private void OnMoveUpClick(object sender, MouseEventArgs e)
        {
            // This acts only when nothing is selected, and then selects the last item in the list.
            if (fileListView.SelectedIndices.Count != 0)
            {
                return;
            }

            if (fileListView.Items.Count > 0)
            {
                fileListView.SelectedIndices.Add(fileListView.Items.Count - 1);
            }
        }

        private void OnPreviewClick(object sender, EventArgs e)
        {
            string path = fileListView.Items[fileListView.SelectedIndices[0]].Text;

            // Anything that VideoDefs does not recognise as a video format is treated as audio.
            bool isAudioPath = !VideoDefs.IsVideoFormat(path);

            // When audio is already playing, a second click on an audio path acts as a stop and
            // resets the menu text.
            if (isAudioPath && audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                actionMenuItem.Text =
                    StringUtils.StringUtils.Get("An392A045");
                return;
            }

            // A video path closes any open player, then reopens it with the new file.
            if (!isAudioPath && audioPlayer.IsOpen)
            {
                audioPlayer.Close();
            }

            audioPlayer.Open(path);

            // The menu text changes only for audio playback; a failed open resets it to the same
            // text used after stopping.
            if (audioPlayer.IsOpen)
            {
                audioPlayer.Play(false);
                if (isAudioPath)
                {
                    actionMenuItem.Text =
                        StringUtils.StringUtils.Get("An392A024");
                }
            }
            else
            {
                actionMenuItem.Text =
                    StringUtils.StringUtils.Get("An392A045");
            }
        }

        private void OnRestartRequested(object sender, EventArgs e)
        {
            Restart(true);
        }

        private void OnPlaceholderEvent(object sender, EventArgs e)
        {
        }

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            // The designer's components are released only when disposing explicitly, and
            // base.Dispose runs in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
