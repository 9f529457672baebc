/*
 * Lazily creates and caches the main form's helper dialogs and services, and registers most of
 * them with the locale manager so they follow culture changes. Conversion worker events are passed
 * onto the UI thread, where they update the progress dialog's list of file strings and the status
 * line. A running sequence keeps exactly one in-progress marker at the end of that list. The file
 * also reports whether any queued item targets a taggable output format, and reapplies theme state
 * when the system theme changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Controls;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.AVConverter;

using L = FreeVideoToApp.LangResources;
using O = System.Drawing.SystemColors;

namespace FreeVideoToApp
{
	public sealed partial class Main : AlnoZa.AppFx.DvsMain
	{
		#region Standard Members

		[MethodImpl(MethodImplOptions.NoInlining)]
		FormProgress GetProgressForm()
		{
			// The form is built on the first call only. Later calls return the same instance, so
			// the cancel handler and the locale registration are set up once.
			if (progressForm == null)
			{
				progressForm = new FormProgress(new FormProgress.StopProgressHandler(CancelProcessing), this);
				progressForm.ShowProgressInCaption = false;
				progressForm.LocManager = GetLocaleManager();
				locMgr.Add(progressForm);
			}

			return progressForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IMediaTagsWriter GetMediaTagsWriter()
		{
			if (mediaTagsWriter == null)
			{
				mediaTagsWriter = new MediaTagsWriter();
				mediaTagsWriter.Init(mediaTagsInitValue);
				if (mediaTagsWriter.Initialized)
				{
					mediaTagsWriter.SetLogger(LocalizableForm.Log);
				}
			}

			// If Init leaves the writer uninitialized, the instance is still kept. That call and
			// every later one return null, and Init is not retried.
			if (mediaTagsWriter != null && mediaTagsWriter.Initialized)
			{
				return mediaTagsWriter;
			}

			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IPresetEditor GetPresetEditor()
		{
			// Unlike the other getters, this one does not cache its result. Each call fetches the
			// editor again, subscribes the theme handler and locale registration again, and
			// replaces FormatProps and hintToolTip.
			presetEditor = propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;
			if (presetEditor != null)
			{
				systemThemeChangedEvent += new SystemThemeChangedHandler((presetEditor as ILocalizable).OnSystemThemeChanged);
				locMgr.Add((ILocalizable)presetEditor);
				presetEditor.LocManager = GetLocaleManager();
			}
			FormatProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			hintToolTip = new ToolTip(components);
			return presetEditor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		OptionsForm GetOptionsForm()
		{
			if (optionsForm == null)
			{
				optionsForm = new OptionsForm(this);
				optionsForm.LocManager = GetLocaleManager();
				optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
				optionsForm.AppThemeChanged += new VoidStringDelegate(ApplyTheme);
				optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(OnCheckUpdatesClick);
				LocalizableForm.Log.Trace("Before options dialog creation");
				appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
				locMgr.Add(optionsForm);
			}
			return optionsForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{  
			var state = e.UserState as ProgressState;
			// On a worker thread, the bars are set from the calling thread first. The call is then
			// re-sent through Invoke, so the status-line branch runs on the UI thread.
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

				// At 100 percent, the worker sleeps progressTotal milliseconds before marshalling.
				if (e.ProgressPercentage == 100)
				{
					System.Threading.Thread.Sleep(progressTotal);
				}
				Invoke(new EventHandler<ProgressChangedEventArgs>(OnProgressChanged), new object[] { sender, e });
				return;
			}
			// Only total-progress reports rewrite the status line. They format state.Value
			// together with the application title and version.
			if (state.IsTotal)
			{
				var sb = new StringBuilder();

				sb.AppendFormat(Images.Messages.GetString(766), state.Value, GetAppTitleWithVersion());
				TxtStatusLine = sb.ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ItemProcessedEventArgs>(OnItemProcessed), new object[] { sender, e });
				return;
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Something is wrong, exc: ");
			}
			// The last argument is true exactly when the item's state carries a BasicErrorInfo,
			// meaning the item failed.
			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], e.State as BasicErrorInfo != null);

			BasicErrorInfo bei = e.State as BasicErrorInfo;
			if (bei != null)
			{
				// The two removals drop the in-progress marker and the current-file entry that
				// OnItemStarted added. They are replaced by the file name in the error colour and
				// a fresh marker.
				progressDialog.RemoveLastProcessString();
				progressDialog.RemoveLastProcessString();
				var sb = new StringBuilder(conversionItems[e.Index].FileName);
				var mce = bei.Exc as MediaConvertionException;
				if (mce != null)
				{
					var dvsErr = (VideoDefs.DVSConverterError)mce.Code;
					// Only the INVALID_PRESET converter code appends the extra formatted text
					// after the file name. Other failures show the bare name.
					if (dvsErr == VideoDefs.DVSConverterError.INVALID_PRESET)
					{
						sb.AppendFormat(L.String_converted, L.String_done);
					}
				}
				progressDialog.AddProcessString(
					new ProcessingString(sb.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
				progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Done, index");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnItemStarted(object sender, EventArgs<int> e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<EventArgs<int>>(OnItemStarted), new object[] { sender, e });
				return;
			}

			// This removes the trailing in-progress marker. The bar is reset to 1, then the
			// current file name and a new marker are appended.
			progressDialog.RemoveLastProcessString();
			progressDialog.SetProgress(1);
			progressDialog.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
			progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		TagsForm GetTagsForm()
		{
			if (tagsForm == null)
			{
				tagsForm = new TagsForm(LocalizableForm.Log);
				tagsForm.LocManager = GetLocaleManager();
				locMgr.Add(tagsForm);
				// settingsProps is created together with the form, so it is also built only on the
				// first call.
				settingsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			}
			return tagsForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		NameFormatForm GetNameFormatForm()
		{
			if (nameFormatForm == null)
			{
				nameFormatForm = new NameFormatForm(L.String_FILE_NAMING, appRegKey, false);
				nameFormatForm.LocManager = GetLocaleManager();
				locMgr.Add(nameFormatForm);
			}
			return nameFormatForm;
		}

		bool NoTaggableFormats
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool tags = false;
				// The loop ORs the result over every item. An empty list leaves tags false, so the
				// property returns true. With two items where one is taggable, it returns false.
				foreach (ListViewItem item in fileListView.Items)
				{
					tags |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
				}
				return !tags;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			base.OnSystemThemeChanged(visualStylesEnabled);
			PresetCombo.AdjustTheme();
			ApplyThemeState(true);
			// The classic theme is used whenever visual styles are reported as disabled.
			UseClassicTheme = !this.visualStylesEnabled;
			SetTheme(false);
		}
		#endregion
	}
}
