/*
 * Lazily builds and caches the main window's helper dialogs and services: progress, options, tags,
 * output-name format, preset editor and media tag writer. Each one is given the current AppTheme
 * and registered with locMgr so it follows culture changes. It also carries background conversion
 * events onto the UI thread. Item start, item completion and worker progress rewrite the progress
 * dialog's bars and its trailing text lines, and system theme changes are passed on to the preset
 * combo and the layout.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Media;
using System.Text;

using Microsoft.Win32;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using MessageBox = System.Windows.Forms.MessageBox;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region || METHODS ||

        /// <summary>
        /// The form is created on the first call and reused after that. It receives
        /// CancelProcessing as its cancel callback and this as its owner, and is added to locMgr
        /// only once.
        /// </summary>
        private FormProgress GetProgressForm()
        {
            if (progressForm == null)
            {
                progressForm = new FormProgress(CancelProcessing, this);
                progressForm.ShowProgressInCaption = false;
                progressForm.AppTheme = AppTheme;
                locMgr.Add(progressForm);
            }

            return progressForm;
        }

        private IMediaTagsWriter GetMediaTagsWriter()
        {
            if (mediaTagsWriter == null)
            {
                mediaTagsWriter = new AlnoZa.AVConverter.MediaTagsWriter();
                mediaTagsWriter.Init(workFolder);
                // The logger is attached only when Init on workFolder succeeded.
                if (mediaTagsWriter.Initialized)
                {
                    mediaTagsWriter.SetLogger(LocalizableForm.Log);
                }
            }

            // If Init failed, the field stays non-null, so later calls skip initialization and
            // return null every time.
            if (mediaTagsWriter != null && mediaTagsWriter.Initialized)
            {
                return mediaTagsWriter;
            }

            return null;
        }

        /// <summary>
        /// Unlike the other getters, this one does not cache; it looks the editor up in propman on
        /// every call. formatProps and toolTip are rebuilt on each call whether or not the editor
        /// was found, and null is returned when the lookup or the cast fails.
        /// </summary>
        private IPresetEditor GetPresetEditor()
        {
            presetEditor = this.propman.GetCodeObject(AlnoZa.AppFx.DvsMain.PresetEditor_PN) as IPresetEditor;
            if (presetEditor != null)
            {
                // The editor is cast to ILocalizable here, so a found editor must implement it.
                systemThemeChangedEvent += (presetEditor as ILocalizable).OnSystemThemeChanged;
                locMgr.Add(presetEditor as ILocalizable);
                presetEditor.AppTheme = AppTheme;
            }

            formatProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            toolTip = new System.Windows.Forms.ToolTip(components);

            return presetEditor;
        }

        private OptionsForm GetOptionsForm()
        {
            if (optionsForm == null)
            {
                optionsForm = new OptionsForm(this);
                optionsForm.AppTheme = AppTheme;
                optionsForm.CultureChanged += ApplyCulture;
                optionsForm.AppThemeChanged += ApplyTheme;
                optionsForm.CheckUpdatesClicked += OnCheckUpdatesClick;
                LocalizableForm.Log.Trace("create options dlg 2");
                // The extender gets the new form before it is registered with locMgr, so it can
                // modify the form first.
                appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
                locMgr.Add(optionsForm);
            }

            return optionsForm;
        }

        /// <summary>
        /// Scans every item in fileListView and returns true only when none has a taggable output
        /// name; an empty list gives true. Each item is cast to ConversionItem.
        /// </summary>
        private bool AreNoSelectedItemsTaggable()
        {
            bool res = false;
            foreach (ListViewItem item in fileListView.Items)
            {
                res = res || VideoDefs.IsTaggableFormat((item as ConversionItem).OutFileName);
            }

            return !res;
        }

        private TagsForm GetTagsForm()
        {
            if (tagsForm == null)
            {
                tagsForm = new TagsForm(LocalizableForm.Log);
                tagsForm.AppTheme = AppTheme;
                locMgr.Add(tagsForm);
                // appProps is recreated only when the tags form is first built.
                appProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return tagsForm;
        }

        // Удобный доступ к диалогу задания имени файла вывода
        private NameFormatForm GetNameFormatForm()
        {
            if (nameFormatForm == null)
            {
                // The dialog is given a key name made from PN_MI plus ".dlgpos", together with
                // appRegKey.
                nameFormatForm = new NameFormatForm(PN_MI + ".dlgpos", appRegKey, false);
                nameFormatForm.AppTheme = AppTheme;
                locMgr.Add(nameFormatForm);
            }

            return nameFormatForm;
        }

        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            #pragma warning disable 618
            base.OnSystemThemeChanged(visualStylesEnabled);
            presetCombo.AdjustTheme();
            RefreshThemeLayout(true);
            // Reads the visualStylesEnabled field after the base call, not the parameter.
            this.isClosing = !this.visualStylesEnabled;
            SetTheme(false);
        }

        /// <summary>
        /// First runs on the worker thread, where it updates the bars directly and calls
        /// SleepThread when the percentage reaches 100. It then re-invokes itself on the UI thread,
        /// where only total-progress states rewrite the caption.
        /// </summary>
        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressState state = e.UserState as ProgressState;

            if (InvokeRequired)
            {
                if (state.IsTotal)
                {
                    progressDlg.SetTotalProgress((int)state.Value);
                }
                else
                {
                    progressDlg.SetProgress((int)state.Value);
                }

                if (e.ProgressPercentage == 100)
                {
                    SleepThread(currentItemIndex);
                }

                this.Invoke(new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged), sender, e);
                return;
            }

            if (state.IsTotal)
            {
                StringBuilder text = new StringBuilder();
                // The localized format receives the total value and the title with version.
                text.AppendFormat(LocRm.GetString("DlgTextTotalProc"), state.Value, GetAppTitleWithVersion());
                Caption = text.ToString();
            }
        }

        private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
        {
            // Marshals to the UI thread, because progressDlg and the extender calls below touch
            // controls.
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), sender, e);
                return;
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace("[Main::onItemProcessed] start");
            }

            // The last argument is true when State carries a BasicErrorInfo, meaning the item
            // failed.
            appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], !((e.State as BasicErrorInfo) == null));

            BasicErrorInfo errInfo = e.State as BasicErrorInfo;
            if (errInfo != null)
            {
                // Removes the in-progress placeholder and the current-file line that OnItemStarted
                // added. They are replaced by an error line and a fresh placeholder.
                progressDlg.RemoveLastProcessString();
                progressDlg.RemoveLastProcessString();

                StringBuilder text = new StringBuilder(conversionItems[e.Index].FileName);

                MediaConvertionException ex = errInfo.Exc as MediaConvertionException;
                if (ex != null)
                {
                    VideoDefs.DVSConverterError errCode = (VideoDefs.DVSConverterError) ex.Code;
                    // Only INVALID_PRESET adds extra text, which names PRESET_NAME; any other
                    // error shows just the file name.
                    if (errCode == VideoDefs.DVSConverterError.INVALID_PRESET)
                    {
                        text.AppendFormat(LocRm.GetString("DlgTextInvalidPreset"), PRESET_NAME);
                    }
                }

                progressDlg.AddProcessString(new ProcessingString(text.ToString(), progressDlg.GetColor(ProgressColorKind.Error)));
                progressDlg.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace("[Main::onItemProcessed] exception: ");
            }
        }

        private void OnItemStarted(object sender, AlnoZa.Utils.EventArgs<int> e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<AlnoZa.Utils.EventArgs<int>>(OnItemStarted), sender, e);
                return;
            }

            // Drops the trailing placeholder and resets the bar to 1. It then adds the current
            // file line and a new placeholder, so after each start the list ends with a
            // placeholder.
            progressDlg.RemoveLastProcessString();
            progressDlg.SetProgress(1);
            progressDlg.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDlg.GetColor(ProgressColorKind.Current)));
            progressDlg.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
        }
        #endregion
    }
}
