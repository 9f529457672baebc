/*
 * Main-form helpers that lazily create the progress, options, tags, name-format and preset-editor
 * windows, each owned by the main form and registered with locMgr. Worker-thread callbacks drive
 * the progress dialog and window title: OnCurrentItemChanged adds a file-name line plus an
 * in-progress line, and OnItemProcessed swaps those two lines for an error line when the item
 * failed. HasTaggableItems inspects the output file names of the listed items.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.AVConverter;

namespace FreeVideoToApp
{
	/// <summary>
	/// Main application form
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		#region Implementation

		private FormProgress GetProgressForm()
		{
			// Created once and reused; CancelProcessing is handed in as the dialog's cancel
			// callback.
			if(progressForm == null)
			{
				progressForm = new FormProgress(CancelProcessing, this);
				progressForm.ShowProgressInCaption = false;
				progressForm.Owner = GetMainForm();
				locMgr.Add(progressForm);
			}
			return progressForm;
		}

		private IMediaTagsWriter GetMediaTagsWriter()
		{
			// Init runs only on first creation, so a writer that fails to initialize stays cached
			// and every later call returns null without retrying.
			if (mediaTagsWriter == null)
			{
				mediaTagsWriter = new MediaTagsWriter();
				if(mediaTagsWriter != null)
				{
					mediaTagsWriter.Init(workingFolder);

					if(mediaTagsWriter.Initialized)
					{
						mediaTagsWriter.SetLogger(LocalizableForm.Log);
					}
				}
			}
			
			if(mediaTagsWriter == null)
			{
				return null;
			}
			
			if(!mediaTagsWriter.Initialized)
			{
				return null;
			}

 			return mediaTagsWriter;
		}

		private IPresetEditor GetPresetEditor()
		{
			// Unlike the other getters this is not cached: each call fetches the editor again,
			// subscribes its theme handler, registers it with locMgr and builds new presetProps
			// and toolTip objects.
			presetEditor = propman.GetCodeObject(PresetEditor_PN) as IPresetEditor;

			if(presetEditor != null)
			{
				systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler(((ILocalizable)presetEditor).OnSystemThemeChanged);
				locMgr.Add((ILocalizable)presetEditor);
				presetEditor.Owner = GetMainForm();
			}

			presetProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			toolTip = new ToolTip(components);

			return presetEditor;
		}

		private OptionsForm GetOptionsForm()
		{
			// Events are wired and the extender's ModifyOptionsForm action runs only on first
			// creation, before locMgr registration.
			if(optionsForm == null)
			{
				optionsForm = new OptionsForm(this);
				optionsForm.Owner = GetMainForm();
				optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
				optionsForm.AppThemeChanged += new VoidStringDelegate(LoadThemeFile);
				optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(OnCheckUpdatesClicked);
				LocalizableForm.Log.Trace("GetOptionsForm: modify options form");
				
				appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
				locMgr.Add(optionsForm);
			}

			return optionsForm;
		}

		private AlnoZa.DialogForms.TagsForm GetTagsForm()
		{
			if(tagsForm == null)
			{
				tagsForm = new AlnoZa.DialogForms.TagsForm(AlnoZa.AppFx.LocalizableForm.Log);
				tagsForm.Owner = GetMainForm();
				locMgr.Add(tagsForm);
				// fallbackProps is set only when the tags form is first built.
				fallbackProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			}
			return tagsForm;
		}

		/// <summary>
		/// The NameFormatForm is a form allowing to enter value for output files mask.
		/// </summary>
		/// <returns>The NameFormatForm is a form allowing to enter value for output files mask.</returns>
		private NameFormatForm GetNameFormatForm()
		{
			if(nameFormatForm == null)
			{
				nameFormatForm = new NameFormatForm(Urls.getConverterName(), appRegKey, false);
				nameFormatForm.Owner = GetMainForm();
				locMgr.Add(nameFormatForm);
			}

			return nameFormatForm;
		}

		/// <summary>
		/// Handle theme visual effects
		/// </summary>
		/// <param name="visualStylesEnabled"></param>
		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			base.OnSystemThemeChanged(visualStylesEnabled);
			presetCombo.AdjustTheme();
			RefreshBorderLayout(true);

			// Reads the visualStylesEnabled field rather than the parameter, after base handling
			// has run.
			isClassicTheme = !this.visualStylesEnabled;
			SetTheme(false);
		}

		private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressState state = e.UserState as ProgressState;

			// From a worker thread the dialog bars are set directly, then the call is re-posted to
			// the UI thread, where only total-progress updates touch the title.
			if(InvokeRequired)
			{
				if(!state.IsTotal)
					progressDialog.SetProgress((int)state.Value);
				else
					progressDialog.SetTotalProgress((int)state.Value);

				if(e.ProgressPercentage == 100)
				{
					// At 100 percent the worker pauses for dialogPadding milliseconds before
					// continuing.
					Thread.Sleep(dialogPadding);
				}

				BeginInvoke(new EventHandler<ProgressChangedEventArgs>(OnProgressChanged), new object[] { sender, e });
				return;
			}

			if(state.IsTotal)
			{
				StringBuilder sb = new StringBuilder();
				// For a total value of 42 the title becomes "42 - " followed by the versioned
				// application title.
				sb.AppendFormat("{0} - {1}", state.Value, GetAppTitleWithVersion());
				SetTitle(sb.ToString());
			}
		}
		
		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			if(InvokeRequired)
			{
				BeginInvoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), new object[] { sender, e });
				return;
			}
			
			if(AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace("FreeVideoToApp.Main. Item processed");
			}

			// The extender receives the finished item and a flag that is true when the state
			// carries error info.
			appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], (e.State as BasicErrorInfo) != null);
			BasicErrorInfo ei = e.State as BasicErrorInfo;
			if(ei != null)
			{
				// The last two lines are the file name and in-progress marker added by
				// OnCurrentItemChanged; both are replaced by an error-coloured line and a fresh
				// marker.
				progressDialog.RemoveLastProcessString();
				progressDialog.RemoveLastProcessString();

				{
					StringBuilder sb = new StringBuilder(conversionItems[e.Index].FileName);
					
					MediaConvertionException me = ei.Exc as MediaConvertionException;
					
					if(me != null)
					{
						VideoDefs.DVSConverterError ec = (VideoDefs.DVSConverterError)me.Code;  
						
						if(ec == VideoDefs.DVSConverterError.INVALID_PRESET)
						{
							// Only the INVALID_PRESET converter code adds a reason to the error
							// line.
							sb.AppendFormat("\n\r{0}", "Invalid preset");
						}
					}

					progressDialog.AddProcessString(new ProcessingString(sb.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
				}

				progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}

			if(AlnoZa.AppFx.LocalizableForm.Log.IsTraceEnabled)
			{
				AlnoZa.AppFx.LocalizableForm.Log.Trace("DesktopApp.Main. Item complete");
			}
		}
		
		private void OnCurrentItemChanged(object o, EventArgs<int> e)
		{
			if (InvokeRequired)
			{
				// Invoke blocks the worker until the dialog lines are updated, unlike the
				// BeginInvoke posts above.
				Invoke(new EventHandler<EventArgs<int>>(OnCurrentItemChanged), new object[] { o, e });
				return;
			}

			// Drops the previous in-progress marker and resets the bar to 1 before listing the new
			// file.
			progressDialog.RemoveLastProcessString();
			progressDialog.SetProgress(1);
			progressDialog.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
			progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}
		
		/// <summary>
		/// Checks the output formats of the listed items for tag support.
		/// </summary>
		/// <returns>True if no item has a taggable output format, otherwise false.</returns>
		private bool HasTaggableItems()
		{
			bool fOneFormat = false;
			foreach(ListViewItem v in fileListView.Items)
				fOneFormat |= VideoDefs.IsTaggableFormat((v.Tag as ConversionItem).OutFileName);
			// Returns true only when no listed item's output file name is a taggable format, and
			// true for an empty list.
			return !fOneFormat;
		}
		
		#endregion
	}
}
