/*
 * Main window of a video conversion app, built on DvsMain. Init runs the base setup, sets the icon
 * and title, and requires a preset collection; SetupServices then resolves an app extender and
 * sets up registry-backed user and app settings and the output folder. ApplyThemeAndLayout applies
 * culture, sizes the file list and loads a theme with a fallback to the default. OnFilesDropped
 * adds files named on the command line, and OnFormClosing writes the user settings back to the
 * registry. CreateConverter builds the converter once and wires its events to this form; the
 * extender is called at several of these steps.
 */
using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Diagnostics;


using System.Linq;

using System.Resources;

using System.Threading;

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

		#region Init

		/// <summary>
		/// Presets is checked only after base.Init has run; a null collection throws InitException,
		/// so SetupServices is never reached and the form has no extender or settings providers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)

		{

			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: Start init");

			}



			base.Init(configurationRequired);



			this.Icon = FreeVideoToApp.Properties.Resources.FormIcon;



			this.Text = this.controller.PropMan[App_Title_PN];



			if (this.Presets == null)

			{

				throw new InitException("Main: Failed to init");

			}



			if (Log != null)

			{

				SetupServices();

			}



			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: End init");

			}

		}



		#region SetupServices

		/// <summary>
		/// Order matters here: UserProps must exist before the extender's Init, which receives it.
		/// The last-folder storable value is registered only after the folder box text is set and
		/// its change handler has run.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetupServices()

		{

			//extender init

			this.appExtender = this.propman.GetCodeObject("AppExtender") as IAppExtender;



			// If the property manager has no "AppExtender" code object, or it does not implement
			// IAppExtender, the as-cast yields null. DummyExtender then takes its place, so later
			// calls on appExtender need no null check.
			if (this.appExtender == null)

			{

				this.appExtender = new DummyExtender();

			}



			InitializeControls();



			//init registry profiles

			this.UserProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));



			//other settings

			((IPropsSaveToHelper)this.UserProps).AddStorableValue(LastPresetIndex_PN, 0);



			((IPropsSaveToHelper)this.UserProps).AddStorableValue(LastCategoryIndex_PN, 0);



			// Only a real extender gets Init; the DummyExtender fallback is never initialized.
			if (!(this.appExtender is DummyExtender))

			{

				if (Log.IsTraceEnabled)

				{

					Log.Trace("Main: Initializing extender");

				}



				this.appExtender.Init(

					AlnoZa.AppFx.LocalizableForm.Log,

					this,

					this.locMgr,

					this.UserProps,

					this.appRegKey);

			}



			this.outputFolderBox.Tag = true;



			//last output folder

			string appPreviousOutputFolder = this.registry.GetValue(LastOutputFolder_PN, this.appPersonalProfileDir);



			// A trailing backslash is forced, so a stored value of "Out" becomes "Out\" before it
			// reaches the text box.
			if (!appPreviousOutputFolder.EndsWith("\\"))

			{

				appPreviousOutputFolder += "\\";

			}



			// When the registry holds no last folder yet, UserProps records the personal profile
			// directory, which was also the GetValue default above.
			if (!this.registry.IsValueExists(LastOutputFolder_PN))

			{

				this.UserProps.Set(LastOutputFolder_PN, this.appPersonalProfileDir);

			}



			this.outputFolderBox.Text = appPreviousOutputFolder;

			// Calls the text-changed handler directly, so the same handling that follows a user
			// edit also runs for the initial value.
			this.tbOutputFolder_TextChanged(this.outputFolderBox, new System.EventArgs());



			((IPropsSaveToHelper)this.UserProps).AddStorableValue(LastOutputFolder_PN, this.GetOutputFolder());



			// A second provider over the same registry key, holding app options. Defaults are 1
			// for the playlist option, 0 for shutdown after conversion, and DefaultThemeId for the
			// theme.
			this.AppProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));



			//options shortcuts

			((IPropsSaveToHelper)this.AppProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);



			((IPropsSaveToHelper)this.AppProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);



			((IPropsSaveToHelper)this.AppProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);

		}

		#endregion SetupServices

		#endregion Init



		#region ApplyThemeAndLayout

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyThemeAndLayout(object sender, EventArgs e)

		{

			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: Applying culture");

			}



			this.locMgr.ApplyCultureForAll(null);



			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: Modifying form");

			}



			// The last argument is true only when NativeMethods.IsThemeActive returns non-zero.
			this.appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, AlnoZa.Utils.NativeMethods.IsThemeActive() != 0);



			//file list size

			using (System.Drawing.Graphics listGraphics = this.fileListView.CreateGraphics())

			{

				// The size column gets 1.3 times the pixel width of the sample "0000.00 MB" in the
				// list font, truncated to int. For example, 60 px of text gives 78 px.
				this.fileListView.Columns[1].Width = (int)(TextRenderer.MeasureText(listGraphics, "0000.00 MB", this.fileListView.Font).Width * 1.3);

			}

			// The name column takes the remaining width less 4 px; a 400 px list with a 78 px size
			// column leaves 318 px.
			this.fileListView.Columns[0].Width = this.fileListView.Width - this.fileListView.Columns[1].Width - 4;



			// The adjuster is initialized once, and Adjust runs only if that Init succeeded, using
			// the theme loader's borderless flag.
			if (!this.FrameAdjuster.Initialized)

			{

				this.FrameAdjuster.Init(this);



				if (this.FrameAdjuster.Initialized)

				{

					this.FrameAdjuster.Adjust(this.themeLoader.IsBorderless, true);

				}

			}



			//set theme, falling back to the default one

			currentTheme = this.registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);



			// The stored theme is used only if it is listed and loads. Otherwise the default is
			// tried. If both fail, SetTheme is not called, and currentTheme still holds the stored
			// id.
			if (this.availableThemes.Contains(currentTheme) && this.themeLoader.Load(currentTheme))

			{

				SetTheme(true);

			}

			else if (this.availableThemes.Contains(DvsMain.DefaultThemeId) && this.themeLoader.Load(DvsMain.DefaultThemeId))

			{

				SetTheme(true);

			}



			InitializeUi();



			// The progress form is passed to the extender only when one exists.
			if (this.GetProgressForm() != null)

			{

				if (Log.IsTraceEnabled)

				{

					Log.Trace("Main: Setting progress form");

				}



				this.appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, this.GetProgressForm(), null);

			}



			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: Form layout applied");

			}

		}

		#endregion ApplyThemeAndLayout



		#region LoadCommandLineFiles

		/// <summary>
		/// Clears the given list and fills it with every command-line argument after index 0, which
		/// is the executable path. For ["app.exe", "a.mp4", "b.avi"], files receives a.mp4 and
		/// b.avi; with no arguments it ends up empty.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadCommandLineFiles(IList<string> files)

		{

			IList<string> args = (from arg in Environment.GetCommandLineArgs() select arg).ToList();



			files.Clear();



			for (int i = 1; i < args.Count; i++)

			{

				files.Add(args[i]);

			}

		}

		#endregion LoadCommandLineFiles



		#region OnFilesDropped

		/// <summary>
		/// Reads files from the command line, not from the event arguments. The collectingFiles
		/// flag is cleared before any work, so only the first call while it is true does anything.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnFilesDropped(object sender, EventArgs e)

		{

			if (!this.collectingFiles)

			{

				return;

			}



			this.collectingFiles = false;



			List<string> args = new List<string>();



			LoadCommandLineFiles(args);



			// Set whenever any argument exists, whether or not the files are later added.
			this.HasPendingErrors = args.Count > 0;



			foreach (string appArgsFile in args)

			{

				try

				{

					// Paths that do not exist are skipped silently. An exception from the check or
					// the add is logged only when tracing is on, and the loop continues.
					if (IOProxy.FileExists(appArgsFile))

					{

						AddFileToList(appArgsFile);

					}

				}

				catch (Exception ex)

				{

					if (Log.IsTraceEnabled)

					{

						Log.Trace("Main: Failed to add file " + appArgsFile + ": " + ex.Message);

					}

				}

			}



			if (this.fileListView.Items.Count > 0)

			{

				// Selects the last row in the list, which may be a file that was already there
				// before this call.
				this.fileListView.Items[this.fileListView.Items.Count - 1].Selected = true;

			}



			this.FrameAdjuster.AdjustListViewColumns();



			if (this.HasPendingErrors)

			{

				this.RefreshFileList(null, null);

			}

		}

		#endregion OnFilesDropped



		#region OnFormClosing

		/// <summary>
		/// Lets the extender save its state, re-runs the folder handler, stores both combo indices
		/// and writes UserProps to the registry before the base handler runs. An index is -1 when
		/// nothing is selected. AppProps is not written here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(object sender, FormClosingEventArgs e)

		{

			if (Log.IsTraceEnabled)

			{

				Log.Trace("Main: Closing");

			}



			this.appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);



			this.tbOutputFolder_TextChanged(this.outputFolderBox, new System.EventArgs());



			if (this.UserProps != null)

			{

				this.UserProps.Set(LastPresetIndex_PN, this.PresetCombo.SelectedIndex);



				this.UserProps.Set(LastCategoryIndex_PN, this.CategoryCombo.SelectedIndex);



				((IPropsSaveToHelper)this.UserProps).SaveTo(new RegistryPropsWriter(this.appRegKey));

			}



			this.showOfferScreen = false;



			base.OnFormClosing(sender, e);

		}

		#endregion OnFormClosing



		#region Fields

		/// <summary>
		/// Set by OnFilesDropped and read there to decide whether the file list is refreshed.
		/// </summary>
		private bool HasPendingErrors;



		private PresetCollection Presets;



		/// <summary>
		/// Created lazily by CreateConverter and reused on later calls.
		/// </summary>
		private IAVConverter avConverter;
		private IMediaTagsWriter mediaTagsWriter;



		private IAppExtender appExtender;



		/// <summary>
		/// Gate for OnFilesDropped; it must be true for that handler to act, and the handler resets
		/// it to false.
		/// </summary>
		private bool collectingFiles;

		private object themeName;

		// transcoding format switcher

		private string mediaTagsInitValue;





		private ResourceManager stringResources;



		private ResourceManager Resources;





		public static readonly string iTunesPlaylistEnabled_PN;



		public static readonly string LastOutputFolder_PN;



		public static readonly string LastPresetIndex_PN;



		public static readonly string LastCategoryIndex_PN;





		private FormProgress progressForm;



		private OptionsForm optionsForm;



		private NameFormatForm nameFormatForm;



		private TagsForm tagsForm;



		private IPresetEditor presetEditor;



		private AudioFilePlayer audioPlayer;



		private IProgressDlg progressDialog;





		/// <summary>
		/// Registry-backed user settings: last preset, category and output folder. OnFormClosing
		/// saves them.
		/// </summary>
		private PropsProvider UserProps;



		private PropsProvider AppProps;



		private PropsProvider FormatProps;



		private PropsProvider settingsProps;



		private IList<ConversionItem> conversionItems;







		private Main.BorderAdjuster FrameAdjuster;



		private ToolTip hintToolTip;



		private int progressCurrent;



		private int progressTotal;



		private int RetryCount;



		private bool presetsRecovered;



		private bool UseClassicTheme;



		private int formState;



		/// <summary>
		/// Cache filled on the first call to GetRelocatedControls.
		/// </summary>
		private IList<Control> relocatedControls;



		private IContainer components;



		private TextBox outputFolderBox;



		private Button browseButton;



		private Button convertButton;



		private FolderBrowserDialog folderBrowser;



		private Button browseFilesButton;



		private OpenFileDialog openFileDialog;



		private SkinListView fileListView;



		private ColumnHeader nameColumn;



		private ColumnHeader statusColumn;



		private Button removeButton;



		private Button clearButton;



		private Button moveUpButton;



		private Button PrimaryButton;



		private Label StatusLabel;



		private Label folderLabel;



		private ContextMenuStrip listMenu;



		private ToolStripMenuItem addFilesMenuItem;



		private ToolStripMenuItem removeMenuItem;



		private ToolStripMenuItem clearMenuItem;



		private ToolStripMenuItem selectAllMenuItem;



		private ToolStripSeparator firstSeparator;



		private ToolStripSeparator secondSeparator;



		private ToolStripMenuItem moveUpMenuItem;



		private SaveFileDialog exportDialog;



		private ToolStripMenuItem saveListMenuItem;



		private OpenFileDialog importDialog;



		private ToolStripSeparator thirdSeparator;



		private ToolStripMenuItem settingsMenuItem;



		private ComboBox CategoryCombo;



		private DoubleCombo PresetCombo;



		private Button PlayButton;



		private Button HelpButton;



		private Button PauseButton;



		private System.Windows.Forms.Timer RefreshTimer;



		private Button SettingsButton;



		private Label statusLabel;



		private Label infoLabel;



		private ToolStripMenuItem themeMenuItem;



		private ToolTip helpToolTip;



		private System.Windows.Forms.Timer playbackTimer;



		private ToolStripMenuItem audioTrackMenu;



		private ToolStripSeparator fourthSeparator;



		private ToolStripSeparator fifthSeparator;



		private ToolStripMenuItem helpMenuItem;



		private ToolStripMenuItem exitMenuItem;

		#endregion Fields



		#region Properties

		#region GetRelocatedControls

		/// <summary>
		/// Builds the list once: the output folder box, its label, and any controls the extender
		/// returns for RelocatedControls. If appExtender is null on the first call, the cached list
		/// keeps only the two controls.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IList<Control> GetRelocatedControls()

		{

			if (this.relocatedControls == null)

			{

				this.relocatedControls = new List<Control>();



				this.relocatedControls.Add(this.outputFolderBox);

				this.relocatedControls.Add(this.folderLabel);



				if (this.appExtender != null)

				{

					IList<Control> appSharedControls = this.appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;



					if (appSharedControls != null)

					{

						foreach (Control control in appSharedControls)

						{

							this.relocatedControls.Add(control);

						}

					}

				}

			}



			return this.relocatedControls;

		}
		#endregion GetRelocatedControls



		#region CreateConverter
		/// <summary>
		/// The converter is created and subscribed once, but SetTempPath runs on every call, so its
		/// temp path follows the current output folder.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IAVConverter CreateConverter()

		{

			if (this.avConverter == null)

			{

				this.avConverter = new AlnoZa.AVConverter.AVConverter(AlnoZa.AppFx.LocalizableForm.Log);



				if (this.avConverter != null)

				{

					this.avConverter.Init(this.GetMediaTagsWriter(), this.mediaTagsInitValue, false);

					this.avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.OnProgressChanged);

					this.avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(this.OnWorkerCompleted);

					this.avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);

					this.avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(this.OnItemStarted);

					// The converter's ClientIsReadyToReceiveNotifications fires when the progress
					// form is shown. This assumes GetProgressForm returns a form when the
					// converter is first created.
					this.GetProgressForm().Shown += new EventHandler(this.avConverter.ClientIsReadyToReceiveNotifications);

				}

			}



			this.avConverter.SetTempPath(GetOutputFolder());



			return this.avConverter;

		}
		#endregion CreateConverter

		#endregion Properties

	}

}
