/*
 * Finishes a background conversion run and keeps the preset pickers in step with stored settings.
 * When the worker completes, the form counts the reported errors, plays a sound, notifies the app
 * extender, then either shuts the machine down or shows a result line in the progress form.
 * UpdateProgress marshals to the UI thread and restarts the progress timer with a new value.
 * Category and preset combos are filled from the presets, showing localized names where available
 * and restoring saved selections; InitializeForm hooks the category handler before its first fill.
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
using Resources = AlnoZa.Resources.Resources;


namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Events

		private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			int errorCount = 0;
			Functions.FinishSound finishSound;

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(1004));
			}

			progressDialog.RemoveLastProcessString();
			Text = GetAppTitleWithVersion();

			// A cancelled run hides the progress form and returns early, so no sound, extender
			// action or result line follows.
			if (e.Cancelled)
			{
				GetProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			// Null entries are skipped, so only non-null error infos count toward errorCount.
			foreach (BasicErrorInfo err in CreateConverter().ErrorInfos)
			{
				if (err != null)
				{
					errorCount++;
				}
			}

			var sb = new StringBuilder();

			if (errorCount > 0)
			{
				finishSound = Functions.FinishSound.Stopped;
				sb.AppendFormat(StringTable.dm(1050), errorCount.ToString(), be());

				if (Log.IsErrorEnabled)
				{
					Log.Error(sb.ToString());
				}
			}
			else
			{
				finishSound = Functions.FinishSound.Success;
				sb.Append(bf());

				if (Log.IsInfoEnabled)
				{
					Log.Info(sb.ToString());
				}
			}

			Functions.PlayFinishSound(finishSound);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(1142));
			}

			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(1232));
			}

			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), errorCount);

			// The shutdown branch returns before any result line is added or the display mode is
			// set to Completed.
			if (optionProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				GetProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.dm(1308));
				}

				Functions.Shutdown(false, true);
				UpdateProgress(50);
				return;
			}

			// For example, 2 errors among 5 listed files gives the partial-success line, and 5 of
			// 5 gives the failure line.
			if (errorCount == 0)
			{
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (errorCount < fileListView.Items.Count)
			{
				GetProgressForm().AddProcessString(Resources.strConvertSuccessfullyPartiallyFinished, FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
			}
			else
			{
				GetProgressForm().AddProcessString(Resources.strUnsuccesfullyConverted, FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			}

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			if (hasFiles)
			{
				GetProgressForm().HideAndClear();

				if (Log.IsTraceEnabled)
				{
					Log.Trace(StringTable.dm(1366));
				}

				UpdateProgress(0);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.dm(1418));
			}
		}

		private void UpdateProgress(int value)
		{
			// Invoke blocks until the call re-enters on the UI thread, so the timer fields below
			// are only touched on that thread.
			if (InvokeRequired)
			{
				VoidIntDelegate updateProgressDelegate = new VoidIntDelegate(UpdateProgress);
				Invoke(updateProgressDelegate, value);
				return;
			}

			// Resetting elapsedTicks lets the timer start counting again toward the stored value.
			elapsedTicks = 0;
			progressValue = value;
			progressTimer.Enabled = true;
		}

		#endregion

		#region Misceleanious

		private void PopulateCategories()
		{
			// The current index is captured before Clear, because clearing the items resets the
			// selection to -1.
			int selStore = categoryCombo.SelectedIndex;

			categoryCombo.Items.Clear();

			foreach (string sCateg in presets.Categories)
			{
				string sText = fallbackResources.GetString(sCateg);
				categoryCombo.Items.Add(string.IsNullOrEmpty(sText) ? sCateg : sText);
			}

			// With no prior selection, as on the first fill from InitializeForm, the saved
			// LastCategoryIndex is used.
			if (selStore == -1)
			{
				selStore = settings.Get<int>(LastCategoryIndex_PN, categoryCombo.SelectedIndex);
			}

			// An index that is out of range or still -1 falls back to the preset set's default
			// category.
			if (selStore >= categoryCombo.Items.Count || selStore == -1)
			{
				categoryCombo.SelectedIndex = FindCategoryIndex(presets.DefaultCategory);
			}
			else
			{
				categoryCombo.SelectedIndex = selStore;
			}
		}

		private void PopulatePresets(int categoryIndex)
		{
			// An out-of-range index wraps to the first category; for example, index 5 with 3
			// categories becomes 0.
			if (categoryIndex >= presets.Categories.Count)
			{
				categoryIndex = 0;
			}

			if (categoryIndex == -1)
			{
				return;
			}

			int selStore = presetCombo.SelectedIndex;
			IList<Preset> iplist = presets.Presets;
			IList<Preset> iplist2 = new List<Preset>();
			string cat = presets.Categories[categoryIndex];

			foreach (Preset preset in iplist)
			{
				if (preset.Category == cat)
				{
					iplist2.Add(preset);
				}
			}

			presetCombo.SetItems(GuiLib.CreateCustomItemsList(iplist2));

			// If the previous preset index no longer fits, the saved LastPresetIndex is tried; for
			// example, a saved 3 with only 2 presets selects 0.
			if (selStore >= presetCombo.Items.Count || selStore == -1)
			{
				if (presetCombo.Items.Count > 0)
				{
					int selStore2 = settings.Get<int>(LastPresetIndex_PN, 0);

					if (selStore2 == -1 || presetCombo.Items.Count <= selStore2)
					{
						presetCombo.SelectedIndex = 0;
					}
					else
					{
						presetCombo.SelectedIndex = selStore2;
					}
				}
			}
			else
			{
				presetCombo.SelectedIndex = selStore;
			}

			presetCombo.Refresh();
		}

		private int FindCategoryIndex(string category)
		{
			// The category goes through the same resource lookup used when filling the combo, so
			// it matches the displayed text; -1 is returned if absent.
			string sText = fallbackResources.GetString(category);

			if (!string.IsNullOrEmpty(sText))
			{
				category = sText;
			}

			return categoryCombo.Items.IndexOf(category);
		}

		private void InitializeControls()
		{
			// Any failure loading a button image is swallowed, leaving that button without an
			// image.
			try
			{
				cancelButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.dm(1464)));
				cancelButton2.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.dm(1530)));
				optionsButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.dm(1600)));
				clearButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.dm(1698)));
			}
			catch
			{
			}

			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
			{
				addFilesButton.Visible = false;
			}

			openFileDialog.Filter = GetInputFileFilter();

			// An empty filter from GetInputFileFilter is replaced with the generic
			// all-video-formats filter.
			if (string.IsNullOrEmpty(openFileDialog.Filter))
			{
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		}

		private void InitializeForm()
		{
			isBusy = AlnoZa.Utils.NativeMethods.IsThemeActive() == 0;

			categoryCombo.Items.Clear();

			foreach (string sCateg in presets.Categories)
			{
				string sText = fallbackResources.GetString(sCateg);
				categoryCombo.Items.Add(string.IsNullOrEmpty(sText) ? sCateg : sText);
			}

			// The handler is attached before PopulateCategories so that setting SelectedIndex
			// there raises OnCategoryIndexChanged.
			categoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryIndexChanged);
			PopulateCategories();
		}

		#endregion
	}
}
