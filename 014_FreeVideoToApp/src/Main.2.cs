/*
 * Lazily builds and caches the helper objects the main form depends on (tag writer, preset editor,
 * option, name-format and tag forms), reacts to system theme changes, and relays a background
 * conversion's progress, per-item results and current-item changes into the progress dialog. Each
 * Get method creates its object once, themes it and registers it with locMgr so later culture and
 * theme changes reach it. The worker-thread handlers each use InvokeRequired and Invoke, so their
 * dialog and log updates run on the UI thread. OnCurrentItemChanged and OnItemProcessed both edit
 * the tail of the progress dialog's string list and rely on the layout the other leaves behind.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.PresetEditor;
using AlnoZa.AppFx;
using Res = AlnoZa.Resources.Resources;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Overloaded methods

        #region IMediaTagsWriter
        /// <summary>
        /// Returns the cached writer only when its Init succeeded, and null otherwise. If Init
        /// fails, the field stays set, so later calls skip creation and keep returning null. The
        /// logger is attached only after a successful Init.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IMediaTagsWriter GetTagsWriter()
        {
            if (null == this.mediaTagsWriter)
            {                    
                this.mediaTagsWriter = new AlnoZa.AVConverter.MediaTagsWriter();

                if (null != this.mediaTagsWriter)
                {                                                            
                    this.mediaTagsWriter.Init(this.converterSettingsPath);

                    if (this.mediaTagsWriter.Initialized)
                    {
                        this.mediaTagsWriter.SetLogger(LocalizableForm.Log);
                    }
                }
            }

            if (null == this.mediaTagsWriter || !this.mediaTagsWriter.Initialized)
            {
                return null;
            }
           
            return mediaTagsWriter;
        }
        #endregion

        #region IPresetEditor
        /// <summary>
        /// Fetches the editor from propman on every call. When found, it subscribes the editor to
        /// theme changes, registers it for localization and initializes it with the current
        /// dark-theme flag. presetProps and toolTip are replaced on every call, whether or not an
        /// editor was found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IPresetEditor GetPresetEditor()
        {
            this.presetEditor = this.propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;

            if (null != this.presetEditor)
            {
                this.systemThemeChangedEvent += (this.presetEditor as ILocalizable).OnSystemThemeChanged;
                this.locMgr.Add(this.presetEditor as ILocalizable);
                this.presetEditor.Init(this.isSystemThemeDark);
            }

            this.presetProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
            this.toolTip = new ToolTip(this.ufotDyHRVA);

            return this.presetEditor;
        }
        #endregion

        #region Options form
        /// <summary>
        /// Created once. The culture, theme and update-check handlers are wired only on first
        /// creation, so they are not attached twice. The extender's ModifyOptionsForm action runs
        /// before the form is registered with locMgr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OptionsForm GetOptionsForm()
        {
            if (null == this.optionsForm)
            {
                this.optionsForm = new OptionsForm(this);
                this.SetTheme(this.optionsForm, this.isSystemThemeDark);
                this.optionsForm.CultureChanged += new VoidStringDelegate(this.ApplyCulture);
                this.optionsForm.AppThemeChanged += new VoidStringDelegate(this.ApplyTheme);
                this.optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(this.OnCheckForUpdatesClick);
                LocalizableForm.Log.Trace(Res.IDS_DBG_FETCHING_FROM_CACHE);
                this.appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), this.optionsForm, null, null);
                this.locMgr.Add(this.optionsForm);
            }

            return this.optionsForm;
        }
        #endregion
        
        #region NameFormatForm
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NameFormatForm GetNameFormatForm()
        {
            if (null == this.nameFormatForm)
            {
                // Passes a fixed string, the application registry key and false to the form.
                this.nameFormatForm = new NameFormatForm("FF29A2694FBC4366AACBCC27DC28A9D8", this.appRegKey, false);
                SetTheme(this.nameFormatForm, this.isSystemThemeDark);
                this.locMgr.Add(this.nameFormatForm);            
            }
            return nameFormatForm;
        }
        #endregion
        
        #region Tags form
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TagsForm GetTagsForm()
        {
            if (null == this.tagsForm)
            {
                this.tagsForm = new TagsForm(LocalizableForm.Log);            
                SetTheme(this.tagsForm, this.isSystemThemeDark);
                this.locMgr.Add(this.tagsForm);                    
                // fallbackProps is created together with the form, so it is only set after the
                // first call.
                this.fallbackProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return tagsForm;
        }
        #endregion

        #region SystemThemeChanged handler
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            // The base handler runs first. isClassicTheme is then read from the
            // visualStylesEnabled field, not from the parameter.
            base.OnSystemThemeChanged(visualStylesEnabled);
            this.presetCombo.AdjustTheme();
            this.ApplyTheme(true);
            this.isClassicTheme = !this.visualStylesEnabled;
            this.SetTheme(false);
        }
        #endregion

        #endregion

        #region GUI Event Handlers

        #region Worker thread event handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConversionProgress(object sender, ProgressChangedEventArgs e)
        {
            // Assumes UserState is always a ProgressState. IsTotal chooses between the overall bar
            // and the per-item bar.
            ProgressState   state = e.UserState as ProgressState;

            if (this.InvokeRequired)
            {
                if (state.IsTotal)
                {
                    // On the worker thread the dialog bar is set directly from state.Value cast to
                    // int, before the call is marshalled.
                    this.progressDialog.SetTotalProgress((int)state.Value);
                }
                else
                {
                    this.progressDialog.SetProgress((int)state.Value);
                }

                if (100 == e.ProgressPercentage)
                {
                    this.bd(this.progressValue);
                }

                EventHandler<ProgressChangedEventArgs> d = 
                    new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgress);
                // Invoke blocks the worker until the UI-thread pass below finishes. That pass only
                // logs, and only for total progress.
                this.Invoke(d, new Object[] { sender, e });
            }
            else if (state.IsTotal)
            {
                StringBuilder   sbuf = new StringBuilder();

                // Formats the total value and the versioned app title into a log line, for example
                // a total of 40 gives the progress text with 40 in it.
                sbuf.AppendFormat(Res.IDS_STR_CONV_PROGRESS, state.Value, this.GetAppTitleWithVersion());
                this.TxtToLog(sbuf.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler<ItemProcessedEventArgs> d = 
                    new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
                this.Invoke(d, new Object[] { sender, e });
            }
            else
            {
                if (LocalizableForm.Log.IsTraceEnabled)
                {
                    LocalizableForm.Log.Trace("Item processed");
                }

                // Lets the extender react to each finished item, passing the source item and a
                // flag that is true when the item failed.
                this.appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, this.AtAtspdWZf[e.Index], e.State is BasicErrorInfo);

                if (e.State is BasicErrorInfo)
                {
                    BasicErrorInfo  info = e.State as BasicErrorInfo;

                    // After OnCurrentItemChanged the list ends with [file name, in-progress
                    // marker]. Both are removed here, so the failed file can be re-added in the
                    // error colour.
                    this.progressDialog.RemoveLastProcessString();
                    this.progressDialog.RemoveLastProcessString();

                    StringBuilder           sbuf = new StringBuilder(this.AtAtspdWZf[e.Index].FileName);
                    MediaConvertionException    mce = info.Exc as MediaConvertionException;

                    if (null != mce)
                    {
                        // The exception code is cast to the converter error enum. Only
                        // INVALID_PRESET adds extra text; other errors show just the file name.
                        VideoDefs.DVSConverterError error = (VideoDefs.DVSConverterError)mce.Code;

                        if (VideoDefs.DVSConverterError.INVALID_PRESET == error)
                        {
                            sbuf.AppendFormat(Res.IDS_FMT_STR_INVALID_PRESET, Res.IDS_STR_INVALID_PRESET);
                        }
                    }

                    this.progressDialog.AddProcessString(new ProcessingString(sbuf.ToString(), this.progressDialog.GetColor(ProgressColorKind.Error)));
                    // Puts back a trailing in-progress marker, which OnCurrentItemChanged expects
                    // to remove for the next item.
                    this.progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
                }

                if (LocalizableForm.Log.IsTraceEnabled)
                {
                    LocalizableForm.Log.Trace(Res.IDS_STR_CONVERTED_OK);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCurrentItemChanged(object sender, EventArgs<int> e)
        {
            if (this.InvokeRequired)
            {
                EventHandler<EventArgs<int>> d = new EventHandler<EventArgs<int>>(this.OnCurrentItemChanged);
                this.Invoke(d, new Object[] { sender, e });
            }
            else
            {
                // Removes the trailing in-progress marker, resets the item bar to 1, then adds the
                // new file name in the current colour and a fresh marker. For example, [a, marker]
                // becomes [a, b, marker].
                this.progressDialog.RemoveLastProcessString();
                this.progressDialog.SetProgress(1);
                this.progressDialog.AddProcessString(new ProcessingString(this.AtAtspdWZf[e.Value].FileName, 
                    this.progressDialog.GetColor(ProgressColorKind.Current)));

                this.progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));

            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasNoTaggableFiles()
        {            
            bool    taggable = false;            

            // ORs across all rows, so a single taggable output name makes the result false. An
            // empty list returns true. Each row's Tag must be a ConversionItem.
            for (int i = 0; i < this.fileListView.Items.Count; i++)
            {
                ConversionItem  item = this.fileListView.Items[i].Tag as ConversionItem;
                taggable |= VideoDefs.IsTaggableFormat(item.OutFileName);
            }

            return !taggable;
        }
        #endregion
    }
}
