/*
 * Main window of a video conversion front end. Init runs the base setup, checks that presets
 * exist, then LoadSettings attaches an extension object, restores the output folder and registers
 * registry-backed defaults. ApplyThemeToForm sizes the list columns, loads the stored or default
 * theme and hands the progress window to the extender, while AddStartupFiles runs once to queue
 * files given on the command line. The converter, the progress window and the relocated-control
 * list are created on first request and cached in fields, so later calls reuse them. On closing,
 * the output folder is validated again and the chosen category and preset positions are written
 * back to the registry.
 */
#region usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Controls;

#endregion

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private bool hasFiles;
        private PresetCollection presets;
        /// <summary>
        /// Created on the first InitConverter call and then reused, so its event handlers are
        /// attached only once.
        /// </summary>
        private IAVConverter avConverter;
        private IMediaTagsWriter mediaTagsWriter;
        /// <summary>
        /// LoadSettings sets this to either the object found through propman or a DummyExtender, so
        /// ApplyThemeToForm and OnFormClosing call it without a null check.
        /// </summary>
        private IAppExtender appExtender;
        /// <summary>
        /// One-shot guard for AddStartupFiles: its first run clears it, and any later run returns
        /// at once.
        /// </summary>
        private bool isPending;
        private object cachedFlag;
        private string converterSettingsPath;
        private ResourceManager resources;
        private ResourceManager fallbackResources;
        public static readonly string iTunesPlaylistEnabled_PN, LastOutputFolder_PN, LastPresetIndex_PN, LastCategoryIndex_PN;
        private FormProgress progressForm;
        private OptionsForm optionsForm;
        private NameFormatForm nameFormatForm;
        private TagsForm tagsForm;
        private IPresetEditor presetEditor;
        private AudioFilePlayer audioPlayer;
        private IProgressDlg progressDialog;
        /// <summary>
        /// Holds the last category index, preset index and output folder, read from and saved to
        /// the application's registry key.
        /// </summary>
        private PropsProvider settings;
        /// <summary>
        /// A second provider over the same registry key that carries the playlist, shutdown and
        /// theme defaults.
        /// </summary>
        private PropsProvider optionsProps;
        private PropsProvider presetProps;
        private PropsProvider fallbackProps;
        private IList<ConversionItem> conversionItems;
        private ComboLayoutAdjuster dragState;
        private ToolTip toolTip;
        private int lastInvokedValue;
        private int progressValue;
        private int elapsedTicks;
        private bool recoveryAttempted;
        private bool isClassicTheme;
        private int itemIndex;
        /// <summary>
        /// Built once by GetRelocatedControls and returned unchanged on every later call.
        /// </summary>
        private IList<Control> relocatedControls;
        private IContainer components;
        private TextBox outputFolderTextBox;
        private Button clearButton;
        private Button secondaryButton;
        private FolderBrowserDialog folderBrowserDialog;
        private Button outputBrowseButton;
        private OpenFileDialog openFileDialog;
        private SkinListView fileListView;
        private ColumnHeader firstColumnHeader;
        private ColumnHeader secondColumnHeader;
        private Button addButton;
        private Button removeButton;
        private Button moveUpButton;
        private Button moveDownButton;
        private Label statusLabel;
        private Label infoLabel;
        private ContextMenuStrip listContextMenu;
        private ToolStripMenuItem addMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ToolStripMenuItem moveUpMenuItem;
        private ToolStripMenuItem moveDownMenuItem;
        private ToolStripSeparator firstMenuSeparator;
        private ToolStripSeparator secondMenuSeparator;
        private ToolStripMenuItem optionsMenuItem;
        private SaveFileDialog saveFileDialog;
        private ToolStripMenuItem saveMenuItem;
        private OpenFileDialog addFilesDialog;
        private ToolStripSeparator thirdMenuSeparator;
        private ToolStripMenuItem helpMenuItem;
        private ComboBox categoryCombo;
        private DoubleCombo presetCombo;
        private Button secondaryImageButton;
        private Button convertButton;
        private Button mergeButton;
        private Timer animationTimer;
        private Button closeButton;
        private Label presetLabel;
        private Label captionLabel;
        private ToolStripMenuItem aboutMenuItem;
        private ToolTip helpToolTip;
        private Timer offerTimer;
        private ToolStripMenuItem audioTrackMenuItem;
        private ToolStripSeparator fourthMenuSeparator;
        private ToolStripSeparator fifthMenuSeparator;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripMenuItem updateMenuItem;

        public override void Init(bool configurationRequired)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(236));

            // The presets check comes after base.Init, so the collection must be in place once the
            // base setup is done; otherwise startup stops with InitException.
            base.Init(configurationRequired);
            this.Icon = Properties.Resources.FormIcon;
            this.Text = this.controller.PropMan[DvsMain.App_Title_PN];

            if (this.presets == null)
                throw new InitException("Environment is corrupted");

            // Settings are loaded only when Log is non-null.
            if (Log != null)
                this.LoadSettings();

            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(256));
        }

        private void LoadSettings()
        {
            // If the object looked up by this key does not implement IAppExtender, the cast yields
            // null and a DummyExtender takes its place.
            this.appExtender = this.propman.GetCodeObject(ResourceLookup.GetString(276)) as IAppExtender;
            if (this.appExtender == null)
                this.appExtender = new DummyExtender();

            // Controls are set up before the providers are built, because the steps below write
            // into outputFolderTextBox.
            this.InitializeControls();

            // Each AddStorableValue registers a property name with its default (0 for both indices
            // here), so that SaveTo in OnFormClosing knows what to persist.
            this.settings = new PropsProvider(new RegistryPropsReader(this.appRegKey));
            ((IPropsSaveToHelper)this.settings).AddStorableValue(LastPresetIndex_PN, 0);
            ((IPropsSaveToHelper)this.settings).AddStorableValue(LastCategoryIndex_PN, 0);

            // Only a real extender receives Init with the log, this form, the localization
            // manager, the settings and the registry key; the dummy gets no Init.
            if (!(this.appExtender is DummyExtender))
            {
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceLookup.GetString(302));

                this.appExtender.Init(Log, this, this.locMgr, this.settings, this.appRegKey);
            }

            // Read-only, so the path cannot be typed directly into the box.
            this.outputFolderTextBox.ReadOnly = true;

            // Falls back to the personal profile directory when nothing is stored. If the path
            // lacks the looked-up ending, Path.Combine appends the looked-up subfolder name.
            string outputFolder = this.registry.GetValue(LastOutputFolder_PN, this.appPersonalProfileDir);
            if (!outputFolder.EndsWith(ResourceLookup.GetString(350)))
                outputFolder = Path.Combine(outputFolder, ResourceLookup.GetString(356));

            // On a first run the bare profile directory, not the combined path, is written to
            // settings.
            if (!this.registry.IsValueExists(LastOutputFolder_PN))
                this.settings.Set(LastOutputFolder_PN, this.appPersonalProfileDir);

            this.outputFolderTextBox.Text = outputFolder;
            // Validation runs with an empty EventArgs, as if raised by the box, before
            // GetOutputFolder supplies the stored default.
            this.ValidateOutputFolder(this.outputFolderTextBox, new EventArgs());
            ((IPropsSaveToHelper)this.settings).AddStorableValue(LastOutputFolder_PN, this.GetOutputFolder());

            this.optionsProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
            ((IPropsSaveToHelper)this.optionsProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
        }

        private void ApplyThemeToForm(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(362));

            this.locMgr.ApplyCultureForAll(null);

            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(392));

            // The last argument tells the extender whether visual styles are active, meaning
            // IsThemeActive returned a nonzero value.
            this.appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, NativeMethods.IsThemeActive() != 0);

            // The measured width is truncated, scaled by 1.3 and truncated again. For example,
            // 100.7 becomes 100 and then 130.
            using (Graphics listGraphics = this.fileListView.CreateGraphics())
                this.fileListView.Columns[1].Width = (int)((int)listGraphics.MeasureString(ResourceLookup.GetString(466), this.fileListView.Font).Width * 1.3);
            // Column 0 takes the remaining width less 4, so a 500-pixel list with a 130-pixel
            // column 1 gives 366.
            this.fileListView.Columns[0].Width = this.fileListView.Width - this.fileListView.Columns[1].Width - 4;

            // Init is attempted only while the object is uninitialized, and Adjust runs only if
            // that Init succeeded, passing whether the loaded theme is borderless.
            if (!this.dragState.Initialized)
            {
                this.dragState.Init(this);
                if (this.dragState.Initialized)
                    this.dragState.Adjust(this.themeLoader.IsBorderless, true);
            }

            // Tries the stored theme first and then the default. If neither is available and
            // loads, SetTheme is not called.
            this.currentTheme = this.registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
            if (this.availableThemes.Contains(this.currentTheme) && this.themeLoader.Load(this.currentTheme))
                this.SetTheme(true);
            else if (this.availableThemes.Contains(DvsMain.DefaultThemeId) && this.themeLoader.Load(DvsMain.DefaultThemeId))
                this.SetTheme(true);

            this.PopulateCategoryCombo();

            // GetProgressForm builds the window on its first call, so this check also creates it
            // before it is passed to the extender.
            if (this.GetProgressForm() != null)
            {
                if (Log.IsTraceEnabled)
                    Log.Trace(ResourceLookup.GetString(486));

                this.appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, this.GetProgressForm(), null);
            }

            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(570));
        }

        /// <summary>
        /// Fills files with every process argument after index 0, because GetCommandLineArgs puts
        /// the program path there. The list is cleared first, so anything already in it is lost.
        /// </summary>
        private void GetCommandLineFiles(IList<string> files)
        {
            List<string> args = new List<string>();
            args.InsertRange(0, Environment.GetCommandLineArgs());
            files.Clear();
            for (int i = 1; i < args.Count; i++)
            {
                files.Add(args[i]);
            }
        }

        private void AddStartupFiles(object sender, EventArgs e)
        {
            if (!this.isPending)
                return;

            this.isPending = false;

            List<string> fileNames = new List<string>();
            this.GetCommandLineFiles(fileNames);
            // hasFiles reflects how many arguments were passed, not how many of them exist on
            // disk.
            this.hasFiles = fileNames.Count > 0;

            // An exception while adding a file stops the loop, and it is swallowed, so any
            // remaining arguments are not added.
            try
            {
                foreach (string s in fileNames)
                {
                    if (File.Exists(s))
                        this.AddFileToList(s);
                }
            }
            catch
            {
            }

            // Selects the last item in the list, which is the most recently added one when files
            // were added here.
            if (this.fileListView.Items.Count > 0)
                this.fileListView.Items[this.fileListView.Items.Count - 1].Selected = true;

            this.dragState.AdjustListColumns();

            // Conversion items are prepared whenever arguments were given, even if none of them
            // named an existing file.
            if (this.hasFiles)
                this.OnPrepareConversionItems(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(ResourceLookup.GetString(600));

            // The extender saves its own state before the form's settings are written.
            this.appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);
            // The folder is validated again so that the value saved with the settings matches the
            // box's final state.
            this.ValidateOutputFolder(this.outputFolderTextBox, new EventArgs());

            // The combo indices are copied into settings first, and then every registered value is
            // written to the registry key in a single SaveTo call.
            if (this.settings != null)
            {
                this.settings.Set(LastCategoryIndex_PN, this.categoryCombo.SelectedIndex);
                this.settings.Set(LastPresetIndex_PN, this.presetCombo.SelectedIndex);
                ((IPropsSaveToHelper)this.settings).SaveTo(new RegistryPropsWriter(this.appRegKey));
            }

            // Cleared before base.OnFormClosing runs, so that the base close logic sees the offer
            // screen as off.
            this.showOfferScreen = false;
            base.OnFormClosing(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Control> GetRelocatedControls()
        {
            // The list is built on the first call only. Controls the extender adds later do not
            // appear unless the field is reset.
            if (this.relocatedControls == null)
            {
                this.relocatedControls = new List<Control>();
                this.relocatedControls.Add(this.outputFolderTextBox);
                this.relocatedControls.Add(this.infoLabel);

                if (this.appExtender != null)
                {
                    // Anything the extender returns that is not an IList<Control> is ignored,
                    // leaving just the two built-in controls.
                    IList<Control> relocated = this.appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;

                    if (relocated != null)
                    {
                        foreach (Control ctrl in relocated)
                        {
                            this.relocatedControls.Add(ctrl);
                        }
                    }
                }
            }

            return this.relocatedControls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IAVConverter InitConverter()
        {
            if (this.avConverter == null)
            {
                // Creation, Init and the event wiring happen together once, which keeps a second
                // set of handlers from being attached.
                this.avConverter = new AlnoZa.AVConverter.AVConverter(Log);
                this.avConverter.Init(this.GetTagsWriter(), this.converterSettingsPath, false);
                this.avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgress);
                this.avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(this.OnConversionCompleted);
                this.avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
                this.avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(this.OnCurrentItemChanged);
                // This also creates the progress form if it does not exist yet. Its Shown event
                // signals the converter that progress notifications can start.
                this.GetProgressForm().Shown += new EventHandler(this.avConverter.ClientIsReadyToReceiveNotifications);
            }

            // The temp path is updated on every call, so a changed output folder takes effect at
            // the next conversion.
            this.avConverter.SetTempPath(this.GetOutputFolder());
            return this.avConverter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FormProgress GetProgressForm()
        {
            if (this.progressForm == null)
            {
                // The form is given CancelProcessing as its stop callback, so stopping from the
                // progress window cancels the work.
                this.progressForm = new FormProgress(new FormProgress.StopProgressHandler(this.CancelProcessing), this);
                this.progressForm.ShowProgressInCaption = false;
                this.progressForm.Icon = this.Icon;
                // Registered with the localization manager so it takes the same culture changes as
                // the main form.
                this.locMgr.Add(this.progressForm);
            }

            return this.progressForm;
        }
    }
}
