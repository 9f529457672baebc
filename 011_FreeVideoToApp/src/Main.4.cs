/*
 * Part of the main form. It loads presets into a per-user copy that is seeded from the application
 * folder, keeps the file-list buttons in step with the selection, applies culture and theme
 * changes, and prepares and starts conversions. Most user-visible changes end in an
 * appExtender.DoAction call named by a Defs.ACT value, so the extender can react. Conversion items
 * are kept in each file-list row's Tag. PrepareOutputItem fills in their output names,
 * StartConversion hands them to the converter with the selected preset, and RestoreSelectedItems
 * writes a list back onto the selected rows by position.
 */
namespace FreeVideoToApp
{
	#region Using directives
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Resources;
	using System.IO;
	using System.Text;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;

	using AlnoZa.AppFx;
	using AlnoZa.AVConverter;
	using AlnoZa.AppFxApi;
	using AlnoZa.Resources;
	using AlnoZa.Utils;
	using AlnoZa.DialogForms;
	using AlnoZa.VideoUtils;
	using Microsoft.Win32;
	#endregion

	/// <summary>
	/// Инкапуслирует основные функции головной форметки
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Loads presets from the roaming Presets folder, copying the file from the application's
		/// Presets folder first if it is absent; a failed copy returns false. If loading fails the
		/// first time, the broken file is renamed aside and the method calls itself once, so a
		/// fresh seed copy is made and loaded. conversionActive is the guard that allows only one
		/// retry; it is not reset here, so later load failures simply return false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool LoadPresets()
		{
			presetCollection = new PresetCollection();
			string fn = this.GetProfileXmlFileName();
			string fullName = PathUtils.Combine(appRoamingDir, "Presets", fn);
			string startPresetFile = Path.Combine(PathUtils.Combine(propman[Defs.PN.AppPath.ToString()], "Presets"), fn);

			if (!File.Exists(fullName))
			{
				try
				{
					File.Copy(startPresetFile, fullName);
				}
				catch
				{
					if (Log.IsErrorEnabled)
						Log.Error("LoadPresets(1) exception startPresetFile=" + startPresetFile + " presetPath=" + fullName);
					return false;
				}
			}

			try
			{
				presetCollection.Load(fullName);
			}
			catch (System.Exception)
			{
				if (!conversionActive)
				{
					conversionActive = true;
					// For a path ending in "user.xml" this gives "user.xml.old.xml";
					// AppendIndexToFileName then adds an index to the name.
					string defRename = Path.GetDirectoryName(fullName) + "\\" + Path.GetFileName(fullName) + ".old" + Path.GetExtension(fullName);
					defRename = FileUtils.AppendIndexToFileName(defRename);
					File.Move(fullName, defRename);
					return LoadPresets();
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only the last assignments to mergeButton and addButton decide their state. Merge is
		/// enabled when something is selected, there are at least two rows and the last row is not
		/// selected. Add is enabled under the same count rules when the first row is not selected.
		/// Example: with 3 rows and only index 2 selected, merge is off and add is on.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateButtonStates()
		{
			addFilesButton.Enabled = (fileList.SelectedIndices.Count > 0);

			// Without a real extender, browse follows addFiles; otherwise the extender sets button
			// states through CheckButtonsState.
			if (appExtender is DummyExtender)
				browseButton.Enabled = addFilesButton.Enabled;
			else
			{
				if (LocalizableForm.Log.IsTraceEnabled)
					LocalizableForm.Log.Trace("Main::CheckButtonsState");
				appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
			}

			browseOutputButton.Enabled = (fileList.Items.Count > 0);
			mergeButton.Enabled = fileList.Items.Count > 1 && fileList.SelectedItems.Count == 1;
			addButton.Enabled = mergeButton.Enabled;

			mergeButton.Enabled = fileList.SelectedIndices.Count != 0 && fileList.Items.Count > 1;
			IEnumerator iEn = fileList.SelectedIndices.GetEnumerator();
			try
			{
				int nIndexSelectedFile;
				while (iEn.MoveNext())
				{
					nIndexSelectedFile = (int)iEn.Current;
					if (nIndexSelectedFile != fileList.Items.Count - 1)
						continue;
					mergeButton.Enabled = false;
				}
			}
			finally
			{
				// Disposes the enumerator if it supports IDisposable, as a foreach loop would.
				IDisposable disposable = iEn as IDisposable;
				if (disposable != null) disposable.Dispose();
			}

			addButton.Enabled = fileList.SelectedIndices.Count != 0 && fileList.Items.Count > 1;
			IEnumerator iE = fileList.SelectedIndices.GetEnumerator();
			try
			{
				int nIndexSelected;
			  	while (iE.MoveNext())
			  	{
			  		nIndexSelected = (int) iE.Current;
					if (nIndexSelected == 0)
						addButton.Enabled = false;
			  	}
			}
			finally
			{
				IDisposable disposable = iE as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
		}

		/// <summary>
		/// Uses the stored last output folder, adding outputFolderBox's text as a subfolder after
		/// MakeSafeName when the box is not empty. Falls back to appPersonalProfileDir when there
		/// are no settings or no stored folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetOutputFolder()
		{
			if (settings != null)
			{
				string lastOutputFolder = settings.GetString(Main.LastOutputFolder_PN);
				if (!string.IsNullOrEmpty(lastOutputFolder))
				{
					if (outputFolderBox.Text == "")
						return lastOutputFolder;
					return Path.Combine(lastOutputFolder, FileUtils.MakeSafeName(this.outputFolderBox.Text));
                }
			}

			return appPersonalProfileDir;
		}

		/// <summary>
		/// The culture is applied to all forms and written back before the extender is told, so the
		/// extender sees the new culture already in place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyCulture(string culture)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("CultureManager::CultureChanged - Changing culture for " + culture);
			locMgr.ApplyCultureForAll(culture);
			locMgr.WriteCurrentCulture();
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("Main::OnCultureChanged");
			appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);
		}

		/// <summary>
		/// SetTheme runs after Load because it returns at once while themeLoader.Loaded is false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyTheme(string theme)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("Main::ApplyTheme - Loading theme " + theme);
			themeLoader.Load(theme);
			SetTheme(true);
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("Main::OnAppThemeChanged");
			appExtender.DoAction(Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnAutoUpdateCheck(object sender, EventArgs e)
		{
			CheckForUpdates(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CancelProcessing()
		{
			GetAVConverter().Cancel();
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("Main::OnProcessingCancelled");
			appExtender.DoAction(Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
		}

		/// <summary>
		/// Never returns false: a missing converter module throws ModuleMissingException instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool CheckForPrerequisites()
		{
			bool available = IsConverterModuleAvailable();
			if (!available)
				throw new ModuleMissingException("AVConverter module is missing");
			return available;
		}

		#region ChangeCultureImplementation
		/// <summary>
		/// Suspends layout and hides the relocatable controls while the culture changes.
		/// AfterSetCulture must follow so that ResumeLayout balances this SuspendLayout call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override  void BeforeSetCulture()
		{
			this.SuspendLayout();
			foreach (Control ctl in this.GetRelocatableControls())
			{
				ctl.Visible = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public  override void AfterSetCulture()
		{
			foreach (Control ctl in this.GetRelocatableControls())
			{
				ctl.Visible = true;
			}

            this.ResumeLayout();
		}
		#endregion
		
		#region SetCulture and SetTheme implementation
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetCulture(string culture)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("SetCulture: culture=" + culture);
			SetCaptionBase(GetAppTitleWithVersion());
			if (FbmX9FTamo.Initialized)
            {
				// When the only category is the placeholder for a missing presets folder, the
				// combo is disabled.
				if (presetCollection.Categories.Length == 1 && presetCollection.Categories[0].CategoryName == "Default presets (Folder hasn't been found)")
					FbmX9FTamo.ComboBox.Enabled = false;
            }
			GetProgressForm().SetCaptionBase(Application.ProductName, true);
			// The handler is detached while LoadCategories refills categoryBox, so repopulating
			// the box does not run OnCategoryChanged.
			categoryBox.SelectedIndexChanged -= OnCategoryChanged;
			LoadCategories();
			categoryBox.SelectedIndexChanged += OnCategoryChanged;
			if (FbmX9FTamo.Initialized)
			{
				FbmX9FTamo.Adjust(themeLoader.IsBorderless, false);
			}
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("Main::OnCultureChanged");
			appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);
			// When files are listed, a poll tick is run by hand to refresh the state that depends
			// on them.
			if (fileList.Items.Count > 0)
				OnPollTimerTick(fileList, new EventArgs());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetTheme(bool createBackgrounds)
		{
			if(!themeLoader.Loaded)
				return;

			// Borderless themes drop the 3D border on both boxes.
			fileList.BorderStyle  = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
			outputFolderBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;


			if (FbmX9FTamo.Initialized)
			{
				FbmX9FTamo.Adjust(themeLoader.IsBorderless, true);
			}

            base.SetTheme(createBackgrounds);

            ApplyWindowTheme(true);
		}

		/// <summary>
		/// A preset must be selected. An iTunes playlist is requested only when ResolveCachedFlag
		/// holds, the SaveiTunesPlaylist option equals 1, the iTunesPlaylistEnabled property is a
		/// true value, and the preset extension is the MP3 one or ".m4a". If reading either setting
		/// throws, that flag stays false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartConversion(IList<ConversionItem> items)
		{
			if (LocalizableForm.Log.IsDebugEnabled)
				LocalizableForm.Log.Debug("Conversion1");
			bool hasMP3PlaylistTag = this.SelectedPreset.Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);

			bool useiTunesPlaylist = false;

			try
			{
				useiTunesPlaylist = ResolveCachedFlag() && this.appProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
			}
			catch { }


			bool iTunesPlaylistEnabled = false;

			try
			{
				iTunesPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[Main.iTunesPlaylistEnabled_PN]);
			}
			catch { }
			useiTunesPlaylist &= iTunesPlaylistEnabled;

			useiTunesPlaylist &= hasMP3PlaylistTag || (this.SelectedPreset.Extension.ToLower() == ".m4a" );

			// The item and total progress are both set to 1 before the converter starts.
			progressDialog = this.GetProgressForm();
			progressDialog.SetProgress(1);
			progressDialog.SetTotalProgress(1);
			Preset preset = SelectedPreset;
			if (LocalizableForm.Log.IsInfoEnabled)
				LocalizableForm.Log.Info(string.Format("Conversion properties:\r\n\tPreset Name - {0}\r\n\tPreset Description - {1}"
				                                       ,preset.Name, preset.Description));
			GetAVConverter().Convert(items, preset, useiTunesPlaylist);
			if (LocalizableForm.Log.IsDebugEnabled)
				LocalizableForm.Log.Debug("Conversion3");
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null when nothing is selected; the "as" casts also give null if the item or its Object
		/// is of another type.
		/// </summary>
		private Preset SelectedPreset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (presetCombo.SelectedItem == null)
					return null;
				return (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
			}
		}
		#endregion

		#region utils

		/// <summary>
		/// Builds the name from the source file name through the name-format form, makes it safe
		/// and places it in GetOutputFolder(). Changes the item in place and returns that same
		/// item.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ConversionItem AssignOutputName(ConversionItem conversionItem)
		{
			conversionItem.OutFileName = Path.Combine(GetOutputFolder(), FileUtils.MakeSafeName(GetNameFormatForm().MakeName(Path.GetFileName(conversionItem.FileName), true)));
			return conversionItem;
		}
		
		/// <summary>
		/// itemIndex indexes SelectedItems when useSelected is set, otherwise Items. An index is
		/// added when the file already exists, checked before the extension is changed, and also
		/// when the base name is already in addedNames. This method only reads addedNames. The
		/// extension is then forced, case-insensitively: "clip.avi" with ".mp4" becomes "clip.mp4".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ConversionItem PrepareOutputItem(int itemIndex, string extension, bool useSelected, List<string> addedNames)
		{
			ConversionItem conversionItem;
			if (useSelected)
				conversionItem = (ConversionItem)fileList.SelectedItems[itemIndex].Tag;
			else
				conversionItem = (ConversionItem)fileList.Items[itemIndex].Tag;
			this.AssignOutputName(conversionItem);
			if (File.Exists(conversionItem.OutFileName))
				conversionItem.OutFileName = FileUtils.AppendIndexToFileName(conversionItem.OutFileName);
			string name = Path.GetFileNameWithoutExtension(conversionItem.OutFileName);
			if (addedNames.Contains(name))
				conversionItem.OutFileName = Path.GetDirectoryName(conversionItem.OutFileName) + "\\" + FileUtils.AppendIndexToFileName(name) + Path.GetExtension(conversionItem.OutFileName);
            if (Path.GetExtension(conversionItem.OutFileName).ToLower() != extension.ToLower())
				conversionItem.OutFileName = Path.ChangeExtension(conversionItem.OutFileName, extension);
			return conversionItem;
		}
		
		/// <summary>
		/// Pairs items with the selected rows by position, so items needs at least as many entries
		/// as there are selected rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RestoreSelectedItems(IList<ConversionItem> items)
		{
			for (int i = 0; i < this.fileList.SelectedItems.Count; i++)
			{
				this.fileList.SelectedItems[i].Tag = items[i];
			}
		}
		#endregion
    }
}
