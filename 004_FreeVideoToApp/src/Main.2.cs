/*
 * Part of the main form: it builds the converter and the helper dialogs on first use, and passes
 * converter events back to the form's thread. The converter is created and wired once, to the tags
 * writer, the progress form and four event handlers. Each later call only refreshes its temp path.
 * Converter handlers called off the UI thread re-enter themselves through Invoke. Most dialog
 * getters cache their form, give it the main icon and register it with locMgr.
 */
namespace FreeVideoToApp {
	using System;
	using System.Text;
	using System.Windows.Forms;
	using System.ComponentModel;

	using AlnoZa.AppFx;
	using AlnoZa.AppFxApi;
	using AlnoZa.AVConverter;
	using AlnoZa.PresetEditor;
	using AlnoZa.VideoUtils;
	using AlnoZa.Utils;
	using AlnoZa.Controls;
	using AlnoZa.DialogForms;

	using AppSpecificResources= FreeAudioToFlashConverterResources.Resources;

	public sealed partial class Main:DvsMain { 

		#region Props

		/// <summary>
		/// Create & Init an AVConverter instance
		/// </summary>
		private IAVConverter CreateConverter() {
			// Wiring happens only when the converter is first created, so repeated calls never
			// attach the handlers twice.
			if (avConverter == null) {
				avConverter = new AVConverter(Log);

				if (avConverter != null) {
					// GetTagsWriter may return null here when the tags writer failed to
					// initialise.
					avConverter.Init(
						GetTagsWriter(),
						workPath,
						false
						);
					avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnConversionProgressChanged);
					avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(OnProceedToNextItem);
					avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(OnItemProcessed);
					avConverter.Complete += new EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(OnConversionComplete);
					// This also creates the progress form if no dialog has needed it yet.
					SubscribeProgressReady(GetProgressForm(), avConverter.ClientIsReadyToReceiveNotifications);
				}
			}

			// Runs on every call, so a reused converter still picks up the current temp path.
			avConverter.SetTempPath(GetAppTempPath());

			return avConverter;
		}

		/// <summary>
		/// Create and init a Progress Dlg instance
		/// </summary>
		private FormProgress GetProgressForm() {
			if (progressForm == null) {
				// The progress form's stop action is routed to CancelProcessing.
				progressForm = new FormProgress(new FormProgress.StopProgressHandler(CancelProcessing), this);
				progressForm.ShowProgressInCaption = false;
				progressForm.Icon = Icon;
				locMgr.Add(progressForm);
			}

			return progressForm;
		}
		
		/// <summary>
		/// Create & Init an MediaTagsWriter instance
		/// </summary>
		private AlnoZa.AppFxApi.IMediaTagsWriter GetTagsWriter() {
			// The writer is kept even if Init fails, so a failed Init is not retried on later
			// calls; the logger is set only after a successful Init.
			if (this.tagsWriter == null) {
				this.tagsWriter = new MediaTagsWriter();
				if (this.tagsWriter != null) {
					this.tagsWriter.Init(this.workPath);
					if (this.tagsWriter.Initialized)
						this.tagsWriter.SetLogger(Log);
				}
			}
			// Callers get null rather than a writer whose Init did not succeed.
			if (this.tagsWriter == null || !this.tagsWriter.Initialized)
				return null;
			return this.tagsWriter;
		}

		/// <summary>
		/// Create and init a PresetEditor instance
		/// </summary>
		private IPresetEditor GetPresetEditor() {
			// Unlike the other getters, there is no cache check: each call fetches the object
			// again, adds another theme handler and locMgr entry, and replaces formatProps and
			// toolTip.
			presetEditor = propman.GetCodeObject(PresetEditor_PN) as IPresetEditor;
			if (presetEditor != null) {
				systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler(((ILocalizable)presetEditor).OnSystemThemeChanged);
				locMgr.Add((ILocalizable)presetEditor);
				presetEditor.Icon = Icon;
			}
			formatProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			toolTip = new ToolTip(components);

			return presetEditor;
		}

		/// <summary>
		/// Create and init an OptionsForm instance
		/// </summary>
		private OptionsForm GetOptionsForm() {
			if (optionsForm == null) {
				optionsForm = new OptionsForm(this);
				optionsForm.Icon = Icon;
				// Culture and theme changes made in the dialog are applied to the main form
				// through these handlers.
				optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
				optionsForm.AppThemeChanged += new VoidStringDelegate(ApplyTheme);
				optionsForm.CheckUpdatesClicked += new EventHandler<System.EventArgs>(OnUpdateCheckRequested);
				Log.Trace(AppSpecificResources.strOptionsFormAlreadyCreated);
				// The extender gets the new form before it is registered for localisation; this
				// happens only on first creation.
				appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
				locMgr.Add(optionsForm);
			}

			return optionsForm;
		}

		/// <summary>
		/// Create and init a NameFormatForm instance
		/// </summary>
		private NameFormatForm GetNameFormatForm() {
			if (nameFormatForm == null) {
				nameFormatForm = new NameFormatForm(AppSpecificResources.strDialogCaptionMask, appRegKey, false);
				nameFormatForm.Icon = Icon;
				locMgr.Add(nameFormatForm);
			}

			return nameFormatForm;
		}

		/// <summary>
		/// Create and init a TagsForm instance
		/// </summary>
		private TagsForm GetTagsForm() {
			if (tagsForm == null) {
				tagsForm = new TagsForm(Log);
				tagsForm.Icon = Icon;
				locMgr.Add(tagsForm);
				// tagsProps is created together with the form, so it is set only once tagsForm
				// exists.
				tagsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			}

			return tagsForm;
		}

		#endregion
		
		public override void OnSystemThemeChanged(bool visualStylesEnabled) {
			base.OnSystemThemeChanged(visualStylesEnabled);
			presetCombo.AdjustTheme();
			RefreshBorderState(true);
			// Reads the visualStylesEnabled field rather than the parameter.
			isClassicTheme = !this.visualStylesEnabled;
			SetTheme(false);
		}

		void OnConversionProgressChanged(object sender, ProgressChangedEventArgs e) {
			// UserState is expected to be a ProgressState; its IsTotal flag selects the total bar
			// or the item bar.
			ProgressState state = e.UserState as ProgressState;

			if (InvokeRequired) {
				if (state.IsTotal)
					progressDialog.SetTotalProgress((int)state.Value);
				else
					progressDialog.SetProgress((int)state.Value);

				// At 100 percent the worker sleeps lastProgressValue milliseconds before handing
				// over to the UI thread.
				if (e.ProgressPercentage == 100)
					System.Threading.Thread.Sleep(lastProgressValue);

				// Invoke blocks the worker until this handler has run again on the UI thread.
				Invoke(new EventHandler<ProgressChangedEventArgs>(OnConversionProgressChanged), sender, e);
				return;
			}

			// On the UI thread only total updates change the window caption, which is formatted
			// from state.Value and the title with version.
			if (state.IsTotal) {
				StringBuilder sbProcessingString = new StringBuilder();
				sbProcessingString.AppendFormat(AppSpecificResources.strTagWriting, state.Value, GetAppTitleWithVersion());
				Text = sbProcessingString.ToString();
			}
		}

		void OnProceedToNextItem(object sender, EventArgs<int> e) {
			if (this.InvokeRequired) {
				Invoke(new EventHandler<EventArgs<int>>(OnProceedToNextItem), sender, e);
				return;
			} else {
				// Replaces the trailing in-progress marker: the item bar is reset, then the file
				// name in the current colour and a new marker are added. e.Value indexes
				// conversionItems.
				progressDialog.RemoveLastProcessString();
				progressDialog.SetProgress(1);
				progressDialog.AddProcessString(new ProcessingString(this.conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
				progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}
		}

		void OnItemProcessed(object sender, ItemProcessedEventArgs e) {
			if (this.InvokeRequired) {
				Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), sender, e);
				return;
			} else {
				if (LocalizableForm.Log.IsTraceEnabled) {
					LocalizableForm.Log.Trace((AppSpecificResources.strTraceErrorConverting));
				}
				// The last argument is true only when the item finished with a BasicErrorInfo.
				this.appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, this.conversionItems[e.Index], e.State as BasicErrorInfo != null);

				BasicErrorInfo BasicErrorInfoState;

				if ((BasicErrorInfoState = e.State as BasicErrorInfo) != null) {
					// Two removals drop the current file line and the marker added by
					// OnProceedToNextItem. They are replaced by the file name in error colour and
					// a new marker.
					progressDialog.RemoveLastProcessString();
					progressDialog.RemoveLastProcessString();

					StringBuilder sbProcessingString = new StringBuilder(this.conversionItems[e.Index].FileName);

					MediaConvertionException mediaConvertionException;
					if ((mediaConvertionException = BasicErrorInfoState.Exc as MediaConvertionException) != null) {
						// Only INVALID_PRESET adds explanatory text; other errors show the file
						// name alone.
						VideoDefs.DVSConverterError errorCode = (VideoDefs.DVSConverterError)mediaConvertionException.Code;
						if (errorCode == VideoDefs.DVSConverterError.INVALID_PRESET)
							sbProcessingString.AppendFormat(AppSpecificResources.strWarningConvertErrorNotInstalledPreset,
								AppSpecificResources.strNotInstalledPresetName);
					}
					progressDialog.AddProcessString(new ProcessingString(sbProcessingString.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
					progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
				}
				if (LocalizableForm.Log.IsTraceEnabled) {
					LocalizableForm.Log.Trace((AppSpecificResources.strTraceConvertingOk));
				}
			}
		}

		/// <summary>
		/// True when no listed output name is a taggable format, and also for an empty list. For
		/// two untaggable items res stays false, so the result is true.
		/// </summary>
		bool AllFormatsUntaggable {
			get {
				Boolean res = false;
				foreach (ListViewItem i in this.fileListView.Items) {
					res |= VideoDefs.IsTaggableFormat((i.Tag as ConversionItem).OutFileName);
				}
				return !res;
			}
		}
	}
}
