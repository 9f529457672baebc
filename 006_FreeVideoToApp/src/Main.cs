/*
 * Runs the main window of a media conversion app. Init calls the base setup, requires presets to
 * be loaded and then runs LoadSettings, which picks an extender object (falling back to a
 * do-nothing one), builds the controls and sets up registry-backed providers for the last preset,
 * category, output folder and options. ApplyThemeAndLayout applies the culture, lets the extender
 * modify the form, sizes the list columns and loads the stored or default theme. HandleFileList
 * queues files named on the command line and can start a conversion at once, while OnFormClosing
 * writes the current selections back to the registry. EnsureAvConverter creates the converter
 * lazily, wires its events once and refreshes its temp path on every call.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

using System.Drawing;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

using FreeVideoToApp.Properties;

namespace FreeVideoToApp
{
	public sealed partial class Main: DvsMain
	{
		#region Fields

		/// <summary>
		/// Set by HandleFileList from the raw command-line argument count, so it is true even when
		/// none of the arguments named an existing file.
		/// </summary>
		private bool hasQueuedFiles;
		private PresetCollection presets;
		/// <summary>
		/// Created on the first EnsureAvConverter call and reused after that.
		/// </summary>
		private IAVConverter AvConverter;
		private IMediaTagsWriter mediaTagsWriter;
		private IAppExtender appExtender;
		/// <summary>
		/// HandleFileList proceeds only while this is true and clears it at once, so each time it
		/// is set the command line is read at most once.
		/// </summary>
		private bool stopRequested;
		private object TagReaderAvailable;
		private string converterPath;
		private ResourceManager resources2;
		private ResourceManager resources;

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
		private PropsProvider settingsProps;
		private PropsProvider optionsProps;
		private PropsProvider appPropsProvider;
		private PropsProvider statusProps;
		private IList<ConversionItem> conversionItems;
		/// <summary>
		/// Set up once in ApplyThemeAndLayout and passed to RunHostStep from HandleFileList.
		/// </summary>
		private BorderlessAdjuster borderAdjuster;
		private ToolTip toolTip;
		private int progressValue;
		private int gap;
		private int elapsedTicks;
		private bool isSetupDone;
		private bool isLayoutDone;
		private int SelectedIndex;
		/// <summary>
		/// Cache filled on first use by GetRelocatedControls.
		/// </summary>
		private IList<Control> relocatedControls;
		private IContainer components;
		private TextBox outputFolderBox;
		private Button openFolderButton;
		private Button clearListButton;
		private FolderBrowserDialog FolderDialog;
		private Button startButton;
		private OpenFileDialog openFileDialog;
		private SkinListView fileListView;
		private ColumnHeader nameColumn;
		private ColumnHeader statusColumn;
		private Button removeButton;
		private Button addButton;
		private Button clearButton;
		private Button browseButton;
		private Label statusLabel;
		private Label infoLabel;
		private ContextMenuStrip listContextMenu;
		private ToolStripMenuItem removeMenuItem;
		private ToolStripMenuItem clearMenuItem;
		private ToolStripMenuItem moveUpMenuItem;
		private ToolStripMenuItem moveDownMenuItem;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private ToolStripMenuItem addFilesMenuItem;
		private SaveFileDialog saveFileDialog;
		private ToolStripMenuItem optionsMenuItem;
		private OpenFileDialog loadListDialog;
		private ToolStripSeparator thirdSeparator;
		private ToolStripMenuItem exitMenuItem;
		private ComboBox categoryBox;
		private DoubleCombo presetBox;
		private Button aboutButton;
		private Button convertButton;
		private Button helpButton;
		private Timer refreshTimer;
		private Button closeButton;
		private Label titleLabel;
		private Label footerLabel;
		private ToolStripMenuItem helpMenuItem;
		private ToolTip helpToolTip;
		private Timer refreshTimer2;
		private ToolStripMenuItem languageMenuItem;
		private ToolStripSeparator fourthSeparator;
		private ToolStripSeparator fifthSeparator;
		private ToolStripMenuItem themeMenuItem;
		private ToolStripMenuItem recentMenuItem;

		#endregion

		#region Public Members

		#region Initialization. Controller connect members
		/// <summary>
		/// base.Init runs first so that controller is available for the title lookup. A null
		/// presets collection ends startup with an InitException instead of going on with nothing
		/// to convert to.
		/// </summary>
		public override void Init(bool configurationRequired)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(236));
			}

			base.Init(configurationRequired);

			this.Icon = Resources.FormIcon;

			this.Text = controller.PropMan[App_Title_PN];

			if (this.presets == null)
				throw new InitException((string)GetFailedToLoadPresetsMessage());

			if (Log != null)
			{
				LoadSettings();
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(256));
			}
		}
		#endregion

		#endregion

		#region Private Members

		#region Supporing Service members

		/// <summary>
		/// The fallback extender assigned here lets every later appExtender call skip null checks,
		/// since an object that does not implement IAppExtender comes back as null from the cast.
		/// </summary>
		private void LoadSettings()
		{
			appExtender = propman.GetCodeObject(StringTable.DxClNC2uY(276)) as IAppExtender;

			if (appExtender == null)
			{
				appExtender = new DummyExtender();
			}

			InitializeControls();

			// Indices 0 are registered as the stored defaults for preset and category, and
			// OnFormClosing overwrites them with the real selections.
			settingsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)settingsProps).AddStorableValue(LastPresetIndex_PN, 0);
			((IPropsSaveToHelper)settingsProps).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender is initialised; the dummy needs no logger, form or registry
			// key.
			if (!(appExtender is DummyExtender))
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.DxClNC2uY(302));
				}

				appExtender.Init(Log, this, locMgr, settingsProps, appRegKey);
			}

			outputFolderBox.Tag = true;

			// Falls back to the personal profile directory when the registry has no stored folder.
			string LastOutputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			// When the path lacks the ending tested here, a StringTable suffix is appended.
			if (!LastOutputFolder.EndsWith(StringTable.DxClNC2uY(350)))
			{
				LastOutputFolder = LastOutputFolder + StringTable.DxClNC2uY(356);
			}

			// On a first run the profile directory is put into settingsProps so that it can be
			// persisted later.
			if (!registry.IsValueExists(LastOutputFolder_PN))
			{
				settingsProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}

			outputFolderBox.Text = LastOutputFolder;
			// Called as if from an event with a fresh EventArgs. OnFormClosing calls it the same
			// way to read the text box back before saving.
			LoadLastOutputFolder(outputFolderBox, new EventArgs());

			((IPropsSaveToHelper)settingsProps).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// Options are kept in a separate provider on the same registry key, with defaults of 1
			// for the iTunes playlist, 0 for shutdown after converting, and the default theme id.
			optionsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), DefaultThemeId);
		}

		private void ApplyThemeAndLayout(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(362));
			}

			locMgr.ApplyCultureForAll(null);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(392));
			}

			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.ModifyForm.ToString(), this, null, NativeMethods.IsThemeActive() != 0);

			using (Graphics measureGraphics = fileListView.CreateGraphics())
			{
				// The status column is sized at 1.3 times the measured width of a sample text, so
				// 100 px of text gives 130 px. The name column takes what is left minus 4 px, so a
				// 500 px list gives 500 - 130 - 4 = 366.
				fileListView.Columns[1].Width = (int)((int)MeasureTextSize(measureGraphics, StringTable.DxClNC2uY(466), fileListView.Font).Width * 1.3);
			}

			fileListView.Columns[0].Width = fileListView.Width - fileListView.Columns[1].Width - 4/*for delimiters*/;

			// Init is attempted only while uninitialised, and Adjust runs only when Init
			// succeeded.
			if (!borderAdjuster.Initialized)
			{
				borderAdjuster.Init(this);

				if (borderAdjuster.Initialized)
				{
					borderAdjuster.Adjust(themeLoader.IsBorderless, true);
				}
			}

			// The stored theme is used if it is available and loads. Otherwise the default theme
			// is tried, and if both fail SetTheme is not called at all.
			currentTheme = registry.GetValue(CurrentTheme_RN, DefaultThemeId);

			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DefaultThemeId) && themeLoader.Load(DefaultThemeId))
			{
				SetTheme(true);
			}

			InitializeForm();

			// The progress form reaches the extender only when CreateProgressForm returns one.
			if (CreateProgressForm() != null)
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.DxClNC2uY(486));
				}

				appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.SetProgressForm.ToString(),
					this, CreateProgressForm(), null);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(570));
			}
		}

		/// <summary>
		/// Replaces the caller's contents. Index 0 of GetCommandLineArgs is the executable path, so
		/// copying starts at 1; with no arguments the list ends up empty.
		/// </summary>
		private void GetCommandLineFiles(IList<string> files)
		{
			List<string> commandLineArgs = new List<string>();
			commandLineArgs.InsertRange(0, Environment.GetCommandLineArgs());

			files.Clear();
			for (int i = 1; i < commandLineArgs.Count; i++)
			{
				files.Add(commandLineArgs[i]);
			}
		}
		#endregion

		#region Event handlers
		private void HandleFileList(object sender, EventArgs args)
		{
			if (!stopRequested)
			{
				return;
			}

			stopRequested = false;

			List<string> list = new List<string>();

			GetCommandLineFiles(list);

			hasQueuedFiles = list.Count > 0;

			try
			{
				foreach (string fileName in list)
				{
					// Paths that do not exist are skipped, and any exception while adding ends the
					// loop but not startup.
					if (File.Exists(fileName))
					{
						AddFileToList(fileName);
					}
				}
			}
			catch
			{}

			if (fileListView.Items.Count > 0)
			{
				// Selects the last item in the list, which is the most recently added one when
				// files were queued.
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
			}

			RunHostStep(borderAdjuster);

			if (hasQueuedFiles)
			{
				// Called with null sender and args, so OnConvertClick must not depend on them.
				OnConvertClick(null, null);
			}
		}

		protected override void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.DxClNC2uY(600));
			}

			// The extender saves its state before this form writes its own settings.
			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.SaveState.ToString(), null, null, null);

			LoadLastOutputFolder(outputFolderBox, new EventArgs());

			if (settingsProps != null)
			{
				// A ComboBox with no selection reports -1, and that value is stored as it is.
				settingsProps.Set(LastCategoryIndex_PN, categoryBox.SelectedIndex);

				settingsProps.Set(LastPresetIndex_PN, presetBox.SelectedIndex);

				((IPropsSaveToHelper)settingsProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			// Cleared before base.OnFormClosing runs.
			showOfferScreen = false;

			base.OnFormClosing(sender, e);
		}
		#endregion

		#region List of files-related members
		/// <summary>
		/// Built only once, so extender controls supplied later are not picked up. The output box
		/// and info label come first, followed by the extender's controls when it returns an
		/// IList&lt;Control&gt;; a value of any other type is ignored.
		/// </summary>
		private IList<Control> GetRelocatedControls()
		{
			if (relocatedControls == null)
			{
				relocatedControls = new List<Control>();

				relocatedControls.Add(outputFolderBox);
				relocatedControls.Add(infoLabel);

				if (appExtender != null)
				{
					IList<Control> collection =
						appExtender.Get(AlnoZa.AppFxApi.Defs.PN.RelocatedControls.ToString())
						as IList<Control>;

					if (collection != null)
					{
						foreach (Control nextCtl in collection)
						{
							relocatedControls.Add(nextCtl);
						}
					}
				}
			}
			return relocatedControls;
		}
		#endregion

		#region AVConverter members
		private IAVConverter EnsureAvConverter()
		{
			// Event handlers are attached only when the converter is created, so calling this
			// repeatedly never subscribes them twice.
			if (AvConverter == null)
			{
				AvConverter = new AlnoZa.AVConverter.AVConverter(Log);

				if (AvConverter != null)
				{
					AvConverter.Init(GetMediaTagsWriter(), converterPath, false);

					AvConverter.ProgressChanged += OnProgressChanged;
					AvConverter.Complete += OnConversionCompleted;
					AvConverter.ItemProcessed += OnItemProcessed;
					AvConverter.ProceedToNextItem += OnItemStarted;

					// The converter starts receiving notifications once the progress form has been
					// shown.
					AddFormShownHandler(CreateProgressForm(), new EventHandler(AvConverter.ClientIsReadyToReceiveNotifications));
				}
			}

			// Runs on every call, so the temp path follows the output folder as it is at the
			// moment of the call.
			AvConverter.SetTempPath(GetOutputFolder());

			return AvConverter;
		}
		#endregion

		#endregion
	}
}
