/*
 * Partial code of the main form that keeps its theme, language and button states in step with the
 * file list and saved settings, and that starts or cancels conversions. Theme and culture changes
 * go first to themeLoader or locMgr, then the form restyles or relabels its own controls, and then
 * appExtender.DoAction is called with an action name so the extender can react. Presets are read
 * from a per-user copy of the profile XML; a copy that fails to load is renamed aside and reloaded
 * once. A conversion takes the preset selected in presetCombo, works out whether a playlist is
 * wanted, resets the progress dialog and passes the items to the converter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.AVConverter;
using AlnoZa.AppFxApi;
using System.IO;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Shows statusLabel and infoLabel unless a loaded theme sets StatusLabelVisible to a false
		/// value; with no theme or an empty property they stay visible. When redrawControls is
		/// true, borders are adjusted before the change and refreshed after it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyThemeState(bool redrawControls)
		{
			string bgStr;
			if (redrawControls)
			{
				borderAdjuster.Adjust(themeLoader.IsBorderless, redrawControls);
			}
			if (themeLoader.Loaded)
			{
				bgStr = this.themeLoader.GetProperty("StatusLabelVisible");
			}
			else
			{
				bgStr = null;
			}
			this.statusLabel.Visible = String.IsNullOrEmpty(bgStr) || !FormattingFunctions.IsFalseValue(bgStr);
			this.infoLabel.Visible = this.statusLabel.Visible;
			if (redrawControls)
			{
				borderAdjuster.Refresh();
			}
		}
		/// <summary>
		/// Returns false if the profile cannot be copied into the roaming directory, and true once
		/// presets.Load succeeds.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		protected override bool LoadPresets()
		{
			string fileName;
			presets = new PresetCollection();
			fileName = this.GetProfileXmlFileName();
			String filepath = Path.Combine(appRoamingDir, "FdusJu9Cj\\" + fileName);
			String path = propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()] + fileName;
			// An existing copy is never overwritten from the application folder; the file is
			// copied only when it is absent.
			if(!File.Exists(filepath))
			{
				try
				{
					File.Copy(path, filepath);
				}
				catch
				{
					if (LocalizableForm.Log.IsErrorEnabled)
					{
						LocalizableForm.Log.Error("Cannot copy presets from " + path + " to " + filepath + ".");
					}
					return false;
				}
			}
		    try
				{
					presets.Load(filepath);
				   return true;
				}
			catch(Exception)
				{
					// After a failed load the file is renamed with a UTC timestamp and the method
					// calls itself, so a fresh copy comes from the application folder.
					// isRefreshing allows this only once: if the reload fails too, false is
					// returned.
					if (this.isRefreshing)
					{
						return false;
					}
					this.isRefreshing = true;
			
					string backup = filepath + "_backup_" + (DateTime.UtcNow.ToString("yyyy-MM-dd_HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture) + ".xml");
					backup = FileUtils.AppendIndexToFileName(backup);
					System.IO.File.Move(filepath, backup);
					return LoadPresets();
				}
		}

		/// <summary>
		/// Enables buttons from the list state. With a DummyExtender, addFilesButton follows
		/// clearListButton; otherwise the extender is asked to check button states.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		void UpdateControlStates()
		{
			this.clearListButton.Enabled = fileListView.SelectedIndices.Count > 0;
			if (appExtender is DummyExtender)
			{
				this.addFilesButton.Enabled = this.clearListButton.Enabled;
			}
			else
			{
				if (LocalizableForm.Log.IsTraceEnabled)
				{
					LocalizableForm.Log.Trace("CheckButtonsState");
				}
				appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), (Form)null, null, null);
			}
			this.browseButton.Enabled = fileListView.Items.Count > 0;
			this.cancelButton2.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
			this.cancelButton.Enabled = this.cancelButton2.Enabled;
			// The final rule for cancelButton2 is: something is selected, the list has more than
			// one item, and the last item is not selected. With 3 items and index 2 selected, it
			// ends up disabled.
			this.cancelButton2.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
			foreach (int selectedid in fileListView.SelectedIndices)
			{
				if (selectedid == fileListView.Items.Count - 1)
				{
					this.cancelButton2.Enabled = false;
				}
			}
			// cancelButton uses the same rule, except that selecting the first item disables it.
			// With 3 items and index 0 selected, it is off while cancelButton2 stays on.
			this.cancelButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
			foreach (int item in fileListView.SelectedIndices)
			{
				if (item == 0)
				{
					this.cancelButton.Enabled = false;
				}
			}
		}
		/// <summary>
		/// Falls back to appPersonalProfileDir when there are no settings or no saved folder.
		/// Otherwise a backslash is added if needed: "C:\Out" gives "C:\Out\", and "D:/x/" is
		/// returned unchanged.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		string GetOutputFolder()
		{
			if (settings == null || String.IsNullOrEmpty(settings.GetString(LastOutputFolder_PN)))
			return appPersonalProfileDir;

			string outputFolder = settings.GetString(LastOutputFolder_PN);
			return outputFolder + (outputFolder.EndsWith("\\") || outputFolder.EndsWith("/") ? "" : "\\");
		}

		/// <summary>
		/// Applies the culture to every localized form, stores it through locMgr, and then tells
		/// the extender about the change.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void ApplyCulture(String culture)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("SetLang(" + culture);

			locMgr.ApplyCultureForAll(culture);
			locMgr.WriteCurrentCulture();
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace("locMgr.ApplyCulture2");
			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
		}
		/// <summary>
		/// Order matters: the theme is loaded before SetTheme reads themeLoader, and the extender
		/// receives the loaded themeLoader as its argument.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void LoadTheme(string style)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("SetTheme(" + style);
			}
			this.themeLoader.Load(style);

			this.SetTheme(true);

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("m.OnThemeChanged");
			}
			this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, (object)this.themeLoader, null);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnCheckUpdatesRequested(object sender, EventArgs e)
		{
			CheckForUpdates(false);
		}
		/// <summary>
		/// Cancels through CreateConverter(), then notifies the extender.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		void CancelProcessing()
		{
			this.CreateConverter().Cancel();
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("onProcessingCancelled");
			}
			this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);

		}
		/// <summary>
		/// Throws ModuleMissingException instead of returning false, so a normal return is always
		/// true.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		protected override bool CheckForPrerequisites()
		{
			bool result = TestModules();
			if (!result)
				throw new ModuleMissingException("Required modules are missing.");
			return result;
		}

		/// <summary>
		/// Hides the relocated controls and suspends layout while labels change; AfterSetCulture
		/// must follow it to show them again and resume layout.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public  override void BeforeSetCulture()
		{
			 SuspendLayout();

			foreach (Control ctl in GetRelocatedControls())
				ctl.Visible = false;
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public  override void AfterSetCulture()
		{
			foreach (Control ctl in GetRelocatedControls())
				ctl.Visible = true;

			ResumeLayout();
		}
		/// <summary>
		/// Sets the title and the progress caption. Proportional borders are used only when the
		/// sole preset category is "Blackberry".
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void SetCulture(String culture)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Main.SetCulture(" + culture);
			}
			this.Text = this.GetAppTitleWithVersion();
			if (this.borderAdjuster.Initialized)
				this.borderAdjuster.Proportional = this.presets.Categories.Count == 1 && this.presets.Categories[0] == "Blackberry";
			this.GetProgressForm().SetCaptionBase(locMgr.UserCaption, true);

			// The handler is detached while the categories are refilled, so filling the combo does
			// not fire OnCategoryIndexChanged.
			this.categoryCombo.SelectedIndexChanged -= new EventHandler(this.OnCategoryIndexChanged);
			this.PopulateCategories();
			this.categoryCombo.SelectedIndexChanged += new EventHandler(this.OnCategoryIndexChanged);

			if (this.borderAdjuster.Initialized)
				this.borderAdjuster.Borderless = themeLoader.IsBorderless;
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("m.OnCultureChanged");
			}
			this.appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
			// A non-empty list gets one timer-tick pass so that its display reflects the new
			// culture.
			if (fileListView.Items.Count > 0)
			{
				this.OnPlaybackTimerTick(fileListView, new EventArgs());
			}
		}
		/// <summary>
		/// Does nothing until a theme is loaded. A borderless theme removes the 3D borders from the
		/// list and the output box before the base styling and ApplyThemeState run.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void SetTheme(bool createBackgrounds)
		{
			if (!themeLoader.Loaded)
			{
				return;
			}
			this.fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
			this.outputFolderTextBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
			if (this.borderAdjuster.Initialized)
			{
				this.borderAdjuster.Adjust(themeLoader.IsBorderless, true);
			}
			base.SetTheme(createBackgrounds);
			this.ApplyThemeState(true);
		}
		/// <summary>
		/// The playlist flag needs all four: CheckAvailability, SaveiTunesPlaylist_PN equal to 1, a
		/// true iTunesPlaylistEnabled_PN, and a preset extension of MP3 or "m4v". A failure in
		/// either read leaves its part false.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		void ConvertItems(IList<ConversionItem> items)
		{
			if (LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug("doConvert()");
			}
			bool mp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);
			bool ipod = false;
			try
			{
				ipod = this.CheckAvailability() && optionProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
			}
			catch
			{
			}

			bool iTunesPlaylistEnabled = false;
			try{ 
				iTunesPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]); 
			}catch{}

			ipod = ipod && iTunesPlaylistEnabled;
			// The extension is lowercased before the check, so "M4V" also qualifies.
			ipod = ipod && (mp3 || GetSelectedPreset().Extension.ToLower() == "m4v");
			// The progress and total progress are reset to 1 before the converter starts.
			progressDialog = GetProgressForm();
			this.progressDialog.SetProgress(1);
			this.progressDialog.SetTotalProgress(1);
			Preset selectedPreset = GetSelectedPreset();
			if (LocalizableForm.Log.IsInfoEnabled)
				LocalizableForm.Log.Info(String.Format("Selecting encoding profile {0} - {1}", selectedPreset.Name,
					selectedPreset.Description));
			this.CreateConverter().Convert(items, selectedPreset, ipod);
			if (LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug("doConvert completed");
			}
		}
		/// <summary>
		/// Returns null when nothing is selected; otherwise returns the Preset held by the selected
		/// list item.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		Preset GetSelectedPreset()
		{
			if (presetCombo.SelectedItem == null)
				return null;
			CustomListItem<CustomListItemRow> item = presetCombo.SelectedItem as CustomListItem<CustomListItemRow>;
			return item.Object as Preset;
		}
		/// <summary>
		/// Sets the output path on the same item to the output folder plus a name built from the
		/// input file name and made safe for the file system, then returns that item.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		ConversionItem SetOutputFileName(ConversionItem item)
		{
			item.OutFileName = GetOutputFolder() + FileUtils.MakeSafeName(GetNameFormatForm().MakeName(item.FileName.ToString(), true));
			return item;
		}
	}
}
