/*
 * Lazily builds and caches the main form's helpers: the media tags writer, the progress, options,
 * filename-format and tags forms, and the preset editor. Each is created on first request, owned
 * by the main form and registered with locMgr so it follows culture changes. The conversion
 * worker's progress, item-started and item-processed events are marshalled onto the UI thread,
 * where they drive the progress dialog's process strings and the window caption. The item handlers
 * index conversionItems by the event's index, so that list must match the worker's item order
 * while a conversion runs.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Converter

        /// <summary>
        /// Creates the writer once and initializes it with LgrkeLUBrR, attaching the logger only
        /// after a successful Init. The instance stays cached even if Init fails, so later calls
        /// skip Init and keep returning null while Initialized stays false.
        /// </summary>
        IMediaTagsWriter GetMediaTagsWriter()
        {
            if (mediaTagsWriter == null)
            {
                mediaTagsWriter = new MediaTagsWriter();

                if (mediaTagsWriter != null)
                {
                    mediaTagsWriter.Init(LgrkeLUBrR);

                    if (mediaTagsWriter.Initialized)
                    {
                        mediaTagsWriter.SetLogger(LocalizableForm.Log);
                    }
                }
            }

            // Callers get null rather than an uninitialized writer, so a null result means tags
            // cannot be written.
            if (mediaTagsWriter == null || !mediaTagsWriter.Initialized)
            {
                return null;
            }

            return mediaTagsWriter;
        }
        #endregion


        FormProgress GetProgressForm()
        {
            if (progressForm == null)
            {
                // The progress form receives CancelProcessing and this form, and its caption
                // progress is turned off; totals are shown in the main form's caption instead.
                progressForm = new FormProgress(CancelProcessing, this);
                progressForm.ShowProgressInCaption = false;
                SetOwner(progressForm, Text);
                locMgr.Add(progressForm);
            }

            return progressForm;
        }

        OptionsForm GetOptionsForm()
        {
            // Handlers are subscribed only when the form is first created, so repeated calls never
            // attach ApplyCulture, LoadTheme or OnCheckUpdatesRequested twice.
            if (optionsForm == null)
            {
                optionsForm = new OptionsForm(this);
                SetOwner(optionsForm, Text);
                optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
                optionsForm.AppThemeChanged += new VoidStringDelegate(LoadTheme);
                optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(OnCheckUpdatesRequested);
                LocalizableForm.Log.Trace("Options form was created");
                // The extender gets the ModifyOptionsForm action with the new form once, before
                // the form is registered for localization.
                appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
                locMgr.Add(optionsForm);
            }

            return optionsForm;
        }

        NameFormatForm GetNameFormatForm()
        {
            if (CMLkEXRAIF == null)
            {
                CMLkEXRAIF = new NameFormatForm(DvsStrings.DefaultFilenameFormatRule, appRegKey, false);
                SetOwner(CMLkEXRAIF, Text);
                locMgr.Add(CMLkEXRAIF);
            }

            return CMLkEXRAIF;
        }

        TagsForm GetTagsForm()
        {
            if (tagsForm == null)
            {
                tagsForm = new TagsForm(LocalizableForm.Log);
                SetOwner(tagsForm, Text);
                locMgr.Add(tagsForm);
                // defaultSettings gets a new registry-backed provider only on this first creation.
                defaultSettings = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return tagsForm;
        }


        IPresetEditor GetPresetEditor()
        {
            if (presetEditor != null)
            {
                return presetEditor;
            }

            // If the lookup yields nothing or an object that is not an IPresetEditor, null is
            // returned and the lookup repeats on the next call.
            presetEditor = propman.GetCodeObject(PresetEditor_PN) as IPresetEditor;

            if (presetEditor != null)
            {
                this.systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler(((ILocalizable)presetEditor).OnSystemThemeChanged);
                locMgr.Add((ILocalizable)presetEditor);
                SetOwner(presetEditor, Text);
            }

            // These run after every lookup, whether or not an editor was found.
            cacheSettings = new PropsProvider(new RegistryPropsReader(appRegKey));
            toolTip = new ToolTip(components);

            return presetEditor;
        }


        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);

            presetCombo.AdjustTheme();
            ApplyThemeState(true);
            isBusy = !this.visualStylesEnabled;
            SetTheme(false);
        }

        #region Converting Events

        void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressState progressState = e.UserState as ProgressState;

            // On a worker thread, the dialog's item or total progress is set directly from Value
            // cast to int, and the same event is then posted to the UI thread. The UI-thread pass
            // only rewrites the caption, and only for total progress.
            if (InvokeRequired)
            {
                if (!progressState.IsTotal)
                {
                    progressDialog.SetProgress((int)progressState.Value);
                }
                else
                {
                    progressDialog.SetTotalProgress((int)progressState.Value);
                }

                if (e.ProgressPercentage == 100)
                {
                    // At 100 percent the worker thread sleeps for lastIndex milliseconds before
                    // posting.
                    Thread.Sleep(lastIndex);
                }

                BeginInvoke(new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged), new object[] { sender, e });
                return;
            }

            if (progressState.IsTotal)
            {
                StringBuilder sb = new StringBuilder();
                // The total value and the title with version fill the CompleteJobs format string.
                sb.AppendFormat(DvsStrings.CompleteJobs, progressState.Value,
                    GetAppTitleWithVersion());

                Text = sb.ToString();
            }
        }

        void OnItemProcessed(object sender, ItemProcessedEventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                // BeginInvoke is asynchronous, so the worker does not wait for the UI to update.
                BeginInvoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), new object[] { sender, eventArgs });
                return;
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTable.dm(796));
            }

            BasicErrorInfo errorInfo = eventArgs.State as BasicErrorInfo;

            // The extender is told the item finished; the last argument is true when the item
            // failed.
            appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[eventArgs.Index], errorInfo != null);

            if (errorInfo != null)
            {
                // Both calls are needed: they drop the in-progress marker and the current-file
                // line added by OnItemStarted. These are replaced by the file name in the error
                // color and a new marker.
                progressDialog.RemoveLastProcessString();
                progressDialog.RemoveLastProcessString();

                StringBuilder stringBuilder = new StringBuilder(conversionItems[eventArgs.Index].FileName);

                MediaConvertionException exception = errorInfo.Exc as MediaConvertionException;
                // Only an INVALID_PRESET converter error gets an extra explanation appended to the
                // file name.
                if (exception != null && (VideoDefs.DVSConverterError)exception.Code == VideoDefs.DVSConverterError.INVALID_PRESET)
                {
                    stringBuilder.AppendFormat(StringTable.dm(878), StringTable.dm(894));
                }

                progressDialog.AddProcessString(new ProcessingString(stringBuilder.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
                progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringTable.dm(944));
            }
        }

        void OnItemStarted(object sender, EventArgs<int> e)
        {
            if (InvokeRequired)
            {
                // Unlike the other handlers this uses Invoke, so the worker blocks until the
                // dialog shows the new item.
                Invoke(new EventHandler<EventArgs<int>>(OnItemStarted), new object[] { sender, e });
                return;
            }

            // Replaces the trailing in-progress marker with the file name in the current color,
            // followed by a fresh marker, after resetting progress to 1.
            progressDialog.RemoveLastProcessString();

            progressDialog.SetProgress(1);
            progressDialog.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
            progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
        }

        #endregion

        bool HasTaggableItems()
        {
            bool rv = false;
            foreach (ListViewItem item in fileListView.Items)
            {
                // OR-ing means rv is true if any item's output file name is in a taggable format;
                // the method returns the negation of that flag, and true for an empty list.
                rv |= VideoDefs.IsTaggableFormat((item as ConversionItem).OutFileName);
            }

            return !rv;
        }
    }
}
