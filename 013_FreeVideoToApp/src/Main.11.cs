/*
 * A nested layout adjuster moves and resizes controls on the Main form from a boolean flag, the
 * theme state and the screen DPI. Init must run first: it records starting widths and locations
 * under control names or column text, and the other methods compute their offsets from those
 * values. Adjust handles the theme only when its second argument is true, then always calls
 * AdjustLayout, which ends with the DPI step.
 */
using AlnoZa.AppFx;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		private class ConversionQueue : AlnoZa.Utils.LayoutAdjusterBase
		{
			private Main mainForm;
			private int anchorX;
			private bool lastThemeState;

			public override void Init(System.Windows.Forms.Form e)
			{
				base.Init(e);
				mainForm = form as Main;
				initialDimensions[mainForm.outputFolderBox.Name] = mainForm.outputFolderBox.Width;
				// The column key comes from Columns[0].ToString(), so AdjustListViewColumns must
				// read it back with the same expression.
				initialDimensions[mainForm.fileListView.Columns[0].ToString()] = mainForm.fileListView.Columns[0].Width;
				initialLocations[mainForm.outputFolderBox.Name] = mainForm.outputFolderBox.Location;
				initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
			}

			public void AdjustLayout(bool e)
			{
				if (e)
				{
					// When true, the box moves 5 px right and narrows by 5, so its right edge
					// stays put (X 100, width 200 becomes X 105, width 195).
					mainForm.outputFolderBox.Location = new System.Drawing.Point(initialLocations[mainForm.outputFolderBox.Name].X + 5, initialLocations[mainForm.outputFolderBox.Name].Y);
					mainForm.outputFolderBox.Width = initialDimensions[mainForm.outputFolderBox.Name] - 5;
					AdjustOnDpiChange();
				}
				else
				{
					// When false, the box instead moves up 4 px and widens by 4.
					mainForm.outputFolderBox.Location = new System.Drawing.Point(initialLocations[mainForm.outputFolderBox.Name].X, initialLocations[mainForm.outputFolderBox.Name].Y - 4);
					mainForm.outputFolderBox.Width = initialDimensions[mainForm.outputFolderBox.Name] + 4;
					AdjustOnDpiChange();
				}
			}

			protected override void AdjustOnThemeChange(bool e)
			{
				// The background is set again only when the flag matches the previous call's
				// value; on the first call that value is still false.
				if (e == lastThemeState)
				{
					if (e)
					{
						mainForm.fileListView.SetBackground(AlnoZa.Utils.GraphicsUtils.GetBitmapClip((System.Drawing.Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
					}
					else
					{
						mainForm.fileListView.SetBackground(AlnoZa.Utils.GraphicsUtils.GetBitmapClip((System.Drawing.Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X - 2, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
						if (mainForm.BackgroundImage == null)
						{
							mainForm.fileListView.Refresh();
						}
					}
				}
				lastThemeState = e;
			}

			protected override void AdjustOnDpiChange()
			{
				// Only above 96 DPI is the about button stretched so its bottom ends 1 px below
				// the category combo's bottom.
				if (mainForm.dpiX > 96f)
				{
					mainForm.aboutButton.Height = mainForm.categoryCombo.Top + mainForm.categoryCombo.Height - mainForm.aboutButton.Top + 1;
					mainForm.presetCombo.PreciseHeight = 34;
				}
			}

			public override void Adjust(bool e, bool o)
			{
				if (o)
				{
					mainForm.presetCombo.OnSystemThemeChanged(mainForm.visualStylesEnabled);
					AdjustOnThemeChange(e);
				}
				AdjustLayout(e);
			}

			public void AdjustListViewColumns()
			{
				if (mainForm.fileListView.Items.Count > 0)
				{
					System.Drawing.Rectangle bounds = mainForm.fileListView.Items[0].Bounds;
					// The first row's height times the item count estimates the list height (20
					// rows of 18 px is 360, over a 300 px view), and in that case column 0 is
					// narrowed by 22 px.
					if (bounds.Height * mainForm.fileListView.Items.Count > mainForm.fileListView.Height)
					{
						mainForm.fileListView.DrawBackgroundImage = false;
						mainForm.fileListView.Columns[0].Width = initialDimensions[mainForm.fileListView.Columns[0].ToString()] - 22;
						return;
					}
				}
				mainForm.fileListView.DrawBackgroundImage = true;
				mainForm.fileListView.Columns[0].Width = initialDimensions[mainForm.fileListView.Columns[0].ToString()];
			}

			public void AdjustComboLayout(bool e)
			{
				// Zero means no anchor yet, so the first call records the combo's current X.
				if (anchorX == 0)
				{
					anchorX = mainForm.presetCombo.Location.X;
				}
				// The width is cut by the shift so the right edge stays fixed (anchor 200, combo
				// now at 190: shift 10, width 150 becomes 140).
				int presetColumnShift = anchorX - mainForm.presetCombo.Location.X;
				mainForm.presetCombo.Location = new System.Drawing.Point(anchorX, mainForm.presetCombo.Location.Y);
				var width = mainForm.presetCombo.Size.Width - presetColumnShift;
				mainForm.presetCombo.Size = new System.Drawing.Size(width, mainForm.presetCombo.Size.Height);
				if (initialDimensions[mainForm.presetCombo.Name] == 0)
				{
					initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
				}
				if (e)
				{
					mainForm.titleLabel.Visible = mainForm.categoryCombo.Visible = false;
					// The preset combo takes the hidden category combo's place, widened by the gap
					// between their X positions.
					mainForm.presetCombo.Width = initialDimensions[mainForm.presetCombo.Name] + (mainForm.presetCombo.Location.X - mainForm.categoryCombo.Location.X);
					mainForm.presetCombo.Location = new System.Drawing.Point(mainForm.categoryCombo.Location.X, mainForm.presetCombo.Location.Y);
				}
			}
		}
	}
}
