/*
 * Main window of a video conversion app built on DvsMain. Init runs the base setup, sets the icon
 * and title, requires a preset collection and then calls LoadSettings, which gets an extender
 * object, builds the controls and reads settings into registry-backed PropsProvider objects.
 * OnFormLoad applies the culture, lets the extender change the form, sizes the list columns, loads
 * a theme and passes the progress form to the extender. Files named on the command line are added
 * to the list, and conversion starts when any were given. CreateConverter builds one converter,
 * wires its events and reuses it on later calls. Closing saves the selected category and preset
 * indices back to the registry.
 */
using System.Runtime.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
using AlnoZa.Resources;
using AlnoZa.Controls;
using AlnoZa.Utils;
using FreeVideoToApp.Properties;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Fields

		/// <summary>
		/// Set when the command line gave at least one path and cleared if adding one throws;
		/// OnAddFilesClick uses it to decide whether to start converting.
		/// </summary>
		private bool hasQueuedFiles;
		private PresetCollection presets;

		/// <summary>
		/// Built once by CreateConverter and reused; its events are subscribed only when it is
		/// created.
		/// </summary>
		private IAVConverter avConverter;
		private IMediaTagsWriter mediaTagsWriter;
		/// <summary>
		/// Not null after LoadSettings, because a DummyExtender is used when lookup fails; later
		/// handlers call it without a null check, so LoadSettings must run first.
		/// </summary>
		private IAppExtender appExtender;

		private bool isBusy;
		private object availabilityCache;
		private string workingFolder;
		private ResourceManager resourceManager;
		private ResourceManager fallbackResources;

		public static readonly string iTunesPlaylistEnabled_PN;
		public static readonly string LastOutputFolder_PN;
		public static readonly string LastPresetIndex_PN;
		public static readonly string LastCategoryIndex_PN;

		#endregion

		#region Auxillary fields

		private FormProgress progressForm;

		private OptionsForm optionsForm;

		private NameFormatForm nameFormatForm;
		private TagsForm tagsForm;

		private IPresetEditor presetEditor;

		private AudioFilePlayer audioPlayer;

		private IProgressDlg progressDialog;

		private PropsProvider configProps;
		private PropsProvider optionsProps;
		private PropsProvider presetProps;
		private PropsProvider fallbackProps;

		private IList<ConversionItem> conversionItems;

		private ConversionQueue formAdjuster;
		private ToolTip toolTip;

		private int dialogMargin;
		private int dialogPadding;
		private int dialogSpacing;

		private bool loadErrorLogged;
		private bool isClassicTheme;
		private int itemIndex;
		/// <summary>
		/// Filled on the first GetRelocatedControls call and cached after that.
		/// </summary>
		private IList<Control> relocatedControls;
		#endregion

		#region Controls

		private IContainer components;
		private TextBox outputFolderBox;
		private Button browseButton;
		private Button openButton;
		private FolderBrowserDialog folderBrowser;
		private Button removeButton;
		private OpenFileDialog openFileDialog;
		private SkinListView fileListView;
		private ColumnHeader nameColumn;
		private ColumnHeader sizeColumn;
		private Button addButton;
		private Button moveUpButton;
		private Button moveDownButton;
		private Button browseButton2;
		private Label pathLabel;
		private Label hintLabel;
		private ContextMenuStrip listMenu;
		private ToolStripMenuItem addFilesItem;
		private ToolStripMenuItem clearListItem;
		private ToolStripMenuItem moveUpItem;
		private ToolStripMenuItem moveDownItem;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private ToolStripMenuItem saveListItem;
		private SaveFileDialog exportSaveDialog;
		private ToolStripMenuItem loadListItem;
		private OpenFileDialog importListDialog;
		private ToolStripSeparator thirdSeparator;
		private ToolStripMenuItem exitItem;
		private ComboBox categoryCombo;
		private DoubleCombo presetCombo;
		private Button aboutButton;
		private Button convertButton2;
		private Button exitButton;
		private System.Windows.Forms.Timer refreshTimer;
		private Button convertButton;
		private Label titleLabel;
		private Label detailLabel;
		private ToolStripMenuItem optionsItem;
		private ToolTip hintToolTip;
		private System.Windows.Forms.Timer pollTimer;
		private ToolStripMenuItem helpItem;
		private ToolStripSeparator fileSeparator;
		private ToolStripSeparator exitSeparator;
		private ToolStripMenuItem aboutItem;
		private ToolStripMenuItem themeItem;

		#endregion

		#region Constructor & Destructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(236));
			}
			base.Init(configurationRequired);

			Icon = Properties.Resources.FormIcon;
			Text = controller.PropMan[DvsMain.App_Title_PN];

			// Startup is aborted with InitException unless the preset collection is already set at
			// this point.
			if (presets == null)
			{
				throw new InitException("Presets are not initialized");
			}

			if (Log != null)
			{
				LoadSettings();
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(256));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadSettings()
		{
			// The cast with as gives null both when nothing is registered under the name and when
			// the object has another type.
			appExtender = propman.GetCodeObject(AppResources.KeyLookup.ac9NJx2mh(276)) as IAppExtender;
			if (appExtender == null)
			{
				appExtender = new DummyExtender();
			}

			// Controls must exist before the lines below, which write into outputFolderBox.
			InitializeControls();

			// configProps reads from the application registry key; the preset and category index
			// keys are registered with the value 0.
			configProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			configProps.AddStorableValue(LastPresetIndex_PN, 0);
			configProps.AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender is initialised; the DummyExtender never receives Init.
			if (!(appExtender is DummyExtender))
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(AppResources.KeyLookup.ac9NJx2mh(302));
				}
				appExtender.Init(Log, this, locMgr, configProps, appRegKey);
			}

			outputFolderBox.Tag = true;

			// With no stored value the personal profile folder is used, and the path ending is
			// normalised with two looked-up strings.
			string outputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!outputFolder.EndsWith(AppResources.KeyLookup.ac9NJx2mh(350)))
			{
				outputFolder = outputFolder + AppResources.KeyLookup.ac9NJx2mh(356);
			}

			// On a first run the profile folder is put into configProps, since nothing is stored
			// yet.
			if (!registry.IsValueExists(LastOutputFolder_PN))
			{
				configProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}

			outputFolderBox.Text = outputFolder;
			// The validation handler is called directly so the box text is checked before
			// GetOutputFolder reads it on the next line.
			ValidateOutputFolder(outputFolderBox, new EventArgs());
			configProps.AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// A separate provider on the same key holds options: playlist saving starts at 1,
			// shutdown after conversion at 0, and the theme at the default id.
			optionsProps = new PropsProvider(new RegistryPropsReader(appRegKey));
			optionsProps.AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			optionsProps.AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			optionsProps.AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Takes its file list from the command line, not from a dialog; the isBusy check and reset
		/// make it run once until isBusy is set true again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnAddFilesClick(object sender, EventArgs e)
		{
			if (!isBusy)
			{
				return;
			}
			isBusy = false;

			List<string> files = new List<string>();
			GetCommandLineFiles(files);
			hasQueuedFiles = files.Count > 0;

			// Paths that do not exist are skipped without notice; an exception clears
			// hasQueuedFiles but the remaining paths are still tried.
			foreach (string file in files)
			{
				try
				{
					if (File.Exists(file))
					{
						AddFileToList(file);
					}
				}
				catch
				{
					hasQueuedFiles = false;
				}
			}

			if (fileListView.Items.Count > 0)
			{
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
			}

			formAdjuster.AdjustListViewColumns();

			// Starts conversion through the click handler, passing null sender and args.
			if (hasQueuedFiles)
			{
				OnConvertClick(null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(Object sender, FormClosingEventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(600));
			}

			// The extender saves its state before this form writes its own values.
			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);

			ValidateOutputFolder(outputFolderBox, new EventArgs());

			if (configProps != null)
			{
				// SelectedIndex is -1 when nothing is selected, and that value is stored as it is.
				configProps.Set(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
				configProps.Set(LastPresetIndex_PN, presetCombo.SelectedIndex);
				configProps.SaveTo(new RegistryPropsWriter(appRegKey));
			}

			showOfferScreen = false;

			base.OnFormClosing(sender, e);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<Control> GetRelocatedControls()
		{

			if (relocatedControls == null)
			{
				relocatedControls = new List<Control>();
				relocatedControls.Add(outputFolderBox);

				relocatedControls.Add(hintLabel);

				if (appExtender != null)
				{
					// Extender controls are added only when it returns an IList<Control>;
					// otherwise the list holds just the two controls.
					IList<Control> relctrls =
						appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (relctrls != null)
					{
						foreach (Control ctl in relctrls)
						{
							relocatedControls.Add(ctl);
						}
					}
				}
			}
			return relocatedControls;
		}

		#endregion


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFormLoad(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(362));
			}
			locMgr.ApplyCultureForAll(null);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(392));
			}
			// The last argument tells the extender whether a visual theme is active, meaning
			// IsThemeActive returned nonzero.
			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, NativeMethods.IsThemeActive() != 0);

			using (Graphics listGraphics = fileListView.CreateGraphics())
			{
				// The size column gets the measured width of a sample string times 1.3, truncated:
				// a 70 px measure gives 91 px.
				fileListView.Columns[1].Width = (int)((int)listGraphics.MeasureString(AppResources.KeyLookup.ac9NJx2mh(466), fileListView.Font).Width * 1.3);
			}
			// The name column takes the rest minus 4 px: a 400 px list with a 91 px size column
			// gives 309 px.
			fileListView.Columns[0].Width = fileListView.Width - fileListView.Columns[1].Width - 4;

			// The adjuster is set up once; Adjust runs only if Init actually marked it
			// initialised.
			if (!formAdjuster.Initialized)
			{
				formAdjuster.Init(this);
				if (formAdjuster.Initialized)
				{
					formAdjuster.Adjust(themeLoader.IsBorderless, true);
				}
			}

			// The stored theme is tried first, then the default; if neither is available and
			// loads, SetTheme is not called.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);

			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
			{
				SetTheme(true);
			}

			SetupView();

			if (GetProgressForm() != null)
			{
				if (Log.IsTraceEnabled)
				{
					Log.Trace(AppResources.KeyLookup.ac9NJx2mh(486));
				}
				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(AppResources.KeyLookup.ac9NJx2mh(570));
			}
		}

		#region Helper functions

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles(IList<string> files)
		{
			List<string> args = new List<string>();
			args.InsertRange(0, Environment.GetCommandLineArgs());
			files.Clear();
			// Starts at 1 because element 0 of GetCommandLineArgs is the program itself.
			for (int i = 1; i < args.Count; i++)
			{
				files.Add(args[i]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IAVConverter CreateConverter()
		{
			if (avConverter == null)
			{
				avConverter = new AlnoZa.AVConverter.AVConverter(Log);
				if (avConverter != null)
				{
					avConverter.Init(GetMediaTagsWriter(), workingFolder, false);
					avConverter.ProgressChanged += OnProgressChanged;
					avConverter.Complete += OnConversionCompleted;
					avConverter.ItemProcessed += OnItemProcessed;
					avConverter.ProceedToNextItem += OnCurrentItemChanged;
					// Showing the progress form tells the converter it can start sending
					// notifications.
					GetProgressForm().Shown += new EventHandler(avConverter.ClientIsReadyToReceiveNotifications);
				}
			}
			// Runs on every call, reused converter included, so the temp path follows the current
			// output folder.
			avConverter.SetTempPath(GetOutputFolder());
			return avConverter;
		}

		#endregion
	}
}
