/*
 * Handles the end of a conversion run, fills the category and preset lists, and sets up controls
 * and theme for the main window. OnConversionCompleted runs when the background worker finishes.
 * It counts the converter's non-null errors, plays a sound, fires extender actions, and then
 * either shuts down or adds a result line to the progress form. LoadCategories and LoadPresets2
 * share categoryBox and presetBox, restoring remembered indexes from positionProps when no valid
 * selection exists. InitializeForm fills the categories, hooks OnCategoryChanged and then calls
 * LoadCategories.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.AppFx;

using AlnoZa.Utils;
using AlnoZa.AppFxApi;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region private methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (Log.IsTraceEnabled)
				Log.Trace("ProcessAllItemsCompletedHandler");

			progressDialog.RemoveLastProcessString();

			Text = GetAppTitleWithVersion();

			// A cancelled run hides and clears the progress form and clears showOfferScreen,
			// skipping sounds, extender actions and any result line.
			if (e.Cancelled)
			{
				CreateProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			int numErrors = 0;

			#region errors
			// Only non-null entries count, so a list of error, null, error gives numErrors = 2.
			foreach (BasicErrorInfo basicErrorInfo in EnsureAvConverter().ErrorInfos)
			{
				if (null == basicErrorInfo)
					continue;

				numErrors++;
			}

			StringBuilder errors = new StringBuilder();
			Functions.FinishSound finishSound;

			if (numErrors > 0)
			{
				finishSound = Functions.FinishSound.Stopped;
				// Produces the count followed by the failed-files text, for example "3 " plus
				// GetFileFailedMessage().
				errors.AppendFormat("{0} {1}", numErrors.ToString(), GetFileFailedMessage());

				if (Log.IsErrorEnabled)
					Log.Error(errors.ToString());
			}
			else
			{
				finishSound = Functions.FinishSound.Success;
				errors.Append(GetConversionSuccessMessage());

				if (Log.IsInfoEnabled)
					Log.Info(errors.ToString());
			}
			#endregion

			Functions.PlayFinishSound(finishSound);

			if (Log.IsTraceEnabled)
				Log.Trace("Form_Main::FinishProgress OK");

			// The selected preset's video size is passed as a Point, with width as X and height as
			// Y.
			appExtender.DoAction(
				Defs.ACT.OnAllItemsComplete.ToString(), 
				null,
				new Point(SelectedPreset().VideoWidth, SelectedPreset().VideoHeight),
				null);

			if (Log.IsTraceEnabled)
				Log.Trace("processing finished");

			appExtender.DoAction(
				Defs.ACT.PostConvert.ToString(), 
				this,
				GetOutputFolder(), 
				numErrors);

			// When the shutdown option is 1, the method hides the progress form, calls Shutdown,
			// sets progress to 50 and returns before any result line is added.
			if (optionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				CreateProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
					Log.Trace("processing stopped");

				Functions.Shutdown(false, true);
				SetProgress(50);
				return;
			}

			// There are three outcomes: zero errors adds a success line; fewer errors than file
			// list items adds an info line (2 of 5, for example); any other count adds an error
			// line (5 of 5, for example).
			if (numErrors == 0)
			{
				CreateProgressForm().AddProcessString(
					new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (numErrors < fileListView.Items.Count)
			{
				CreateProgressForm().AddProcessString(
					(string)GetSomeFilesNotProcessedMessage(),
					FormProgress.CommonIcons.Info,
					CreateProgressForm().GetColor(ProgressColorKind.Current));
			}
			else
			{
				CreateProgressForm().AddProcessString(
					(string)GetConversionFailedMessage(),
					FormProgress.CommonIcons.Error,
					CreateProgressForm().GetColor(ProgressColorKind.Error));
			}

			CreateProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			// With queued files, the just-completed progress form is hidden at once and progress
			// is reset to 0.
			if (hasQueuedFiles)
			{
				CreateProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
					Log.Trace("Main::FinishProcessing()");

				SetProgress(0);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("On finish (exit)");
			}
		}
	
		/// <summary>
		/// Loads the category list and selects the remembered or default category.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadCategories()
		{
			// The selection is read before Clear, so a reload can reselect the same index after
			// refilling.
			int iIndex = categoryBox.SelectedIndex;

			categoryBox.Items.Clear();

			foreach (string s in presets.Categories)
			{
				string localized = (string)resources.GetObject(s);
				// Each item shows the localized resource text if there is one, and the raw name
				// otherwise; GetCategoryIndexByName applies the same mapping to find items.
				categoryBox.Items.Add(string.IsNullOrEmpty(localized) ? s : localized);
			}

			// select category from registry
			// if category not exists, 
			// select default category of preset colection
			if (iIndex == -1)
				iIndex = positionProps.Get<int>(LastCategoryIndex_PN, categoryBox.SelectedIndex);

			// An out-of-range or -1 index falls back to the collection's default category, and the
			// lookup itself may yield -1.
			if (iIndex >= categoryBox.Items.Count || iIndex == -1)
			{
				categoryBox.SelectedIndex = GetCategoryIndexByName(presets.DefaultCategory);
			}
			else
				categoryBox.SelectedIndex = iIndex;
		}
	
		/// <summary>
		/// Fills the preset list with the presets of the given category
		/// </summary>
		/// <param name="iSelectedCategoryIndex">Current selected category index</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPresets2(int iSelectedCategoryIndex)
		{
			// An index past the end snaps to 0, while -1 returns and leaves presetBox unchanged.
			if (iSelectedCategoryIndex >= presets.Categories.Count)
				iSelectedCategoryIndex = 0;

			if (iSelectedCategoryIndex == -1)
				return;

			int iSelectedIndex = presetBox.SelectedIndex;

			IList<Preset> preset_EN_Collection = presets.Presets;

			List<Preset> categoryPresets = new List<Preset>();

			// select item of current category
			string selectedCategoryName = presets.Categories[iSelectedCategoryIndex];

			// The filter matches on the untranslated name at the same index, so categoryBox order
			// must match presets.Categories.
			foreach (Preset preset_EN in preset_EN_Collection)
			{
				if (preset_EN.Category != selectedCategoryName)
					continue;

				categoryPresets.Add(preset_EN);
			}

			presetBox.SetItems(GuiLib.CreateCustomItemsList(categoryPresets));
			// The previous preset index is kept if it is still in range. Otherwise the remembered
			// LastPresetIndex_PN is used, and 0 if that is -1 or too large: with 3 items and a
			// stored 5, index 0 is chosen.
			if (iSelectedIndex < presetBox.Items.Count && iSelectedIndex != -1)
			{
				presetBox.SelectedIndex = iSelectedIndex;
			}
			else if (presetBox.Items.Count > 0)
			{
				int iLastIndex = positionProps.Get<int>(LastPresetIndex_PN, 0);
				if (iLastIndex == -1 || presetBox.Items.Count <= iLastIndex)
				{
					presetBox.SelectedIndex = 0;
				}
				else
				{
					presetBox.SelectedIndex = iLastIndex;
				}
			}

			presetBox.Refresh();
		}
	
		/// <summary>
		/// 
		/// </summary>
		/// <param name="strCategoryName_EN"></param>
		/// <returns>Category's index or -1, if not founded</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetCategoryIndexByName(string strCategoryName_EN)
		{
			// Translates the name so it matches the localized text stored in categoryBox; IndexOf
			// returns -1 when there is no match.
			string s = (string)resources.GetObject(strCategoryName_EN);
			
			if (!string.IsNullOrEmpty(s))
			{
				strCategoryName_EN = s;
			}
			
			return categoryBox.Items.IndexOf(strCategoryName_EN);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProgress(int value)
		{
			// Off the UI thread, the method calls itself again through a synchronous Invoke.
			if (InvokeRequired)
			{
				VoidIntDelegate sp = new VoidIntDelegate(SetProgress);
				Invoke(sp, new object[] { value });
			}
			else
			{
				// Stores the value and enables refreshTimer instead of drawing directly, resetting
				// elapsedTicks.
				elapsedTicks = 0;
				progressValue = value;
				refreshTimer.Enabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeControls()
		{
			// Any failure loading a bitmap resource is swallowed, and the buttons keep their
			// current images.
			try
			{
				convertButton.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("FreeVideoToApp.Resources.Main.top.def.bmp"));
				helpButton.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("FreeVideoToApp.Resources.Main.top.def.right.bmp"));
				aboutButton.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("FreeVideoToApp.Resources.Main.top.def.left.bmp"));
				closeButton.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("FreeVideoToApp.Resources.Main.top.def.bottom.bmp"));
			}
			catch
			{
			}

			// browseButton stays visible only when the tags-editing property is a true value.
			if (!FormattingFunctions.IsTrueValue(propman[App_TagsEditingEnabled_EN]))
			{
				browseButton.Visible = false;
			}

			openFileDialog.Filter = GetInputFileFilter();

			// Falls back to the all-video-formats filter when GetInputFileFilter gives an empty
			// result.
			if (string.IsNullOrEmpty(openFileDialog.Filter))
			{
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeForm()
		{
			// isLayoutDone is true when IsThemeActive returns 0.
			isLayoutDone = NativeMethods.IsThemeActive() == 0;

			categoryBox.Items.Clear();
			
			foreach (string category in presets.Categories)
			{
				string localized = (string)resources.GetObject(category);
				categoryBox.Items.Add(string.IsNullOrEmpty(localized) ? category : localized);
			}

			// The handler is attached after this first fill. LoadCategories then refills the list
			// and sets SelectedIndex, which can raise OnCategoryChanged.
			categoryBox.SelectedIndexChanged +=
				new EventHandler(OnCategoryChanged);

			LoadCategories();
		}

		#endregion
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyTheme(bool state)
		{
			// Border adjustment happens only when state is true.
			if (state)
			{
				var bordeless = themeLoader.IsBorderless;
				borderAdjuster.Adjust(bordeless, state);
			}

			string showStatus = null;
			if (themeLoader.Loaded)
			{
				showStatus = themeLoader.GetProperty("ShowStatusBar");
			}

			// The status bar is shown unless a loaded theme sets ShowStatusBar to a false value,
			// and the footer follows it.
			statusLabel.Visible = string.IsNullOrEmpty(showStatus) || !FormattingFunctions.IsFalseValue(showStatus);
			footerLabel.Visible = statusLabel.Visible;

			if (state)
			{
				// borderAdjuster is run as a host step only when state is true.
				RunHostStep(borderAdjuster);
			}
		}
	}
}
