/*
 * Event handlers for the main conversion form. They keep the category and preset combos, the file
 * list and the option dialogs in step with shared state: presetCollection, the categoryProps,
 * formatProps and V87rmYMTtl property sets, and the appExtender, which receives named actions.
 * Dropped files pass an extension filter into the list, and the conversion queue is then reset.
 * Reorder handlers swap selected rows one position at a time. Dialogs for presets, options, names
 * and tags push current values in and apply the results only when the user accepts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AVConverter;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.AppFxApi;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		void SaveCategoryIndex(object sender, EventArgs e)
		{
			// Reloads presets for the chosen category before storing its index, so the stored
			// index always matches what the preset combo shows.
			FillPresets(((ComboBox)sender).SelectedIndex);
			categoryProps.Set(LastCategoryIndex_PN, ((ComboBox)sender).SelectedIndex);
		}

		void UpdateButtonsState(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled) Log.Trace("lbJobs_SelectedIndexChanged");

			// Button enabling is delegated to the extender as a named action with no arguments.
			appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		void OnEmptyEvent(object sender, EventArgs e)
		{
		}

		void OnFilesDropped(object sender, DragEventArgs e)
		{
			String[] arrayFilesToConvert;
			string destPath;

			arrayFilesToConvert = (String[])e.Data.GetData(DataFormats.FileDrop);
			// GetData returns null when the drop carries no file list, so non-file drops are
			// ignored.
			if (arrayFilesToConvert == null)
				return;

			for (int n = 0; n < arrayFilesToConvert.Length; n++)
			{
				destPath = arrayFilesToConvert[n];

				// The lowercased extension must appear anywhere in the open dialog's filter
				// string, for example ".MP4" becomes ".mp4". Files without an extension are
				// skipped.
				if (Path.GetExtension(destPath) != "" && openFileDialog.Filter.Contains(Path.GetExtension(destPath).ToLower()))
				{
					try
					{
						AddFileToList(destPath);
					}
					catch (FileAdditionException ex)
					{
						// Duplicates are dropped silently; other addition failures are only
						// logged, so one bad file does not stop the rest.
						if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && Log.IsErrorEnabled)
							Log.Error(ex.Message);
					}
				}
			}

			if (fileListView.Items.Count > 0)
			{
				fileListView.EnsureVisible(fileListView.Items.Count - 1);
			}

			// The queue is reset after the list changes so a later conversion starts from the new
			// contents.
			conversionQueue.Reset();
			UpdateButtonStates();
		}

		void OnDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}

		void OnRemoveSelectedClick(object sender, EventArgs e)
		{
			ListViewItem temp;

			fileListView.BeginUpdate();

			// When the first selected row is already at index 0, nothing moves, because there is
			// no row above it.
			if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
			{
				fileListView.EndUpdate();
				return;
			}

			// Each selected row is swapped with the row above it. Clones are assigned because a
			// ListViewItem cannot sit in two places in a list at once. EndUpdate runs inside the
			// loop, and also on the early return and the empty-selection path.
			foreach (int idx in fileListView.SelectedIndices)
			{
				temp = fileListView.Items[idx].Clone() as ListViewItem;
				fileListView.Items[idx] = fileListView.Items[idx - 1].Clone() as ListViewItem;
				fileListView.Items[idx - 1] = temp;
				fileListView.EndUpdate();
				fileListView.Items[idx].Selected = false;
				fileListView.Items[idx - 1].Focused = true;
				fileListView.Items[idx - 1].Selected = true;
				fileListView.Items[idx - 1].EnsureVisible();
			}

			if (fileListView.SelectedIndices.Count == 0)
				fileListView.EndUpdate();

			fileListView.Focus();
		}

		void OnMoveDownClick(object sender, EventArgs e)
		{
			int idx, n, count;
			ListViewItem temp;

			fileListView.BeginUpdate();

			count = fileListView.SelectedIndices.Count;
			// Stops when the last selected row cannot move further down. For example, with 5 rows
			// and index 4 selected, 4 > 3 and the method returns.
			if (count != 0 && fileListView.SelectedIndices[count - 1] > fileListView.Items.Count - 2)
			{
				fileListView.EndUpdate();
				return;
			}

			// Rows are walked from the bottom up. With rows 2 and 3 selected, 3 moves to 4 before
			// 2 moves to 3, so the moves do not collide.
			for (n = count - 1; n >= 0; n--)
			{
				idx = fileListView.SelectedIndices[n];
				temp = fileListView.Items[idx].Clone() as ListViewItem;
				fileListView.Items[idx] = fileListView.Items[idx + 1].Clone() as ListViewItem;
				fileListView.Items[idx + 1] = temp;
				fileListView.EndUpdate();
				fileListView.Items[idx].Selected = false;
				fileListView.Items[idx + 1].Focused = true;
				fileListView.Items[idx + 1].Selected = true;
				fileListView.Items[idx + 1].EnsureVisible();
			}

			if (count == 0)
				fileListView.EndUpdate();

			fileListView.Focus();
		}

		void OnPresetsEditClick(object sender, EventArgs e)
		{
			IPresetEditor frm = null;
			int iCategoryIndex;		
			int iItemIndex;
			Preset presetChanged;

			frm = GetPresetEditor();
			if (frm == null)
				return;

			iCategoryIndex = categoryCombo.SelectedIndex;
			iItemIndex = presetCombo.SelectedIndex;

			formatProps.Set(frm.VideoFormatsPropName, CreateConverter().SupportedVideoFormats);
			formatProps.Set(frm.VideoCodecsPropName, CreateConverter().SupportedVideoCodecs);
			// The extender is only handed to the editor when it is a real one and has not been
			// stored before.
			if (!(appExtender is DummyExtender) && !formatProps.ContainsKey(frm.AppExtenderPropName))
				formatProps.Set(frm.AppExtenderPropName, appExtender);
			formatProps.Set(frm.VideoExtensionsPropName, CreateConverter().VideoExtensions);
			frm.SetPresetCollection(presetCollection);

			// When no preset is selected, the editor starts from a blank Preset.
			if (frm.ShowModal(this, formatProps, 
				(presetCombo.SelectedItem as CustomListItem<CustomListItemRow>) == null ? 
					new Preset() : (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset, out presetChanged))
			{
				presetCollection = (PresetCollection)frm.GetPresetCollection();
				presetCollection.Save();

				FillPresets(categoryCombo.SelectedIndex);

				categoryCombo.Items.Clear();
				foreach (string category in presetCollection.Categories)
				{
					categoryCombo.Items.Add(category);
				}

				// The old category index falls back to 0 if the edited collection now has fewer
				// categories.
				if (iCategoryIndex >= categoryCombo.Items.Count)
					iCategoryIndex = 0;

				FillCategories();
				categoryCombo.SelectedIndex = iCategoryIndex;

				// The old preset index is restored only when it is still in range; otherwise the
				// first preset is chosen, or -1 if the list is empty.
				if (iItemIndex < presetCombo.Items.Count && iItemIndex > 0)
					presetCombo.SelectedIndex = iItemIndex;
				else
					presetCombo.SelectedIndex = presetCombo.Items.Count > 0 ? 0 : -1;

				presetCombo.Refresh();
				categoryCombo.Refresh();
			}

			// presetChanged is an out value, so it is set even when the dialog was cancelled.
			if (presetChanged != null)
				SelectPreset(presetChanged);
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Adds each tick's interval in milliseconds. With a 100 ms interval and progressValue
			// 250, the third tick reaches 300 and ends the conversion.
			elapsedTicks += (sender as Timer).Interval;

			if (elapsedTicks > progressValue)
			{
				ResConvEnd(this);
			}
		}

#region Configuration

		void OnOptionsClick(object sender, EventArgs e)
		{
			string s;

			if (Log.IsDebugEnabled) Log.Debug("Write app props");

			s = propman[iTunesPlaylistEnabled_PN];

			// Availability is checked only when the playlist option has a value; otherwise the
			// flag is false.
			if (!String.IsNullOrEmpty(s) && s != "" && s != "")
				V87rmYMTtl.Set(OptionsForm.ITunesInstalled_PN, IsAvailable());
			else
				V87rmYMTtl.Set(OptionsForm.ITunesInstalled_PN, false);

			V87rmYMTtl.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			V87rmYMTtl.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
			V87rmYMTtl.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			V87rmYMTtl.Set(Defs.PN.VersionStr.ToString(), versionStr);

			GetOptionsForm();

			if (Log.IsTraceEnabled) Log.Trace("Load Options");

			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, categoryProps, null);

			// Only OK writes the options to the registry key, but ConfigurationChanged below fires
			// either way.
			if (GetOptionsForm().ShowModal(V87rmYMTtl) == DialogResult.OK)
			{
				((IPropsSaveToHelper)V87rmYMTtl).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if (Log.IsTraceEnabled) Log.Trace("After OptionsForm");

			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, categoryProps, null);

			if (Log.IsDebugEnabled) Log.Debug("setHomePage...");
		}
#endregion

		void OnSaveAsClick(object sender, EventArgs e)
		{
			// The extension is taken from the current preset before the dialog opens.
			GetNameFormatForm().Extension = GetPresetExtension();
			GetNameFormatForm().ShowDialog(this);
		}

		void OnEditTagsClick(object sender, EventArgs e)
		{
			IList<ConversionItem> items = CollectConversionItems(true);

			// Tags are restored only when the tags dialog reports acceptance.
			if (GetTagsForm().ShowModal(this, items))
				RestoreSelectedItemTags(items);
		}

		void OnClosingHandler(object sender, CancelEventArgs e)
		{
		}
    }

}
