/*
 * Handles the end of a background conversion run and fills and restores the category and preset
 * combo boxes on the main form. OnWorkerCompleted counts errors from the converter, plays a finish
 * sound and notifies the extender. It then either requests a shutdown or writes a summary line to
 * the progress form. SetProgressValue moves calls onto the UI thread and hands the value to
 * RefreshTimer. LoadCategories lists categories in the same order as Presets.Categories, so a
 * combo index equals a category index, and LoadPresets2 relies on that when filtering presets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using Images;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region  Methods
		private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(Messages.GetString(1004));

			progressDialog.RemoveLastProcessString();
			Text = GetAppTitleWithVersion();

			// A cancelled run hides the progress form, turns off the offer screen and skips all
			// reporting below.
			if (e.Cancelled)
			{
				GetProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			// Only non-null entries are counted: three entries with one null give 2.
			int errorCount = 0;
			IEnumerator<BasicErrorInfo> enumerator = CreateConverter().ErrorInfos.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					BasicErrorInfo errorInfo = enumerator.Current;
					if ((object)errorInfo != null)
						errorCount++;
				}
			}
			finally
			{
				if (enumerator != null)
					enumerator.Dispose();
			}

			StringBuilder stringBuilder = new StringBuilder();
			Functions.FinishSound finishSound;

			if (errorCount > 0)
			{
				finishSound = Functions.FinishSound.Stopped;
				stringBuilder.AppendFormat(Messages.GetString(1050), errorCount.ToString(), LocalString.FailedConversions);

				if (LocalizableForm.Log.IsErrorEnabled)
					LocalizableForm.Log.Error(stringBuilder.ToString());
			}
			else
			{
				finishSound = Functions.FinishSound.Success;
				stringBuilder.AppendLine(LocalString.ConvertFinished);

				if (LocalizableForm.Log.IsInfoEnabled)
					LocalizableForm.Log.Info(stringBuilder.ToString());
			}

			Functions.PlayFinishSound(finishSound);

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(Messages.GetString(1142));

			// The selected preset's width and height travel together as a Point.
			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAllItemsComplete.ToString(), null,
				new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(Messages.GetString(1232));

			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), errorCount);

			// When the stored shutdown option equals 1, shutdown is requested and the method
			// returns, so no summary line is added.
			if (AppProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				GetProgressForm().HideAndClear();

				if (LocalizableForm.Log.IsTraceEnabled)
					LocalizableForm.Log.Trace(Messages.GetString(1308));

				Functions.Shutdown(false, true);
				SetProgressValue(50);
				return;
			}

			// With 0 errors the run is reported as a success. Errors at or above the list's item
			// count show the error line; for example, 2 errors out of 5 items show the
			// partial-error line.
			if (errorCount == 0)
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			else if (errorCount >= fileListView.Items.Count)
				GetProgressForm().AddProcessString(LocalString.FinishedWithErrors, FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			else
				GetProgressForm().AddProcessString(LocalString.FinishedWithSomeErrors, FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			// Runs after DisplayMode is set to Completed, so pending errors still hide the form
			// and reset progress to 0.
			if (HasPendingErrors)
			{
				GetProgressForm().HideAndClear();

				if (LocalizableForm.Log.IsTraceEnabled)
					LocalizableForm.Log.Trace(Messages.GetString(1366));

				SetProgressValue(0);
			}

			if (LocalizableForm.Log.IsTraceEnabled)
				LocalizableForm.Log.Trace(Messages.GetString(1418));
		}

		private void SetProgressValue(int percent)
		{
			// Off the UI thread, the method calls itself again through a synchronous Invoke with
			// the boxed percent.
			if (InvokeRequired)
			{
				VoidIntDelegate del = new VoidIntDelegate(SetProgressValue);
				object[] prms = new object[1];
				prms[0] = percent;
				Invoke(del, prms);
				return;
			}

			RetryCount = 0;
			WidcSjd4RI = percent;
			RefreshTimer.Enabled = true;
		}

		private void LoadCategories()
		{
			// The selection is read before Clear, because clearing the items resets it.
			int index = CategoryCombo.SelectedIndex;
			CategoryCombo.Items.Clear();

			foreach (string curText in Presets.Categories)
			{
				// A non-empty resource string replaces the raw category name; otherwise the raw
				// name is shown.
				string resourceFileName = (string)Resources.GetObject(curText);
				CategoryCombo.Items.Add(string.IsNullOrEmpty(resourceFileName) ? curText : resourceFileName);
			}

			// The saved index is used only when nothing was selected. Its default is the current
			// SelectedIndex, which is -1 after Clear.
			if (index == -1)
				index = UserProps.Get<int>(LastCategoryIndex_PN, CategoryCombo.SelectedIndex);

			// An out-of-range or -1 index falls back to the default category. For example, a saved
			// 7 with 4 categories selects the default.
			if (index >= CategoryCombo.Items.Count || index == -1)
			{
				CategoryCombo.SelectedIndex = FindCategoryIndex(Presets.DefaultCategory);
				return;
			}

			CategoryCombo.SelectedIndex = index;
		}

		private void LoadPresets2(int selectedIndex)
		{
			// An out-of-range index is clamped to 0, while -1 returns and leaves the presets
			// untouched.
			if (selectedIndex >= Presets.Categories.Count)
				selectedIndex = 0;

			if (selectedIndex == -1)
				return;

			int oldIndex = PresetCombo.SelectedIndex;
			IList<Preset> allPresets = Presets.Presets;
			IList<Preset> filteringPresets = new List<Preset>();
			string lastCategory = Presets.Categories[selectedIndex];

			foreach (Preset preset in allPresets)
			{
				if (preset.Category == lastCategory)
					filteringPresets.Add(preset);
			}

			PresetCombo.SetItems(GuiLib.CreateCustomItemsList(filteringPresets));

			// The old position is kept if still valid. For example, old 3 with 5 filtered presets
			// keeps 3; with 2 presets it uses the saved index, or 0.
			if (oldIndex < PresetCombo.Items.Count && oldIndex != -1)
			{
				PresetCombo.SelectedIndex = oldIndex;
			}
			else if (PresetCombo.Items.Count > 0)
			{
				int lastPresetIndex = UserProps.Get<int>(LastPresetIndex_PN, 0);

				if (lastPresetIndex != -1 && PresetCombo.Items.Count > lastPresetIndex)
					PresetCombo.SelectedIndex = lastPresetIndex;
				else
					PresetCombo.SelectedIndex = 0;
			}

			PresetCombo.Refresh();
		}

		private int FindCategoryIndex(string category)
		{
			// The name is translated the same way LoadCategories translates it, so the lookup
			// matches the displayed text; the result is -1 if the text is not found.
			string resourceFileName = (string)Resources.GetObject(category);

			if (!string.IsNullOrEmpty(resourceFileName))
				category = resourceFileName;

			return CategoryCombo.Items.IndexOf(category);
		}

		private void InitializeControls()
		{
			// Image-loading failures are swallowed, and the buttons keep their current images.
			try
			{
				HelpButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(Messages.GetString(1464)));
				PauseButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(Messages.GetString(1530)));
				PlayButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(Messages.GetString(1600)));
				SettingsButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(Messages.GetString(1698)));
			}
			catch
			{
			}

			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
				PrimaryButton.Visible = false;

			openFileDialog.Filter = GetInputFileFilter();

			// An empty filter falls back to the filter for all video formats.
			if (string.IsNullOrEmpty(openFileDialog.Filter))
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
		}

		private void InitializeUi()
		{
			UseClassicTheme = AlnoZa.Utils.NativeMethods.IsThemeActive() == 0;

			CategoryCombo.Items.Clear();

			foreach (string curText in Presets.Categories)
			{
				string resourceFileName = (string)Resources.GetObject(curText);
				CategoryCombo.Items.Add(string.IsNullOrEmpty(resourceFileName) ? curText : resourceFileName);
			}

			// The handler is attached before LoadCategories, so the selection it sets can raise
			// OnCategoryChanged.
			CategoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryChanged);

			LoadCategories();
		}

		private void ApplyThemeState(bool configureByBackground)
		{
			// Adjust before and Apply after both run only when configureByBackground is true.
			if (configureByBackground)
				FrameAdjuster.Adjust(themeLoader.IsBorderless, configureByBackground);

			string tmp = null;

			if (themeLoader.Loaded)
				tmp = themeLoader.GetProperty(Messages.GetString(1780));

			// The label stays visible unless a loaded theme supplies a value that counts as false;
			// ddenjK0Xlx follows it.
			StatusLabel.Visible = string.IsNullOrEmpty(tmp) || !FormattingFunctions.IsFalseValue(tmp);
			ddenjK0Xlx.Visible = StatusLabel.Visible;

			if (configureByBackground)
				FrameAdjuster.Apply();
		}
		#endregion
	}
}
