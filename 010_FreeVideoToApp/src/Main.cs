/*
 * Main form logic of a video converter: start-up settings, theme application, command-line file
 * intake, saving state on close and creating the conversion engine. Init runs the base setup,
 * requires loaded presets, then calls LoadSettings. LoadSettings resolves the extender and builds
 * registry-backed property providers. The extender and profileProps are then shared by ApplyTheme,
 * OnFormClosing and GetRelocatedControls. OnAddFilesClicked feeds command-line paths into the list
 * and can start conversion. CreateAvConverter builds one converter instance, wires its events on
 * first use and reuses it afterwards.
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
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    ///////////////////////////////////////////////////////////////////////////////
    /// @class Main
    ///
    /// @brief Main class of the video converter
    ///
    /// Responds for user interaction
    ///////////////////////////////////////////////////////////////////////////////
    public sealed partial class Main : DvsMain
    {
        #region Variables
        /// <summary>
        /// Set by OnAddFilesClicked when the command line supplied at least one path, and cleared
        /// if adding any file throws; when still true, conversion starts automatically.
        /// </summary>
        private bool hasPendingFiles;
        private PresetCollection presets;
        /// <summary>
        /// Created on the first CreateAvConverter call and reused afterwards, so its event handlers
        /// are attached only once.
        /// </summary>
        private IAVConverter avConverter;
        private IMediaTagsWriter mediaTagsWriter;
        /// <summary>
        /// Resolved in LoadSettings and replaced by a DummyExtender when no extender is found, so
        /// after LoadSettings it is never null.
        /// </summary>
        private IAppExtender appExtender;
        /// <summary>
        /// One-shot request flag: OnAddFilesClicked ignores the event unless it is true and resets
        /// it before reading files, so command-line files are added at most once per request.
        /// </summary>
        private bool addFilesRequested;
        private object cachedFlag;
        /// <summary>
        /// Handed to the converter's Init when CreateAvConverter first builds it.
        /// </summary>
        private string converterTempDir;
        #endregion
        //==========================================================
        ///////////////////////////////////////////////////////////////////////////////
        // LOC-RELATED ENTRIES
        ///////////////////////////////////////////////////////////////////////////////

        private ResourceManager formResources;
        private ResourceManager commonResources;

        public static readonly string iTunesPlaylistEnabled_PN;
        // Name of the key to hold DefOutDir-value in the registry
        public static readonly string LastOutputFolder_PN;

        // Name of the key to hold values of DefSelPreset-value in the registry
        public static readonly string LastPresetIndex_PN;

        // Name of the key to hold values of DefSelCategory-value in the registry
        public static readonly string LastCategoryIndex_PN;

        ///////////////////////////////////////////////////////////////////////////////
        // private variables and properties
        //////////////////////////////////////////////////////////////////////////////
        #region privates

        private FormProgress progressForm;
        private OptionsForm optionsForm;
        private NameFormatForm nameFormatForm;
        private TagsForm tagsForm;
        private IPresetEditor presetEditor;
        private AudioFilePlayer audioPlayer;
        private IProgressDlg progressDialog;
        /// <summary>
        /// Registry-backed store for the last preset index, category index and output folder;
        /// OnFormClosing writes it back.
        /// </summary>
        private PropsProvider profileProps;
        /// <summary>
        /// Separate provider over the same registry key for the Options values, with defaults 1, 0
        /// and the default theme id.
        /// </summary>
        private PropsProvider optionProps;
        private PropsProvider appPropsProvider;
        private PropsProvider sessionSettings;
        private IList<ConversionItem> conversionItems;
        private BorderAdjuster borderAdjuster;
        private System.Windows.Forms.ToolTip toolTip;

        #endregion

        #region Private Fields

        private int itemCounter;
        private int currentProgressIndex;
        private int elapsedTicks;
        private int layoutStep;
        private bool isBusy;
        private bool classicTheme;
        /// <summary>
        /// Filled once by GetRelocatedControls and then returned as is.
        /// </summary>
        private IList<Control> relocatedControls;
        #endregion

        #region WindowsFormsDesignerGeneratedFields
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox outputFolderBox;
        private System.Windows.Forms.Button browseFolderButton;
        private System.Windows.Forms.Button clearListButton;
        private System.Windows.Forms.ContextMenuStrip fileContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearListMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpMenuItem;
        private System.Windows.Forms.ToolStripSeparator firstContextSeparator;
        private System.Windows.Forms.ToolStripSeparator secondContextSeparator;
        private System.Windows.Forms.ToolStripMenuItem openListMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.Button addFilesButton;
        private System.Windows.Forms.SaveFileDialog saveDialog;
        private System.Windows.Forms.ToolStripMenuItem saveListMenuItem;
        private System.Windows.Forms.OpenFileDialog addFilesDialog;
        private SkinListView fileListView;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader durationColumn;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Button convertButton;
        private System.Windows.Forms.Label hintLabel;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.OpenFileDialog importDialog;
        private System.Windows.Forms.ToolStripSeparator thirdContextSeparator;
        private System.Windows.Forms.ToolStripMenuItem showInfoMenuItem;
        private System.Windows.Forms.ComboBox categoryCombo;
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label hintLabel2;
        private System.Windows.Forms.ToolStripMenuItem resetMenuItem;
        private System.Windows.Forms.ToolStripSeparator fourthContextSeparator;
        private System.Windows.Forms.ToolStripSeparator fifthContextSeparator;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private DoubleCombo presetCombo;
        private System.Windows.Forms.ToolTip helpToolTip;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageMenuItem;
        private System.Windows.Forms.Button previewButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button moveDownButton2;

        #endregion
        //==========================================================

        ///////////////////////////////////////////////////////////////////////////////
        //
        // Override implementation
        //
        ///////////////////////////////////////////////////////////////////////////////
        public override void Init(bool configurationRequired)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(236));
            // Base initialization runs before the title is read from controller.PropMan and before
            // presets are checked.
            base.Init(configurationRequired);
            // Set program properties
            Icon = Properties.Resources.FormIcon;
            Text = controller.PropMan[DvsMain.App_Title_PN];

            // Without a presets collection, start-up stops with InitException before any settings
            // or controls are set up.
            if (presets == null)
                throw new InitException("Presets are not loaded.");

            // Setup
            if (Log != null)
                LoadSettings();
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(256));
        }

        private void LoadSettings()
        {
            // Load options
            string outputFolder;
            // The extender is looked up as a named code object; a missing object, or one that does
            // not implement IAppExtender, becomes null through the cast.
            appExtender = propman.GetCodeObject(ResourceLookup.ResourceTable.EHQYSZSo2(276)) as IAppExtender;
            if (appExtender == null)
                appExtender = new DummyExtender();
            // Controls are initialized here because outputFolderBox and the extender Init below
            // rely on them.
            InitializeControls();

            // AddStorableValue registers each key with its default, 0 for both indexes, so SaveTo
            // can later write them.
            profileProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            ((IPropsSaveToHelper)profileProps).AddStorableValue(LastPresetIndex_PN, 0);
            ((IPropsSaveToHelper)profileProps).AddStorableValue(LastCategoryIndex_PN, 0);

            // Only a real extender gets Init; it receives the same profileProps, so values it
            // stores are saved together with the form's.
            if (!(appExtender is DummyExtender))
            {
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(302));
                appExtender.Init(Log, this, locMgr, profileProps, appRegKey);
            }
            outputFolderBox.ReadOnly = true;

            // Values for declarative section
            outputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
            // The folder read from the registry, or the personal profile folder by default, is
            // given a fixed trailing suffix when it lacks one.
            if (!outputFolder.EndsWith(ResourceLookup.ResourceTable.EHQYSZSo2(350)))
                outputFolder = outputFolder + ResourceLookup.ResourceTable.EHQYSZSo2(356);
            // On a first run the registry has no folder yet, so the profile folder is recorded in
            // profileProps.
            if (!registry.IsValueExists(LastOutputFolder_PN))
                profileProps.Set(LastOutputFolder_PN, appPersonalProfileDir);

            outputFolderBox.Text = outputFolder;

            // Validation runs before the folder is registered as storable, so the registered
            // default comes from GetOutputFolder after validation.
            ValidateOutputFolder(outputFolderBox, new EventArgs());

            ((IPropsSaveToHelper)profileProps).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

            // Values for "Options" tab
            optionProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            ((IPropsSaveToHelper)optionProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
            ((IPropsSaveToHelper)optionProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
            ((IPropsSaveToHelper)optionProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
        }

        private void ApplyTheme(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(362));
            // Culture is applied to all forms first; then the extender gets ModifyForm with a flag
            // that is true when IsThemeActive returns nonzero.
            locMgr.ApplyCultureForAll(null);
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(392));
            appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, AlnoZa.Utils.NativeMethods.IsThemeActive() != 0);

            // The duration column is 1.3 times the measured width of a sample string, and the name
            // column takes the rest minus 4; for a 400-pixel list and a 50-pixel measure, duration
            // is 65 and name is 400 - 65 - 4 = 331.
            using (System.Drawing.Graphics graphics = fileListView.CreateGraphics())
                fileListView.Columns[1].Width = (int)(graphics.MeasureString(ResourceLookup.ResourceTable.EHQYSZSo2(466), fileListView.Font).Width * 1.3);
            fileListView.Columns[0].Width = fileListView.Width - fileListView.Columns[1].Width - 4;

            // The border adjuster is set up once; Adjust runs only if Init actually marked it
            // initialized.
            if (!borderAdjuster.Initialized)
            {
                borderAdjuster.Init(this);
                if (borderAdjuster.Initialized)
                    borderAdjuster.Adjust(themeLoader.IsBorderless, true);
            }

            // The saved theme is loaded if it is available; otherwise the default theme is tried;
            // if both fail, SetTheme is not called and the current look stays.
            currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
            if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
                SetTheme(true);
            else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
                SetTheme(true);

            SetupCategoryList();

            // The extender receives the progress form only when one exists.
            if (GetProgressForm() != null)
            {
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(486));
                appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
            }
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(570));
        }

        // Read parameters from Command Line
        private void ReadCommandLineFiles(IList<string> files)
        {
            // All arguments are copied and the caller's list is cleared; index 0, the program
            // path, is skipped, so ["app.exe", "a.avi", "b.mp4"] yields ["a.avi", "b.mp4"].
            List<string> args = new List<string>();
            args.InsertRange(0, Environment.GetCommandLineArgs());
            files.Clear();
            for (int i = 1; i < args.Count; i++)
                files.Add(args[i]);
        }

        private void OnAddFilesClicked(object sender, EventArgs e)
        {
            if (!addFilesRequested)
                return;
            addFilesRequested = false;

            List<string> files = new List<string>();
            ReadCommandLineFiles(files);
            // Any supplied path counts as pending, even one that turns out not to exist; missing
            // files are then skipped silently by the File.Exists check.
            hasPendingFiles = files.Count > 0;

            foreach (string file in files)
            {
                try
                {
                    if (File.Exists(file))
                        AddFileToList(file);
                }
                catch (Exception ex)
                {
                    // A failing file cancels the automatic conversion but not the loop, so later
                    // files are still added and each failure shows its own message box.
                    hasPendingFiles = false;
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // The last item is selected, which after this loop is the most recently added file
            // when any were added.
            if (fileListView.Items.Count > 0)
                fileListView.Items[fileListView.Items.Count - 1].Selected = true;
            borderAdjuster.UpdateBackground();

            // Conversion starts with null sender and arguments, as if triggered from code rather
            // than a control.
            if (hasPendingFiles)
                OnConvertAction(null, null);
        }

        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.ResourceTable.EHQYSZSo2(600));
            // The extender saves its state first, and the output folder is validated again, so the
            // saved folder is the validated one.
            appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);
            ValidateOutputFolder(outputFolderBox, new EventArgs());

            if (profileProps != null)
            {
                // The current category and preset indexes overwrite the stored ones; SaveTo then
                // writes every registered value, including the output folder, to the registry.
                profileProps.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
                profileProps.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);
                ((IPropsSaveToHelper)profileProps).SaveTo(new RegistryPropsWriter(appRegKey));
            }
            // The offer screen flag is cleared before the base closing logic runs.
            showOfferScreen = false;
            base.OnFormClosing(sender, e);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// Returns set of dynamic controls
        ///////////////////////////////////////////////////////////////////////////////
        private IList<Control> GetRelocatedControls()
        {
            // The list is built once: the folder box and label first, then any controls the
            // extender returns as IList<Control>; later changes in the extender are not picked up.
            if (relocatedControls == null)
            {
                relocatedControls = new List<Control>();
                relocatedControls.Add(outputFolderBox);
                relocatedControls.Add(folderLabel);
                if (appExtender != null)
                {
                    IList<Control> extenderControls = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
                    if (extenderControls != null)
                    {
                        foreach (Control item in extenderControls)
                            relocatedControls.Add(item); // Add controls from the extender
                    }
                }
            }
            return relocatedControls;
        }

        private IAVConverter CreateAvConverter()
        {
            // On first use the converter is created, initialized with the tags writer and temp
            // directory, and subscribed to progress, completion, per-item and next-item events.
            // The progress form's Shown event tells the converter the client is ready for
            // notifications.
            if (avConverter == null)
            {
                avConverter = new AlnoZa.AVConverter.AVConverter(Log);
                if (avConverter != null)
                {
                    avConverter.Init(GetMediaTagsWriter(), converterTempDir, false);
                    avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnProgressChanged);
                    avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(OnWorkerCompleted);
                    avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(OnItemProcessed);
                    avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(OnCurrentItemChanged);
                    GetProgressForm().Shown += new EventHandler(avConverter.ClientIsReadyToReceiveNotifications);
                }
            }
            // The temp path is reset to the current output folder on every call, so a changed
            // folder applies to the next conversion.
            avConverter.SetTempPath(GetOutputFolder());
            return avConverter;
        }
    }
}
