/*
 * Initializes and runs the main window of a video conversion front end. Init calls the base
 * initialization, sets the icon and title, requires a preset collection, then LoadSettings
 * attaches an extender, builds registry-backed property providers and restores the output folder.
 * OnFormLoad applies the culture, sizes the list columns, prepares the drop target, loads the
 * saved or default theme and fills the categories, and OnFormClosing writes category, preset and
 * folder state back through appProps. OnAddFiles adds command-line files once and starts
 * conversion when any were accepted, and GetAvConverter creates the converter and subscribes its
 * events on first use.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Resources;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.AVConverter;
using AlnoZa.VideoUtils;
using FreeVideoToApp.Properties;
using AlnoZa;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region init

        /// <summary>
        /// Base initialization runs first, then the title is read from controller.PropMan; if
        /// presets is still null after that, an InitException is thrown and LoadSettings never
        /// runs.
        /// </summary>
        public override void Init(bool configurationRequired)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.InitStart);
            }

            base.Init(configurationRequired);
            this.Icon = Resources.FormIcon;
            this.Text = controller.PropMan[App_Title_PN];

            if (this.presets == null)
            {
                throw new InitException(Logger.Stuff.Exceptions.InitProfileMgrIsNotSet(Log));
            }

            // Settings are loaded only when a logger is present.
            if (Log != null)
            {
                LoadSettings();
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.InitEnd);
            }
        }

        /// <summary>
        /// Builds the extender, the appProps and optionsProps providers and the restored output
        /// folder that OnFormLoad and OnFormClosing rely on later.
        /// </summary>
        private void LoadSettings()
        {

            string outputFolder = null;

            // The extender is looked up as a code object; a missing object or one that is not an
            // IAppExtender is replaced by a DummyExtender, so later DoAction and Get calls need no
            // null checks.
            appExtender = this.propman.GetCodeObject("IConversionSupportor") as IAppExtender;

            if (appExtender == null)
            {
                appExtender = new DummyExtender();
            }

            InitializeButtonImages();

            // Values registered as storable here, with default 0, are the ones OnFormClosing
            // writes back to the same registry key through SaveTo.
            this.appProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
            ((IPropsSaveToHelper)this.appProps).AddStorableValue(LastPresetIndex_PN, 0);
            ((IPropsSaveToHelper)this.appProps).AddStorableValue(LastCategoryIndex_PN, 0);

            // Only a real extender receives Init with the logger, this form, the localization
            // manager, appProps and the registry key.
            if (!(appExtender is DummyExtender))
            {
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(Defs.Function.InitPropManagerEnabled);
                }

                appExtender.Init(Log,
                        this,
                        this.locMgr,
                        this.appProps,
                        this.appRegKey);
            }

            this.folderPathBox.Tag = true;

            // The personal profile directory is the fallback when no folder was saved; on first
            // run that same default is also put into appProps so it is persisted on exit.
            outputFolder = registry.GetValue(LastOutputFolder_PN, this.appPersonalProfileDir);

            if (!this.registry.IsValueExists(LastOutputFolder_PN))
            {
                this.appProps.Set(LastOutputFolder_PN, this.appPersonalProfileDir);
            }

            this.folderPathBox.Text = outputFolder;
            // Validation is invoked directly, as though the box raised its event, before the
            // output folder is registered as a storable value.
            this.ValidateOutputFolder(this.folderPathBox, new EventArgs());

            ((IPropsSaveToHelper)this.appProps).AddStorableValue(LastOutputFolder_PN, this.GetOutputFolder());

            // Extended properties
            this.optionsProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);

            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(),
                    DefaultThemeId);
        }

        /// <summary>
        /// Order matters here: culture and extender form changes come before column sizing, and the
        /// theme is applied before categories are filled and the progress form is passed on.
        /// </summary>
        private void OnFormLoad(object sender, System.EventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.SetTheme);
            }

            locMgr.ApplyCultureForAll(null);

            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.UpdateFilesListViewColumnsWidth);
            }

            // The final argument tells the extender whether visual styles are active, that is,
            // whether IsThemeActive returned non-zero.
            appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null,
                    AlnoZa.Utils.NativeMethods.IsThemeActive() != 0);

            using (Graphics headerGraphics = this.fileListView.CreateGraphics())
            {
                // Column 1 is sized to the measured width of the sample text plus 30 percent; a
                // sample measuring 100 pixels gives a width of 130.
                this.fileListView.Columns[1].Width =
                        (int)(headerGraphics.MeasureString(MetricsHeaderSample, this.fileListView.Font).Width * 1.3);
            }

            // Column 0 takes the rest of the client width less 4 pixels; with a 500-pixel client
            // and a 130-pixel column 1 it becomes 366.
            this.fileListView.Columns[0].Width = this.fileListView.ClientSize.Width -
                    fileListView.Columns[1].Width - 4;

            // The drop target is initialized only once, and Adjust runs only if that Init call
            // actually succeeded, receiving the theme's borderless flag.
            if (!dropTarget.Initialized)
            {
                dropTarget.Init(this);

                if (dropTarget.Initialized)
                {
                    dropTarget.Adjust(themeLoader.IsBorderless, true);
                }
            }

            // The saved theme is used if it is listed and loads; otherwise the default theme is
            // tried; if neither loads, SetTheme is not called at all.
            currentTheme = registry.GetValue(CurrentTheme_RN, DefaultThemeId);

            if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
            {
                SetTheme(true);
            }
            else if (availableThemes.Contains(DefaultThemeId) && themeLoader.Load(DefaultThemeId))
            {
                SetTheme(true);
            }

            PopulateCategories();

            // The progress form is passed to the extender only when GetProgressForm returns one.
            if (GetProgressForm() != null)
            {
                if (Log.IsTraceEnabled)
                {
                    Log.Trace(Defs.Function.SetProgressForm);
                }

                appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
            }

            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.FormLoadEnd);
            }
        }
        #endregion

        #region private

        public static readonly string iTunesPlaylistEnabled_PN;
        public static readonly string LastOutputFolder_PN;
        public static readonly string LastPresetIndex_PN;
        public static readonly string LastCategoryIndex_PN;

        /// <summary>
        /// Gate for OnAddFiles: the handler does nothing while this is false and clears it once it
        /// runs, so each batch of command-line files is processed once.
        /// </summary>
        private bool pendingRefresh = false;
        /// <summary>
        /// True only when the command line supplied files and the list is non-empty afterwards; it
        /// decides whether conversion starts automatically.
        /// </summary>
        private bool hasFiles;
        private PresetCollection presets;
        #region resources

        private FormProgress progressForm;
        private string appDataPath;
        private object cachedResult;

        private OptionsForm optionsForm;
        private NameFormatForm nameFormatForm;
        private TagsForm tagsForm;

        private IPresetEditor presetEditor;
        private IAVConverter avConverter;
        private IMediaTagsWriter mediaTagsWriter;
        private IAppExtender appExtender;
        private AlnoZa.Utils.AudioFilePlayer audioPlayer;
        private IProgressDlg progressDialog;

        // registry profile providers
        private PropsProvider appProps;
        private PropsProvider optionsProps;
        private PropsProvider cacheProps;
        private PropsProvider fallbackProps;

        private IList<ConversionItem> conversionItems;

        private ResourceManager resourcesPrimary;
        private ResourceManager resourceManager;

        private Main.LayoutAdjuster dropTarget;

        private System.Windows.Forms.ToolTip toolTip;

        private int initStep;
        private int columnIndex;
        private int columnOffset;

        private bool presetLoadFailed = false;
        private bool classicThemeActive;

        private int listIndex;

        private IList<Control> relocatedControls;

        #endregion

        #region controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox folderPathBox;
        private System.Windows.Forms.Button convertButton;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Button addFilesButton;
        private System.Windows.Forms.OpenFileDialog addFilesDialog;
        private AlnoZa.Controls.SkinListView fileListView;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader sizeColumn;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button optionsButton;
        private System.Windows.Forms.Button nameFormatButton;
        private System.Windows.Forms.Button tagsButton;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label hintLabel;
        private System.Windows.Forms.ContextMenuStrip listContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tagsMenuItem;
        private System.Windows.Forms.ToolStripSeparator firstSeparator;
        private System.Windows.Forms.ToolStripSeparator secondSeparator;
        private System.Windows.Forms.ToolStripMenuItem exportListMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem loadListMenuItem;
        private System.Windows.Forms.OpenFileDialog loadFileDialog;
        private System.Windows.Forms.ToolStripSeparator thirdSeparator;
        private System.Windows.Forms.ToolStripMenuItem saveListMenuItem;
        private System.Windows.Forms.ComboBox categoryCombo;
        private AlnoZa.Controls.DoubleCombo presetCombo;
        private System.Windows.Forms.Button presetSettingsButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.Button openFolderButton;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label captionLabel;
        private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        private System.Windows.Forms.ToolTip helpToolTip;
        private System.Windows.Forms.Timer loadTimer;
        private System.Windows.Forms.ToolStripMenuItem playMenuItem;
        private System.Windows.Forms.ToolStripSeparator fourthSeparator;
        private System.Windows.Forms.ToolStripSeparator fifthSeparator;
        private System.Windows.Forms.ToolStripMenuItem restartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;

        #endregion

        /// <summary>
        /// The extender saves its state first, then the output folder is validated and the indices
        /// are stored before appProps is written to the registry and the base handler runs.
        /// </summary>
        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(Defs.Function.FormClosing);
            }

            appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);

            {
                this.ValidateOutputFolder(this.folderPathBox, new EventArgs());
            }

            if (this.appProps != null)
            {
                // SelectedIndex is stored unchanged, so -1 is saved when nothing is selected.
                this.appProps.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
                this.appProps.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);

                ((IPropsSaveToHelper)this.appProps).SaveTo(new RegistryPropsWriter(this.appRegKey));
            }

            this.showOfferScreen = false;

            base.OnFormClosing(sender, e);
        }

        /// <summary>
        /// The list is built on the first call and cached: the folder box and hint label come
        /// first, followed by any controls the extender supplies, and later calls return that same
        /// list.
        /// </summary>
        private IList<Control> GetRelocatableControls()
        {
            if (relocatedControls == null)
            {
                relocatedControls = new List<Control>();
                relocatedControls.Add(this.folderPathBox);
                relocatedControls.Add(this.hintLabel);
                if (this.appExtender != null)
                {
                    // A result that is not an IList<Control> is ignored, leaving only the two
                    // built-in controls.
                    IList<Control> relocatedlist = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
                    if (relocatedlist != null)
                        foreach (Control control in relocatedlist)
                        {
                            relocatedControls.Add(control);
                        }
                }
            }
            return relocatedControls;
        }

        #endregion

        /// <summary>
        /// Adds each command-line file to the list and, if any were given and the list ends up
        /// non-empty, starts conversion as though the Convert button were clicked.
        /// </summary>
        private void OnAddFiles(object sender, System.EventArgs e)
        {
            if (!pendingRefresh)
                return;

            pendingRefresh = false;

            List<String> args = new List<string>();

            GetCommandLineFiles(args);

            hasFiles = args.Count > 0;

            foreach (string tryFile in args)
            {
                // Empty arguments are skipped without any warning.
                if (String.IsNullOrEmpty(tryFile) == true)
                    continue;

                try
                {
                    this.AddFileToList(tryFile);
                }
                catch (Exception ex)
                {
                    // A file that fails to add is reported with its path and the error message,
                    // and the remaining files are still processed.
                    MessageBox.Show(this, tryFile + Environment.NewLine + ex.Message, this.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Example: two arguments that both fail, added to an empty list, leave hasFiles false,
            // so no conversion starts.
            hasFiles = this.fileListView.Items.Count > 0 && hasFiles;

            if (this.fileListView.Items.Count > 0)
            {
                // The last item is selected, which after adding is the most recently added file.
                this.fileListView.Items[this.fileListView.Items.Count - 1].Selected = true;
            }

            dropTarget.Refresh();

            // The click handler is called with null sender and event arguments.
            if (hasFiles)
                this.OnConvertClick(null, null);
        }

        /// <summary>
        /// The converter is created once with the tags writer and data path, and its four events
        /// are subscribed only at that moment, so handlers are never added twice.
        /// </summary>
        private IAVConverter GetAvConverter()
        {
            if (avConverter == null)
            {
                avConverter = new AlnoZa.AVConverter.AVConverter(Log);

                avConverter.Init(GetMediaTagsWriter(), this.appDataPath, false);

                avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnProgressChanged);
                avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(OnConversionCompleted);
                avConverter.ItemProcessed += new EventHandler<AlnoZa.AppFxApi.ItemProcessedEventArgs>(OnItemProcessed);
                avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(OnItemStarted);

                // Showing the progress form tells the converter that its client is ready to
                // receive notifications.
                GetProgressForm().Shown += new EventHandler(avConverter.ClientIsReadyToReceiveNotifications);
            }

            // The temporary path is reset to the current output folder on every call, not only on
            // creation.
            avConverter.SetTempPath(GetOutputFolder());

            return avConverter;
        }

        /// <summary>
        /// The caller's list is cleared and then filled with the arguments after element 0, which
        /// is the program itself; running "app.exe a.mp4 b.avi" yields a.mp4 and b.avi.
        /// </summary>
        private void GetCommandLineFiles(IList<string> files)
        {
            List<String> args = new List<string>();

            args.InsertRange(0, Environment.GetCommandLineArgs());

            files.Clear();

            for (int i = 1; i < args.Count; i++)
            {
                files.Add(args[i]);
            }
        }
    }
}
