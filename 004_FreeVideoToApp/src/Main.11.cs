/*
 * Keeps the main form's controls aligned as visual styles, screen DPI and list contents change.
 * Init records starting sizes and positions, and every later step measures from those recorded
 * values, so Init must run before anything else. Adjust handles the theme-dependent work and then
 * calls ShakeControl, which in turn applies the DPI sizing. UpdateListViewLayout and
 * ArrangeComboBoxes are called on their own.
 */
using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.Controls;
using AlnoZa.Resources;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AVConverter;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;
using AlnoZa.DialogForms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Layout

		private class ConversionState : LayoutAdjusterBase
		{
			#region Declarations

			private Main mainForm;

			private int savedLeft;

			private bool lastThemeValue;

			#endregion

			#region LayoutAdjusterBase Members

			public override void Init(Form form)
			{
				base.Init(form);

				mainForm = form as Main;

				// The base class's initialDimensions and initialLocations are keyed by control
				// name, or by the column's text for the first column.
				initialDimensions[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Width;

				initialDimensions[mainForm.fileListView.Columns[0].ToString()] = mainForm.fileListView.Columns[0].Width;

				initialLocations[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Location;

				initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
			}

			public override void Adjust(bool useVisualStyles, bool themeChanged)
			{
				if (themeChanged)
				{
					mainForm.presetCombo.OnSystemThemeChanged(mainForm.visualStylesEnabled);

					AdjustOnThemeChange(useVisualStyles);
				}

				ShakeControl(useVisualStyles);
			}

			protected override void AdjustOnThemeChange(bool useImage)
			{
				// The background is redrawn only when useImage matches the value from the previous
				// call. lastThemeValue starts false, so a first call with false acts.
				if (useImage == lastThemeValue)
				{
					if (useImage)
					{
						mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
					}
					else
					{
						// Without visual styles, the clip is taken two pixels further left than
						// the list view's position.
						mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X - 2, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));

						if (mainForm.BackgroundImage == null)
						{
							mainForm.fileListView.Refresh();
						}
					}
				}

				lastThemeValue = useImage;
			}

			protected override void AdjustOnDpiChange()
			{
				if (mainForm.dpiX > 96f)
				{
					// Stretches the browse button to one pixel below the category combo's bottom
					// edge. For example, a combo at top 40 with height 21 and a button at top 38
					// gives a height of 24.
					mainForm.browseButton.Height = mainForm.categoryComboBox.Top + mainForm.categoryComboBox.Height - mainForm.browseButton.Top + 1;

					mainForm.presetCombo.PreciseHeight = 34;
				}
			}

			public void ShakeControl(bool useVisualStyles)
			{
				string name = mainForm.outputFolderTextBox.Name;

				if (useVisualStyles)
				{
					// Shifts right by 5 and narrows by 5, so the right edge stays put. Starting
					// from the saved values keeps repeated calls from adding up.
					mainForm.outputFolderTextBox.Location = new Point(initialLocations[name].X + 5, initialLocations[name].Y);

					mainForm.outputFolderTextBox.Width = initialDimensions[name] - 5;
				}
				else
				{
					mainForm.outputFolderTextBox.Location = new Point(initialLocations[name].X, initialLocations[name].Y - 4);

					mainForm.outputFolderTextBox.Width = initialDimensions[name] + 4;
				}

				AdjustOnDpiChange();
			}

			public void UpdateListViewLayout()
			{
				ColumnHeader firstColumn = mainForm.fileListView.Columns[0];

				if (mainForm.fileListView.Items.Count > 0)
				{
					Rectangle bounds = mainForm.fileListView.Items[0].Bounds;

					// If the rows together are taller than the control, for example 10 rows of 20
					// px against a height of 180, the first column loses 22 px and the background
					// is turned off.
					if (bounds.Height * mainForm.fileListView.Items.Count > mainForm.fileListView.Height)
					{
						mainForm.fileListView.DrawBackgroundImage = false;

						firstColumn.Width = initialDimensions[firstColumn.ToString()] - 22;

						return;
					}
				}

				mainForm.fileListView.DrawBackgroundImage = true;

				firstColumn.Width = initialDimensions[firstColumn.ToString()];
			}

			public void ArrangeComboBoxes(bool hideCategory)
			{
				// Zero means no position has been saved yet, so a combo that is really at x=0 is
				// read again on each call.
				if (savedLeft == 0)
				{
					savedLeft = mainForm.presetCombo.Location.X;
				}

				int increase = savedLeft - mainForm.presetCombo.Location.X;

				mainForm.presetCombo.Location = new Point(savedLeft, mainForm.presetCombo.Location.Y);

				// Moving back to savedLeft changes the width by the opposite amount, which keeps
				// the right edge fixed. For example, saved 100 and current 110 give increase -10,
				// so the width grows by 10.
				mainForm.presetCombo.Size = new Size(mainForm.presetCombo.Size.Width - increase, mainForm.presetCombo.Size.Height);

				if (initialDimensions[mainForm.presetCombo.Name] == 0)
				{
					initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
				}

				if (!hideCategory)
				{
					return;
				}

				mainForm.categoryLabel.Visible = false;
				mainForm.categoryComboBox.Visible = false;

				// Takes over the category combo's space. With an initial width of 200, preset x
				// 150 and category x 20, the width becomes 330 at x 20, so the right edge stays at
				// 350.
				mainForm.presetCombo.Width = initialDimensions[mainForm.presetCombo.Name] + (mainForm.presetCombo.Location.X - mainForm.categoryComboBox.Location.X);

				mainForm.presetCombo.Location = new Point(mainForm.categoryComboBox.Location.X, mainForm.presetCombo.Location.Y);
			}
			#endregion
		}

		#endregion
	}
}
