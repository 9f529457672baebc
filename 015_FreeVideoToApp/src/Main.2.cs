namespace FreeVideoToApp
{
    /// <summary>It is the core of tool. It implemented <see cref="AlnoZa.AppFx.DvsMain"/> class.</summary>
    public sealed partial class Main : AlnoZa.AppFx.DvsMain
    {
        /// <summary>
        /// Provide access to existing DTL. If it is not created yet creates new instance first.
        /// </summary>
        /// <returns>DTL interface instance.</returns>
        private AlnoZa.AppFxApi.IAVConverter CreateConverter()
        {
            if (Converter == null)
            {
                Converter = new AlnoZa.AVConverter.AVConverter(Log);
                Converter.Init(EnsureMediaTagsWriter(), CachedText, false);
                Converter.ProgressChanged += new System.EventHandler<System.ComponentModel.ProgressChangedEventArgs>(OnConversionProgressChanged);
                Converter.Complete +=
                    new System.EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(OnConversionCompleted);
                Converter.ItemProcessed += new System.EventHandler<AlnoZa.AppFxApi.ItemProcessedEventArgs>(OnItemProcessed);
                Converter.ProceedToNextItem += new System.EventHandler<AlnoZa.Utils.EventArgs<int>>(OnProceedToNextItem);
                EnsureProgressForm().Shown += new System.EventHandler(Converter.ClientIsReadyToReceiveNotifications);
            }
            Converter.SetTempPath(GetOutputFolder());
            return Converter;
        }

        /// <summary>
        /// Provide access to existing progress form. If it is not created yet creates new instance first.
        /// </summary>
        /// <returns>Progress form.</returns>
        private AlnoZa.DialogForms.FormProgress EnsureProgressForm()
        {
            if (ProgressForm == null)
            {
                ProgressForm =
                    new AlnoZa.DialogForms.FormProgress(new AlnoZa.DialogForms.FormProgress.StopProgressHandler(CancelProcessing),
                        this);
                ProgressForm.ShowProgressInCaption = false;
                ProgressForm.Icon = Icon;
                locMgr.Add(ProgressForm);
            }
            return ProgressForm;
        }

        /// <summary>
        /// Provide access to existing <see cref="AlnoZa.AppFxApi.IMediaTagsWriter"/> interface. If it is not created yet
        /// creates new instance first.
        /// </summary>
        /// <returns>Interface instance.</returns>
        private AlnoZa.AppFxApi.IMediaTagsWriter EnsureMediaTagsWriter()
        {
            if (TagsWriter == null)
            {
                TagsWriter = new AlnoZa.AVConverter.MediaTagsWriter();
                if (TagsWriter != null)
                {
                    TagsWriter.Init(CachedText);
                    if (TagsWriter.Initialized)
                    {
                        TagsWriter.SetLogger(Log);
                    }
                }
            }
            if (TagsWriter == null) return null;
            return TagsWriter.Initialized ? TagsWriter : null;
        }

        /// <summary>
        /// Obtains the preset editor, registers it for localization and theme changes
        /// and prepares the settings provider and the hint tool tip.
        /// </summary>
        /// <returns>Preset editor instance.</returns>
        private AlnoZa.PresetEditor.IPresetEditor EnsurePresetEditor()
        {
            PresetEditor = propman.GetCodeObject(PresetEditor_PN) as AlnoZa.PresetEditor.IPresetEditor;
            if (PresetEditor != null)
            {
                systemThemeChangedEvent += new AlnoZa.AppFx.LocalizableForm.SystemThemeChangedHandler(
                    (PresetEditor as AlnoZa.AppFxApi.ILocalizable).OnSystemThemeChanged);
                locMgr.Add((AlnoZa.AppFxApi.ILocalizable)PresetEditor);
                PresetEditor.Icon = Icon;
            }
            SecondaryProps = new AlnoZa.Utils.PropsProvider(new AlnoZa.Utils.RegistryPropsReader(appRegKey));
            HintToolTip = new System.Windows.Forms.ToolTip(components);
            return PresetEditor;
        }

        /// <summary>
        /// Provides access to existing <see cref="OptionsForm"/> appWindow. If it is not created yet creates
        /// new instance first.
        /// </summary>
        /// <returns><see cref="OptionsForm"/> appWindow.</returns>
        private OptionsForm EnsureOptionsForm()
        {
            if (Options == null)
            {
                Options = new OptionsForm(this);
                Options.Icon = Icon;
                Options.CultureChanged += new AlnoZa.AppFxApi.VoidStringDelegate(ChangeCulture);
                Options.AppThemeChanged +=
                    new AlnoZa.AppFxApi.VoidStringDelegate(ApplyTheme);
                Options.CheckUpdatesClicked += new System.EventHandler<System.EventArgs>(OnCheckUpdatesClick);
                Log.Trace(StringTables.ResourceKeys.du(672));
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ModifyOptionsForm.ToString(), Options, null, null);
                locMgr.Add(Options);
            }
            return Options;
        }

        /// <summary>Checks whether none of the listed items can get media tags in its output format.
        /// </summary>
        /// <returns><para>True - no output file of the list supports tags.</para>
        /// <para>False - at least one output file supports tags.</para>
        /// </returns>
        private bool NoItemsTaggable()
        {
            bool res = false;
            foreach (System.Windows.Forms.ListViewItem li in FileList.Items)
            {
                res |= AlnoZa.Utils.VideoDefs.IsTaggableFormat((li.Tag as AlnoZa.Utils.ConversionItem).OutFileName);
            }
            res = !res;
            return res;
        }

        /// <summary>Provide access to existing <see cref="AlnoZa.DialogForms.TagsForm"/> appWindow. If it is not created yet
        /// creates new instance first.</summary>
        /// <returns><see cref="AlnoZa.DialogForms.TagsForm"/> appWindow.</returns>
        private AlnoZa.DialogForms.TagsForm EnsureTagsDialog()
        {
            if (TagsDialog == null)
            {
                TagsDialog = new AlnoZa.DialogForms.TagsForm(Log);
                TagsDialog.Icon = Icon;
                locMgr.Add(TagsDialog);
                AuxProps = new AlnoZa.Utils.PropsProvider(new AlnoZa.Utils.RegistryPropsReader(appRegKey));
            }
            return TagsDialog;
        }

        /// <summary><para>Presents <see cref="AlnoZa.DialogForms.NameFormatForm"/> appWindow.</para></summary>
        /// <returns><see cref="AlnoZa.DialogForms.NameFormatForm"/> appWindow.</returns>
        private AlnoZa.DialogForms.NameFormatForm EnsureNameFormatForm()
        {
            if (NameFormatDialog == null)
            {
                NameFormatDialog =
                    new AlnoZa.DialogForms.NameFormatForm(
                        "{FileName}", appRegKey, false);
                NameFormatDialog.Icon = Icon;
                locMgr.Add(NameFormatDialog);
            }
            return NameFormatDialog;
        }

        /// <summary><para>Event handler for <see cref="AlnoZa.AppFx.DvsMain.SystemThemeChanged"/> event. It handles system theme change.</para></summary>
        /// <param name="visualStylesEnabled">If true visual styles enabled by system.</param>
        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);
            presetCombo.AdjustTheme();
            ApplyThemeBorder(true);
            Busy = !(this.visualStylesEnabled);
            SetTheme(false);
        }

        #region converter
        /// <summary>Converter ProgressChangedEventHandler event handler</summary>
        /// <param name="sender"><see cref="AlnoZa.AppFxApi.IAVConverter"/> interface implementor.</param>
        /// <param name="e">An ProgressChangedEventArgs that contains the event data.</param>
        private void OnConversionProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            AlnoZa.Utils.ProgressState ps;
            ps = e.UserState as AlnoZa.Utils.ProgressState;
            if (InvokeRequired)
            {
                if (ps.IsTotal)
                {
                    ProgressDialog.SetTotalProgress((int)ps.Value);
                }
                else
                {
                    ProgressDialog.SetProgress((int)ps.Value);
                }
                if (e.ProgressPercentage == 100)
                {
                    System.Threading.Thread.Sleep(Step);
                }
                System.EventHandler<System.ComponentModel.ProgressChangedEventArgs> ipcd = new System.EventHandler<System.ComponentModel.ProgressChangedEventArgs>(OnConversionProgressChanged);
                object[] args = new object[2];
                args[0] = sender;
                args[1] = e;
                Invoke(ipcd, args);
            }
            else if (ps.IsTotal)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat(StringTables.ResourceKeys.du(766), ps.Value, GetAppTitleWithVersion());
                Text = sb.ToString();
            }
        }

        /// <summary>Converter ItemProcessedEventHandler event handler</summary>
        /// <param name="sender"><see cref="AlnoZa.AppFxApi.IAVConverter"/> interface implementor.</param>
        /// <param name="e">An <see cref="AlnoZa.AppFxApi.ItemProcessedEventArgs"/> that contains the event data.</param>
        private void OnItemProcessed(object sender, AlnoZa.AppFxApi.ItemProcessedEventArgs e)
        {
            if (InvokeRequired)
            {
                System.EventHandler<AlnoZa.AppFxApi.ItemProcessedEventArgs> iwcd = new System.EventHandler<AlnoZa.AppFxApi.ItemProcessedEventArgs>(OnItemProcessed);
                object[] args = new object[2];
                args[0] = sender;
                args[1] = e;
                Invoke(iwcd, args);
            }
            else
            {
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(StringTables.ResourceKeys.du(796));
                }
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], !(e.State as AlnoZa.Utils.BasicErrorInfo == null));
                AlnoZa.Utils.BasicErrorInfo errorInfo = e.State as AlnoZa.Utils.BasicErrorInfo;
                if (errorInfo != null)
                {
                    ProgressDialog.RemoveLastProcessString();
                    ProgressDialog.RemoveLastProcessString();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(conversionItems[e.Index].FileName);
                    AlnoZa.AppFxApi.MediaConvertionException mce = errorInfo.Exc as AlnoZa.AppFxApi.MediaConvertionException;
                    AlnoZa.Utils.VideoDefs.DVSConverterError DVSError;
                    if (mce != null)
                    {
                        DVSError = (AlnoZa.Utils.VideoDefs.DVSConverterError)mce.Code;
                        if (DVSError == AlnoZa.Utils.VideoDefs.DVSConverterError.INVALID_PRESET)
                        {
                            sb.AppendFormat(StringTables.ResourceKeys.du(878), StringTables.ResourceKeys.du(894));
                        }
                    }
                    ProgressDialog.AddProcessString(new AlnoZa.AppFxApi.ProcessingString(sb.ToString(),
                        ProgressDialog.GetColor(AlnoZa.AppFxApi.ProgressColorKind.Error)));
                    ProgressDialog.AddProcessString(new AlnoZa.AppFxApi.ProcessingString(AlnoZa.AppFxApi.ProcessingString.StringKind.InProgress));
                }
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(StringTables.ResourceKeys.du(944));
                }
            }
        }

        /// <summary>Converter ProceedToNextItemEventHandler event handler</summary>
        /// <param name="sender"><see cref="AlnoZa.AppFxApi.IAVConverter"/> interface implementor.</param>
        /// <param name="e">An EventArgs{int} that contains the event data.</param>
        private void OnProceedToNextItem(object sender, AlnoZa.Utils.EventArgs<int> e)
        {
            if (InvokeRequired)
            {
                System.EventHandler<AlnoZa.Utils.EventArgs<int>> eacd = new System.EventHandler<AlnoZa.Utils.EventArgs<int>>(OnProceedToNextItem);
                object[] args = new object[2];
                args[0] = sender;
                args[1] = e;
                Invoke(eacd, args);
            }
            else
            {
                ProgressDialog.RemoveLastProcessString();
                ProgressDialog.SetProgress(1); // Show 1% progress on current item.
                ProgressDialog.AddProcessString(new AlnoZa.AppFxApi.ProcessingString(conversionItems[e.Value].FileName, ProgressDialog.GetColor(AlnoZa.AppFxApi.ProgressColorKind.Current)));
                ProgressDialog.AddProcessString(new AlnoZa.AppFxApi.ProcessingString(AlnoZa.AppFxApi.ProcessingString.StringKind.InProgress));
            }
        }
        #endregion converter
    }
}
