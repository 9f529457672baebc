/*
 * Part of the main window that finishes a conversion batch and fills the category and preset
 * pickers. When the background work completes, OnAllItemsCompleted counts the failed items, then
 * plays a sound, logs a summary and notifies the extender. It then either shuts the machine down
 * or shows a final status line in the progress form. SetupControls fills the category combo and
 * hooks its selection event, and LoadCategories then restores a selection. LoadPresets2 lists the
 * presets of one category, and FindCategoryIndex maps a category name to its combo position.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.AppFxApi;
using AlnoZa.PresetEditor;
using AlnoZa.DialogForms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region METHODS

		#region Private & Public methods

		#region Events processing methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnAllItemsCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringResources.Resolver.GetString(1004));
			}

			progressDialog.RemoveLastProcessString();

			Text = GetAppTitleWithVersion();

			// A cancelled run only hides the progress form and suppresses the offer screen, with
			// no sound, summary, extender calls or shutdown.
			if (e.Cancelled)
			{
				GetProgressForm().HideAndClear();

				showOfferScreen = false;

				return;
			}

			showOfferScreen = true;

			int taskCompletedCount = 0;

			// Each non-null entry in ErrorInfos counts as one failed item, so taskCompletedCount
			// is zero only when every entry is null.
			foreach (var errorInfo in CreateConverter().ErrorInfos)
			{
				if (errorInfo != null)
				{
					taskCompletedCount++;
				}
			}

			var msg = new StringBuilder();

			Functions.FinishSound finishSound;

			if (taskCompletedCount > 0)
			{
				finishSound = Functions.FinishSound.Stopped;

				msg.AppendFormat(StringResources.Resolver.GetString(1050), taskCompletedCount.ToString(), GetErrorsDescription());

				if (Log.IsErrorEnabled)
				{
					Log.Error(msg.ToString());
				}
			}
			else
			{
				finishSound = Functions.FinishSound.Success;

				AppendSuccessMessage(msg, GetCompletedText());

				if (Log.IsInfoEnabled)
				{
					Log.Info(msg.ToString());
				}
			}

			Functions.PlayFinishSound(finishSound);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringResources.Resolver.GetString(1142));
			}

			appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringResources.Resolver.GetString(1232));
			}

			// Call appExtender functions - PostConvert
			appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetPreviewOffset(), taskCompletedCount);

			// A shutdown option value of 1 hides the progress form and requests a shutdown before
			// any status line is added, so the completed display is skipped.
			if (optionProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				GetProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringResources.Resolver.GetString(1308));
				}

				Functions.Shutdown(false, true);

				ApplyProgress(50);

				return;
			}

			// With 10 files in the list, a count of 0 shows success, 10 or more shows the error
			// line, and 3 shows the partial-success line.
			if (taskCompletedCount == 0)
			{
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (taskCompletedCount >= fileListView.Items.Count)
			{
				GetProgressForm().AddProcessString(GetFailedText(), FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			}
			else
			{
				GetProgressForm().AddProcessString(GetPartialSuccessText(), FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
			}

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			if (isConversionRunning)
			{
				GetProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringResources.Resolver.GetString(1366));
				}

				ApplyProgress(0);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringResources.Resolver.GetString(1418));
			}
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyProgress(int progress)
		{
			// Calls from a worker thread are re-sent to the UI thread with Invoke, so the fields
			// below are only written on the thread that owns the controls.
			if (InvokeRequired)
			{
				Invoke(new VoidIntDelegate(ApplyProgress), new object[] { progress });

				return;
			}

			// The value is stored in selectedIndex and the tick counter is reset, and refreshTimer
			// picks both up later, so nothing is painted here directly.
			elapsedTicks = 0;
			selectedIndex = progress;

			refreshTimer.Enabled = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadCategories()
		{
			// The current selection is read before Items.Clear, because clearing the items loses
			// it.
			int index = categoryComboBox.SelectedIndex;

			categoryComboBox.Items.Clear();

			foreach (var category in presets.Categories)
			{
				string s = resources.GetString(category);

				categoryComboBox.Items.Add(string.IsNullOrEmpty(s) ? category : s);
			}

			// With no prior selection, the stored index is used, falling back to the combo's
			// current value. That value is -1 after the clear.
			if (index == -1)
			{
				index = propsProvider.Get<int>(LastCategoryIndex_PN, categoryComboBox.SelectedIndex);
			}

			// For example, with 5 categories and a stored index of 7, the default category is
			// chosen. FindCategoryIndex may itself return -1 if the default category is not
			// listed.
			if (index >= categoryComboBox.Items.Count || index == -1)
			{
				categoryComboBox.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
			}
			else
			{
				categoryComboBox.SelectedIndex = index;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPresets2(int categoryIndex)
		{
			// An index past the end is reset to the first category, while -1 means nothing is
			// selected and leaves the preset list untouched.
			if (categoryIndex >= presets.Categories.Count)
			{
				categoryIndex = 0;
			}

			if (categoryIndex == -1)
			{
				return;
			}

			int index = presetCombo.SelectedIndex;

			var p = new List<Preset>();

			string category = presets.Categories[categoryIndex];

			foreach (var item in presets.Presets)
			{
				if (item.Category == category)
				{
					p.Add(item);
				}
			}

			presetCombo.SetItems(GuiLib.CreateCustomItemsList(p));

			// The previous preset position is kept only if it still fits the new list. Otherwise
			// the stored index or the first preset is used.
			if (index < presetCombo.Items.Count && index != -1)
			{
				presetCombo.SelectedIndex = index;
			}
			else if (presetCombo.Items.Count > 0)
			{
				int rememberIndex = propsProvider.Get<int>(LastPresetIndex_PN, 0);

				if (rememberIndex != -1 && presetCombo.Items.Count > rememberIndex)
				{
					presetCombo.SelectedIndex = rememberIndex;
				}
				else
				{
					presetCombo.SelectedIndex = 0;
				}
			}

			presetCombo.Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindCategoryIndex(string categoryName)
		{
			// The combo holds resource-translated names, so the raw name is translated first. When
			// no translation exists, the name is searched as given, and the result is -1 if it is
			// absent.
			string s = resources.GetString(categoryName);

			if (!string.IsNullOrEmpty(s))
			{
				categoryName = s;
			}

			return categoryComboBox.Items.IndexOf(categoryName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadButtonImages()
		{
			// All four images share one try, so a failed load stops the remaining images from
			// being set and leaves those buttons without images.
			try
			{
				moveDownButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringResources.Resolver.GetString(1464)));
				moveUpButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringResources.Resolver.GetString(1530)));
				browseButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringResources.Resolver.GetString(1600)));
				convertButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringResources.Resolver.GetString(1698)));
			}
			catch
			{
			}

			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
			{
				processButton.Enabled = false;
			}

			fileOpenDialog.Filter = GetInputFileFilter();

			// An empty filter from GetInputFileFilter falls back to the list of all video formats.
			if (string.IsNullOrEmpty(fileOpenDialog.Filter))
			{
				fileOpenDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetupControls()
		{
			// isClassicTheme is true when IsThemeActive returns 0.
			isClassicTheme = NativeMethods.IsThemeActive() == 0;

			categoryComboBox.Items.Clear();

			foreach (var category in presets.Categories)
			{
				string s = resources.GetString(category);

				categoryComboBox.Items.Add(string.IsNullOrEmpty(s) ? category : s);
			}

			// The handler is attached before LoadCategories, so the selection LoadCategories sets
			// raises OnCategorySelectedIndexChanged. LoadCategories then clears and refills the
			// items filled above.
			categoryComboBox.SelectedIndexChanged += new EventHandler(OnCategorySelectedIndexChanged);

			LoadCategories();
		}

		#endregion

		#endregion
	}
}
