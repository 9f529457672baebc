/*
 * Implements the main window of a video converter built on the DvsMain base form. Init runs the
 * base setup and then LoadSettings, which picks an app extender and builds property stores seeded
 * from the registry. When the form loads, ApplyThemeOnLoad sizes the file list, applies the saved
 * theme and fills the category list. AddDroppedFiles adds files named on the command line and
 * starts a conversion. OnFormClosing writes the chosen category, preset and output folder back to
 * the registry. The extender is asked to act at each of these stages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
		#region fields

		/// <summary>
		/// Set from the number of command-line arguments, not from how many files were actually
		/// added.
		/// </summary>
		private bool HasFiles;
		private PresetCollection presetCollection;
		private IAVConverter Converter;
		private IMediaTagsWriter TagsWriter;
		/// <summary>
		/// Never null once LoadSettings has run, because a DummyExtender stands in when none is
		/// configured.
		/// </summary>
		private IAppExtender appExtender;
		/// <summary>
		/// One-shot flag: AddDroppedFiles does nothing unless it is set, and clears it on entry.
		/// </summary>
		private bool FilesPending;
		private object StateSnapshot;
		private string CachedText;
		private ResourceManager UiStrings;
		private ResourceManager SharedResources;

		public static readonly string iTunesPlaylistEnabled_PN;
		public static readonly string LastOutputFolder_PN;
		public static readonly string LastPresetIndex_PN;
		public static readonly string LastCategoryIndex_PN;

		private FormProgress ProgressForm;
		private OptionsForm Options;
		private NameFormatForm NameFormatDialog;
		private TagsForm TagsDialog;
		private IPresetEditor PresetEditor;
		private AudioFilePlayer AudioPlayer;
		private IProgressDlg ProgressDialog;
		/// <summary>
		/// Registry-backed store for the last preset, category and output folder, which
		/// OnFormClosing saves.
		/// </summary>
		private PropsProvider Props;
		private PropsProvider OptionsProps;
		private PropsProvider SecondaryProps;
		private PropsProvider AuxProps;
		private IList<ConversionItem> conversionItems;
		private BorderAdjuster2 BorderAdjuster;
		private ToolTip HintToolTip;
		private int InitStep;
		private int Step;
		private int Counter;
		private bool LoadWarned;
		private bool Busy;
		private int Index;
		/// <summary>
		/// Filled on first use by GetRelocatedControls and reused afterwards.
		/// </summary>
		private IList<Control> RelocatedControls;

		private IContainer components;
		private TextBox OutputFolderBox;
		private Button MoveDownButton;
		private Button FolderButton;
		private FolderBrowserDialog FolderDialog;
		private Button AddButton;
		private OpenFileDialog openFileDialog;
		private SkinListView FileList;
		private ColumnHeader NameColumn;
		private ColumnHeader SizeColumn;
		private Button RemoveButton;
		private Button ClearButton;
		private Button MoveUpButton2;
		private Button EditButton;
		private Label StatusLabel;
		private Label HintLabel;
		private ContextMenuStrip ListMenu;
		private ToolStripMenuItem AddFilesItem;
		private ToolStripMenuItem RemoveItem;
		private ToolStripMenuItem ClearItem;
		private ToolStripMenuItem PlayItem;
		private ToolStripSeparator FirstSeparator;
		private ToolStripSeparator SecondSeparator;
		private ToolStripMenuItem SaveItem;
		private SaveFileDialog SaveDialog;
		private ToolStripMenuItem LoadListItem;
		private OpenFileDialog OpenListDialog;
		private ToolStripSeparator ThirdSeparator;
		private ToolStripMenuItem ExitItem;
		private ComboBox categoryCombo;
		private DoubleCombo presetCombo;
		private Button ConvertButton;
		private Button CancelButton;
		private Button MoveUpButton;
		private Timer UpdateTimer;
		private Button HelpButton;
		private Label TitleLabel;
		private Label FooterLabel;
		private ToolStripMenuItem ThemeItem;
		private ToolTip ButtonToolTip;
		private Timer AnimationTimer;
		private ToolStripMenuItem ActionMenuItem;
		private ToolStripSeparator FourthSeparator;
		private ToolStripSeparator FifthSeparator;
		private ToolStripMenuItem AboutItem;
		private ToolStripMenuItem LanguageItem;
		#endregion

		#region initialization

		public override void Init( bool configurationRequired )
        {
			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(236));
			}

			base.Init(configurationRequired);

			Icon = FreeVideoToApp.Properties.Resources.FormIcon;
			Text = controller.PropMan[App_Title_PN];

			// Conversion cannot proceed without presets, so startup aborts with an InitException
			// carrying a readable message.
			if (presetCollection == null) {
				throw new InitException(GetPresetsErrorMessage());
			}

			if (Log != null) {
				LoadSettings();
			}

			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(256));
			}
		}
		#endregion

		#region private members 

		private void LoadSettings()
        {
			// The fallback below lets later calls use appExtender without null checks.
			appExtender = propman.GetCodeObject(StringTables.ResourceKeys.du(276)) as IAppExtender;
			if (appExtender == null) {
				appExtender = new DummyExtender();
			}

			LoadButtonImages();

			// Seeds defaults of 0, so a first run starts on the first category and preset.
			Props = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)Props).AddStorableValue(LastPresetIndex_PN, 0);
			((IPropsSaveToHelper)Props).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender receives the logger, localization manager, property store and
			// registry key.
			if (!(appExtender is DummyExtender)) {
				if (Log.IsTraceEnabled) {
					Log.Trace(StringTables.ResourceKeys.du(302));
				}
				appExtender.Init(Log, this, locMgr, Props, appRegKey);
			}

			OutputFolderBox.Enabled = true;

			// Defaults to the personal profile folder when no folder is stored, and a suffix is
			// appended when the path does not already end with it.
			string lastOutputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!lastOutputFolder.EndsWith(StringTables.ResourceKeys.du(350))) {
				lastOutputFolder = string.Concat(lastOutputFolder, StringTables.ResourceKeys.du(356));
			}

			// On a first run the store gets the profile folder, so it has a value even before the
			// user picks one.
			if (!registry.IsValueExists(LastOutputFolder_PN)) {
				Props.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}

			OutputFolderBox.Text = lastOutputFolder;
			LoadOutputFolder(OutputFolderBox, new EventArgs());
			((IPropsSaveToHelper)Props).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// A separate store for option settings: the playlist option defaults to on, shutdown
			// after conversion to off, and the theme to the default one.
			OptionsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			((IPropsSaveToHelper)OptionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((IPropsSaveToHelper)OptionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((IPropsSaveToHelper)OptionsProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DefaultThemeId);
        }

		private void ReadCommandLineFiles(IList<string> files)
		{
			List<string> args = new List<string>(Environment.GetCommandLineArgs());
			files.Clear();
			// Index 0 of GetCommandLineArgs is the program itself, so copying starts at 1; for
			// "app a.mp4 b.avi" the list becomes a.mp4, b.avi.
			for (int i = 1; i < args.Count; ++i) {
				files.Add(args[i]);
			}
		}

		private IList<Control> GetRelocatedControls()
		{
			if (RelocatedControls == null) {
				RelocatedControls = new List<Control>();
				RelocatedControls.Add(OutputFolderBox);
				RelocatedControls.Add(HintLabel);

				// Extender controls are appended only on the first call, so an extender that is
				// not ready by then never contributes any.
				if (appExtender != null) {
					IList<Control> extenderControls = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (extenderControls != null) {
						foreach (Control control in extenderControls) {
							RelocatedControls.Add(control);
						}
					}
				}
			}
			return RelocatedControls;
		}
		#endregion

		#region UI event handlers

		private void ApplyThemeOnLoad(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(362));
			}

			// Culture is applied before the extender changes the form and before columns are
			// measured, so both see the localized text.
			locMgr.ApplyCultureForAll(null);

			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(392));
			}

			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, NativeMethods.IsThemeActive() != 0);

			using (var graphics = FileList.CreateGraphics()) {
				// The size column gets 1.3 times the measured width of a sample string, truncated;
				// a 50-pixel measurement gives 65.
				FileList.Columns[1].Width = (int)((int)graphics.MeasureString(StringTables.ResourceKeys.du(466), FileList.Font).Width * 1.3);
			}
			// The name column takes the rest of the list width, less 4 pixels.
			FileList.Columns[0].Width = FileList.Width - FileList.Columns[1].Width - 4;

			// Initialization happens once; adjustment runs only if Init succeeded.
			if (!BorderAdjuster.Initialized) {
				BorderAdjuster.Init(this);
				if (BorderAdjuster.Initialized) {
					BorderAdjuster.Adjust(themeLoader.IsBorderless, true);
				}
			}

			currentTheme = registry.GetValue(CurrentTheme_RN, DefaultThemeId);
			// Falls back to the default theme if the saved one is unavailable or fails to load; if
			// both fail, SetTheme is not called.
			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme)) {
				SetTheme(true);
			} else if (availableThemes.Contains(DefaultThemeId) && themeLoader.Load(DefaultThemeId)) {
				SetTheme(true);
			}

			InitCategoryCombo();

			// The extender receives the progress form only when one can be created.
			if (EnsureProgressForm() != null) {
				if (Log.IsTraceEnabled) {
					Log.Trace(StringTables.ResourceKeys.du(486));
				}
				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, EnsureProgressForm(), null);
			}

			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(570));
			}
		}

		private void AddDroppedFiles(object sender, EventArgs e)
		{
			if (!FilesPending) {
				return;
			}

			// Cleared before any work, so a second call does nothing.
			FilesPending = false;

			List<string> files = new List<string>();
			ReadCommandLineFiles(files);
			HasFiles = files.Count > 0;

			// Missing paths are skipped, and any exception ends the loop silently, so later files
			// in the list are not added.
			try {
				foreach (string file in files) {
					if (File.Exists(file)) {
						AddFileToList(file);
					}
				}
			} catch {}

			// Selects the last item, so the most recently added file is highlighted.
			if (FileList.Items.Count > 0) {
				FileList.Items[FileList.Items.Count - 1].Selected = true;
			}

			BorderAdjuster.RefreshColumnWidths();

			// Conversion starts whenever arguments were given, even if none of them named an
			// existing file.
			if (HasFiles) {
				OnStartConversion(null, null);
			}
		}

		protected override void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (Log.IsTraceEnabled) {
				Log.Trace(StringTables.ResourceKeys.du(600));
			}

			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);

			// Re-reads the folder box so the saved output folder matches what the user typed.
			LoadOutputFolder(OutputFolderBox, new EventArgs());

			// Props is null if LoadSettings never ran, and then nothing is saved.
			if (Props != null) {
				Props.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
				Props.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);
				((IPropsSaveToHelper)Props).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			// Cleared before the base handler runs, so no offer screen appears during this close.
			showOfferScreen = false;
			base.OnFormClosing(sender, e);
		}
		#endregion
    }
}
