/*
 * Main window logic for the converter. Init runs the base setup and refuses to go on without
 * presets; RestoreSettings then builds the extender and the registry-backed property providers. On
 * load, ApplyThemeOnLoad localizes the form, lets the extender modify it, sizes the file list
 * columns, initializes the list manager and applies the saved or default theme. AddSelectedFiles
 * takes files from the command line once, adds those that exist and starts conversion if any were
 * named. On closing, the category, preset and output folder are written back through the provider
 * RestoreSettings filled, a step skipped when that provider was never created.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.VideoUtils;
using AlnoZa.AVConverter;
using AlnoZa.Utils;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Set by AddSelectedFiles when the command line named at least one file, and then used
        /// there to start conversion right after the files are added.
        /// </summary>
        private bool isConversionRunning;
        private PresetCollection presets;
        private IAVConverter avConverter;
        private IMediaTagsWriter tagsWriter;
        private IAppExtender appExtender;
        /// <summary>
        /// Gate for AddSelectedFiles: while true the command line is read once, then the flag is
        /// cleared so later calls return at once.
        /// </summary>
        private bool isPending;
        private object cachedResult;
        private string workPath;
        private ResourceManager formResources;
        private ResourceManager resources;

        public static readonly string iTunesPlaylistEnabled_PN;
        /// <summary>
        /// Registry property names for the last used output folder, preset and category;
        /// RestoreSettings registers them with defaults and OnFormClosing sets and saves them.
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
        private PropsProvider propsProvider;
        private PropsProvider optionProps;
        private PropsProvider formatProps;
        private PropsProvider tagsProps;
        private IList<ConversionItem> conversionItems;
        private ConversionState fileListManager;
        private ToolTip toolTip;
        private int selectedIndex;
        private int lastProgressValue;
        private int elapsedTicks;
        private bool isActivated;
        private bool isClassicTheme;
        private int itemIndex;
        /// <summary>
        /// Cache built on the first call to GetRelocatedControls and null until then.
        /// </summary>
        private IList<Control> relocatedControls;
        private IContainer components;
        private TextBox outputFolderTextBox;
        private Button clearButton;
        private Button actionButton;
        private FolderBrowserDialog folderBrowserDialog;
        private Button chooseButton;
        private OpenFileDialog fileOpenDialog;
        private SkinListView fileListView;
        private ColumnHeader nameColumn;
        private ColumnHeader pathColumn;
        private Button removeButton;
        private Button removeFilesButton;
        private Button moveUpButton2;
        private Button processButton;
        private Label themePropertyLabel;
        private Label statusLabel;
        private ContextMenuStrip listContextMenu;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripMenuItem addMenuItem;
        private ToolStripMenuItem moveUpMenuItem;
        private ToolStripMenuItem moveDownMenuItem;
        private ToolStripSeparator firstSeparator;
        private ToolStripSeparator secondSeparator;
        private ToolStripMenuItem selectAllMenuItem;
        private SaveFileDialog reportSaveDialog;
        private ToolStripMenuItem savePlaylistMenuItem;
        private OpenFileDialog listOpenDialog;
        private ToolStripSeparator thirdSeparator;
        private ToolStripMenuItem openMenuItem;
        private ComboBox categoryComboBox;
        private DoubleCombo presetCombo;
        private Button browseButton;
        private Button moveDownButton;
        private Button moveUpButton;
        private System.Windows.Forms.Timer refreshTimer;
        private Button convertButton;
        private Label sizeLabel;
        private Label themeValueLabel;
        private ToolStripMenuItem helpMenuItem;
        private ToolTip buttonToolTip;
        private System.Windows.Forms.Timer pollTimer;
        private ToolStripMenuItem actionMenuItem;
        private ToolStripSeparator fourthSeparator;
        private ToolStripSeparator fifthSeparator;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripMenuItem optionsMenuItem;

        // main form process control functions
        // ===================================
        public override void Init(bool configurationRequired)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(236));
            }
            base.Init(configurationRequired);
            SetFormIcon(this, Properties.Resources.FormIcon);
            SetControlText(this, controller.PropMan[App_Title_PN]);
            // Without a preset collection nothing can be converted, so Init throws here and
            // RestoreSettings is never reached.
            if (presets == null)
            {
                throw new InitException((string)GetFailedToLoadPresetsMessage());
            }
            if (Log != null)
            {
                RestoreSettings();
            }
            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(256));
            }
        }

        private void RestoreSettings() {
            string newOutputFolder;

            // The extender is read from a code object in the property manager; if it is absent or
            // not an IAppExtender the cast yields null and a DummyExtender stands in, so later
            // DoAction calls always have a target.
            appExtender =
                propman.GetCodeObject(global::StringResources.ResourceKeys.WbMdQgdet(276)) as IAppExtender; 
            if (appExtender == null)
            {
                appExtender = new DummyExtender();
            }
            LoadButtonImages();

            // The last preset and category indices are registered with a default of 0;
            // OnFormClosing later sets these same names and saves this provider to the application
            // key.
            propsProvider =
                new PropsProvider(
                    new RegistryPropsReader(appRegKey)
                );
            ((IPropsSaveToHelper)propsProvider).AddStorableValue(LastPresetIndex_PN, 0);
            ((IPropsSaveToHelper)propsProvider).AddStorableValue(LastCategoryIndex_PN, 0);

            // Only a real extender gets Init; the DummyExtender is used as created.
            if (!(appExtender is DummyExtender))
            {
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(302));
                }
                appExtender.Init(
                    Log,
                    this,
                    locMgr,
                    propsProvider,
                    appRegKey
                );
            }

            SetControlTag(outputFolderTextBox, true);

            // The saved output folder defaults to the personal profile directory; if it does not
            // end with the expected suffix string, that string is appended before the folder is
            // shown.
            newOutputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
            if (!HasSuffix(newOutputFolder, global::StringResources.ResourceKeys.WbMdQgdet(350)))
            {
                newOutputFolder = (string)ConcatStrings(newOutputFolder, global::StringResources.ResourceKeys.WbMdQgdet(356));
            }
            // On first run, with no saved folder, the provider is seeded with the profile
            // directory.
            if (!registry.IsValueExists(LastOutputFolder_PN))
            {
                propsProvider.Set(LastOutputFolder_PN, appPersonalProfileDir);
            }
            SetControlText(outputFolderTextBox, newOutputFolder);
            // Validation runs before the folder is registered, so the stored default is what
            // GetOutputFolder returns after validation rather than the raw registry text.
            ValidateOutputFolder(outputFolderTextBox, new EventArgs());
            ((IPropsSaveToHelper)propsProvider).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

            // A separate provider holds option defaults: iTunes playlist saving on (1), shutdown
            // after conversion off (0), and the default theme id.
            optionProps =
                new PropsProvider(
                    new RegistryPropsReader(appRegKey)
                );
            ((IPropsSaveToHelper)optionProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
            ((IPropsSaveToHelper)optionProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
            ((IPropsSaveToHelper)optionProps).AddStorableValue(AlnoZa.AppFxApi.Defs.PN.CurrentTheme.ToString(), DefaultThemeId);
        }

        // form events handling
        // ====================
        private void ApplyThemeOnLoad(object e, EventArgs o) {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(362));
            }
            // Culture is applied to all forms before the extender or the theme touches them.
            locMgr.ApplyCultureForAll(null);

            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(392));
            }
            // The last argument is true when IsThemeActive returns nonzero, that is, when visual
            // styles are active.
            appExtender.DoAction(
                AlnoZa.AppFxApi.Defs.ACT.ModifyForm.ToString(),
                this,
                null,
                ! (AlnoZa.Utils.NativeMethods.IsThemeActive() == 0)
            );

            // Column 1 is sized to a measured sample string plus 30 percent, truncated to int, and
            // column 0 takes the rest of the list width minus 4 pixels. For example, a 50 pixel
            // sample gives 65, and a 400 pixel list leaves 331 for column 0.
            SetColumnHeaderWidth(
                GetColumnHeader(GetListViewColumns(fileListView), 1),
                (int)(
                    (int)MeasureTextSize(CreateControlGraphics(fileListView), global::StringResources.ResourceKeys.WbMdQgdet(466)
                        , GetControlFont(fileListView)
                    ).Width * 1.3
                )
            );
            SetColumnHeaderWidth(
                GetColumnHeader(GetListViewColumns(fileListView), 0),
                GetControlWidth(fileListView)
                    - GetColumnHeaderWidth(GetColumnHeader(GetListViewColumns(fileListView), 1))
                    - 4
            );

            // Init is attempted only while the manager is uninitialized, and Adjust runs only when
            // that Init succeeded, using the loaded theme's borderless flag.
            if (!fileListManager.Initialized)
            {
                fileListManager.Init(this);
                if (fileListManager.Initialized)
                {
                    fileListManager.Adjust(themeLoader.IsBorderless, true);
                }
            }

            // The saved theme is tried first, then the default one; if neither is available and
            // loads, SetTheme is not called and the form keeps its current look.
            currentTheme = registry.GetValue(AlnoZa.AppFx.DvsMain.CurrentTheme_RN, DefaultThemeId);
            if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
            {
                SetTheme(true);
            }
            else if (availableThemes.Contains(DefaultThemeId) && themeLoader.Load(DefaultThemeId))
            {
                SetTheme(true);
            }

            SetupControls();

            // The extender is handed the progress form only when one exists.
            if (GetProgressForm() != null)
            {
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(486));
                }
                appExtender.DoAction(
                    AlnoZa.AppFxApi.Defs.ACT.SetProgressForm.ToString(),
                    this,
                    GetProgressForm(),
                    null
                );
            }
            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(570));
            }
        }

        /// <summary>
        /// Clears files, then copies the command line arguments into it, skipping index 0, the
        /// program path. For app.exe a.mp3 b.wav the list becomes a.mp3, b.wav.
        /// </summary>
        private void ReadCommandLineFiles(IList<string> files) {
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            List<string> fileList = new List<string>();
            fileList.InsertRange(0, commandLineArgs);
            files.Clear();
            for (int i = 1; i < fileList.Count; i++)
            {
                files.Add(fileList[i]);
            }
        }

        private void AddSelectedFiles(object e, EventArgs o) {
            List<string> batch;
            // Clearing isPending before any work means a second or reentrant call does nothing.
            if (!isPending)
            {
                return;
            }
            isPending = false;
            batch = new List<string>();
            ReadCommandLineFiles(batch);
            // Any argument counts here, even one that is not an existing file, so conversion may
            // start with fewer files than were named.
            isConversionRunning = GetStringListCount(batch) > 0;
            // An exception while adding ends the loop but is swallowed, so selection, view
            // activation and conversion still follow.
            try
            {
                foreach (string file in batch)
                {
                    if (FileExists(file))
                    {
                        AddFileToList(file);
                    }
                }
            }
            catch
            {}
            // The last item in the list ends up selected, whether or not it came from the command
            // line.
            if (GetListViewItemCount(GetListViewItems(fileListView))
                > 0) {
                SetListViewItemSelected(
                    GetListViewItem(
                        GetListViewItems(fileListView),
                        GetListViewItemCount(GetListViewItems(fileListView)) - 1), true
                );
            }
            ActivateConversionView(fileListManager);
            if (isConversionRunning)
            {
                // Null sender and arguments are passed because this call does not come from a
                // control event.
                RunConversionWorkflow(null, null);
            }
        }

        protected override void OnFormClosing(
            object sender, FormClosingEventArgs e) {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(global::StringResources.ResourceKeys.WbMdQgdet(600));
            }
            // The extender saves its own state before the form's settings are written.
            appExtender.DoAction(
                AlnoZa.AppFxApi.Defs.ACT.SaveState.ToString(),
                null,
                null,
                null
            );
            // Validating again brings the output folder text up to date before anything is saved.
            ValidateOutputFolder(outputFolderTextBox, new EventArgs());
            // Skipped when RestoreSettings never created the provider; otherwise both indices are
            // set and the whole provider, output folder included, is written to the application
            // registry key.
            if (propsProvider != null)
            {
                propsProvider.Set(LastCategoryIndex_PN, GetSelectedIndex(categoryComboBox));
                propsProvider.Set(LastPresetIndex_PN, GetSelectedIndex(presetCombo));
                ((IPropsSaveToHelper)propsProvider).SaveTo(
                    new RegistryPropsWriter(appRegKey));
            }
            showOfferScreen = false;
            base.OnFormClosing(sender, e);
        }

        private IList<Control> GetRelocatedControls() {
            // Built once: the output folder box and status label, then any controls the extender
            // reports. Later calls return the cached list, so controls the extender reports
            // afterwards are not included.
            if (relocatedControls == null)
            {
                relocatedControls = new List<Control>();
                relocatedControls.Add(outputFolderTextBox);
                relocatedControls.Add(statusLabel);
                if (appExtender != null)
                {
                    IList<Control> ctls =
                        appExtender.Get(AlnoZa.AppFxApi.Defs.PN.RelocatedControls.ToString()) as IList<Control>;
                    if (ctls != null)
                    {
                        foreach (Control c in ctls)
                        {
                            relocatedControls.Add(c);
                        }
                    }
                }
            }
            return relocatedControls;
        }
    }
}
