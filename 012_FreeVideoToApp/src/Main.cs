/*
 * Sets up the main window of a media conversion tool and keeps its settings in the registry. Init
 * runs the base setup, sets icon and title, requires presets to be present, then calls
 * LoadSettings. LoadSettings picks an extender, builds the controls and registers the values that
 * are saved later. OnFormLoad applies the culture, theme and column widths, and OnLoadFiles adds
 * supported command-line files once. OnFormClosing writes the category, preset and output folder
 * back. EnsureAvConverter creates a single converter and wires its events the first time it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : AlnoZa.AppFx.DvsMain
	{
		/// <summary>
		/// Set in OnLoadFiles when the command line has at least one argument, even if none is a
		/// supported file; it then triggers OnPrepareConversion.
		/// </summary>
		bool hasDroppedFiles;
		PresetCollection presets;

		IAVConverter avConverter;
		IMediaTagsWriter mediaTagsWriter;
		IAppExtender appExtender;
		/// <summary>
		/// One-shot gate for OnLoadFiles: the first run clears it, so later calls return at once.
		/// </summary>
		bool isLoadingFiles;
		object cachedResult;
		/// <summary>
		/// Passed to the converter only when it is created, so a later change does not reach an
		/// existing converter.
		/// </summary>
		string mediaTagsPath;

		ResourceManager resources;
		ResourceManager fallbackResources;

		public static readonly string iTunesPlaylistEnabled_PN;
		public static readonly string LastOutputFolder_PN;
		/// <summary>
		/// Keys into appProps; the preset and category indexes are registered with a default of 0
		/// in LoadSettings and written in OnFormClosing.
		/// </summary>
		public static readonly string LastPresetIndex_PN;
		public static readonly string LastCategoryIndex_PN;

		FormProgress progressForm;
		OptionsForm optionsForm;
		NameFormatForm nameFormatForm;
		TagsForm tagsForm;
		IPresetEditor presetEditor;

		AudioFilePlayer audioPlayer;
		IProgressDlg progressDialog;
		PropsProvider appProps;
		PropsProvider optionsProps;
		PropsProvider presetProps;
		PropsProvider sessionProps;
		IList<ConversionItem> conversionItems;
		BorderAdjuster adjuster;

		ToolTip hintToolTip;

		int layoutMargin;
		int columnGap;
		int elapsedTicks;
		bool isResizing;
		bool isClassicTheme;
		int itemIndex;

		/// <summary>
		/// Built on first use by GetRelocatedControls and cached after that.
		/// </summary>
		IList<Control> relocatedControls;

		IContainer components;
		TextBox outputFolderBox;
		Button browseButton;
		Button startButton;
		FolderBrowserDialog folderBrowser;
		Button cancelButton;
		OpenFileDialog openFileDialog;
		SkinListView fileListView;
		ColumnHeader nameColumn;
		ColumnHeader sizeColumn;
		Button addButton;
		Button removeButton;
		Button clearButton;
		Button convertButton2;
		Label hintLabel;
		Label statusLabel;
		ContextMenuStrip contextMenu;
		ToolStripMenuItem addFilesMenuItem;
		ToolStripMenuItem removeMenuItem;
		ToolStripMenuItem clearMenuItem;
		ToolStripMenuItem optionsMenuItem;
		ToolStripSeparator menuSeparator1;
		ToolStripSeparator menuSeparator2;
		ToolStripMenuItem exitMenuItem;
		SaveFileDialog saveFileDialog;
		ToolStripMenuItem themeMenuItem;
		OpenFileDialog openFileDialog2;
		ToolStripSeparator menuSeparator3;
		ToolStripMenuItem languageMenuItem;
		ComboBox categoryComboBox;
		DoubleCombo presetComboBox;
		Button convertButton;
		Button settingsButton;
		Button aboutButton;
		System.Windows.Forms.Timer loadTimer;
		Button closeButton;
		Label outputLabel;
		Label captionLabel;
		ToolStripMenuItem helpMenuItem;
		ToolTip buttonToolTip;
		System.Windows.Forms.Timer refreshTimer;
		ToolStripMenuItem aboutMenuItem;
		ToolStripSeparator menuSeparator4;
		ToolStripSeparator menuSeparator5;
		ToolStripMenuItem websiteMenuItem;
		ToolStripMenuItem updateMenuItem;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Invoking DvsMain.Init()");
			}
			base.Init(configurationRequired);

			this.Icon = FreeVideoToApp.Properties.Resources.FormIcon;
			Text = controller.PropMan[DvsMain.App_Title_PN];

			// Presets must already be set at this point; if they are null, the InitException stops
			// Init before LoadSettings runs.
			if (this.presets == null)
			{
				throw new InitException(Strings.ExceptionInternal);
			}

			LoadSettings();

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Done DvsMain.Init()");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void LoadSettings()
		{
			// The as cast yields null when the code object is missing or of another type. A
			// DummyExtender then stands in, so later calls on appExtender need no null check.
			appExtender = propman.GetCodeObject(ResourceStrings.ResourceKeys.GetString(276)) as IAppExtender;
			if (appExtender == null)
			{
				appExtender = new DummyExtender();
			}

			// Controls are built here because outputFolderBox is used further down.
			InitializeControls();

			appProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			((IPropsSaveToHelper)appProps).AddStorableValue(LastPresetIndex_PN, 0);
			((IPropsSaveToHelper)appProps).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender gets Init, with the log, form, localization list, appProps and
			// registry key; the dummy is skipped.
			if (!(this.appExtender is DummyExtender))
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(302));
				}
				appExtender.Init(LocalizableForm.Log, this, (ILocalizedFormList)locMgr, (IPropsCache)appProps, appRegKey);
			}

			outputFolderBox.Tag = true;

			// The folder falls back to the personal profile directory. Its ending is checked
			// against one resource string, and a different one is appended when it does not match.
			string s = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!s.EndsWith(ResourceStrings.ResourceKeys.GetString(350)))
			{
				s = s + ResourceStrings.ResourceKeys.GetString(356);
			}

			// When the registry has no saved folder, appProps gets the profile directory without
			// the appended suffix.
			if (!this.registry.IsValueExists(LastOutputFolder_PN))
			{
				appProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
			}

			this.outputFolderBox.Text = s;
			// The folder is applied first, so GetOutputFolder below returns the applied value that
			// is registered for saving.
			ApplyOutputFolder(outputFolderBox, new EventArgs());
			((IPropsSaveToHelper)appProps).AddStorableValue(LastOutputFolder_PN, GetOutputFolder());

			// A separate provider on the same registry key holds option defaults: playlist saving
			// 1, shutdown after conversion 0, and the default theme.
			optionsProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((IPropsSaveToHelper)optionsProps).AddStorableValue(Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnFormLoad(object sender, EventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(362));
			}

			// Culture is applied to every form before the extender changes this one.
			locMgr.ApplyCultureForAll(null);

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(392));
			}
			// The last argument is true when the system reports an active visual theme, meaning
			// IsThemeActive returned nonzero.
			appExtender.DoAction(Defs.ACT.ModifyForm.ToString(), this, null, AlnoZa.Utils.NativeMethods.IsThemeActive() != 0);

			using (var g = fileListView.CreateGraphics())
			{
				// The size column gets 1.3 times the measured width of a sample string, for
				// example 100 px gives 130. The name column fills the rest minus 4, so a 500 px
				// list gives 366.
				fileListView.Columns[1].Width = (int)(g.MeasureString(ResourceStrings.ResourceKeys.GetString(466), fileListView.Font).Width * 1.3);
			}
			fileListView.Columns[0].Width = fileListView.Width - fileListView.Columns[1].Width - 4;

			// The adjuster is set up only once, and Adjust runs only if that setup succeeded.
			if (!adjuster.Initialized)
			{
				adjuster.Init(this);
				if (adjuster.Initialized)
				{
					adjuster.Adjust(themeLoader.IsBorderless, true);
				}
			}

			// The saved theme is tried first, then the default. If both are unavailable or fail to
			// load, SetTheme is not called.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
			{
				SetTheme(true);
			}
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
			{
				SetTheme(true);
			}

			InitializeView();

			// The progress form goes to the extender only when one exists.
			if (GetProgressForm() != null)
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(486));
				}
				appExtender.DoAction(Defs.ACT.SetProgressForm.ToString(), this, GetProgressForm(), null);
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(570));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void GetCommandLineFiles(IList<string> files)
		{
			List<string> m = new List<string>();
			// Element 0 of the argument array is the program path, so copying starts at index 1.
			// The caller's list is cleared first, so it holds only the arguments.
			m.InsertRange(0, Environment.GetCommandLineArgs());

			files.Clear();
			for (int i = 1; i < m.Count; ++i)
			{
				files.Add(m[i]);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnLoadFiles(object sender, EventArgs e)
		{
			if (!isLoadingFiles)
			{
				return;
			}

			isLoadingFiles = false;

			List<string> files = new List<string>();
			GetCommandLineFiles(files);
			hasDroppedFiles = files.Count > 0;

			try
			{
				// An exception on any file ends the loop silently; files already added stay in the
				// list.
				foreach (string fileName in files)
				{
					if (IsSupportedFile(fileName))
					{
						AddFileToList(fileName);
					}
				}
			}
			catch
			{
			}

			// The last added item is selected.
			if (fileListView.Items.Count > 0)
			{
				fileListView.Items[fileListView.Items.Count - 1].Selected = true;
			}

			adjuster.UpdateListColumns();

			// Conversion is prepared with null sender and arguments whenever the command line held
			// files.
			if (hasDroppedFiles)
			{
				OnPrepareConversion(null, null);
			}
		}

		/// <summary>
		/// Used to process system closing even.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.GetString(600));
			}

			// The extender saves its state before the form does. The output folder is then applied
			// so the current text box value is the one kept.
			appExtender.DoAction(Defs.ACT.SaveState.ToString(), null, null, null);
			ApplyOutputFolder(outputFolderBox, new EventArgs());

			// The selected category and preset indexes are written to the registry key through a
			// new writer.
			if (appProps != null)
			{
				this.appProps.Set(LastCategoryIndex_PN, GetSelectedIndex(this.categoryComboBox));
				appProps.Set(LastPresetIndex_PN, GetSelectedIndex(this.presetComboBox));
				((IPropsSaveToHelper)appProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			// Cleared before the base closing logic runs.
			showOfferScreen = false;
			base.OnFormClosing(sender, e);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		IList<Control> GetRelocatedControls()
		{
			// The list starts with the output folder box and status label, then takes any controls
			// the extender returns. The extender is asked only on the first call.
			if (relocatedControls == null)
			{
				relocatedControls = new List<Control>();
				relocatedControls.Add(this.outputFolderBox);
				relocatedControls.Add(this.statusLabel);

				if (appExtender != null)
				{
					IList<Control> addFields = appExtender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
					if (addFields != null)
					{
						foreach (Control c in addFields)
						{
							relocatedControls.Add(c);
						}
					}
				}
			}
			return relocatedControls;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		IAVConverter EnsureAvConverter()
		{
			// Creation and event wiring happen once, so handlers are never attached twice.
			if (avConverter == null)
			{
				avConverter = new AlnoZa.AVConverter.AVConverter(LocalizableForm.Log);
				avConverter.Init(GetMediaTagsWriter(), mediaTagsPath, false);
				avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnWorkerProgressChanged);
				avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(OnWorkerCompleted);
				avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(OnItemProcessed);
				avConverter.ProceedToNextItem += OnCurrentItemChanged;
				SubscribeClientReady(GetProgressForm(), new EventHandler(avConverter.ClientIsReadyToReceiveNotifications));
			}

			// Every call points the converter's temp path at the current output folder.
			avConverter.SetTempPath(GetOutputFolder());
			return avConverter;
		}
	}
}
