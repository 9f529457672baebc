/*
 * Finishes a background conversion run and fills the main form's category and preset combo boxes.
 * When the worker completes, the converter's error list decides the finish sound, the log entry,
 * the extender actions and the final progress row, or a system shutdown is started instead.
 * ReportProgress passes a value to the UI thread and restarts refreshTimer. FillPresets reads
 * presetCollection.Categories by combo index, so it relies on both category fill loops adding
 * items in collection order.
 */
namespace FreeVideoToApp {
	using System;
	using System.Text;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	using AlnoZa.Utils;
	using AlnoZa.Controls;
	using AlnoZa.Resources;
	using AlnoZa.DialogForms;
	using AlnoZa.VideoUtils;
	using AlnoZa.AVConverter;
	using AlnoZa.AppFx;
	using AlnoZa.AppFxApi;
	using AlnoZa.PresetEditor;

	public sealed partial class Main : DvsMain {

		/// <summary>
		/// Runs once the worker ends. A cancelled run stops early with no sound, no extender
		/// actions and no offer screen.
		/// </summary>
		private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs) {
			if (LocalizableForm.Log.IsTraceEnabled) {
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1004));
			}

			TgaryRASu7.RemoveLastProcessString();
			Text = GetAppTitleWithVersion();

			// The title is reset above before this check, so it is restored even on cancel.
			if (runWorkerCompletedEventArgs.Cancelled) {
				GetProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}
			showOfferScreen = true;

			// Only non-null entries count as errors.
			int errorCount = 0;
			foreach (BasicErrorInfo errorInfo in CreateConverter().ErrorInfos) {
				if (errorInfo == null) {
					continue;
				}
				errorCount++;
			}

			StringBuilder strBuilder = new StringBuilder();
			Functions.FinishSound finishSound;
			// The error count picks both the sound and the log level: Stopped with an error log,
			// or Success with an info log.
			if (errorCount > 0) {
				finishSound = Functions.FinishSound.Stopped;
				strBuilder.AppendFormat(ResourceStrings.SplashImageNames.dx(1050), errorCount.ToString(), QoyOGpE9hujOuGwvCn());
				if (LocalizableForm.Log.IsErrorEnabled) {
					LocalizableForm.Log.Error(strBuilder.ToString());
				}
			}
			else {
				finishSound = Functions.FinishSound.Success;
				strBuilder.Append(D4i9hE50K6CW85sM4O());
				if (LocalizableForm.Log.IsInfoEnabled) {
					LocalizableForm.Log.Info(strBuilder.ToString());
				}
			}

			Functions.PlayFinishSound(finishSound);

			if (LocalizableForm.Log.IsTraceEnabled) {
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1142));
			}
			// Extender hooks run after the sound and before any shutdown, so they also run when
			// the machine is about to shut down.
			appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(wjWrobaFPa().VideoWidth, wjWrobaFPa().VideoHeight), null);

			if (LocalizableForm.Log.IsTraceEnabled) {
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1232));
			}
			appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), errorCount);

			// A stored option value of 1 means shut down after converting. The progress form is
			// hidden first, and the return skips the completion row below.
			if (V87rmYMTtl.Get(OptionsForm.ConvertShutdown_PN, 0) == 1) {
				GetProgressForm().HideAndClear();
				if (LocalizableForm.Log.IsTraceEnabled) {
					LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1308));
				}
				Functions.Shutdown(false, true);
				ReportProgress(50);
				return;
			}

			// Picks the final row: success when there are no errors, info when only some items
			// failed, error otherwise. For example, 2 errors among 5 list items give the info row,
			// and 5 of 5 give the error row.
			if (errorCount == 0) {
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (errorCount < fileListView.Items.Count) {
				GetProgressForm().AddProcessString((string)braDJ2Xa9ZIXhqYVod(), FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
			}
			else {
				GetProgressForm().AddProcessString((string)bf(), FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			}

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			// With more files queued, the completed view is hidden straight away and progress is
			// reset to zero.
			if (hasFilesQueued) {
				GetProgressForm().HideAndClear();
				if (LocalizableForm.Log.IsTraceEnabled) {
					LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1366));
				}
				ReportProgress(0);
			}

			if (LocalizableForm.Log.IsTraceEnabled) {
				LocalizableForm.Log.Trace(ResourceStrings.SplashImageNames.dx(1418));
			}
		}

		/// <summary>
		/// Invoke is synchronous, so a worker-thread caller waits until the UI thread has stored
		/// the value. The timer then picks up progressValue, with elapsedTicks counting from zero.
		/// </summary>
		private void ReportProgress(int v) {
			VoidIntDelegate progressDelegate = null;
			if (InvokeRequired) {

				progressDelegate = new VoidIntDelegate(ReportProgress);
				Invoke(progressDelegate, new object[] { v });

			}
			else {
				elapsedTicks = 0;
				progressValue = v;
				refreshTimer.Enabled = true;
			}
		}

		/// <summary>
		/// The index is read before Clear, which resets the selection to -1.
		/// </summary>
		private void FillCategories() {
			int idx = categoryCombo.SelectedIndex;

			categoryCombo.Items.Clear();
			foreach (string category in presetCollection.Categories) {
				string localizedName = imageResources.GetString(category);
				categoryCombo.Items.Add(string.IsNullOrEmpty(localizedName) ? category : localizedName);
			}

			// With nothing selected beforehand, the saved index is used. Its fallback is the
			// current SelectedIndex, which is -1 after Clear.
			if (idx == -1) {
				idx = categoryProps.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
			}
			// A saved index out of range, such as 5 with 3 categories, falls through to the
			// default category.
			if (idx < categoryCombo.Items.Count && idx != -1) {
				categoryCombo.SelectedIndex = idx;
				return;
			}
			categoryCombo.SelectedIndex = GetCategoryIndex(presetCollection.DefaultCategory);
		}

		/// <summary>
		/// An index past the end wraps to the first category, while -1 leaves the preset list
		/// untouched.
		/// </summary>
		private void FillPresets(int curCategoryIndex) {
			if (curCategoryIndex >= presetCollection.Categories.Count) {
				curCategoryIndex = 0;
			}
			if (curCategoryIndex == -1) {
				return;
			}

			int lngCurrIndex = presetCombo.SelectedIndex;
			IList<Preset> presets = presetCollection.Presets;
			IList<Preset> lstPresets = new List<Preset>();
			string strCategory = presetCollection.Categories[curCategoryIndex];

			foreach (Preset preset in presets) {
				if (preset.Category != strCategory) {
					continue;
				}
				lstPresets.Add(preset);
			}
			presetCombo.SetItems(GuiLib.CreateCustomItemsList(lstPresets));

			// The previous preset position is kept if the new list is long enough. Otherwise the
			// saved index is used, then 0. For example, a previous index of 4 with 3 presets tries
			// the saved index.
			if (lngCurrIndex != -1 && lngCurrIndex < presetCombo.Items.Count) {
				presetCombo.SelectedIndex = lngCurrIndex;
			}
			else if (presetCombo.Items.Count > 0) {
				int lastPresetIndex = categoryProps.Get<int>(LastPresetIndex_PN, 0);
				if (lastPresetIndex != -1 && lastPresetIndex < presetCombo.Items.Count) {
					presetCombo.SelectedIndex = lastPresetIndex;
				}
				else {
					presetCombo.SelectedIndex = 0;
				}
			}
			presetCombo.Refresh();
		}

		/// <summary>
		/// Combo items hold localized names, so the key is translated before lookup. IndexOf
		/// returns -1 when nothing matches.
		/// </summary>
		private int GetCategoryIndex(string cat) {
			string strTemp = imageResources.GetString(cat);
			if (!string.IsNullOrEmpty(strTemp)) {
				cat = strTemp;
			}

			return categoryCombo.Items.IndexOf(cat);
		}

		private void LoadButtonImages() {
			// Any exception is swallowed, so a failed load leaves that button and the later ones
			// without an image, but the remaining setup still runs.
			try {
				aboutButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.SplashImageNames.dx(1464)));
				moveDownButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.SplashImageNames.dx(1530)));
				moveDownButton2.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.SplashImageNames.dx(1600)));
				clearButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(ResourceStrings.SplashImageNames.dx(1698)));
			}
			catch {
			}

			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN])) {
				browseButton.Enabled = false;
			}
			openFileDialog.Filter = GetInputFileFilter();
			// A null or empty filter is replaced with the all-video-formats filter.
			if (string.IsNullOrEmpty(openFileDialog.Filter)) {
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		}

		private void RefreshCategories() {
			isClosing = NativeMethods.IsThemeActive() == 0;

			categoryCombo.Items.Clear();
			foreach (string category in presetCollection.Categories) {
				string localizedName = imageResources.GetString(category);
				categoryCombo.Items.Add(string.IsNullOrEmpty(localizedName) ? category : localizedName);
			}

			// The handler is attached before FillCategories, so the selection made there raises
			// SaveCategoryIndex.
			categoryCombo.SelectedIndexChanged += new EventHandler(SaveCategoryIndex);

			FillCategories();
		}
	}
}
