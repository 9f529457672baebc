/*
 * Sets up and drives the main window of a video converter built on DvsMain. Init runs the base
 * setup, then InitSettings picks an extender from a code object, or a DummyExtender, and registers
 * the values kept in the registry. ApplyTheme applies culture, lets the extender modify the form,
 * sizes the list columns, initialises the conversion queue and loads the saved or default theme.
 * OnFormLoaded adds existing files named on the command line and may start conversion, while
 * CreateConverter builds one converter whose events feed the progress form. On closing, the
 * selected category and preset indexes are written back to the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using Resources = FreeVideoToApp.Properties.Resources;

namespace FreeVideoToApp
{
#pragma warning disable CA1068, CS1591, CA1303, CA1307, CA1708, CA2001 // Parameter 'sender' is unused may be removed
  /// <summary>
	/// Main form of "Free Video to Android Converter"
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Set in OnFormLoaded when the command line carries at least one argument, even one that
		/// names no existing file; it decides whether conversion starts at once.
		/// </summary>
		private bool hasFilesQueued;
		private PresetCollection presetCollection;
		private IAVConverter avConverter;
		private IMediaTagsWriter mediaTagsWriter;
		private IAppExtender appExtender;
		/// <summary>
		/// OnFormLoaded runs its body only while this is true and clears it first, so the
		/// command-line files are handled once until it is set again.
		/// </summary>
		private bool stopRequested;
		private object cachedFlag;
		private string workFolder;
		private ResourceManager stringResources;
		private ResourceManager imageResources;
		public static readonly string iTunesPlaylistEnabled_PN;
		/// <summary>
		/// Key names for values that categoryProps stores in the registry; LastOutputFolder_PN is
		/// also read directly with registry.GetValue in InitSettings.
		/// </summary>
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
		private PropsProvider categoryProps;
		private PropsProvider optionsProps;
		private PropsProvider formatProps;
		private PropsProvider appProps;
		private IList<ConversionItem> conversionItems;
		private ConversionQueue conversionQueue;
		private ToolTip toolTip;
		private int progressValue;
		private int currentItemIndex;
		private int elapsedTicks;
		private bool isLoaded;
		private bool isClosing;
		private int addedIndex;
		/// <summary>
		/// Built once by GetRelocatedControls and cached; null means it has not been built yet.
		/// </summary>
		private IList<Control> relocatedControls;
		private IContainer components;
		private TextBox outputFolderBox;
		private Button browseButton2;
		private Button extraButton1;
		private FolderBrowserDialog folderBrowser;
		private Button extraButton2;
		private OpenFileDialog openFileDialog;
		private SkinListView fileListView;
		private ColumnHeader nameColumn;
		private ColumnHeader sizeColumn;
		private Button moveUpButton2;
		private Button clearButton2;
		private Button moveUpButton;
		private Button browseButton;
		private Label captionLabel;
		private Label infoLabel;
		private ContextMenuStrip listContextMenu;
		private ToolStripMenuItem removeItemMenu;
		private ToolStripMenuItem clearListMenu;
		private ToolStripMenuItem moveItemMenu;
		private ToolStripMenuItem sortMenu;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private ToolStripMenuItem showInfoMenu;
		private SaveFileDialog saveFileDialog;
		private ToolStripMenuItem addFolderMenu;
		private OpenFileDialog appendFileDialog;
		private ToolStripSeparator thirdSeparator;
		private ToolStripMenuItem optionsMenu;
		private ComboBox categoryCombo;
		private DoubleCombo presetCombo;
		private Button moveDownButton2;
		private Button aboutButton;
		private Button moveDownButton;
		private Timer refreshTimer;
		private Button clearButton;
		private Label outputLabel;
		private Label categoryLabel;
		private ToolStripMenuItem exitMenu;
		private ToolTip hintToolTip;
		private Timer playTimer;
		private ToolStripMenuItem contextMenuItem;
		private ToolStripSeparator fourthSeparator;
		private ToolStripSeparator fifthSeparator;
		private ToolStripMenuItem languageMenu;
		private ToolStripMenuItem themeMenu;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(236));
			}
			// The base setup runs before the icon, the title from controller.PropMan and the
			// settings are applied.
			base.Init(configurationRequired);
			Icon = Resources.FormIcon;
			Text = controller.PropMan[DvsMain.App_Title_PN];
			// A null preset collection stops start-up with InitException, so InitSettings never
			// runs without presets.
			if (presetCollection == null)
			{
				throw new InitException(impossibleOpMessage);
			}
			if (LocalizableForm.Log != null)
			{
				InitSettings();
			}
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(256));
			}
		}

		// Manage conf
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitSettings()	// Checks and sets the main conf
		{
			// If the code object is missing or of another type, the as-cast yields null and a
			// DummyExtender is used, so later DoAction and Get calls always have a target.
			appExtender = propman.GetCodeObject(ResourceStrings.SplashImageNames.dx(276)) as IAppExtender;
			if (appExtender == null)
			{
				appExtender = new DummyExtender();
			}
			LoadButtonImages();

			// Each AddStorableValue registers a key with its default; OnFormClosing writes
			// categoryProps back to appRegKey with SaveTo.
			categoryProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)categoryProps).AddStorableValue(LastPresetIndex_PN, 0);
			((IPropsSaveToHelper)categoryProps).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a non-dummy extender is initialised, receiving the logger, this form, the
			// localisation manager, categoryProps and the registry key.
			if (!(appExtender is DummyExtender))
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(302));
				}
				appExtender.Init(LocalizableForm.Log, this, locMgr, categoryProps, appRegKey);
			}
			outputFolderBox.Tag = true;

			// The stored folder defaults to appPersonalProfileDir; when it lacks the ending tested
			// here, a resource string is appended to it.
			string lgf = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!lgf.EndsWith(ResourceStrings.SplashImageNames.dx(350)))
			{
				lgf = string.Concat(lgf, ResourceStrings.SplashImageNames.dx(356));
			}
			// On first run no value exists yet, so the profile folder is set in categoryProps to
			// be saved on close.
			if (!registry.IsValueExists(LastOutputFolder_PN))
			{
				categoryProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}
			outputFolderBox.Text = lgf;
			// The folder handler runs on the box after its text is set, before GetOutputFolder is
			// read as this key's default.
			LoadOutputFolder(outputFolderBox, new EventArgs());
			((IPropsSaveToHelper)categoryProps).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// Options use a separate provider on the same registry key, with defaults 1 for the
			// iTunes playlist flag, 0 for the shutdown flag and the default theme id.
			optionsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}

		/// <summary>
		/// Event handler that re-applies culture and theme; since it can run again, the queue is
		/// initialised only while it is not yet initialised.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyTheme(object sender, EventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(362));
			}
			locMgr.ApplyCultureForAll(null);

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(392));
			}
			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null,
				NativeMethods.IsThemeActive() != 0);

			using (var g = fileListView.CreateGraphics())
			{
				// The second column gets 1.3 times the measured width of a resource string in the
				// list font and the first takes the rest minus 4 pixels; a 100-pixel sample gives
				// 130, so a 500-pixel list leaves 366.
				fileListView.Columns[1].Width = (int)(TextRenderer.MeasureText(g,
					ResourceStrings.SplashImageNames.dx(466), fileListView.Font).Width * 1.3);
			}
			fileListView.Columns[0].Width = fileListView.Width - fileListView.Columns[1].Width - 4;

			// Adjust is called only when Init actually succeeded, passing the theme loader's
			// borderless flag.
			if (!conversionQueue.Initialized)
			{
				conversionQueue.Init(this);
				if (conversionQueue.Initialized)
				{
					conversionQueue.Adjust(themeLoader.IsBorderless, true);
				}
			}

			// The saved theme is tried first and the default second; if neither is available and
			// loads, SetTheme is skipped and the current look stays.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
			if (availableThemes.Contains(currentTheme) &&
					themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) &&
					themeLoader.Load(DvsMain.DefaultThemeId))
			{
				SetTheme(true);
			}

			RefreshCategories();

			// The extender is handed the progress form only when one exists.
			if (GetProgressForm() != null)
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(486));
				}
				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(570));
			}
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles(IList<string> files)
		{
			// Copies every command-line argument after index 0, the program path, into files after
			// clearing it; with no arguments the list ends up empty.
			var args = new List<string>();
			args.InsertRange(0, Environment.GetCommandLineArgs());
			files.Clear();
			for (var i = 1; i < args.Count; i++)
			{
				files.Add(args[i]);
			}
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnFormLoaded(object sender, EventArgs e)
		{
			if (!stopRequested)
			{
				return;
			}
			stopRequested = false;

			var pars = new List<string>();
			GetCommandLineFiles(pars);
			hasFilesQueued = pars.Count > 0;

			// Each argument naming an existing file is added; an exception while adding ends the
			// loop silently and keeps the files added before it.
			try
			{
				foreach (var par in pars)
				{
					if (File.Exists(par))
					{
						AddFileToList(par);
					}
				}
			}
			catch
			{ }

			// The last item in the list is selected, and the queue display is refreshed even when
			// nothing was added.
			if (fileListView.Items.Count > 0)
			{
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
			}
			conversionQueue.Refresh();

			// Conversion starts when any argument was given, even if none of them was an existing
			// file.
			if (hasFilesQueued)
			{
				OnStartConversion(null, null);
			}
		}


		//Form closing handler
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(600));
			}
			// The extender saves its state and the folder handler runs again before both combo
			// indexes are stored, then categoryProps is written to the registry in one SaveTo
			// call.
			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);
			LoadOutputFolder(outputFolderBox, new EventArgs());

			if (categoryProps != null)
			{
				categoryProps.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
				categoryProps.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);
				((IPropsSaveToHelper)categoryProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			showOfferScreen = false;
			base.OnFormClosing(sender, e);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IList<Control> GetRelocatedControls()
		{
			// Holds the output folder box, the info label, then any controls the extender returns
			// under RelocatedControls; later calls return the cached list, so extender controls
			// added afterwards are not picked up.
			if (relocatedControls == null)
			{
				relocatedControls = new List<Control>();
				relocatedControls.Add(outputFolderBox);
				relocatedControls.Add(infoLabel);
				if (appExtender != null)
				{
					var controlList = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (controlList != null)
					{
						foreach (var item in controlList)
						{
							relocatedControls.Add(item);
						}
					}
				}
			}
			return relocatedControls;
		}

		// converter init
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IAVConverter CreateConverter()
		{
			// Only one converter is created, so its four event handlers and the progress form's
			// Shown hook are attached once, while the temp path is reset to the current output
			// folder on every call.
			if (avConverter == null)
			{
				avConverter = new AlnoZa.AVConverter.AVConverter(LocalizableForm.Log);
				avConverter.Init(GetMediaTagsWriter(), workFolder, false);
				avConverter.ProgressChanged += OnWorkerProgressChanged;
				avConverter.Complete += OnWorkerCompleted;
				avConverter.ItemProcessed += OnItemProcessed;
				avConverter.ProceedToNextItem += OnItemStarted;
				GetProgressForm().Shown += avConverter.ClientIsReadyToReceiveNotifications;
			}
			avConverter.SetTempPath(GetOutputFolder());
			return avConverter;
		}
	}
}
