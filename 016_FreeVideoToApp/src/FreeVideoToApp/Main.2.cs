/*
 * Lays out the main form after theme, DPI and content changes by comparing controls against
 * positions and sizes recorded once at startup. Init must run first: it stores the form reference
 * and the baseline widths and locations in the base class's initialDimensions and initialLocations
 * dictionaries, which every later adjustment reads. Adjust is the main entry point. It applies the
 * theme-change step when requested, then always repositions the text box, and that step runs the
 * DPI step. The list-column and combo methods are separate public entry points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using Microsoft.Win32;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// These wrappers take object and cast to the WinForms type they act on, so a wrong
        /// argument type throws InvalidCastException at the call.
        /// </summary>
        internal static void SetAutoScaleMode(object e, AutoScaleMode o) => ((ContainerControl) e).AutoScaleMode = o;
        internal static object GetControls(object e) => ((Control) e).Controls;
        internal static void AddControl(object e, object o) => ((Control.ControlCollection) e).Add((Control) o);
        internal static void SetFormBorderStyle(object e, FormBorderStyle o) => ((Form) e).FormBorderStyle = o;
        internal static void SetMaximizeBox(object e, bool o) => ((Form) e).MaximizeBox = o;
        internal static void SetName(object e, object o) => ((Control) e).Name = (string) o;
        internal static void AddActivatedHandler(object e, object o) => ((Form) e).Activated += (EventHandler) o;
        internal static void AddLoadHandler(object e, object o) => ((Form) e).Load += (EventHandler) o;
        internal static void ResumeControlLayout(object e, bool o) => ((Control) e).ResumeLayout(o);
        internal static void ResumeControlLayoutDeferred(object e, bool o) => ((Control) e).ResumeLayout(o);
        internal static void RunPerformLayout(object e) => ((Control) e).PerformLayout();

        private class MainLayoutAdjuster : LayoutAdjusterBase
        {
            /// <summary>
            /// Null until Init runs; every other member dereferences it.
            /// </summary>
            private Main main;
            /// <summary>
            /// Zero means the combo's starting X has not been captured yet.
            /// </summary>
            private int comboInitialX;
            /// <summary>
            /// Theme flag from the previous AdjustOnThemeChange call.
            /// </summary>
            private bool lastThemed;
            private static string GetControlName(object e) => ((Control) e).Name;
            private static int GetControlWidth(object e) => ((Control) e).Width;
            private static object GetColumns(object e) => ((ListView) e).Columns;
            private static object GetColumnHeader(object e, int o) => ((ListView.ColumnHeaderCollection) e)[o];
            private static int GetColumnHeaderWidth(object e) => ((ColumnHeader) e).Width;
            private static Point GetLocation(object e) => ((Control) e).Location;
            private static void SetLocation(object e, Point o) => ((Control) e).Location = o;
            private static void SetWidth(object e, int o) => ((Control) e).Width = o;
            private static object GetBackgroundImage(object e) => ((Control) e).BackgroundImage;
            private static int GetHeight(object e) => ((Control) e).Height;
            private static void RefreshControl(object e) => ((Control) e).Refresh();
            private static int GetTop(object e) => ((Control) e).Top;
            private static void SetHeight(object e, int o) => ((Control) e).Height = o;
            private static object GetItems(object e) => ((ListView) e).Items;
            private static int GetItemCount(object e) => ((ListView.ListViewItemCollection) e).Count;
            private static object GetListViewItem(object e, int o) => ((ListView.ListViewItemCollection) e)[o];
            private static Rectangle GetBounds(object e) => ((ListViewItem) e).Bounds;
            private static void SetColumnHeaderWidth(object e, int o) => ((ColumnHeader) e).Width = o;
            private static Size GetSize(object e) => ((Control) e).Size;
            private static void SetSize(object e, Size o) => ((Control) e).Size = o;
            private static void SetVisible(object e, bool o) => ((Control) e).Visible = o;

            /// <summary>
            /// Records the baseline values as they stand when the form is first initialised, before
            /// any adjustment moves them.
            /// </summary>
            public override void Init(Form e)
            {
                base.Init(e);
                main = e as Main;
                initialDimensions[GetControlName(main.RrNHDjOJjm)] = GetControlWidth(main.RrNHDjOJjm);
                // The first column's width is keyed by the column header's string form rather than
                // a control name.
                initialDimensions[GetColumnHeader(GetColumns(main.v), 0).ToString()] = GetColumnHeaderWidth(GetColumnHeader(GetColumns(main.v), 0));
                initialLocations[GetControlName(main.RrNHDjOJjm)] = GetLocation(main.RrNHDjOJjm);
                initialDimensions[GetControlName(main.MvIU2DvP7a)] = GetControlWidth(main.MvIU2DvP7a);
            }

            /// <summary>
            /// Always computes from the stored baseline, not the current position, so repeated
            /// calls do not accumulate offsets.
            /// </summary>
            public void AdjustTextBoxLayout(bool themed)
            {
                string name = GetControlName(main.RrNHDjOJjm);
                if (themed)
                {
                    // Themed moves right 5 and narrows by 5, keeping the right edge fixed. For a
                    // baseline X of 10 and width 200 this gives X 15, width 195, right edge 210.
                    SetLocation(main.RrNHDjOJjm, new Point(initialLocations[name].X + 5, initialLocations[name].Y));
                    SetWidth(main.RrNHDjOJjm, initialDimensions[name] - 5);
                }
                else
                {
                    // Unthemed moves up 4 and widens by 4. The same baseline gives X 10, width
                    // 204.
                    SetLocation(main.RrNHDjOJjm, new Point(initialLocations[name].X, initialLocations[name].Y - 4));
                    SetWidth(main.RrNHDjOJjm, initialDimensions[name] + 4);
                }

                AdjustOnDpiChange();
            }

            protected override void AdjustOnThemeChange(bool themed)
            {
                if (themed == lastThemed)
                {
                    if (themed)
                    {
                        // Gives main.v a background that is the region of the form's background
                        // image lying directly under it.
                        main.v.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap) GetBackgroundImage(main), GetLocation(main.v).X, GetLocation(main.v).Y, GetControlWidth(main.v), GetHeight(main.v)));
                    }
                    else
                    {
                        // Unthemed, the clip is taken 2 pixels further left.
                        main.v.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap) GetBackgroundImage(main), GetLocation(main.v).X - 2, GetLocation(main.v).Y, GetControlWidth(main.v), GetHeight(main.v)));
                        if (GetBackgroundImage(main) == null)
                            RefreshControl(main.v);
                    }
                }

                lastThemed = themed;
            }

            /// <summary>
            /// Does nothing at 96 DPI or below.
            /// </summary>
            protected override void AdjustOnDpiChange()
            {
                if (!(main.dpiX > 96.0f))
                    return;

                // Stretches the height so the bottom edge ends one pixel below b2EUsFaDSm's
                // bottom. With a top of 100 and b2EUsFaDSm at top 120 and height 23, the height
                // becomes 120+23-100+1 = 44.
                SetHeight(main.Sb5Uq0TVyc, GetTop(main.b2EUsFaDSm) + GetHeight(main.b2EUsFaDSm) - GetTop(main.Sb5Uq0TVyc) + 1);
                main.MvIU2DvP7a.PreciseHeight = 12 + 22;
            }

            public override void Adjust(bool themed, bool themeChanged)
            {
                if (themeChanged)
                {
                    // The combo is told about the theme change before the backgrounds are rebuilt.
                    main.MvIU2DvP7a.OnSystemThemeChanged(main.visualStylesEnabled);
                    AdjustOnThemeChange(themed);
                }

                AdjustTextBoxLayout(themed);
            }

            public void AdjustListViewColumns()
            {
                // Uses the first item's height for every row. With 20-pixel rows and 10 items, 200
                // against a height of 180 counts as overflowing.
                int count = GetItemCount(GetItems(main.v));
                if (count > 0)
                {
                    Rectangle bounds = GetBounds(GetListViewItem(GetItems(main.v), 0));
                    if (bounds.Height * count > GetHeight(main.v))
                    {
                        main.v.DrawBackgroundImage = false;
                        // When rows overflow, the background image is turned off and the first
                        // column is narrowed by 22 from its baseline.
                        SetColumnHeaderWidth(GetColumnHeader(GetColumns(main.v), 0), initialDimensions[GetColumnHeader(GetColumns(main.v), 0).ToString()] - 22);
                        return;
                    }
                }

                main.v.DrawBackgroundImage = true;
                SetColumnHeaderWidth(GetColumnHeader(GetColumns(main.v), 0), initialDimensions[GetColumnHeader(GetColumns(main.v), 0).ToString()]);
            }

            /// <summary>
            /// The first call captures the combo's X. Later calls move it back there and grow or
            /// shrink the width by the same amount, keeping the right edge fixed.
            /// </summary>
            public void AdjustComboLayout(bool collapse)
            {
                if (comboInitialX == 0)
                    comboInitialX = GetLocation(main.MvIU2DvP7a).X;

                // If the combo now sits at X 110 and the captured X is 100, the offset is -10, so
                // the width grows by 10.
                int offset = comboInitialX - GetLocation(main.MvIU2DvP7a).X;
                SetLocation(main.MvIU2DvP7a, new Point(comboInitialX, GetLocation(main.MvIU2DvP7a).Y));
                SetSize(main.MvIU2DvP7a, new Size(GetSize(main.MvIU2DvP7a).Width - offset, GetSize(main.MvIU2DvP7a).Height));

                string name = GetControlName(main.MvIU2DvP7a);
                // A stored width of zero is replaced with the current width.
                if (initialDimensions[name] == 0)
                    initialDimensions[name] = GetControlWidth(main.MvIU2DvP7a);

                if (collapse)
                {
                    SetVisible(main.sZlUpJ5j3x, false);
                    SetVisible(main.b2EUsFaDSm, false);
                    // The width is computed from the baseline while the combo is still at its old
                    // X. It then moves to b2EUsFaDSm's X, so the widened combo covers the space of
                    // the hidden controls. Swapping these two steps would make the added width
                    // zero.
                    SetWidth(main.MvIU2DvP7a, initialDimensions[name] + (GetLocation(main.MvIU2DvP7a).X - GetLocation(main.b2EUsFaDSm).X));
                    SetLocation(main.MvIU2DvP7a, new Point(GetLocation(main.b2EUsFaDSm).X, GetLocation(main.MvIU2DvP7a).Y));
                }
            }
        }
    }
}
