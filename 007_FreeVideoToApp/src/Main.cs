/*
 * The main form of the converter application, built on DvsMain. Init runs the base setup, requires
 * presets to be present, then calls InitSettings, which picks an extender, builds registry-backed
 * settings and sets up the output folder. OnThemeChanged reapplies localization and theme and
 * resizes the file list, and OnFormClosing writes the chosen category, preset and folder back to
 * the registry. RefreshFileList adds files named on the command line and may start a conversion.
 * CreateConverter creates the converter once and routes its events to the form's handlers.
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
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Set when the command line supplied any argument and cleared if adding a file throws; it
		/// decides whether RefreshFileList starts a conversion.
		/// </summary>
		private bool hasFiles;
		private PresetCollection presets;
		private IAVConverter avConverter;
		private IMediaTagsWriter mediaTagsWriter;
		private IAppExtender appExtender;
		/// <summary>
		/// RefreshFileList does nothing unless this is true, and clears it before doing any work.
		/// </summary>
		private bool isLoadPending;
		private object cachedResult;
		/// <summary>
		/// Passed to the converter's Init when CreateConverter first builds it.
		/// </summary>
		private string converterConfig;
		private ResourceManager resourceManager;
		private ResourceManager fallbackResources;

		#region Public properties.

		/// <summary>
		/// Property names used as keys for registry-backed settings and registry lookups.
		/// </summary>
		public static readonly string iTunesPlaylistEnabled_PN;
		public static readonly string LastOutputFolder_PN;
		public static readonly string LastPresetIndex_PN;
		public static readonly string LastCategoryIndex_PN;

		#endregion

		private FormProgress progressForm;
		private OptionsForm optionsForm;
		private NameFormatForm nameFormatForm;
		private TagsForm tagsForm;
		private IPresetEditor presetEditor;
		private AudioFilePlayer audioPlayer;
		private IProgressDlg progressDialog;
		private PropsProvider settings;
		private PropsProvider optionProps;
		private PropsProvider cacheSettings;
		private PropsProvider defaultSettings;
		private IList<ConversionItem> conversionItems;
		/// <summary>
		/// Initialized on demand in OnThemeChanged; RefreshFileList also uses it to update the list
		/// background.
		/// </summary>
		private Main.BorderLayout borderAdjuster;
		private ToolTip toolTip;
		private int progressValue;
		private int lastIndex;
		private int elapsedTicks;
		private bool isRefreshing;
		private bool isBusy;
		private int itemCount;
		/// <summary>
		/// Filled once by GetRelocatedControls and reused after that.
		/// </summary>
		private IList<Control> relocatedControls;
		private IContainer components;
		private TextBox outputFolderTextBox;
		private Button browseButton;
		private Button openButton;
		private FolderBrowserDialog folderDialog;
		private Button browseFolderButton;
		private OpenFileDialog openFileDialog;
		private SkinListView fileListView;
		private ColumnHeader nameColumn;
		private ColumnHeader pathColumn;
		private Button clearListButton;
		private Button moveDownButton;
		private Button removeButton;
		private Button addFilesButton;
		private Label statusLabel;
		private Label infoLabel2;
		private ContextMenuStrip listContextMenu;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem addFilesMenuItem;
		private ToolStripMenuItem removeMenuItem;
		private ToolStripMenuItem clearMenuItem;
		private ToolStripSeparator firstMenuSeparator;
		private ToolStripSeparator secondMenuSeparator;
		private ToolStripMenuItem savePlaylistMenuItem;
		private SaveFileDialog saveFileDialog;
		private ToolStripMenuItem loadPlaylistMenuItem;
		private OpenFileDialog openListDialog;
		private ToolStripSeparator thirdMenuSeparator;
		private ToolStripMenuItem exitMenuItem;
		private ComboBox categoryCombo;
		private DoubleCombo presetCombo;
		private Button optionsButton;
		private Button cancelButton;
		private Button cancelButton2;
		private System.Windows.Forms.Timer progressTimer;
		private Button clearButton;
		private Label outputLabel;
		private Label infoLabel;
		private ToolStripMenuItem toolsMenuItem;
		private ToolTip hintToolTip;
		private System.Windows.Forms.Timer autoSaveTimer;
		private ToolStripMenuItem contextMenuItem;
		private ToolStripSeparator fourthMenuSeparator;
		private ToolStripSeparator fifthMenuSeparator;
		private ToolStripMenuItem aboutMenuItem;
		private ToolStripMenuItem helpMenuItem;

		#region Public methods.

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(236));
			}

			// The base initialization runs first, and presets must be non-null once it returns;
			// otherwise an InitException stops startup.
			base.Init(configurationRequired);

			this.Icon = Properties.Resources.FormIcon;
			this.Text = controller.PropMan[App_Title_PN];

			if (presets == null)
			{
				throw new InitException(STR_FAILED_TO_INIT_APP);
			}

			if (Log != null)
			{
				InitSettings();
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(256));
			}
		}
		#endregion

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitSettings()
		{
			string outputFolder;

			// The extender is looked up by name in the property manager; if none is found, a
			// DummyExtender takes its place so later DoAction and Get calls still have an object
			// to call.
			appExtender = propman.GetCodeObject(StringTable.dm(276)) as IAppExtender;
			if (appExtender == null)
			{
				//embedded simple Customization interface
				appExtender = new DummyExtender();
			}

			InitializeControls();

			// Settings are read from the application's registry key; the preset and category
			// indexes default to 0 when nothing is stored.
			settings = new PropsProvider(new RegistryPropsReader(appRegKey));
			settings.AddStorableValue(LastPresetIndex_PN, 0);
			settings.AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender gets Init, receiving the log, this form, the localization list,
			// the settings and the registry key.
			if (!(appExtender is DummyExtender))
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.dm(302));
				}
				appExtender.Init(Log, this, (ILocalizedFormList)locMgr, settings, appRegKey);
			}

			outputFolderTextBox.ReadOnly = true;

			// The stored folder falls back to the personal profile directory, and a fixed suffix
			// is appended whenever the value does not already end with it.
			outputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!outputFolder.EndsWith(StringTable.dm(350)))
			{
				outputFolder = outputFolder + StringTable.dm(356);
			}

			// With no stored value yet, the profile directory is written into settings so that one
			// gets saved.
			if (!registry.IsValueExists(LastOutputFolder_PN))
			{
				settings.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}

			outputFolderTextBox.Text = outputFolder;
			// Validation is invoked directly, with the text box as sender, before the folder
			// becomes a storable setting.
			ValidateOutputFolder(outputFolderTextBox, new EventArgs());
			settings.AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// Separate provider for option values with defaults: iTunes playlist saving on (1),
			// shutdown after conversion off (0), and the default theme id.
			optionProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			optionProps.AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			optionProps.AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			optionProps.AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnThemeChanged(Object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(362));
			}

			// Reapplies the culture to every localized form; the argument passed is null.
			locMgr.ApplyCultureForAll(null);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(392));
			}

			// The last argument is true when IsThemeActive returns nonzero.
			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, !(AlnoZa.Utils.NativeMethods.IsThemeActive() == 0));

			using (System.Drawing.Graphics g = fileListView.CreateGraphics())
			{
				// The measured text width is truncated and then scaled by 1.3, so 100 px gives a
				// column 130 px wide.
				fileListView.Columns[1].Width = (int)((int)g.MeasureString(StringTable.dm(466), fileListView.Font).Width * 1.3);
			}
			// The first column takes whatever width remains, less 4 px; a 500 px list with a 130
			// px second column gives 366 px.
			fileListView.Columns[0].Width =
				fileListView.Width
				- fileListView.Columns[1].Width
				- 4;

			// Init may leave the adjuster uninitialized, so Adjust is guarded by a second check.
			if (!borderAdjuster.Initialized)
			{
				borderAdjuster.Init(this);
			}
			if (borderAdjuster.Initialized)
			{
				borderAdjuster.Adjust(themeLoader.IsBorderless, true);
			}

			// Tries the theme stored in the registry first, then the default theme; if neither is
			// available and loads, SetTheme is not called.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
			{
				SetTheme(true);
			}

			InitializeForm();

			if (GetProgressForm() != null)
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.dm(486));
				}
				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(570));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles(IList<String> files)
		{
			List<string> paths = new List<string>();
			// Element 0 of GetCommandLineArgs is the program itself, so copying starts at index 1;
			// for "app.exe a.mp4 b.avi" files becomes [a.mp4, b.avi].
			paths.InsertRange(0, System.Environment.GetCommandLineArgs());
			files.Clear();
			for (int i = 1; i < paths.Count; i++)
			{
				files.Add(paths[i]);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RefreshFileList(Object sender, EventArgs e)
		{
			List<string> fl;

			if (!isLoadPending)
			{
				return;
			}
			isLoadPending = false;

			fl = new List<string>();
			GetCommandLineFiles(fl);
			// Counts every argument, including paths that do not exist; those are skipped silently
			// below but still allow the conversion to start.
			hasFiles = (fl.Count > 0);

			foreach (var fileName in fl)
			{
				try
				{
					if (File.Exists(fileName))
					{
						AddFileToList(fileName);
					}
				}
				catch (Exception ex)
				{
					// A failure on any file shows its message and cancels the automatic
					// conversion, but the remaining files are still tried.
					hasFiles = false;
					MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			if (fileListView.Items.Count > 0)
			{
				// Selects the last item in the list, which is the most recently added file.
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
			}

			borderAdjuster.UpdateListBackground();

			if (hasFiles)
			{
				// Starts conversion as if the convert button had been clicked, with null sender
				// and args.
				OnConvertClick(null, null);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(Object sender, FormClosingEventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(600));
			}

			// The extender saves its state first, and the output folder is validated before the
			// settings are written.
			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);
			ValidateOutputFolder(outputFolderTextBox, new EventArgs());

			if (settings != null)
			{
				// The current combo indexes are saved to the registry and become the startup
				// defaults next time.
				settings.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
				settings.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);
				settings.SaveTo(new AlnoZa.Utils.RegistryPropsWriter(appRegKey));
			}

			showOfferScreen = false;
			base.OnFormClosing(sender, e);
		}

		#region METHODS

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IList<Control> GetRelocatedControls()
		{
			// Built only on first call: the output text box, the second info label, then any
			// controls the extender supplies; later changes made by the extender are not picked
			// up.
			if (relocatedControls == null)
			{
				relocatedControls = new List<Control>();
				relocatedControls.Add(outputFolderTextBox);
				relocatedControls.Add(infoLabel2);
				if (appExtender != null)
				{
					IList<Control> moreRelocatedControls =
						appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (moreRelocatedControls != null)
					{
						foreach (Control ctl in moreRelocatedControls)
						{
							relocatedControls.Add(ctl);
						}
					}
				}
			}

			return relocatedControls;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IAVConverter CreateConverter()
		{
			// The converter and its event subscriptions are created once, so handlers are never
			// attached twice.
			if (avConverter == null)
			{
				avConverter = new AlnoZa.AVConverter.AVConverter(
					AlnoZa.AppFx.LocalizableForm.Log);

				avConverter.Init(GetMediaTagsWriter(), converterConfig, false);
				avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged);
				avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(OnWorkCompleted);
				avConverter.ItemProcessed += new EventHandler<AlnoZa.AppFxApi.ItemProcessedEventArgs>(OnItemProcessed);
				avConverter.ProceedToNextItem += new EventHandler<AlnoZa.Utils.EventArgs<Int32>>(OnItemStarted);

				// When the progress form is shown, the converter is told the client is ready to
				// receive notifications.
				GetProgressForm().Shown +=
					new System.EventHandler(avConverter.ClientIsReadyToReceiveNotifications);
			}

			// The temp path is reset to the current output folder on every call, so a folder
			// changed between runs takes effect.
			avConverter.SetTempPath(GetOutputFolder());
			return avConverter;
		}

		#endregion
	}
}
