/*
 * Repositions and resizes the Main form's controls when the visual theme or DPI changes, and when
 * the file list or the category combo changes. A nested adjuster records starting widths and
 * locations in Init. Later passes offset those recorded values rather than the controls' current
 * ones, so calling a pass again gives the same result instead of drifting. Adjust runs the theme
 * steps first (notifying the preset box, re-clipping the list background) and then the location
 * pass, which ends by applying the DPI sizing. Static helpers cast an object argument to a
 * WinForms type and read or write one property.
 */
using System;
using AlnoZa.AppFx;
using System.Windows.Forms;
using System.Drawing;
using AlnoZa.Utils;
using AlnoZa.Controls;

namespace FreeVideoToApp
{
	public sealed partial class Main
		: DvsMain
	{
		/// <summary>
		/// Holds three pieces of state between calls: the host form, the preset box's anchor X, and
		/// the theme state seen on the previous theme pass.
		/// </summary>
		private class BorderlessAdjuster
		: LayoutAdjusterBase
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void Init(Form form)
			{
				base.Init(form);
				// If the form is not a Main, hostForm is null and the member access on the
				// following lines fails.
				hostForm = this.form as Main;

				Main main = (Main)hostForm;

				// Every later pass reads these entries back by the same keys, so Init must run
				// before any of them.
				initialDimensions[(string)GetControlName(main.outputFolderBox)] = GetWidth(main.outputFolderBox);

				// The first column is keyed by its header's ToString text, not by a control name.
				// AdjustListViewLayout builds the same key the same way.
				initialDimensions[GetColumnHeader(GetColumns(main.fileListView), 0).ToString()] =
					GetColumnHeaderWidth(GetColumnHeader(GetColumns(main.fileListView), 0));

				initialLocations[(string)GetControlName(main.outputFolderBox)] = GetLocation(main.outputFolderBox);

				initialDimensions[(string)GetControlName(main.presetBox)] = GetWidth(main.presetBox);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void ApplyLocationAdjustments(bool themeEnabled)
			{
				Main main = (Main)hostForm;
				string boxName = (string)GetControlName(main.outputFolderBox);

				// Themed, the box moves 5 px right and loses 5 px of width, so its right edge
				// stays put. Initial X 100 and width 200 give X 105 and width 195, right edge 300.
				// Unthemed, it rises 4 px and gains 4 px of width, right edge 304.
				if (!themeEnabled)
				{
					SetLocation(main.outputFolderBox, new Point(initialLocations[boxName].X, initialLocations[boxName].Y - 4));
					SetWidth(main.outputFolderBox, initialDimensions[boxName] + 4);
				}
				else
				{
					SetLocation(main.outputFolderBox, new Point(initialLocations[boxName].X + 5, initialLocations[boxName].Y));
					SetWidth(main.outputFolderBox, initialDimensions[boxName] - 5);
				}

				// The DPI sizing is reapplied after every location pass.
				this.AdjustOnDpiChange();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void AdjustOnThemeChange(bool themeEnabled)
			{
				Main main = (Main)hostForm;

				// The body runs only when the requested state equals the one recorded on the
				// previous call (initially false). A call that flips the state only records it.
				if (themeEnabled == visualStylesFlag)
				{
					if (themeEnabled)
					{
						// The list gets a clip of the form's background image cut at the list's
						// own location and size.
						main.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(
							(Bitmap)GetBackgroundImage(hostForm),
							GetLocation(main.fileListView).X,
							GetLocation(main.fileListView).Y,
							GetWidth(main.fileListView),
							GetHeight(main.fileListView)));
					}
					else
					{
						// Unthemed, the clip starts 2 px further left.
						main.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(
							(Bitmap)GetBackgroundImage(hostForm),
							GetLocation(main.fileListView).X - 2,
							GetLocation(main.fileListView).Y,
							GetWidth(main.fileListView),
							GetHeight(main.fileListView)));

						// With no form background image, the list is repainted directly.
						if (GetBackgroundImage(hostForm) == null)
							RefreshControl(main.fileListView);
					}
				}

				visualStylesFlag = themeEnabled;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void AdjustOnDpiChange()
			{
				Main main = (Main)hostForm;

				// Runs only above 96 DPI. At 96 or below nothing is changed and nothing is
				// restored.
				if (main.dpiX > 96F)
				{
					// Makes the about button end 1 px below the category box. Category top 10 and
					// height 21 with button top 8 give height 24, so the bottom is 32.
					SetHeight(main.aboutButton,
						GetTop(main.categoryBox) + GetHeight(main.categoryBox) - GetTop(main.aboutButton) + 1);

					main.presetBox.PreciseHeight = 34;
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void Adjust(bool themeEnabled, bool themeChanged)
			{
				// The preset box is notified before the list background is re-clipped, and the
				// location pass always runs, changed theme or not.
				if (themeChanged)
				{
					((Main)hostForm).presetBox.OnSystemThemeChanged(((Main)hostForm).visualStylesEnabled);
					this.AdjustOnThemeChange(themeEnabled);
				}

				this.ApplyLocationAdjustments(themeEnabled);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AdjustListViewLayout()
			{
				Main main = (Main)hostForm;
				// With no items the rectangle stays zero-height, so the product below is 0 and the
				// wide branch is taken.
				Rectangle itemsBounds = default(Rectangle);

				if (GetItemCount(GetItems(main.fileListView)) > 0)
					itemsBounds = GetBounds(GetListViewItem(GetItems(main.fileListView), 0));

				string columnKey = GetColumnHeader(GetColumns(main.fileListView), 0).ToString();

				// Estimates the content height as the first item's height times the item count.
				// For example, 20 px × 10 = 200 exceeds a 180 px list, so the column narrows by 22
				// and background drawing is turned off.
				if (itemsBounds.Height * GetItemCount(GetItems(main.fileListView)) > GetHeight(main.fileListView))
				{
					main.fileListView.DrawBackgroundImage = false;
					SetColumnHeaderWidth(GetColumnHeader(GetColumns(main.fileListView), 0), initialDimensions[columnKey] - 22);
				}
				else
				{
					main.fileListView.DrawBackgroundImage = true;
					SetColumnHeaderWidth(GetColumnHeader(GetColumns(main.fileListView), 0), initialDimensions[columnKey]);
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AdjustComboLayout(bool hideCategory)
			{
				Main main = (Main)hostForm;

				// Zero means no anchor has been recorded yet, so the first call captures the
				// preset box's X. A box actually at X 0 is captured again on each call.
				if (anchorX == 0)
					anchorX = GetLocation(main.presetBox).X;

				// The box is moved back to the anchor and its width cut by the same offset,
				// keeping its right edge. Anchor 120, box at 100 and width 150 give X 120 and
				// width 130, right edge 250.
				int offset = anchorX - GetLocation(main.presetBox).X;

				SetLocation(main.presetBox, new Point(anchorX, GetLocation(main.presetBox).Y));

				SetSize(main.presetBox, new Size(GetSize(main.presetBox).Width - offset, GetSize(main.presetBox).Height));

				string presetName = (string)GetControlName(main.presetBox);

				// A recorded width of 0 is treated as unset and filled from the current width.
				if (initialDimensions[presetName] == 0)
					initialDimensions[presetName] = GetWidth(main.presetBox);

				if (hideCategory)
				{
					SetVisible(main.titleLabel, false);
					SetVisible(main.categoryBox, false);

					// The preset box takes over the hidden category's space: its recorded width
					// plus the gap between the two X positions. Initial width 200, preset X 120
					// and category X 20 give width 300 at X 20.
					SetWidth(main.presetBox,
						initialDimensions[presetName] + (GetLocation(main.presetBox).X - GetLocation(main.categoryBox).X));

					SetLocation(main.presetBox, new Point(GetLocation(main.categoryBox).X, GetLocation(main.presetBox).Y));
				}
			}

			public BorderlessAdjuster()
			: base()
			{
			}

			/// <summary>
			/// Each helper casts its argument and throws InvalidCastException if the object is not
			/// of that WinForms type.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetControlName(object e)
			{
				return ((Control)e).Name;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetWidth(object e)
			{
				return ((Control)e).Width;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetColumns(object e)
			{
				return ((ListView)e).Columns;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetColumnHeader(object e, int o)
			{
				return ((ListView.ColumnHeaderCollection)e)[o];
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetColumnHeaderWidth(object e)
			{
				return ((ColumnHeader)e).Width;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static Point GetLocation(object e)
			{
				return ((Control)e).Location;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetLocation(object e, Point o)
			{
				((Control)e).Location = o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetWidth(object e, int o)
			{
				((Control)e).Width = o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetBackgroundImage(object e)
			{
				return ((Control)e).BackgroundImage;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetHeight(object e)
			{
				return ((Control)e).Height;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void RefreshControl(object e)
			{
				((Control)e).Refresh();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetTop(object e)
			{
				return ((Control)e).Top;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetHeight(object e, int o)
			{
				((Control)e).Height = o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetItems(object e)
			{
				return ((ListView)e).Items;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetItemCount(object e)
			{
				return ((ListView.ListViewItemCollection)e).Count;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetListViewItem(object e, int o)
			{
				return ((ListView.ListViewItemCollection)e)[o];
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static Rectangle GetBounds(object e)
			{
				return ((ListViewItem)e).Bounds;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetColumnHeaderWidth(object e, int o)
			{
				((ColumnHeader)e).Width = o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static Size GetSize(object e)
			{
				return ((Control)e).Size;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetSize(object e, Size o)
			{
				((Control)e).Size = o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetVisible(object e, bool o)
			{
				((Control)e).Visible = o;
			}

			/// <summary>
			/// The form passed to Init, typed as object and cast to Main in each pass.
			/// </summary>
			private object hostForm;
			/// <summary>
			/// Left X of the preset box captured on the first combo layout pass; 0 until then.
			/// </summary>
			private int anchorX;
			/// <summary>
			/// Theme state from the previous AdjustOnThemeChange call; it gates whether that method
			/// does any work.
			/// </summary>
			private bool visualStylesFlag;
		}

		/// <summary>
		/// Form setup helpers with the same cast-then-set pattern; a wrong argument type throws
		/// InvalidCastException.
		/// </summary>
		internal static void SetAutoScaleMode(object e, System.Windows.Forms.AutoScaleMode o)
		{
			((ContainerControl)e).AutoScaleMode = o;
		}

		internal static object GetControls(object e)
		{
			return ((Control)e).Controls;
		}

		internal static void AddControl(object e, object o)
		{
			((System.Windows.Forms.Control.ControlCollection)e).Add((Control)o);
		}

		internal static void SetFormBorderStyle(object e, System.Windows.Forms.FormBorderStyle o)
		{
			((Form)e).FormBorderStyle = o;
		}

		internal static void SetMaximizeBox(object e, bool o)
		{
			((Form)e).MaximizeBox = o;
		}

		internal static void SetControlName(object e, object o)
		{
			((Control)e).Name = ((string)o);
		}

		internal static void AddActivatedHandler(object e, object o)
		{
			((Form)e).Activated += ((EventHandler)o);
		}

		internal static void AddLoadHandler(object e, object o)
		{
			((Form)e).Load += ((EventHandler)o);
		}

		/// <summary>
		/// Behaves the same as ResumeFormLayout below; both call ResumeLayout on a Control.
		/// </summary>
		internal static void ResumeControlLayout(object e, bool o)
		{
			((Control)e).ResumeLayout(o);
		}

		internal static void ResumeFormLayout(object e, bool o)
		{
			((Control)e).ResumeLayout(o);
		}

		internal static void PerformControlLayout(object e)
		{
			((Control)e).PerformLayout();
		}
	}
}
