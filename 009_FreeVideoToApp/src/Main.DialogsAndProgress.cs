/*
 * Builds the main window's helper dialogs and services on first request, and relays conversion
 * events to the progress dialog and window caption. Each Get/Create method caches its object in a
 * field, so event handlers are attached and localization and style registration happen once per
 * instance. The three event handlers may run on a worker thread; each marshals itself onto the UI
 * thread with Invoke before touching controls. OnItemStarted and OnItemProcessed share the
 * progress dialog's list of lines: each item leaves a current-file line followed by an in-progress
 * placeholder as the last two entries.
 */
namespace FreeVideoToApp
{
    using AlnoZa.AppFx;
    using AlnoZa.AppFxApi;
    using AlnoZa.AVConverter;
    using AlnoZa.Controls;
    using AlnoZa.DialogForms;
    using AlnoZa.PresetEditor;
    using AlnoZa.Utils;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public sealed partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FormProgress GetProgressForm()
        {
            if (progressForm == null)
            {
                // CancelProcessing is wired as the stop handler, so the dialog's stop action
                // cancels the running job.
                progressForm = new FormProgress(new FormProgress.StopProgressHandler(CancelProcessing), this);
                progressForm.ShowProgressInCaption = false;
                ApplyOwnerStyle(progressForm, GetOwnerStyle(this));
                locMgr.Add(progressForm);
            }
            return progressForm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IMediaTagsWriter GetMediaTagsWriter()
        {
            // Init runs only when the field is null. If it fails, the uninitialized writer stays
            // cached, so later calls return null without trying again.
            if (mediaTagsWriter == null)
            {
                mediaTagsWriter = new MediaTagsWriter();
                mediaTagsWriter.Init(appDataPath);
                if (mediaTagsWriter.Initialized)
                {
                    mediaTagsWriter.SetLogger(LocalizableForm.Log);
                }
            }
            // Callers get null rather than an unusable writer whenever initialization failed.
            if (mediaTagsWriter == null || !mediaTagsWriter.Initialized)
            {
                return null;
            }
            return mediaTagsWriter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IPresetEditor CreatePresetEditor()
        {
            if (presetEditor != null)
            {
                return presetEditor;
            }
            // Taken from the property manager by name; the as-cast yields null if the object does
            // not implement IPresetEditor.
            presetEditor = propman.GetCodeObject(PresetEditor_PN) as IPresetEditor;
            if (presetEditor != null)
            {
                // Theme and localization hookups need the editor, so they are skipped when it
                // could not be obtained.
                systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler((presetEditor as ILocalizable).OnSystemThemeChanged);
                locMgr.Add((ILocalizable)presetEditor);
                ApplyEditorStyle(presetEditor, GetOwnerStyle(this));
            }
            // These run even when the editor is null, so while it stays null each call creates a
            // fresh PropsProvider and ToolTip.
            cacheProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            toolTip = new ToolTip(components);
            return presetEditor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private OptionsForm GetOptionsForm()
        {
            if (optionsForm == null)
            {
                optionsForm = new OptionsForm(this);
                ApplyOwnerStyle(optionsForm, GetOwnerStyle(this));
                // Handlers are attached only inside this first-creation branch, so repeated calls
                // never subscribe twice.
                optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
                optionsForm.AppThemeChanged += new VoidStringDelegate(ChangeTheme);
                optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(OnCheckUpdatesClick);
                LocalizableForm.Log.Trace(StringResources.ImageResources.GetString(672));
                // Lets the app extender adjust the new form before it is registered for
                // localization.
                appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
                locMgr.Add(optionsForm);
            }
            return optionsForm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasNoTaggableFiles()
        {
            // Flags are OR-ed over every item, so an empty list also returns true. Each item's Tag
            // must be a ConversionItem.
            bool taggable = false;
            foreach (ListViewItem item in fileListView.Items)
            {
                taggable |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
            }
            return !taggable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TagsForm GetTagsForm()
        {
            if (tagsForm == null)
            {
                tagsForm = new TagsForm(LocalizableForm.Log);
                ApplyOwnerStyle(tagsForm, GetOwnerStyle(this));
                locMgr.Add(tagsForm);
                // fallbackProps is created together with the form, so it exists once the tags form
                // has been requested.
                fallbackProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            }
            return tagsForm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NameFormatForm GetNameFormatForm()
        {
            if (nameFormatForm == null)
            {
                nameFormatForm = new NameFormatForm(StringResources.ImageResources.GetString(760), appRegKey, false);
                ApplyOwnerStyle(nameFormatForm, GetOwnerStyle(this));
                locMgr.Add(nameFormatForm);
            }
            return nameFormatForm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);
            presetCombo.AdjustTheme();
            AdjustDropTarget(true);
            // Read after the base call, which is expected to have refreshed visualStylesEnabled,
            // so classic mode follows the new system setting.
            classicThemeActive = !this.visualStylesEnabled;
            SetTheme(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressState state = e.UserState as ProgressState;
            // On a worker thread the dialog bar is set directly, and then the caption update is
            // marshalled to the UI thread. A call that is already on the UI thread skips the bar
            // update and only refreshes the caption.
            if (this.InvokeRequired)
            {
                if (state.IsTotal)
                {
                    progressDialog.SetTotalProgress((int)state.Value);
                }
                else
                {
                    progressDialog.SetProgress((int)state.Value);
                }
                if (e.ProgressPercentage == 100)
                {
                    // At 100 percent the worker pauses for columnIndex milliseconds before
                    // marshalling.
                    Thread.Sleep(columnIndex);
                }
                // Invoke blocks the worker until the UI thread has handled the re-entrant call.
                this.Invoke(new EventHandler<ProgressChangedEventArgs>(OnProgressChanged), new object[] { sender, e });
                return;
            }
            if (state.IsTotal)
            {
                // Only total progress is shown in the caption. Per-item updates change nothing
                // here.
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(StringResources.ImageResources.GetString(766), state.Value, GetAppTitleWithVersion());
                this.Text = builder.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), new object[] { sender, e });
                return;
            }
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringResources.ImageResources.GetString(796));
            }
            // The last argument tells the extender whether the item failed, meaning a
            // BasicErrorInfo was supplied.
            appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], e.State as BasicErrorInfo != null);
            BasicErrorInfo state = e.State as BasicErrorInfo;
            if (state != null)
            {
                // Two removals drop the current-file line and the in-progress placeholder that
                // OnItemStarted added last.
                progressDialog.RemoveLastProcessString();
                progressDialog.RemoveLastProcessString();
                StringBuilder builder = new StringBuilder(conversionItems[e.Index].FileName);
                MediaConvertionException exc = state.Exc as MediaConvertionException;
                if (exc != null)
                {
                    VideoDefs.DVSConverterError code = (VideoDefs.DVSConverterError)exc.Code;
                    // Only INVALID_PRESET adds an explanation; other errors show just the file
                    // name.
                    if (code == VideoDefs.DVSConverterError.INVALID_PRESET)
                    {
                        builder.AppendFormat(StringResources.ImageResources.GetString(878), StringResources.ImageResources.GetString(894));
                    }
                }
                progressDialog.AddProcessString(new ProcessingString(builder.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
                // The placeholder is restored so that OnItemStarted's single removal still finds
                // it at the end.
                progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
            }
            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(StringResources.ImageResources.GetString(944));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnItemStarted(object sender, AlnoZa.Utils.EventArgs<int> e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<AlnoZa.Utils.EventArgs<int>>(OnItemStarted), new object[] { sender, e });
                return;
            }
            // Removes the trailing in-progress placeholder, then adds this item's line and a new
            // placeholder after it.
            progressDialog.RemoveLastProcessString();
            // Starts the per-item bar at 1 rather than 0.
            progressDialog.SetProgress(1);
            ProcessingString pstr = new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current));
            progressDialog.AddProcessString(pstr);
            progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
        }
    }
}
