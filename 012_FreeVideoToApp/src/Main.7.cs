/*
 * Event handlers for the main form that turn user actions into changes to shared form state. The
 * handlers cover dropped files, reordering the file list, switching categories, editing presets,
 * the options dialog, the progress timer, the name-format dialog and the tags dialog. File-list
 * handlers edit fileListView in place. The preset editor replaces the shared presets collection
 * and then rebuilds both combo boxes. The options dialog is wrapped in BeforeConfigurationChanged
 * and ConfigurationChanged actions sent through appExtender, so extensions see the same appProps
 * before and after.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using System.Runtime.CompilerServices;
using AlnoZa.AppFxApi;

namespace FreeVideoToApp
{
	public sealed partial class Main
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnPathKeyDown(object sender, KeyEventArgs e)
		{
			// Any key except Tab sets the box's Tag to true, so moving focus with Tab alone does
			// not mark the box.
			if (e.KeyCode != Keys.Tab)
			{
				outputFolderBox.Tag = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnCategoryChanged(object sender, EventArgs e)
		{
			// The preset list is rebuilt for the new category before the index is stored in
			// appProps.
			PopulatePresets((sender as ComboBox).SelectedIndex);
			appProps.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateButtonStates(object sender, EventArgs e)
		{
			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(4064));
			}
			// Button enabling is delegated to appExtender as a CheckButtonsState action, with no
			// arguments.
			appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void HandleNoOp(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Occurs when files are dropped onto the list
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnFilesDropped(object sender, DragEventArgs e)
		{
			string[] files;

			files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (files == null)
			{
				return;
			}

			foreach (string file in files)
			{
				// Path.GetExtension includes the dot, so "Clip.MP4" gives ".mp4", which must
				// appear somewhere in the open-dialog filter string. Files with no extension are
				// skipped.
				if (Path.GetExtension(file).Length > 0 && openFileDialog.Filter.Contains(Path.GetExtension(file).ToLower()))
				{
					try
					{
						AddFileToList(file);
					}
					catch (FileAdditionException ex)
					{
						// Duplicates are ignored silently. Other addition failures are logged and
						// do not stop the rest of the drop.
						if (ex.ErrorType != FileAdditionException.ErrorTypeEnum.AlreadyExist && LocalizableForm.Log.IsErrorEnabled)
							LocalizableForm.Log.Error(ex.Message);
					}
				}
			}

			if (fileListView.Items.Count > 0)
			{
				// Scrolls to the last item, where newly added files end up.
				fileListView.EnsureVisible(fileListView.Items.Count - 1);
			}

			adjuster.Adjust();
			UpdateButtonStates();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnFileDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// Occurs when move file up
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnDeleteSelectedFiles(object sender, EventArgs e)
		{
			ListViewItem prevItem;

			fileListView.BeginUpdate();
			// If the first selected item is already at index 0, nothing moves. This keeps selItem
			// - 1 from going below zero.
			if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
			{
				fileListView.Focus();
				fileListView.EndUpdate();
				return;
			}

			// Each selected item swaps with its upper neighbour, using clones. Going through
			// ascending indices, selected rows 2 and 3 become rows 1 and 2: row 2 swaps with row 1
			// first, then row 3 with the new row 2.
			foreach (int selItem in fileListView.SelectedIndices)
			{
				prevItem = fileListView.Items[selItem].Clone() as ListViewItem;
				fileListView.Items[selItem] = fileListView.Items[selItem - 1].Clone() as ListViewItem;
				fileListView.Items[selItem - 1] = prevItem;
				fileListView.Focus();
				fileListView.Items[selItem].Selected = false;
				fileListView.Items[selItem - 1].Focused = true;
				fileListView.Items[selItem - 1].Selected = true;
				fileListView.Items[selItem - 1].EnsureVisible();
			}
			fileListView.EndUpdate();
		}

		/// <summary>
		/// Occurs when move file down
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnMoveSelectedDown(object sender, EventArgs e)
		{
			int selCount;
			int selItem;
			ListViewItem nextItem;

			fileListView.BeginUpdate();
			selCount = fileListView.SelectedIndices.Count;
			// If the last selected item is already the final row, nothing moves. This keeps
			// selItem + 1 within range.
			if (selCount != 0 && fileListView.SelectedIndices[selCount - 1] > fileListView.Items.Count - 2)
			{
				fileListView.Focus();
				fileListView.EndUpdate();
				return;
			}

			// Works from the bottom selection upward so that each swap lands on a row not yet
			// moved. With rows 1 and 2 selected in five items, row 2 swaps with row 3, then row 1
			// with row 2.
			for (int i = selCount - 1; i >= 0; i--)
			{
				selItem = fileListView.SelectedIndices[i];
				nextItem = fileListView.Items[selItem].Clone() as ListViewItem;
				fileListView.Items[selItem] = fileListView.Items[selItem + 1].Clone() as ListViewItem;
				fileListView.Items[selItem + 1] = nextItem;
				fileListView.Focus();
				fileListView.Items[selItem].Selected = false;
				fileListView.Items[selItem + 1].Focused = true;
				fileListView.Items[selItem + 1].Selected = true;
				fileListView.Items[selItem + 1].EnsureVisible();
			}
			fileListView.EndUpdate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnEditPresets(object sender, EventArgs e)
		{
			int cat;
			int presetIdx;
			Preset preset;
			Preset selected;

			IPresetEditor pe = GetPresetEditor();
			if (pe == null)
			{
				return;
			}
			cat = categoryComboBox.SelectedIndex;
			presetIdx = presetComboBox.SelectedIndex;

			// The converter's formats, codecs and extensions go into presetProps so the editor can
			// offer only what the converter supports.
			presetProps.Set(pe.SupportedVideoFormatsPN, EnsureAvConverter().SupportedVideoFormats);
			presetProps.Set(pe.SupportedVideoCodecsPN, EnsureAvConverter().SupportedVideoCodecs);
			// The real extender is passed on only once and never as the DummyExtender.
			if (!(appExtender is DummyExtender) && !presetProps.ContainsKey(pe.AppExtenderPN))
			{
				presetProps.Set(pe.AppExtenderPN, appExtender);
			}
			presetProps.Set(pe.VideoExtensionsPN, EnsureAvConverter().VideoExtensions);
			pe.PresetCollection = presets;

			if (presetComboBox.SelectedItem != null)
			{
				preset = (presetComboBox.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
			}
			else
			{
				// With nothing selected, the editor opens on a new empty preset.
				preset = new Preset();
			}

			if (pe.ShowModal(this, presetProps, preset, out selected))
			{
				/// rebuild presets
				presets = (PresetCollection)pe.PresetCollection;
				presets.Save();
				PopulatePresets(categoryComboBox.SelectedIndex);

				categoryComboBox.Items.Clear();
				foreach (string category in presets.Categories)
				{
					categoryComboBox.Items.Add(category);
				}
				// If the edit removed the category that was selected, the selection falls back to
				// the first category.
				if (cat >= categoryComboBox.Items.Count)
				{
					cat = 0;
				}
				LoadCategories();
				categoryComboBox.SelectedIndex = cat;

				// The previous preset index is kept only when it is above zero and still in range.
				// Otherwise the first preset is chosen, or none if the list is empty.
				if (presetIdx < presetComboBox.Items.Count && presetIdx > 0)
				{
					presetComboBox.SelectedIndex = presetIdx;
				}
				else
				{
					presetComboBox.SelectedIndex = presetComboBox.Items.Count > 0 ? 0 : -1;
				}
				presetComboBox.Refresh();
				categoryComboBox.Refresh();
			}

			// `selected` is applied whether or not the editor reported changes.
			if (selected != null)
			{
				SelectPreset(selected);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnProgressTimerTick(object sender, EventArgs e)
		{
			// Timer.Interval is in milliseconds, so elapsedTicks adds up elapsed time. Repainting
			// starts once that time passes layoutMargin.
			elapsedTicks += (sender as Timer).Interval;
			if (elapsedTicks > layoutMargin)
			{
				Refresh();
			}
		}

		/// <summary>
		/// Shows options and applies the changed configuration
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void SaveConfiguration(object sender, EventArgs e)
		{
			if (LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug(ResourceStrings.ResourceKeys.q2HPv9tfm(4152));
			}

			/// collect itunes playlist info
			string playlist = propman[iTunesPlaylistEnabled_PN];
			// The media-tag reader is checked only when the playlist property contains both
			// markers. Otherwise the options form is told iTunes is absent.
			if (!string.IsNullOrEmpty(playlist)
				&& playlist.Contains(ResourceStrings.ResourceKeys.q2HPv9tfm(4200))
				&& playlist.Contains(ResourceStrings.ResourceKeys.q2HPv9tfm(4214)))
			{
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, HasMediaTagReader());
			}
			else
			{
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, false);
			}

			optionsProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			optionsProps.Set(Defs.PN.CurrentTheme.ToString(), themeLoader != null ? themeLoader.Name : "");
			optionsProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			optionsProps.Set(Defs.PN.VersionStr.ToString(), versionStr);
			// Builds the options form before extensions are notified, so the same instance is
			// shown afterwards.
			GetOptionsForm();

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(4220));
			}
			appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(), this, appProps, null);

			// Options reach the registry only on OK, but ConfigurationChanged is still raised
			// after a cancel.
			if (GetOptionsForm().ShowModal(optionsProps) == DialogResult.OK)
			{
				((IPropsSaveToHelper)optionsProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if (LocalizableForm.Log.IsTraceEnabled)
			{
				LocalizableForm.Log.Trace(ResourceStrings.ResourceKeys.q2HPv9tfm(4326));
			}
			appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(), this, appProps, null);

			if (LocalizableForm.Log.IsDebugEnabled)
			{
				LocalizableForm.Log.Debug(ResourceStrings.ResourceKeys.q2HPv9tfm(4420));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void PrepareSaveDialog(object sender, EventArgs e)
		{
			// The dialog is given the current preset's extension before it opens.
			GetNameFormatForm().Extension = GetPresetExtension();

			GetNameFormatForm().ShowDialog(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnShowConversionQueue(object sender, EventArgs e)
		{
			IList<ConversionItem> conversionItems;

			conversionItems = CollectConversionItems(true);

			// The same list is applied only when the tags form returns true.
			if (GetTagsForm().ShowModal(this, conversionItems))
			{
				ApplyConversionItems(conversionItems);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnFormClosingNoOp(object sender, CancelEventArgs e)
		{
		}
	}
}
