/*
 * Lazily creates, caches and wires the main window's helper objects (media tag writer, preset
 * editor, options, tags, name-format and progress forms), registering each form with locMgr so it
 * follows culture changes. It also handles worker callbacks: progress, item-finished and
 * current-item events may arrive off the UI thread and are re-raised through Invoke before the
 * caption or progress dialog text is changed. The progress dialog keeps a trailing pair of lines,
 * the current file name and an in-progress marker, which the item handlers remove and re-add.
 */
#define TRACE
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp 
{
	public sealed partial class Main : DvsMain
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IMediaTagsWriter GetMediaTagsWriter()
		{
			// The writer is created and initialized once; if Init leaves it uninitialized, the
			// instance stays cached and every later call returns null without trying again.
			if (null == mediaTagsWriter)
			{
				mediaTagsWriter = new MediaTagsWriter();
				if (null != mediaTagsWriter)
				{
					mediaTagsWriter.Init(sessionId);

					if (mediaTagsWriter.Initialized)
					{
						mediaTagsWriter.SetLogger(Log);	
					}
				}
			}

			if (null != mediaTagsWriter && mediaTagsWriter.Initialized)
			{
				return mediaTagsWriter;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IPresetEditor GetPresetEditor()
		{
			// Unlike the other getters this looks up the editor from propman on every call and
			// subscribes it to theme changes each time; mainProps and balloonHints are rebuilt
			// even when no editor is found.
			presetEditor = propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;
			if (null != presetEditor) 
			{
				systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler(((ILocalizable)presetEditor).OnSystemThemeChanged);
				locMgr.Add((ILocalizable)presetEditor);
				presetEditor.Icon = Icon;
			}

			mainProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			balloonHints = new ToolTip(components);
			return presetEditor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private OptionsForm GetOptionsForm()
		{
			if (null == optionsForm) 
			{
				optionsForm = new OptionsForm(this);
				optionsForm.Icon = Icon;
				// Culture, theme and update-check requests from the options dialog are routed back
				// to this window's handlers.
				optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
				optionsForm.AppThemeChanged += new VoidStringDelegate(ApplyTheme);
				optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(OnAutoUpdateCheck);
				Log.Trace("OptionsForm created");
				// The extender gets the new form before it is registered for localization.
				appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
				locMgr.Add(optionsForm);
			}
			return optionsForm;
		}	

		private bool AreAllItemsUntaggable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// ORs the taggable check over every item, so one taggable output name makes this
				// false, and an empty list gives true.
				bool anyTaggable = false;
				foreach (ListViewItem item in fileList.Items)
				{
					anyTaggable |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
				}
				return !anyTaggable;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private TagsForm GetTagsForm()
		{
			if (null == tagsForm)
			{
				tagsForm = new TagsForm(Log);
				tagsForm.Icon = Icon;
				locMgr.Add(tagsForm);
				// defaultProps is created only together with the first tags form.
				defaultProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			}
			return tagsForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NameFormatForm GetNameFormatForm()
		{
			if (null == nameFormatForm) 
			{
				nameFormatForm = new NameFormatForm(VideoConverter.rsNAMEFORMAT_TITLE, appRegKey, false);
				nameFormatForm.Icon = Icon;
				locMgr.Add(nameFormatForm);
			}
			return nameFormatForm;
		}	

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FormProgress GetProgressForm()
        {
            if (null == progressForm)
            {
                // The dialog's stop action is wired to CancelProcessing.
                progressForm = new FormProgress(new FormProgress.StopProgressHandler(CancelProcessing), this);
                progressForm.ShowProgressInCaption = false;
                progressForm.Icon = Icon;
                locMgr.Add(progressForm);
            }
            return progressForm;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			base.OnSystemThemeChanged(visualStylesEnabled);

			presetCombo.AdjustTheme();
			ApplyWindowTheme(true);
			// Takes the inverse of the field visualStylesEnabled, not of the parameter.
			isClassicTheme = !this.visualStylesEnabled;
			SetTheme(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressState state = e.UserState as ProgressState;
			// Off the UI thread the dialog's bar values are set right here; the Invoke below then
			// only updates the window caption.
			if (InvokeRequired)
			{
				if (state.IsTotal)
				{
					progressDialog.SetTotalProgress((int)state.Value);
				}
				else
				{
					progressDialog.SetProgress((int)state.Value);
				}

				// At 100 percent the worker thread pauses for lastPercent milliseconds before
				// marshalling.
				if (100 == e.ProgressPercentage)
				{
					Thread.Sleep(lastPercent);
				}

				Invoke(new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged), new object[] { sender, e });
				return;
			}

			// Only total progress reaches the caption, e.g. Value 42 gives "42% - " followed by
			// the versioned title.
			if (state.IsTotal)
			{
				StringBuilder caption = new StringBuilder();
				caption.AppendFormat("{0}% - {1}", (object)state.Value, GetAppTitleWithVersion());
				Text = caption.ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), new object[] { sender, e });
				return;
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Item processed");
			}

			// The last argument is true when the item finished with a BasicErrorInfo, i.e. it
			// failed.
			appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], null != (e.State as BasicErrorInfo));

			BasicErrorInfo errorInfo = e.State as BasicErrorInfo;
			if (null != errorInfo)
			{
				// Drops the trailing file-name line and in-progress marker added by
				// OnCurrentItemChanged, so the failed file can be re-added in the error color.
				progressDialog.RemoveLastProcessString();
				progressDialog.RemoveLastProcessString();

				StringBuilder message = new StringBuilder(conversionItems[e.Index].FileName);
				MediaConvertionException convException = errorInfo.Exc as MediaConvertionException;
				// Only a conversion error with code INVALID_PRESET gets the " (invalid preset)"
				// suffix.
				if (null != convException && VideoDefs.DVSConverterError.INVALID_PRESET == (VideoDefs.DVSConverterError)convException.Code)
				{
					message.AppendFormat(" ({0})", "invalid preset");
				}

				progressDialog.AddProcessString(new ProcessingString(message.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
				progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Item processing handled");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCurrentItemChanged(object sender, EventArgs<int> e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<EventArgs<int>>(OnCurrentItemChanged), new object[] { sender, e });
				return;
			}

			// Removes the trailing in-progress marker, resets per-item progress to 1, then appends
			// the new file name and a fresh marker, keeping the two-line tail OnItemProcessed
			// relies on.
			progressDialog.RemoveLastProcessString();
			progressDialog.SetProgress(1);
			progressDialog.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
			progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}
	}
}
