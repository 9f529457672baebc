/*
 * Creates the main window's helper dialogs and services on first use, and handles the converter's
 * progress and item events. Most getters build their object once, adjust it to the current visual
 * style and register it with locMgr so it follows later culture changes. The event handlers can be
 * raised from a worker thread and re-enter themselves through Invoke on the window's thread.
 * OnCurrentItemChanged leaves the processing list ending in the current file name and an
 * in-progress marker, and OnItemProcessed relies on that pair when it swaps in an error line.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;


namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{       
        #region DvsMain Overrides

        private FormProgress GetProgressForm()
		{
			// Built once and reused, so the cancel callback and locMgr registration happen only on
			// the first call.
			if (progressForm == null)
			{
				progressForm = new FormProgress(CancelProcessing, this);
                progressForm.ShowProgressInCaption = false;
                progressForm.AdjustTheme(visualStylesEnabled);

                locMgr.Add(progressForm);
			}

			return progressForm;
		}

        private IMediaTagsWriter GetMediaTagsWriter()
		{
			if (mediaTagsWriter == null)
			{
				mediaTagsWriter = new MediaTagsWriter();

				if (mediaTagsWriter != null)
				{
					mediaTagsWriter.Init(converterTempDir);

					// Logging is attached only when Init reports success.
					if (mediaTagsWriter.Initialized)
					{
						mediaTagsWriter.SetLogger(LocalizableForm.Log);
					}
				}
			}

			// A writer whose Init failed stays stored, so later calls return null without trying
			// Init again.
			if (mediaTagsWriter != null && mediaTagsWriter.Initialized)
			{
				return mediaTagsWriter;
			}

            return null;
		}

        private IPresetEditor GetPresetEditor()
		{
			// Unlike the other getters this has no cached check, so every call fetches the editor,
			// subscribes to the theme event, registers with locMgr and creates a new props
			// provider and tooltip.
			presetEditor = propman.GetCodeObject(PresetEditor_PN) as IPresetEditor;
			if (presetEditor != null)
			{
                systemThemeChangedEvent += (presetEditor as ILocalizable).OnSystemThemeChanged;
                locMgr.Add((ILocalizable)presetEditor);

                presetEditor.AdjustTheme(visualStylesEnabled);
			}

			appPropsProvider = new PropsProvider(new RegistryPropsReader(appRegKey));

            toolTip = new ToolTip(components);

			return presetEditor;
		}

        private OptionsForm GetOptionsForm()
		{
			if (optionsForm == null)
			{
				optionsForm = new OptionsForm(this);

				optionsForm.AdjustTheme(visualStylesEnabled);

                optionsForm.CultureChanged += ApplyCulture;				
				optionsForm.AppThemeChanged += LoadTheme;
				optionsForm.CheckUpdatesClicked += OnCheckForUpdatesClick;

				LocalizableForm.Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(672));

				// The extender gets the form after its events are wired but before locMgr
				// registration; the action name is the enum member's text.
				appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);

                locMgr.Add(optionsForm);
            }

			return optionsForm;
		}

        private NameFormatForm GetNameFormatForm()
        {
            if (nameFormatForm == null)
            {
                nameFormatForm = new NameFormatForm(LocalStrings.StringLookup.EHQYSZSo2(760), appRegKey, false);
                
                nameFormatForm.AdjustTheme(visualStylesEnabled);
                locMgr.Add(nameFormatForm);
            }
            return nameFormatForm;
        }

        private TagsForm GetTagsForm()
        {
            if (tagsForm == null)
            {
                tagsForm = new TagsForm(LocalizableForm.Log);

                tagsForm.AdjustTheme(visualStylesEnabled);

                locMgr.Add(tagsForm);

                sessionSettings = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return tagsForm;
        }

        private bool HasNoTaggableItems()
		{
			bool bWillBeTagged = false;

			// ORs across all items, so one taggable output name is enough to return false; an
			// empty list returns true. Each Tag is cast to ConversionItem.
			foreach (ListViewItem item in fileListView.Items)
				bWillBeTagged |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);

			return !bWillBeTagged;
		}

        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);
            jHGNER5Hie.AdjustTheme();

            UpdateThemeState(true);

            // Reads the field, not the parameter, after the base call and UpdateThemeState have
            // run.
            classicTheme = !this.visualStylesEnabled;

            SetTheme(false);
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressState state = e.UserState as ProgressState;

			// Progress bars are set only on this path, on the calling thread, before the call is
			// passed to the window thread, where only the caption is updated.
			if (this.InvokeRequired)
			{
				if (state.IsTotal)
				{
					// The value is cast to int, so 42.7 becomes 42.
					uWeYoRtdey.SetTotalProgress((int)state.Value);
				}
				else
				{
					uWeYoRtdey.SetProgress((int)state.Value);
				}

				// currentProgressIndex advances once for each report at exactly 100 percent.
				if (e.ProgressPercentage == 100)
				{
					currentProgressIndex++;
				}

				// used from another thread and not from itemsList thread
				this.Invoke(new EventHandler<ProgressChangedEventArgs>(OnProgressChanged), sender, e);
				return;
			}

			if (state.IsTotal)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat(LocalStrings.StringLookup.EHQYSZSo2(766), state.Value, GetAppTitleWithVersion());
				AppendTitleStr(sb.ToString());
			}
		}

		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
            if (this.InvokeRequired)
            {
                // used from another thread and not from itemsList thread
                this.Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), sender, e);
                return;
            }

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(796));
            }

			// The last argument is true when the item ended with an error.
			appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[(int)e.Index], (e.State as BasicErrorInfo != null));

			BasicErrorInfo errorInfo = e.State as BasicErrorInfo;

			if (errorInfo != null)
			{
				// Drops the in-progress marker and the current file name that OnCurrentItemChanged
				// added last.
				uWeYoRtdey.RemoveLastProcessString();
				uWeYoRtdey.RemoveLastProcessString();

				StringBuilder sb = new StringBuilder(conversionItems[(int)e.Index].FileName);

				MediaConvertionException exc = errorInfo.Exc as MediaConvertionException;

				if (exc != null)
				{
					VideoDefs.DVSConverterError error = (VideoDefs.DVSConverterError)exc.Code;
					// Only this converter error adds extra text after the file name.
					if (error == VideoDefs.DVSConverterError.INVALID_PRESET)
					{
						sb.AppendFormat(LocalStrings.StringLookup.EHQYSZSo2(878), LocalStrings.StringLookup.EHQYSZSo2(894));
					}
				}

				uWeYoRtdey.AddProcessString(new ProcessingString(sb.ToString(), uWeYoRtdey.GetColor(ProgressColorKind.Error)));
				// Restores the trailing in-progress marker so the next item change can remove it.
				uWeYoRtdey.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}

            if (LocalizableForm.Log.IsTraceEnabled)
            {
                LocalizableForm.Log.Trace(LocalStrings.StringLookup.EHQYSZSo2(944));
            }
		}

		private void OnCurrentItemChanged(object sender, EventArgs<int> e)
		{
			if (this.InvokeRequired)
			{
				// used from another thread and not from itemsList thread
				this.Invoke(new EventHandler<EventArgs<int>>(OnCurrentItemChanged), sender, e);
				return;
			}

			// Removes the in-progress marker left by the previous item, then resets progress to 1
			// for the new one.
			uWeYoRtdey.RemoveLastProcessString();
			uWeYoRtdey.SetProgress(1);
			uWeYoRtdey.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, uWeYoRtdey.GetColor(ProgressColorKind.Current)));
			uWeYoRtdey.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}
	
		#endregion DvsMain Overrides
	}
}
