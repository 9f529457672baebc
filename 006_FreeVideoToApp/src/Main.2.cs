/*
 * Lazily builds and caches the main window's secondary forms and helpers, and relays
 * conversion-worker events to the progress dialog and window title. Most getters create their
 * object only while its field is null, so the icon, the locMgr registration and any event
 * subscriptions happen once per instance. The worker handlers check InvokeRequired and call
 * themselves again through Invoke, so their later steps run on the UI thread. The item handlers
 * keep an InProgress marker as the dialog's last line by removing lines before appending new ones.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.AVConverter;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Local methods
		
		#region Get Form start position
		
		/// <summary>
		/// The form is created on first call with CancelProcessing as its cancel callback and this
		/// window as its owner; later calls return the same instance.
		/// </summary>
		FormProgress CreateProgressForm ()
		{
			if (null == progressForm)
			{
				progressForm = new FormProgress (this.CancelProcessing, this);
				
				progressForm.ShowProgressInCaption = false;
				
				SetWindowIcon (progressForm, GetFormIcon (this));
				
				locMgr.Add (progressForm);
			}
			
			return progressForm;
		}
		
		OptionsForm GetOptionsForm()
		{
			if (null == optionsForm)
			{
				optionsForm = new OptionsForm (this);
				
				SetWindowIcon (optionsForm, GetFormIcon (this));
				
				// These subscriptions sit inside the null check, so each handler is attached only
				// once however often the form is requested.
				optionsForm.CultureChanged += ApplyCulture;
				optionsForm.AppThemeChanged += ReloadTheme;
				optionsForm.CheckUpdatesClicked += HandleUpdateCheck;
				
				LocalizableForm.Log.Trace (OptionTexts.frmOpt);
				
				// Plug-ins get one chance, at creation, to modify the options form before it is
				// registered with locMgr.
				appExtender.DoAction (Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
				
				locMgr.Add (optionsForm);
			}
			
			return optionsForm;
		}

		NameFormatForm GetNameFormatForm ()
		{
			if (null == nameFormatForm)
			{
				nameFormatForm = new NameFormatForm (UITexts.textNFSubdir, appRegKey, false);
				
				SetWindowIcon (nameFormatForm, GetFormIcon (this));
				
				locMgr.Add (nameFormatForm);
			}
			
			return nameFormatForm;
		}
		
		TagsForm GetTagsForm ()
		{
			if (null == tagsForm)
			{
				tagsForm = new TagsForm (LocalizableForm.Log);
				
				SetWindowIcon (tagsForm, GetFormIcon (this));
				
				locMgr.Add (tagsForm);
				
				// statusProps is created together with the tags form, so it stays unset until the
				// first call.
				statusProps = new PropsProvider (new RegistryPropsReader (appRegKey));
			}
			
			return tagsForm;
		}
		
		/// <summary>
		/// The writer is cached even when Init fails, and Init is not called again, so a failed
		/// start makes every later call return null.
		/// </summary>
		IMediaTagsWriter GetMediaTagsWriter ()
		{
			if (null == mediaTagsWriter)
			{
				mediaTagsWriter = new MediaTagsWriter ();
				
				mediaTagsWriter.Init (converterPath);
				
				if (mediaTagsWriter.Initialized)
				{
					mediaTagsWriter.SetLogger (LocalizableForm.Log);
				}
			}

			if (false == mediaTagsWriter.Initialized)
			{
				return null;
			}

			return mediaTagsWriter;
		}
		
		/// <summary>
		/// No null check guards this method, so every call queries propman again, adds the theme
		/// handler and locMgr registration again, and replaces appPropsProvider and toolTip.
		/// </summary>
		IPresetEditor GetPresetEditor ()
		{
			LslleFAvfE = propman.GetCodeObject (DvsMain.PresetEditor_PN) as IPresetEditor;
			
			// The as-cast gives null when the object is missing or of another type; registration
			// is then skipped, but the provider and tooltip below are still created.
			if (null != LslleFAvfE)
			{
				this.systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler((LslleFAvfE as ILocalizable).OnSystemThemeChanged);
				
				locMgr.Add ((ILocalizable)LslleFAvfE);
				
				SetPresetEditorIcon (LslleFAvfE, GetFormIcon (this));
			}
			
			appPropsProvider = new PropsProvider (new RegistryPropsReader (appRegKey));
			
			this.toolTip = new System.Windows.Forms.ToolTip (this.components);
			
			return LslleFAvfE;
		}
		
		/// <summary>
		/// Returns true when no selected item's output name is in a taggable format; with nothing
		/// selected, taggable stays false and the result is true.
		/// </summary>
		bool NoTaggableItems ()
		{
			bool taggable = false;
			
			foreach (ListViewItem item in c76lTHSleg.SelectedItems)
			{
				taggable |= VideoDefs.IsTaggableFormat ((item.Tag as ConversionItem).OutFileName);
			}
			
			return !taggable;
		}
		
		#region Event Handlers
		
		void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			ProgressState ps = e.UserState as ProgressState;

			// On a worker thread the bars are set first; at 100 percent it waits gap before
			// Invoke, which blocks the worker until the UI-thread call ends.
			if (this.InvokeRequired)
			{
				if (ps.IsTotal)
				{
					// total progress
					progressDialog.SetTotalProgress ((int)ps.Value);
				}
				else
				{
					// each item progress
					progressDialog.SetProgress ((int)ps.Value);
				}
				
				if (100 == e.ProgressPercentage)
				{
					Thread.Sleep (gap);
				}
				
				EventHandler<System.ComponentModel.ProgressChangedEventArgs> d = new EventHandler<System.ComponentModel.ProgressChangedEventArgs>(OnProgressChanged);
				
				this.Invoke(d, new object[2] { sender, e });
				return;
			}
			
			// On the UI thread only total progress changes the window title, formatting the value
			// together with the app title and version.
			if (ps.IsTotal)
			{
				StringBuilder sb = new StringBuilder();
				
				sb.AppendFormat (UITexts.frmPrgTitle, ps.Value, GetAppTitleWithVersion ());
				
				Text = sb.ToString();
			}
		}
		
		void OnItemProcessed (object sender, ItemProcessedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				EventHandler<ItemProcessedEventArgs> d = new EventHandler<ItemProcessedEventArgs>(OnItemProcessed);
				this.Invoke (d, new object[] { sender, e });
				return;
			}
			
			StringBuilder sb;
			BasicErrorInfo bei;
			MediaConvertionException mcx;
			
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace ("Item processed");
			}
			
			// plug-ins
			appExtender.DoAction (Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], (e.State as BasicErrorInfo) != null);

			bei = e.State as BasicErrorInfo;

			if (null != bei)
			{
				// The two removals drop the current-file line and marker added by OnItemStarted;
				// an error-coloured line and a fresh marker replace them.
				progressDialog.RemoveLastProcessString();
				progressDialog.RemoveLastProcessString();
				
				sb = new StringBuilder(conversionItems[e.Index].FileName);

				mcx = bei.Exc as MediaConvertionException;

				if (null != mcx)
				{
					VideoDefs.DVSConverterError ec = (VideoDefs.DVSConverterError) mcx.Code;
				
					// Only INVALID_PRESET adds extra text; other codes and other exception types
					// show just the file name.
					if (VideoDefs.DVSConverterError.INVALID_PRESET == ec)
					{
						sb.AppendFormat (UITexts.textSep, UITexts.textErrorCode);
					}
				}
				
				progressDialog.AddProcessString (new ProcessingString (sb.ToString(),  progressDialog.GetColor (ProgressColorKind.Error)));
				
				progressDialog.AddProcessString (new ProcessingString (ProcessingString.StringKind.InProgress));
			}
			
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace (UITexts.textInvalidPreset);
			}
		}
		
		void OnItemStarted (object sender, EventArgs <int> e)
		{
			if (this.InvokeRequired)
			{
				EventHandler<EventArgs <int>> d = new EventHandler<EventArgs <int>> (OnItemStarted);
				this.Invoke (d, new object[] { sender, e });
				return;
			}
			
			// For example, lines [done, marker] become [done, file in Current colour, marker],
			// with item progress reset to 1.
			progressDialog.RemoveLastProcessString();
			progressDialog.SetProgress (1);
			progressDialog.AddProcessString (new ProcessingString (conversionItems [e.Value].FileName, progressDialog.GetColor (ProgressColorKind.Current)));
			progressDialog.AddProcessString (new ProcessingString (ProcessingString.StringKind.InProgress));
		}
		#endregion
		#endregion
		#endregion
		
		#region Overriding methods

		#region OnSystemThemeChanged

		public override void OnSystemThemeChanged (Boolean visualStylesEnabled)
		{
			base.OnSystemThemeChanged (visualStylesEnabled);

			presetBox.AdjustTheme ();

			ApplyTheme (true);

			// isLayoutDone is set to the inverse of the visualStylesEnabled field, not the
			// parameter, before SetTheme runs.
			isLayoutDone = !this.visualStylesEnabled;

			this.SetTheme (false);
		}


		#endregion
		#endregion
	}
}
