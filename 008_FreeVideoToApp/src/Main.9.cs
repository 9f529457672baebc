/*
 * Declares loosely typed static helpers that cast object arguments to WinForms types and forward
 * to one control or form call, plus a nested BorderAdjuster that moves and resizes the main
 * window's controls. BorderAdjuster must get Init first, which records starting widths and
 * locations that the later adjust methods compute from. Adjust runs the theme step when asked,
 * then the layout offset, which in turn runs the DPI step. Offsets are taken from the recorded
 * values rather than current ones, so repeated calls do not pile up.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.Controls;
using AlnoZa.Resources;
using AlnoZa.DialogForms;

namespace FreeVideoToApp
{
	/// <summary>
	/// Main window.
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Returns the control's child collection as object so it can be passed back into
		/// AddControl.
		/// </summary>
		internal static object GetControls(object control)
		{
			return ((Control)control).Controls;
		}

		internal static void AddControl(object controls, object control)
		{
			((Control.ControlCollection)controls).Add((Control)control);
		}

		internal static void SetFormBorderStyle(object form, FormBorderStyle style)
		{
			((Form)form).FormBorderStyle = style;
		}

		internal static void SetMaximizeBox(object form, bool value)
		{
			((Form)form).MaximizeBox = value;
		}

		internal static void SetControlName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		internal static void AddActivatedHandler(object form, object handler)
		{
			((Form)form).Activated += (EventHandler)handler;
		}

		internal static void AddLoadHandler(object form, object handler)
		{
			((Form)form).Load += (EventHandler)handler;
		}

		/// <summary>
		/// Behaves the same as ResumeLayoutAlternate; both only forward to ResumeLayout.
		/// </summary>
		internal static void ResumeLayout2(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void ResumeLayoutAlternate(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void PerformControlLayout(object control)
		{
			((Control)control).PerformLayout();
		}

		private class BorderAdjuster : AlnoZa.Utils.LayoutAdjusterBase
		{
			private Main ownerForm;
			private int anchorX;
			private bool lastThemeValue;

			/// <summary>
			/// Keys are control names, and the first column's ToString text, so the same keys must
			/// be used on lookup.
			/// </summary>
			public override void	Init(Form sf)
			{
				base.Init(sf);
				ownerForm = form as Main;

				initialDimensions[ownerForm.outputFolderBox.Name] = ownerForm.outputFolderBox.Width;
				initialDimensions[ownerForm.fileListView.Columns[0].ToString()] = ownerForm.fileListView.Columns[0].Width;
				initialLocations[ownerForm.outputFolderBox.Name] = ownerForm.outputFolderBox.Location;
				initialDimensions[ownerForm.PresetCombo.Name] = ownerForm.PresetCombo.Width;
			}
			
			/// <summary>
			/// True moves the folder box 5 px right and narrows it by 5; false moves it 4 px up and
			/// widens it by 4.
			/// </summary>
			public void ApplyLayoutOffset(Boolean value)
			{
				if(value)
				{
					ownerForm.outputFolderBox.Location = new Point(initialLocations[ownerForm.outputFolderBox.Name].X + 5, initialLocations[ownerForm.outputFolderBox.Name].Y);
					ownerForm.outputFolderBox.Width = initialDimensions[ownerForm.outputFolderBox.Name] - 5;
				}
				else
				{
					ownerForm.outputFolderBox.Location = new Point(initialLocations[ownerForm.outputFolderBox.Name].X, initialLocations[ownerForm.outputFolderBox.Name].Y - 4);
					ownerForm.outputFolderBox.Width = initialDimensions[ownerForm.outputFolderBox.Name] + 4;
				}
				
				AdjustOnDpiChange();
			}

            /// <summary>
            /// Cuts the form background at the list view's bounds, 2 px further left when unthemed,
            /// and sets it as the list's background.
            /// </summary>
            protected override void AdjustOnThemeChange(bool visualStylesEnabled)
			{
				if(visualStylesEnabled == lastThemeValue)
				{
					if(visualStylesEnabled)
					{
						ownerForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)ownerForm.BackgroundImage, ownerForm.fileListView.Location.X, ownerForm.fileListView.Location.Y, ownerForm.fileListView.Width, ownerForm.fileListView.Height));
					}
					else
					{
						ownerForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)ownerForm.BackgroundImage, ownerForm.fileListView.Location.X - 2, ownerForm.fileListView.Location.Y, ownerForm.fileListView.Width, ownerForm.fileListView.Height));
						if(ownerForm.BackgroundImage == null)
						{
							ownerForm.fileListView.Refresh();
						}
					}
				}

				// Stored for comparison on the next call.
				lastThemeValue = visualStylesEnabled;
			}

			protected override void AdjustOnDpiChange()
			{
                // Above 96 dpi, the play button is stretched so its bottom ends 1 px below the
                // category combo's; e.g. combo top 100, height 24 and button top 90 give height
                // 35.
                if (ownerForm.dpiX > 96)
				{
					ownerForm.PlayButton.Height = ownerForm.CategoryCombo.Top + ownerForm.CategoryCombo.Height - ownerForm.PlayButton.Top + 1;
					ownerForm.PresetCombo.PreciseHeight = 34;
				}
			}

			public override void Adjust(bool unthemed, bool themed)
			{
				if(themed)
				{
					ownerForm.PresetCombo.OnSystemThemeChanged(ownerForm.visualStylesEnabled);

					AdjustOnThemeChange(unthemed);
				}
				// Runs on every call, themed or not, and so also runs the DPI step.
				ApplyLayoutOffset(unthemed);
			}

			public void AdjustListViewColumns()
			{
				// Row height times item count above the list height means rows overflow; e.g. 10
				// rows of 20 px in a 180 px list drop the background and narrow the first column
				// by 22.
				if (ownerForm.fileListView.Items.Count > 0 && ownerForm.fileListView.Items[0].Bounds.Height * ownerForm.fileListView.Items.Count > ownerForm.fileListView.Height)
				{
					ownerForm.fileListView.DrawBackgroundImage = false;
					ownerForm.fileListView.Columns[0].Width = initialDimensions[ownerForm.fileListView.Columns[0].ToString()] - 22;
				}
				else
				{
					ownerForm.fileListView.DrawBackgroundImage = true;
					ownerForm.fileListView.Columns[0].Width = initialDimensions[ownerForm.fileListView.Columns[0].ToString()];
				}
			}
			
			public void AdjustComboLayout(Boolean yesNo)
			{
				int grabWidth;
				// The first call fixes the anchor to the combo's current X.
				if(anchorX == 0)
				{
					anchorX = ownerForm.PresetCombo.Location.X;
				}
				// Moving back to the anchor while changing the width by the same offset keeps the
				// right edge still; a combo 10 px right of the anchor widens by 10.
				grabWidth = anchorX - ownerForm.PresetCombo.Location.X;
				ownerForm.PresetCombo.Location = new Point(anchorX, ownerForm.PresetCombo.Location.Y);
				ownerForm.PresetCombo.Width = ownerForm.PresetCombo.Width - grabWidth;

				if(initialDimensions[ownerForm.PresetCombo.Name] == 0)
				{
					initialDimensions[ownerForm.PresetCombo.Name] = ownerForm.PresetCombo.Width;
				}

				// Hides the category combo and status label and stretches the preset combo left to
				// the category combo's X, growing it from the recorded width.
				if(yesNo)
				{
					ownerForm.CategoryCombo.Visible = ownerForm.statusLabel.Visible = false;

					ownerForm.PresetCombo.Width = initialDimensions[ownerForm.PresetCombo.Name] + (ownerForm.PresetCombo.Location.X - ownerForm.CategoryCombo.Location.X);
					ownerForm.PresetCombo.Location = new Point(ownerForm.CategoryCombo.Location.X, ownerForm.PresetCombo.Location.Y);
				}
			}
		};
	}
}
