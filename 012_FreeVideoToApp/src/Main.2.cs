/*
 * Lazily builds and caches the main form's helper objects (media tags writer, progress form,
 * preset editor, options, name-format and tags dialogs), registering each dialog with the
 * localization manager on first creation. It also handles conversion-worker events and marshals
 * each onto the UI thread with Invoke. OnCurrentItemChanged and OnItemProcessed share the progress
 * dialog's line list: the first leaves a file-name line followed by an in-progress marker, and the
 * second depends on that pair being the last two lines.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

using System.Windows.Forms;

using AlnoZa.AppFx;

using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using VideoDefs = AlnoZa.Utils.VideoDefs;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Media tags writer

		/// <summary>
		/// Creates the writer on the first call only. If Init leaves it uninitialized, the field
		/// stays set, so every later call returns null without trying to initialize again.
		/// </summary>
		private IMediaTagsWriter GetMediaTagsWriter()
		{
			if (mediaTagsWriter == null)
			{
				mediaTagsWriter = new AlnoZa.AVConverter.MediaTagsWriter();
				mediaTagsWriter.Init(mediaTagsPath);

				if (mediaTagsWriter.Initialized)
				{
					mediaTagsWriter.SetLogger(Log);
				}
			}

			return mediaTagsWriter.Initialized ? mediaTagsWriter : null;
		}

		#endregion

		#region Overrided methods

		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			base.OnSystemThemeChanged(visualStylesEnabled);
			presetComboBox.AdjustTheme();
			this.ApplyTheme(true);
			// The classic-theme flag is taken from the form's visual-styles field only after the
			// base handler and ApplyTheme have run.
			isClassicTheme = !this.visualStylesEnabled;
			this.SetTheme(false);
		}

		#endregion

		#region Window form methods

		#region Progress form creation

		private FormProgress GetProgressForm()
		{
			if (progressForm == null)
			{
				// The progress form gets the cancel handler and this form as its owner, and it is
				// registered for culture changes only once.
				progressForm = new FormProgress(this.OnCancelClicked, this);

				progressForm.ShowProgressInCaption = false;
				((ILocalizable)progressForm).SetCulture(this.AppUICulture);

				locMgr.Add(progressForm);
			}

			return progressForm;
		}

		#endregion

		#region Preset editor creation

		private IPresetEditor GetPresetEditor()
		{
			if (presetEditor == null)
			{
			// If the property manager returns no preset editor, the field stays null. The next
			// call then repeats the lookup and creates new props and tooltip objects.
			presetEditor = propman.GetCodeObject(AlnoZa.AppFx.DvsMain.PresetEditor_PN) as IPresetEditor;
			if (presetEditor != null)
			{
				this.systemThemeChangedEvent += ((ILocalizable)presetEditor).OnSystemThemeChanged;
				locMgr.Add(presetEditor as ILocalizable);
				((ILocalizable)presetEditor).SetCulture(this.AppUICulture);
			}

			presetProps = new PropsProvider(new RegistryPropsReader(appRegKey));

			this.hintToolTip = new ToolTip(components);
			}

			return presetEditor;
		}

		#endregion

		#region Create options form

		private OptionsForm GetOptionsForm()
		{
			if (optionsForm == null)
			{
				optionsForm = new OptionsForm(this);
				((ILocalizable)optionsForm).SetCulture(this.AppUICulture);

				// These subscriptions are made once, when the form is created, so each event
				// reaches its handler a single time.
				optionsForm.CultureChanged += new AlnoZa.AppFxApi.VoidStringDelegate(ApplyCulture);
				optionsForm.AppThemeChanged += new AlnoZa.AppFxApi.VoidStringDelegate(LoadTheme);
				optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(this.OnAutoUpdateCheck);

				Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(672));

				// The extender is handed the new options form before it is registered, so it can
				// change the form first.
				appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);

				locMgr.Add(optionsForm);
			}

			return optionsForm;
		}

		#endregion

		#region Create Name format form

		private NameFormatForm GetNameFormatForm()
		{
			if (nameFormatForm == null)
			{
				nameFormatForm = new NameFormatForm(ResourceStrings.ResourceKeys.q2HPv9tfm(760), appRegKey, false);
				((ILocalizable)nameFormatForm).SetCulture(this.AppUICulture);

				locMgr.Add(nameFormatForm);
			}

			return nameFormatForm;
		}

		#endregion

		#region TagsForm creation

		private TagsForm GetTagsForm()
		{
			if (tagsForm == null)
			{
				tagsForm = new TagsForm(Log);
				((ILocalizable)tagsForm).SetCulture(this.AppUICulture);

				locMgr.Add(tagsForm);

				// The session props reader is created together with the tags form, so it exists
				// only after the first call.
				sessionProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			}

			return tagsForm;
		}

		#endregion

		#endregion

		#region Auxiliary private methods

		/// <summary>
		/// Ors the taggable check over every item's output name, then returns the negation. The
		/// result is true only when no output name is in a taggable format, including when the list
		/// is empty.
		/// </summary>
		private bool HasTaggableItems()
		{
			var tagsSupported = false;

			foreach (ListViewItem item in fileListView.Items)
			{
				tagsSupported |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
			}

			return !tagsSupported;
		}

		#endregion

		#region Common events

		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			// Invoke blocks the worker until the UI-thread copy of this handler has finished.
			if (this.InvokeRequired)
			{
				EventHandler<ItemProcessedEventArgs> call = new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
				this.Invoke(call, new object[] { sender, e });
				return;
			}

			if (Log.IsTraceEnabled)
				Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(796));

			// The last argument tells the extender whether this item ended with error info.
			appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], (e.State as BasicErrorInfo) != null);

			BasicErrorInfo status = e.State as BasicErrorInfo;

			MediaConvertionException exc = null;
			VideoDefs.DVSConverterError code;

			if (status != null)
			{
				// Removes the in-progress marker and the current-file line added by
				// OnCurrentItemChanged, then re-adds the file name in the error colour.
				progressDialog.RemoveLastProcessString();
				progressDialog.RemoveLastProcessString();

				StringBuilder sbTextLine = new StringBuilder(conversionItems[e.Index].FileName);

				exc = status.Exc as MediaConvertionException;
				if (exc != null)
				{
					code = (VideoDefs.DVSConverterError)exc.Code;
					// Extra text is appended only for the invalid-preset error code. Any other
					// failure shows just the file name.
					if (code == VideoDefs.DVSConverterError.INVALID_PRESET)
					{
						sbTextLine.AppendFormat(ResourceStrings.ResourceKeys.q2HPv9tfm(878), ResourceStrings.ResourceKeys.q2HPv9tfm(894));
					}
				}

				progressDialog.AddProcessString(new ProcessingString(sbTextLine.ToString(), progressDialog.GetColor(ProgressColorKind.Error)));
				progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}

			if (Log.IsTraceEnabled)
				Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(944));
		}

		void OnCurrentItemChanged(object sender, EventArgs<int> e)
		{
			if (this.InvokeRequired)
			{
				EventHandler<EventArgs<int>> call = new EventHandler<EventArgs<int>>(this.OnCurrentItemChanged);
				object[] args = new object[] { sender, e };
				this.Invoke(call, args);
				return;
			}

			// Drops the previous trailing in-progress marker and resets item progress to 1 before
			// adding the new file's name and a fresh marker.
			progressDialog.RemoveLastProcessString();
			progressDialog.SetProgress(1);
			progressDialog.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName, progressDialog.GetColor(ProgressColorKind.Current)));
			progressDialog.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}

		void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressState state = e.UserState as ProgressState;

			// On the worker thread, the bars are set directly before the event is marshalled. At
			// 100 percent the thread sleeps for columnGap first.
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
					System.Threading.Thread.Sleep(columnGap);

				EventHandler<ProgressChangedEventArgs> call = new EventHandler<ProgressChangedEventArgs>(this.OnWorkerProgressChanged);
				this.Invoke(call, new object[] { sender, e });
				return;
			}

			// On the UI thread, only total-progress updates rewrite the window title, combining
			// the value with the versioned app title.
			if (state.IsTotal)
			{
				StringBuilder sbLine = new StringBuilder();
				sbLine.AppendFormat(ResourceStrings.ResourceKeys.q2HPv9tfm(766), state.Value, this.GetAppTitleWithVersion());
				this.Text = sbLine.ToString();
			}
		}

		#endregion
	}
}
