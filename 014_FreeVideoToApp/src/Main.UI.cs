/*
 * Helpers and a layout adjuster for the Main form. The static helpers take untyped arguments, cast
 * them to WinForms types and apply one setting, event binding or layout call. ComboLayoutAdjuster
 * records the starting sizes and positions of a few controls in Init. Later theme, DPI, list and
 * combo adjustments are computed from those saved values, so Init must run before any of them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

using AlnoZa.AppFx;
using AlnoZa.AVConverter;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Each static helper casts its object arguments to the expected WinForms type, so a wrong
		/// type throws InvalidCastException instead of being ignored.
		/// </summary>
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

		internal static void BindActivated(object form, object handler)
		{
			((Form)form).Activated += (EventHandler)handler;
		}

		internal static void BindLoad(object form, object handler)
		{
			((Form)form).Load += (EventHandler)handler;
		}

		internal static void ResumeControlLayout(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void ResumeControlLayoutSecond(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void PerformControlLayout(object control)
		{
			((Control)control).PerformLayout();
		}

		/// <summary>
		/// Init must run before the other methods, because they read the entries it stores in
		/// initialDimensions and initialLocations.
		/// </summary>
		private class ComboLayoutAdjuster : AlnoZa.Utils.LayoutAdjusterBase
		{
			private Main mainForm;
			private int savedLeft;
			/// <summary>
			/// Holds the flag from the previous AdjustOnThemeChange call, so that method acts only
			/// when the flag repeats.
			/// </summary>
			private bool lastSysThemeChange;

			public override void Init( Form form )
			{
				base.Init(form);
				this.mainForm = form as Main;

				this.initialDimensions[this.mainForm.lEXtT91Has.Name] = this.mainForm.lEXtT91Has.Width;
				ColumnHeader firstColumn = this.mainForm.fileListView.Columns[0];
				this.initialDimensions[firstColumn.ToString()] = firstColumn.Width;
				this.initialLocations[this.mainForm.lEXtT91Has.Name] = this.mainForm.lEXtT91Has.Location;
				this.initialDimensions[this.mainForm.presetCombo.Name] = this.mainForm.presetCombo.Width;
			}

			/// <summary>
			/// Positions are always computed from the values saved in Init, so repeated calls do
			/// not add up. A system theme change moves the lEXtT91Has control 5 pixels right and
			/// makes it 5 narrower; otherwise it moves up 4 and grows 4 wider.
			/// </summary>
			public void AdjustLayout(bool onSysThemeChange)
			{
				Control options = this.mainForm.lEXtT91Has;
				Point location = this.initialLocations[options.Name];

				if (onSysThemeChange)
				{
					options.Location = new Point(location.X + 5, location.Y);
					options.Width = this.initialDimensions[options.Name] - 5;
				}
				else
				{
					options.Location = new Point(location.X, location.Y - 4);
					options.Width = this.initialDimensions[options.Name] + 4;
				}

				this.AdjustOnDpiChange();
			}

			protected override void AdjustOnThemeChange(bool onSysThemeChange)
			{
				// The first call sees false as the previous value, so it repaints only when
				// onSysThemeChange is false.
				if (onSysThemeChange == this.lastSysThemeChange)
				{
					SkinListView list = this.mainForm.fileListView;

					if (onSysThemeChange)
					{
						list.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.mainForm.BackgroundImage, list.Location.X, list.Location.Y, list.Width, list.Height));
					}
					else
					{
						list.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.mainForm.BackgroundImage, list.Location.X - 2, list.Location.Y, list.Width, list.Height));
						if (this.mainForm.BackgroundImage == null)
							list.Refresh();
					}
				}

				this.lastSysThemeChange = onSysThemeChange;
			}

			protected override void AdjustOnDpiChange()
			{
				if (this.mainForm.dpiX > 96f)
				{
					// Sets the button's bottom edge one pixel below the bottom of categoryCombo.
					// Nothing changes at 96 DPI or below.
					this.mainForm.secondaryImageButton.Height = this.mainForm.categoryCombo.Top + this.mainForm.categoryCombo.Height - this.mainForm.secondaryImageButton.Top + 1;
					this.mainForm.presetCombo.PreciseHeight = 34;
				}
			}

			public override void Adjust(bool onSysThemeChange, bool themeChanged)
			{
				if (themeChanged)
				{
					this.mainForm.presetCombo.OnSystemThemeChanged(this.mainForm.visualStylesEnabled);
					AdjustOnThemeChange(onSysThemeChange);
				}

				this.AdjustLayout(onSysThemeChange);
			}

			public void AdjustListColumns()
			{
				SkinListView list = this.mainForm.fileListView;
				ColumnHeader firstColumn = list.Columns[0];

				// Example: items 17 pixels high, 10 items, list 150 high gives 170 > 150, so the
				// column loses 22 pixels and the background image is turned off.
				if (list.Items.Count > 0 && list.Items[0].Bounds.Height * list.Items.Count > list.Height)
				{
					list.DrawBackgroundImage = false;
					firstColumn.Width = this.initialDimensions[firstColumn.ToString()] - 22;
				}
				else
				{
					list.DrawBackgroundImage = true;
					firstColumn.Width = this.initialDimensions[firstColumn.ToString()];
				}
			}

			public void AdjustComboLayout(bool hideCategory)
			{
				DoubleCombo presetCombo = this.mainForm.presetCombo;

				// Zero means no left position has been saved yet, so a combo sitting at X 0 is
				// captured again on each call.
				if (this.savedLeft == 0)
					this.savedLeft = presetCombo.Location.X;

				// Example: savedLeft 100 and current X 60 after an earlier hide gives an offset of
				// 40. The combo returns to X 100 and becomes 40 pixels narrower.
				int offset = this.savedLeft - presetCombo.Location.X;
				presetCombo.Location = new Point(this.savedLeft, presetCombo.Location.Y);
				presetCombo.Size = new Size(presetCombo.Size.Width - offset, presetCombo.Size.Height);

				if (this.initialDimensions[presetCombo.Name] == 0)
					this.initialDimensions[presetCombo.Name] = presetCombo.Width;

				if (hideCategory)
				{
					this.mainForm.presetLabel.Visible = false;
					this.mainForm.categoryCombo.Visible = false;
					// Widens the combo by the gap to the category combo's left edge, then moves it
					// into that space.
					presetCombo.Width = this.initialDimensions[presetCombo.Name] + (presetCombo.Location.X - this.mainForm.categoryCombo.Location.X);
					presetCombo.Location = new Point(this.mainForm.categoryCombo.Location.X, presetCombo.Location.Y);
				}
			}
		}
	}
}
