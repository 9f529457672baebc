/*
 * Event handlers for the main window: they react to category changes, dropped files, reordering of
 * the conversion list view c76lTHSleg, and the preset, options, name-format and tags dialogs.
 * Handlers that change the list call RunHostStep and UpdateControlStates afterwards so that the
 * dependent controls follow. The preset and options dialogs are given their data through the
 * property providers appPropsProvider and optionsProps before they are shown. appExtender is sent
 * an action before the options dialog opens and another after it closes.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	/// <summary>
	///  Class containing app main logic
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		#region Methods

		///////////////////////////////////////////////////////
		// handler for categoryBox.SelectedIndexChanged, i.e.
		// preset category changed
		void OnCategoryChanged(object sender, EventArgs e)
		{
			// Reloads the presets for the chosen category index, then stores that index under
			// LastCategoryIndex_PN in Arsl8b9Lkv.
			LoadPresets2(((ComboBox)sender).SelectedIndex);
			Arsl8b9Lkv.Set(LastCategoryIndex_PN, ((ComboBox)sender).SelectedIndex);
		}

		///////////////////////////////////////////////////////
		// here we update buttons state
		void UpdateButtonsState(object sender, EventArgs e)
		{
			if(LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Distro is already downloaded, restarting");
			}

			// Button states are worked out by the extender's CheckButtonsState action; this
			// handler only forwards the event.
			appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		void OnPlaceholderEvent2(object sender, EventArgs e)
		{
		}

		///////////////////////////////////////////////////////
		// adds dropped files with appropriate extensions
		// to conversion item's list
		void OnFilesDropped(Object sender, DragEventArgs e)
		{
			// GetData yields null when the drop holds no file list, so nothing is added.
			String[] files = (String[])e.Data.GetData(DataFormats.FileDrop); 
			if(files == null)
				return;
   
			foreach(string item in files)
			{
				string ext = System.IO.Path.GetExtension(item);
				// The lowercased extension is matched as a substring of the open dialog's filter
				// string, e.g. ".mp4" is accepted when the filter contains "*.mp4"; files without
				// an extension are skipped.
				if(!String.IsNullOrEmpty(ext) && openFileDialog.Filter.IndexOf(ext.ToLower()) > -1)
				{
					try
					{
						AddFileToList(item);
					}
					catch (FileAdditionException ex)
					{
						// Files already in the list are ignored silently; other addition errors
						// are logged, and the loop goes on to the next file.
						if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && LocalizableForm.Log.IsErrorEnabled)
							LocalizableForm.Log.Error(ex.Message);
					}
				}
			}

			// Scrolls the list so that its last row is visible.
			if(c76lTHSleg.Items.Count > 0)
				c76lTHSleg.EnsureVisible(c76lTHSleg.Items.Count - 1);

			RunHostStep(borderAdjuster);
			UpdateControlStates();
		}

		void OnDragEnter(Object sender, DragEventArgs e)
		{
			// Any drag is offered as a copy; the filtering by extension happens only in
			// OnFilesDropped.
			e.Effect = DragDropEffects.Copy;
		}

		//handler for moving up button
		void OnMoveSelectedUp(object sender, EventArgs e)
		{
			c76lTHSleg.BeginUpdate();

			// SelectedIndices is ascending, so when the first selected row is already at the top
			// the whole move is refused; e.g. selection {0,2} moves nothing.
			if(c76lTHSleg.SelectedIndices.Count != 0 && c76lTHSleg.SelectedIndices[0] < 1)
			{
				c76lTHSleg.EndUpdate();
				c76lTHSleg.Focus();
				return;
			}

			// Ascending order keeps a block together: for {2,3}, row 2 swaps with 1, then row 3
			// swaps with 2. Clones are used so that one item object is never at two indices at
			// once.
			foreach(int listIndex in c76lTHSleg.SelectedIndices)
			{
				ListViewItem item = c76lTHSleg.Items[listIndex].Clone() as ListViewItem;
				c76lTHSleg.Items[listIndex] = c76lTHSleg.Items[listIndex - 1].Clone() as ListViewItem;
				c76lTHSleg.Items[listIndex - 1] = item;

				c76lTHSleg.Focus();
				c76lTHSleg.Items[listIndex].Selected = false;
				c76lTHSleg.Items[listIndex - 1].Focused = true;
				c76lTHSleg.Items[listIndex - 1].Selected = true;
				c76lTHSleg.Items[listIndex - 1].EnsureVisible();
			}

			c76lTHSleg.EndUpdate();
		}

		//handler for moving down button
		void OnMoveSelectedDown(object sender, EventArgs e)
		{
			c76lTHSleg.BeginUpdate();

			int selCount = c76lTHSleg.SelectedIndices.Count;
			// Refused when the last selected row is the bottom one, e.g. index 4 in a list of 5
			// items.
			if(selCount != 0 && c76lTHSleg.SelectedIndices[selCount - 1] > c76lTHSleg.Items.Count - 2)
			{
				c76lTHSleg.EndUpdate();
				c76lTHSleg.Focus();
				return;
			}

			// Walks the selection from the bottom so that lower rows move first; for {1,2}, row 2
			// swaps with 3 before row 1 swaps with 2.
			for(int i = selCount - 1; i >= 0; --i)
			{
				int listIndex = c76lTHSleg.SelectedIndices[i];

				ListViewItem item = c76lTHSleg.Items[listIndex].Clone() as ListViewItem;
				c76lTHSleg.Items[listIndex] = c76lTHSleg.Items[listIndex + 1].Clone() as ListViewItem;
				c76lTHSleg.Items[listIndex + 1] = item;

				c76lTHSleg.Focus();
				c76lTHSleg.Items[listIndex].Selected = false;
				c76lTHSleg.Items[listIndex + 1].Focused = true;
				c76lTHSleg.Items[listIndex + 1].Selected = true;
				c76lTHSleg.Items[listIndex + 1].EnsureVisible();
			}

			c76lTHSleg.EndUpdate();
		}

		////////////////////////////////////////////////
		// handler for the menu item "Presets" from
		// "Options" to edit preset collection
		void OnEditPresets(object sender, EventArgs e)
		{
			IPresetEditor presetEditor = GetPresetEditor();
			if(presetEditor == null)
				return;

			int categoryIndex = categoryBox.SelectedIndex;
			int presetIndex = presetBox.SelectedIndex;

			// Keys come from the editor itself, the values from the converter; the extender is
			// registered only once, and only when it is not a DummyExtender.
			appPropsProvider.Set(presetEditor.SupportedVideoFormatsPN, EnsureAvConverter().SupportedVideoFormats);
			appPropsProvider.Set(presetEditor.SupportedVideoCodecsPN, EnsureAvConverter().SupportedVideoCodecs);
			if(!(appExtender is DummyExtender) && !appPropsProvider.ContainsKey((string)GetAppExtender(presetEditor)))
				appPropsProvider.Set((string)GetAppExtender(presetEditor), appExtender);
			appPropsProvider.Set(presetEditor.VideoExtensionsPN, EnsureAvConverter().VideoExtensions);
			InitPresetEditor(presetEditor, presets);

			// Falls back to a new empty Preset when no preset is selected.
			Preset currPreset = presetBox.SelectedItem != null
				? (presetBox.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset
				: new Preset();

			Preset dfltPreset = null;
			if(presetEditor.ShowModal(this, appPropsProvider, currPreset, out dfltPreset))
			{
				// The edited collection replaces the current one and is saved before the combo
				// boxes are rebuilt.
				presets = (PresetCollection)presetEditor.PresetCollection;
				presets.Save();
				LoadPresets2(categoryBox.SelectedIndex);

				categoryBox.Items.Clear();

				foreach(string category in presets.Categories)
					categoryBox.Items.Add(category);

				// Resets the category when the categories shrank, e.g. a saved index of 3 with
				// only 2 categories left becomes 0.
				if(categoryIndex >= categoryBox.Items.Count)
					categoryIndex = 0;

				LoadCategories();
				categoryBox.SelectedIndex = categoryIndex;

				// The old preset index is kept only if it is above 0 and still in range; otherwise
				// the first preset is chosen, or -1 when the list is empty.
				if(presetIndex < presetBox.Items.Count && presetIndex > 0)
					presetBox.SelectedIndex = presetIndex;
				else
					presetBox.SelectedIndex = presetBox.Items.Count > 0 ? 0 : -1;

				presetBox.Refresh();
				categoryBox.Refresh();
			}

			// Runs whether or not the editor was accepted.
			if(dfltPreset != null)
				RefreshPresetSelection(dfltPreset);
		}

		////////////////////////////////////////////////
		// handler for the menu item "Options"
		void OnOptionsClick(object sender, EventArgs e)
		{
			if(LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug("props[iTunesPlaylistEnabled_PN]=");
			}

			// iTunes is reported as installed only if the property is non-empty, differs from both
			// string table entries and CanReadTags() agrees; otherwise false.
			string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
			if(!String.IsNullOrEmpty(playlistEnabled)
				&& playlistEnabled != StringTable.DxClNC2uY(4200)
				&& playlistEnabled != StringTable.DxClNC2uY(4214))
			{
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, CanReadTags());
			}
			else
			{
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, false);
			}

			////////////////////////////////////////
			// to store current theme in app. properties
			optionsProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");

			////////////////////////////////////////
			// to store current culture in app. properties
			optionsProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			
			////////////////////////////////////////
			// to store available themes list in app. properties
			optionsProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);

			////////////////////////////////////////
			// to store version string in app. properties
			optionsProps.Set(Defs.PN.VersionStr.ToString(), versionStr);

			GetOptionsForm();

			if(LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Sending BeforeConfigurationChanged message");
			}
			// Sent before the dialog opens, with this form and Arsl8b9Lkv as arguments.
			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, Arsl8b9Lkv, null);

			// Options are written to the registry under appRegKey only on OK, yet
			// ConfigurationChanged is sent in both cases.
			if(GetOptionsForm().ShowModal(optionsProps) == DialogResult.OK)
			{
				((IPropsSaveToHelper)optionsProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}
		
			if(LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace("Sending AfterConfigurationChanged message");
			}
			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, Arsl8b9Lkv, null);
			if(LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug("props[iTunesPlaylistEnabled_PN]=");
			}
		}

		///////////////////////////////////////////////////
		// timer processing function:
		// accumulates elapsed time and closes the form
		// once it exceeds the limit
		void OnTimerTick(Object sender, EventArgs e)
		{
			// Interval is in milliseconds; with an interval of 100 and progressValue 1000 the form
			// closes on the 11th tick, at 1100.
			elapsedTicks += (sender as System.Windows.Forms.Timer).Interval;

			if(elapsedTicks > progressValue)
			{
				Close();
			}
		}

		void OnSelectFileExtension(object sender, EventArgs e)
		{
			// The dialog gets the current preset's extension before it is shown, owned by this
			// form.
			GetNameFormatForm().Extension = GetPresetExtension();
			GetNameFormatForm().ShowDialog(this);
		}

		void OnConvertItems(object sender, EventArgs e)
		{
			// The items go back to the list only if the tags dialog returns true.
			IList<ConversionItem> items = BuildConversionItems(true);
			if(GetTagsForm().ShowModal(this, items))
				AssignConversionItems(items);
		}

		void OnClosingNoOp(object sender, CancelEventArgs e)
		{
		}

		#endregion Methods
	}
}
