/*
 * Static helpers cast their object arguments to WinForms types and then set a property, attach an
 * event handler or run layout, and a nested layout adjuster repositions and resizes controls on
 * the host Main form. BorderlessFrame records starting widths and a location in Init and later
 * computes positions from those saved values, so repeated adjustments never accumulate. Adjust
 * runs the theme step only when the system theme changed, then always shifts the output folder
 * box, which in turn runs the DPI step. Init must run before any other member, since each one
 * reads hostForm and the saved values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Each helper takes object and casts inside, so an argument of the wrong type fails with
		/// InvalidCastException at the cast.
		/// </summary>
		internal static void AddMouseUpHandler(object control, object handler)
		{
			((Control)control).MouseUp += (MouseEventHandler)handler;
		}

		internal static void SetAutoScaleMode(object control, AutoScaleMode mode)
		{
			((ContainerControl)control).AutoScaleMode = mode;
		}

		internal static object GetControls(object control)
		{
			// The collection is returned as object, and AddControl casts it back to
			// Control.ControlCollection.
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

		internal static void ResumeControlLayout(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void ResumeControlLayoutAgain(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal static void PerformControlLayout(object control)
		{
			((Control)control).PerformLayout();
		}

		private class BorderlessFrame : LayoutAdjusterBase
		{
			/// <summary>
			/// Set in Init and null until Init runs.
			/// </summary>
			private Main hostForm;

			/// <summary>
			/// Zero means the combo's X position has not been captured yet.
			/// </summary>
			private int savedLeft;

			private bool lastThemeState;

			public override void Init(Form form)
			{
				base.Init(form);

				this.hostForm = this.form as Main;
				// The box and combo are keyed by control name, and the first column by its
				// ToString text.
				this.initialDimensions[this.hostForm.outputFolderBox.Name] = this.hostForm.outputFolderBox.Width;
				this.initialDimensions[this.hostForm.fileList.Columns[0].ToString()] =
					this.hostForm.fileList.Columns[0].Width;

				this.initialLocations[this.hostForm.outputFolderBox.Name] = this.hostForm.outputFolderBox.Location;
				this.initialDimensions[this.hostForm.presetCombo.Name] = this.hostForm.presetCombo.Width;
			}

			/// <summary>
			/// The position is always computed from the saved values: with a saved location of
			/// (100,50) and width 200, true gives (105,50) and width 195, and false gives (100,46)
			/// and width 204.
			/// </summary>
			public void ShiftControlPosition(bool right)
			{
				if (right)
				{
					this.hostForm.outputFolderBox.Location =
						new Point(
							this.initialLocations[this.hostForm.outputFolderBox.Name].X + 5,
							this.initialLocations[this.hostForm.outputFolderBox.Name].Y);
					this.hostForm.outputFolderBox.Width = this.initialDimensions[this.hostForm.outputFolderBox.Name] - 5;
				}
				else
				{
					this.hostForm.outputFolderBox.Location =
						new Point(
							this.initialLocations[this.hostForm.outputFolderBox.Name].X,
							this.initialLocations[this.hostForm.outputFolderBox.Name].Y - 4);
					this.hostForm.outputFolderBox.Width = this.initialDimensions[this.hostForm.outputFolderBox.Name] + 4;
				}
				this.AdjustOnDpiChange();
			}

			protected override void AdjustOnThemeChange(bool visualStylesEnabled)
			{
				// The background is clipped again only when the state equals the previous call's
				// state; lastThemeState starts false, so a first call with false matches.
				if (visualStylesEnabled == this.lastThemeState)
				{
					if (visualStylesEnabled)
					{
						this.hostForm.fileList.SetBackground(
							GraphicsUtils.GetBitmapClip(
								(Bitmap)this.hostForm.BackgroundImage,
								this.hostForm.fileList.Location.X,
								this.hostForm.fileList.Location.Y,
								this.hostForm.fileList.Width,
								this.hostForm.fileList.Height));
					}
					else
					{
						// Without visual styles, the clip starts 2 pixels further left.
						this.hostForm.fileList.SetBackground(
							GraphicsUtils.GetBitmapClip(
								(Bitmap)this.hostForm.BackgroundImage,
								this.hostForm.fileList.Location.X - 2,
								this.hostForm.fileList.Location.Y,
								this.hostForm.fileList.Width,
								this.hostForm.fileList.Height));
						if (this.hostForm.BackgroundImage == null)
						{
							this.hostForm.fileList.Refresh();
						}
					}
				}

				this.lastThemeState = visualStylesEnabled;
			}

			protected override void AdjustOnDpiChange()
			{
				// The DPI step acts only above 96 DPI, stretching the button so its bottom ends
				// one pixel below categoryBox's bottom.
				if (this.hostForm.dpiX > 96)
				{
					this.hostForm.downButton.Height = this.hostForm.categoryBox.Top +
						this.hostForm.categoryBox.Height - this.hostForm.downButton.Top + 1;

					this.hostForm.presetCombo.PreciseHeight = 34;
				}
			}

			public override void Adjust(bool visualStylesEnabled, bool systemThemeChanged)
			{
				if (systemThemeChanged)
				{
					// The combo receives the form's own visualStylesEnabled field rather than the
					// parameter.
					this.hostForm.presetCombo.OnSystemThemeChanged(this.hostForm.visualStylesEnabled);
					this.AdjustOnThemeChange(visualStylesEnabled);
				}

				this.ShiftControlPosition(visualStylesEnabled);
			}

			public void UpdateBackgroundImage()
			{
				if (this.hostForm.fileList.Items.Count > 0)
				{
					Rectangle itemRect = this.hostForm.fileList.Items[0].Bounds;
					// With 20-pixel rows, 10 items (200 pixels) exceed a 180-pixel list, so
					// background drawing stops and the column becomes 22 pixels narrower than its
					// saved width.
					if (itemRect.Height * this.hostForm.fileList.Items.Count > this.hostForm.fileList.Height)
					{
						this.hostForm.fileList.DrawBackgroundImage = false;
						this.hostForm.fileList.Columns[0].Width =
							this.initialDimensions[this.hostForm.fileList.Columns[0].ToString()] - 22;
						return;
					}
				}

				this.hostForm.fileList.DrawBackgroundImage = true;
				this.hostForm.fileList.Columns[0].Width =
					this.initialDimensions[this.hostForm.fileList.Columns[0].ToString()];
			}

			public void AdjustColumnLayout(bool hideCategory)
			{
				// After the first capture, each call moves the combo back to the saved X and
				// shrinks its width by the same amount, so its right edge stays put: saved 120 and
				// current 100 give a difference of 20.
				if (this.savedLeft == 0)
				{
					this.savedLeft = this.hostForm.presetCombo.Location.X;
				}

				int horDifference = this.savedLeft - this.hostForm.presetCombo.Location.X;
				this.hostForm.presetCombo.Location = new Point(this.savedLeft, this.hostForm.presetCombo.Location.Y);
				this.hostForm.presetCombo.Size = new Size(
					this.hostForm.presetCombo.Size.Width - horDifference,
					this.hostForm.presetCombo.Size.Height);
				// The width is captured here as well, in case Init recorded zero.
				if (this.initialDimensions[this.hostForm.presetCombo.Name] == 0)
				{
					this.initialDimensions[this.hostForm.presetCombo.Name] = this.hostForm.presetCombo.Width;
				}

				if (hideCategory)
				{
					this.hostForm.durationLabel.Visible = false;
					this.hostForm.categoryBox.Visible = false;
					// The combo takes over the category area: an initial width of 150, combo X of
					// 120 and category X of 40 give width 230 at X 40. A false argument changes no
					// visibility.
					this.hostForm.presetCombo.Width = this.initialDimensions[this.hostForm.presetCombo.Name] +
						(this.hostForm.presetCombo.Location.X - this.hostForm.categoryBox.Location.X);
					this.hostForm.presetCombo.Location = new Point(this.hostForm.categoryBox.Location.X,
						this.hostForm.presetCombo.Location.Y);
				}
			}
		}
	}
}
