/*
 * Fills the category and preset combo boxes, sets button images and the open-file filter, applies
 * theme-driven status visibility, and handles the end of a background conversion. Category items
 * show the resource-localized name when one exists, otherwise the raw key, so any lookup by key
 * must translate it the same way. A preset selection is restored from the current index first,
 * then from saved settings, then falls back to index 0. On completion, errors are counted, a sound
 * and message are chosen, extension actions run, and then either the machine shuts down or the
 * progress form shows the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Fill combos

		//fill video category combo
		void LoadCategories()
		{
			// Read before Clear, because clearing the items resets SelectedIndex to -1.
			int LastCategoryIndex = categoryCombo.SelectedIndex;

			categoryCombo.Items.Clear();
			foreach (string c in presets.Categories) {
				string categoryName = fallbackResources.GetString(c);
				categoryCombo.Items.Add(string.IsNullOrEmpty(categoryName) ? c : categoryName);
			}

			// The saved index is used only when nothing was selected, for example on the first
			// fill.
			if (LastCategoryIndex == -1)
				LastCategoryIndex = settings.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);

			// For example, a saved index of 5 with three categories falls back to the default
			// category, and FindCategoryIndex gives -1 if that name is not listed.
			if (LastCategoryIndex < categoryCombo.Items.Count && LastCategoryIndex != -1)
				categoryCombo.SelectedIndex = LastCategoryIndex;
			else
				categoryCombo.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
		}

		//fill video profile combo
		void LoadPresets2(int nCategoryIndex)
		{
			// An index past the end is clamped to 0, while -1 returns without touching the preset
			// combo.
			if (nCategoryIndex >= presets.Categories.Count)
				nCategoryIndex = 0;

			if (nCategoryIndex == -1)
				return;

			int nMediaProfileIndex = presetCombo.SelectedIndex;

			IList<Preset> allPresets = presets.Presets;
			IList<Preset> list = new List<Preset>();
			// Presets are matched on the raw category key, not the displayed name.
			string category = presets.Categories[nCategoryIndex];
			foreach (Preset item in allPresets) {
				if (item.Category == category)
					list.Add(item);
			}

			presetCombo.SetItems(GuiLib.CreateCustomItemsList(list));

			// The previous position is kept, not the previous preset: if the third item was
			// selected and the new category has four presets, its third preset is selected.
			if (nMediaProfileIndex < presetCombo.Items.Count && nMediaProfileIndex != -1)
			{
				presetCombo.SelectedIndex = nMediaProfileIndex;
			}
			else if (presetCombo.Items.Count > 0)
			{
				int LastPresetIndex = settings.Get<int>(LastPresetIndex_PN, 0);

				if (LastPresetIndex != -1 && presetCombo.Items.Count > LastPresetIndex)
					presetCombo.SelectedIndex = LastPresetIndex;
				else
					presetCombo.SelectedIndex = 0;
			}

			presetCombo.EndUpdate();
		}

		int FindCategoryIndex(string category)
		{
			// The key is translated as in LoadCategories so that IndexOf compares against the
			// displayed text.
			string categoryName = fallbackResources.GetString(category);
			if (!string.IsNullOrEmpty(categoryName))
				category = categoryName;

			return categoryCombo.Items.IndexOf(category);
		}

		void PopulateCategoryCombo()
		{
			// IsThemeActive returning 0 means no visual style is active, which is treated as the
			// classic theme.
			isClassicTheme = NativeMethods.IsThemeActive() == 0;

			categoryCombo.Items.Clear();
			foreach (string categoryKey in presets.Categories) {
				string categoryName = fallbackResources.GetString(categoryKey);
				categoryCombo.Items.Add(string.IsNullOrEmpty(categoryName) ? categoryKey : categoryName);
			}
			// The handler is attached before LoadCategories, so the selection made there raises
			// OnCategoryChanged.
			categoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryChanged);

			LoadCategories();
		}
		#endregion

		#region Controls

		void InitializeControls()
		{
			// Any failure while loading images is swallowed, and the buttons keep the images they
			// already had.
			try
			{
				Type mainType = typeof(Main);

				convertButton.Image = new Bitmap(mainType.Assembly.GetManifestResourceStream(ResourceLookup.s9dtnDfJe(1464)));
				mergeButton.Image = new Bitmap(mainType.Assembly.GetManifestResourceStream(ResourceLookup.s9dtnDfJe(1530)));
				secondaryImageButton.Image = new Bitmap(mainType.Assembly.GetManifestResourceStream(ResourceLookup.s9dtnDfJe(1600)));
				closeButton.Image = new Bitmap(mainType.Assembly.GetManifestResourceStream(ResourceLookup.s9dtnDfJe(1698)));
			}
			catch {}

			// The button stays visible only when the property holds a true value.
			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
				moveDownButton.Visible = false;

			openFileDialog.Filter = GetInputFileFilter();
			if (string.IsNullOrEmpty(openFileDialog.Filter))
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
		}

		void ApplyTheme(bool adjustLayout)
		{
			if (adjustLayout)
				dragState.Adjust(themeLoader.IsBorderless, adjustLayout);

			string showStatus = null;
			if (themeLoader.Loaded)
				showStatus = themeLoader.GetProperty(ResourceLookup.s9dtnDfJe(1780));

			// Status is shown when the theme gives no value or gives any value not recognized as
			// false.
			statusLabel.Visible = string.IsNullOrEmpty(showStatus) || !FormattingFunctions.IsFalseValue(showStatus);
			captionLabel.Visible = statusLabel.Visible;

			if (adjustLayout)
				dragState.Refresh();
		}
		#endregion

		#region Events

		void SetProgressSafe(int value)
		{
			// Calls from a worker thread are re-sent synchronously to the UI thread through
			// Invoke.
			if (InvokeRequired)
			{
				VoidIntDelegate setProgress = new VoidIntDelegate(SetProgressSafe);
				Invoke(setProgress, new object[] { value });
				return;
			}

			// Resets the tick count and enables the timer, so its handler works from the newly
			// stored value.
			elapsedTicks = 0;
			lastInvokedValue = value;
			animationTimer.Enabled = true;
		}

		void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1004));

			progressDialog.RemoveLastProcessString();
			Text = GetAppTitleWithVersion();

			// On cancel, the form hides the progress window and returns before any sound, message
			// or extension action.
			if (e.Cancelled)
			{
				GetProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			int errorCount = 0;
			// Each non-null entry counts as one failed item; null entries count as successes.
			foreach (BasicErrorInfo errorInfo in GetConversionResult().ErrorInfos)
			{
				if (errorInfo != null)
					errorCount++;
			}

			StringBuilder message = new StringBuilder();
			Functions.FinishSound finishSound;

			if (errorCount > 0)
			{
				finishSound = Functions.FinishSound.Stopped;
				message.AppendFormat(ResourceLookup.s9dtnDfJe(1050), errorCount.ToString(), GetErrorDetailsText());
				if (LocalizableForm.Log.IsErrorEnabled)
					LocalizableForm.Log.Error(message.ToString());
			}
			else
			{
				finishSound = Functions.FinishSound.Success;
				message.Append(GetConversionSucceededText());
				if (LocalizableForm.Log.IsInfoEnabled)
					LocalizableForm.Log.Info(message.ToString());
			}

			Functions.PlayFinishSound(finishSound);

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1142));

			Preset preset = GetSelectedPreset();
			// The selected preset's width and height are passed as the X and Y of a Point.
			appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(preset.VideoWidth, GetSelectedPreset().VideoHeight), null);

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1232));

			appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), errorCount);

			// When the shutdown option is set to 1, the method returns after shutdown and never
			// adds the result string to the progress form.
			if (optionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				GetProgressForm().HideAndClear();

				if (LocalizableForm.Log.IsTraceEnabled)
					LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1308));

				Functions.Shutdown(false, true);
				SetProgressSafe(50);
				return;
			}

			if (errorCount == 0)
			{
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (errorCount < fileListView.Items.Count)
			{
				GetProgressForm().AddProcessString((string)GetSomeFilesFailedText(),
					FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
			}
			else
			{
				GetProgressForm().AddProcessString((string)GetAllFilesFailedText(),
					FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			}

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			// When hasFiles is set, the progress window is hidden and the progress value is reset
			// to 0.
			if (hasFiles)
			{
				GetProgressForm().HideAndClear();

				if (LocalizableForm.Log.IsTraceEnabled)
					LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1366));

				SetProgressSafe(0);
			}

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(ResourceLookup.s9dtnDfJe(1418));
		}

		#endregion
	}
}
