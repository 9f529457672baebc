/*
 * Main window of a video conversion tool. Init runs the base setup, checks that presets are
 * loaded, then sets up the extender, the registry-backed settings and the output folder. The
 * form's load handler applies culture, extender changes, column widths, the borderless frame and
 * the theme. HandleOpenFiles adds files passed on the command line and starts conversion, and
 * closing writes selections back to the registry. The converter is created lazily, wired to
 * progress and completion handlers, and given the output folder as its temp path on each request.
 */
namespace FreeVideoToApp
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Resources;
	using System.Runtime.CompilerServices;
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

	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Set in HandleOpenFiles from the command-line argument count; when true, conversion
		/// starts automatically after the files are added.
		/// </summary>
		private bool hasFiles;
		private PresetCollection presetCollection;
		private IAVConverter avConverter;
		private IMediaTagsWriter mediaTagsWriter;
		private IAppExtender appExtender;
		/// <summary>
		/// HandleOpenFiles does its work only while this is true and clears it first, so one
		/// pending request is handled once.
		/// </summary>
		private bool refreshPending;
		private object cachedFlag;
		private string sessionId;
		private ResourceManager resources;
		private ResourceManager iconResources;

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
		private PropsProvider settings;
		private PropsProvider appProps;
		private PropsProvider mainProps;
		private PropsProvider defaultProps;
		private IList<ConversionItem> conversionItems;
		private BorderlessFrame borderlessFrame;
		private ToolTip balloonHints;
		private int itemCount;
		private int lastPercent;
		private int elapsedTicks;
		private bool conversionActive;
		private bool isClassicTheme;
		private int redrawFlag;
		private IList<Control> relocatableControls;
		private IContainer components;
		private TextBox outputFolderBox;
		private Button browseOutputButton;
		private Button cancelButton;
		private FolderBrowserDialog folderBrowserDialog;
		private Button startButton;
		private OpenFileDialog addFilesDialog;
		private SkinListView fileList;
		private ColumnHeader nameColumn;
		private ColumnHeader sizeColumn;
		private Button addFilesButton;
		private Button removeFilesButton;
		private Button clearListButton;
		private Button browseButton;
		private Label statusLabel;
		private Label folderLabel;
		private ContextMenuStrip listContextMenu;
		private ToolStripMenuItem removeMenuItem;
		private ToolStripMenuItem moveUpMenuItem;
		private ToolStripMenuItem moveDownMenuItem;
		private ToolStripMenuItem selectAllMenuItem;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private ToolStripMenuItem propertiesMenuItem;
		private SaveFileDialog saveDialog;
		private ToolStripMenuItem openMenuItem;
		private OpenFileDialog loadListDialog;
		private ToolStripSeparator thirdSeparator;
		private ToolStripMenuItem closeMenuItem;
		private ComboBox categoryBox;
		private DoubleCombo presetCombo;
		private Button downButton;
		private Button addButton;
		private Button mergeButton;
		private System.Windows.Forms.Timer progressTimer;
		private Button aboutButton;
		private Label durationLabel;
		private Label sizeLabel;
		private ToolStripMenuItem helpMenuItem;
		private ToolTip hintToolTip;
		private System.Windows.Forms.Timer refreshTimer;
		private ToolStripMenuItem clearMenuItem;
		private ToolStripSeparator fourthSeparator;
		private ToolStripSeparator fifthSeparator;
		private ToolStripMenuItem themeMenuItem;
		private ToolStripMenuItem otherMenuItem;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace( "Main form initialized successfully" );
			}

			base.Init(configurationRequired);

			this.Icon					= global::FreeVideoToApp.Properties.Resources.FormIcon;

			this.Text                   = this.controller.PropMan[DvsMain.App_Title_PN];

			// Init stops with InitException before any settings or controls are set up if no
			// preset collection is present.
			if (presetCollection == null)
			{
				throw new InitException("Preset collection is not loaded");
			}

			InitializeSettings();

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace( "Debug mode enabled" );
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeSettings()
		{
			// Falling back to DummyExtender lets later calls such as DoAction in HandleFormLoad
			// and OnFormClosing run without null checks.
			appExtender = propman.GetCodeObject(DEF.CODEOBJ_EXTENDER) as IAppExtender;

			if (appExtender == null)
			{
				appExtender = new DummyExtender();
			}

			InitializeControls();

			// Registers the category and preset indexes with default 0; OnFormClosing overwrites
			// them and saves them through SaveTo to the same registry key.
			settings = new PropsProvider(new RegistryPropsReader(appRegKey));

			((IPropsSaveToHelper)settings).AddStorableValue(Main.LastPresetIndex_PN,    0);
			((IPropsSaveToHelper)settings).AddStorableValue(Main.LastCategoryIndex_PN,  0);

			// Only an extender obtained from the property manager gets Init; the dummy fallback is
			// used as is.
			if (!(appExtender is DummyExtender))
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace("Initializing extender");
				}

				appExtender.Init(LocalizableForm.Log, this, locMgr, settings, appRegKey);
			}

			outputFolderBox.Enabled = true;

			// Falls back to the personal profile folder; a trailing backslash is added, so
			// "C:\Out" becomes "C:\Out\".
			string strOutputFolderPath = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);

			if (!strOutputFolderPath.EndsWith("\\"))
			{
				strOutputFolderPath = strOutputFolderPath + "\\";
			}

			// On first run nothing is stored yet, so the profile folder is recorded in settings.
			if (!registry.IsValueExists(LastOutputFolder_PN))
			{
				settings.Set(Main.LastOutputFolder_PN, appPersonalProfileDir);
			}

			outputFolderBox.Text = strOutputFolderPath;
			// The box is validated before GetOutputFolder is read, so the storable value comes
			// from the validated text.
			ValidateOutputFolder(outputFolderBox, new EventArgs());

			((IPropsSaveToHelper)settings).AddStorableValue(Main.LastOutputFolder_PN, GetOutputFolder());

			// A second provider over the same registry key with its own defaults: playlist saving
			// 1, shutdown after conversion 0, theme set to the default id.
			appProps = new PropsProvider(new RegistryPropsReader(appRegKey));

			((IPropsSaveToHelper)appProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((IPropsSaveToHelper)appProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((IPropsSaveToHelper)appProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleFormLoad( object sender, EventArgs e )
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace( "Main form initalization with theme started" );
			}

			// Culture is applied before the extender modifies the form, so the extender works on
			// localized controls.
			locMgr.ApplyCultureForAll(null);

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace( "Modifying main form" );
			}

			// The last argument is true when NativeMethods.IsThemeActive returns nonzero.
			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, !(NativeMethods.IsThemeActive() == 0));

			using (Graphics measureGraphics = fileList.CreateGraphics())
			{
				// The size column fits the widest expected text plus 30%: a measured width of 60
				// px gives 78 px; the name column takes the remaining width minus 4 px.
				fileList.Columns[1].Width = (int)((int)measureGraphics.MeasureString("0000.00 MB", fileList.Font).Width * 1.3);
			}
			fileList.Columns[0].Width = fileList.Width - fileList.Columns[1].Width - 4;

			// The frame is initialized only once, and Adjust runs only if that initialization
			// succeeded.
			if (!borderlessFrame.Initialized)
			{
				borderlessFrame.Init(this);

				if (borderlessFrame.Initialized)
				{
					borderlessFrame.Adjust(themeLoader.IsBorderless, true);
				}
			}

			// The stored theme is used if it is available and loads; otherwise the default theme
			// is tried; if both fail, SetTheme is not called.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);

			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
			{
				SetTheme(true);
			}

			UpdateLayout();

			// The extender receives the progress form only when GetProgressForm returns one.
			if (GetProgressForm() != null)
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace( "Setting progress form" );
				}

				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Main form initalization without theme finished");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles( IList<string> files )
		{
			List<string> cmdargs = new List<string>();

			// Environment.GetCommandLineArgs puts the program path at index 0.
			cmdargs.InsertRange(0, Environment.GetCommandLineArgs());

			files.Clear();

			// Starting at 1 skips the program path: "app.exe a.avi b.mp4" yields a.avi and b.mp4;
			// the caller's list is cleared first.
			for (int i = 1; i < cmdargs.Count; i++)
			{
				files.Add(cmdargs[i]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleOpenFiles( object sender, EventArgs e )
		{
			if (!refreshPending)
			{
				return;
			}

			refreshPending = false;

			List<string> files = new List<string>();

			GetCommandLineFiles(files);

			// Counts command-line arguments, including paths that File.Exists later rejects.
			hasFiles = files.Count > 0;

			foreach (string f in files)
			{
				try
				{
					// Paths that do not exist are skipped silently; an exception from
					// AddFileToList is logged and shown as a warning, and the loop continues.
					if (File.Exists(f))
					{
						AddFileToList(f);
					}
				}
				catch (Exception ex)
				{
					if (LocalizableForm.Log.IsTraceEnabled)
					{
						LocalizableForm.Log.Trace("Cannot add file " + f + ": " + ex.Message);
					}

					MessageBox.Show(this, f + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}

			if (fileList.Items.Count > 0)
			{
				// Selects the last item in the list, which is the most recently added file.
				fileList.Items[fileList.Items.Count - 1].Selected = true;
			}

			borderlessFrame.Refresh();

			if (hasFiles)
			{
				// Starts conversion through the same handler the start button uses, with null
				// sender and args.
				OnConvertClicked(null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Main form shutting down");
			}

			// The extender saves its state first, then the output folder box is validated again
			// before the settings are written.
			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);

			ValidateOutputFolder(outputFolderBox, new EventArgs());

			if (settings != null)
			{
				settings.Set(Main.LastCategoryIndex_PN, categoryBox.SelectedIndex);
				// The current category and preset indexes replace the defaults registered in
				// InitializeSettings before all storable values are written to the registry key.
				settings.Set(Main.LastPresetIndex_PN, presetCombo.SelectedIndex);
				((IPropsSaveToHelper)settings).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			// Cleared before the base closing logic runs.
			showOfferScreen = false;

			base.OnFormClosing(sender, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<Control> GetRelocatableControls()
		{
			// Built once and cached: the output folder box, its label, then any controls the
			// extender returns as IList<Control>; any other return type is ignored.
			if (relocatableControls == null)
			{
				relocatableControls = new List<Control>();

				relocatableControls.Add(outputFolderBox);
				relocatableControls.Add(folderLabel);

				if (appExtender != null)
				{
					IList<Control> extenderControls = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (extenderControls != null)
					{
						foreach (Control c in extenderControls)
						{
							relocatableControls.Add(c);
						}
					}
				}
			}
			return relocatableControls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IAVConverter GetAVConverter()
		{
			// The converter and its event wiring are created only on the first call, so repeated
			// calls do not attach the handlers twice.
			if (avConverter == null)
			{
				avConverter = new AVConverter(LocalizableForm.Log);

				if (avConverter != null)
				{
					avConverter.Init(GetMediaTagsWriter(), sessionId, false);

					avConverter.ProgressChanged      += new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged);
					avConverter.Complete             += new EventHandler<RunWorkerCompletedEventArgs>(OnConversionCompleted);
					avConverter.ItemProcessed        += new EventHandler<ItemProcessedEventArgs>(OnItemProcessed);
					avConverter.ProceedToNextItem    += new EventHandler<EventArgs<int>>(OnCurrentItemChanged);

					// The progress form's Shown event tells the converter it can start sending
					// notifications, which links this call to GetProgressForm returning a form.
					GetProgressForm().Shown += new EventHandler(avConverter.ClientIsReadyToReceiveNotifications);
				}
			}

			// Runs on every call, so an output folder changed between conversions becomes the
			// converter's temp path.
			avConverter.SetTempPath(GetOutputFolder());

			return avConverter;
		}
	}
}
