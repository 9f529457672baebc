/*
 * Keeps the main form's controls in place as its theme, DPI and list contents change. Init records
 * the starting widths and positions of a few controls and a list column under their names. Adjust,
 * ApplyScaledLayout, ResizeListViewColumns and AdjustComboLayout then rebuild sizes from those
 * recorded values rather than the current ones, so repeated calls don't add up. The static helpers
 * take plain objects, cast them to the needed WinForms type and read or set one property, so
 * passing the wrong kind of object throws InvalidCastException.
 */
namespace FreeVideoToApp
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using AlnoZa.AppFx;
    using AlnoZa.Controls;
    using AlnoZa.Utils;

    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Each helper is marked NoInlining, so the JIT keeps it as a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object e, AutoScaleMode o)
        {
            ((ContainerControl) e).AutoScaleMode = o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object e)
        {
            // Returns the live ControlCollection, which AddControl can then add to.
            return ((Control) e).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object e, object o)
        {
            ((Control.ControlCollection) e).Add((Control) o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object e, FormBorderStyle o)
        {
            ((Form) e).FormBorderStyle = o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object e, bool o)
        {
            ((Form) e).MaximizeBox = o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object e, object o)
        {
            ((Control) e).Name = (string) o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddActivatedHandler(object e, object o)
        {
            ((Form) e).Activated += (EventHandler) o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object e, object o)
        {
            ((Form) e).Load += (EventHandler) o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object e, bool o)
        {
            ((Control) e).ResumeLayout(o);
        }

        /// <summary>
        /// Same call as ResumeControlLayout; passing true also runs any pending layout right away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayoutAlt(object e, bool o)
        {
            ((Control) e).ResumeLayout(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object e)
        {
            ((Control) e).PerformLayout();
        }

        /// <summary>
        /// Tracks the form's layout and needs Init to run before any other member, since they all
        /// read mainForm and the recorded sizes.
        /// </summary>
        private class LayoutAdjuster : LayoutAdjusterBase
        {
            /// <summary>
            /// Holds the form as a Main once Init has run; the other members cast it back before
            /// use.
            /// </summary>
            private object mainForm;

            /// <summary>
            /// Left edge of presetCombo, taken on the first AdjustComboLayout call; zero means it
            /// has not been taken yet.
            /// </summary>
            private int savedLeft;

            /// <summary>
            /// Flag from the last theme change, starting false, compared with the next one in
            /// AdjustOnThemeChange.
            /// </summary>
            private bool lastThemeFlag;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Init(Form e)
            {
                base.Init(e);
                // Reads form after base.Init has run. The as cast gives null for a form that is
                // not a Main, so the next cast passes null on and the first member access throws
                // NullReferenceException.
                mainForm = (object) form as Main;
                Main main = (Main) mainForm;

                // Records under each control's Name, and under the column's ToString text, so
                // later code can look them up by the same keys.
                initialDimensions[(string) GetControlName(main.folderPathBox)] = GetWidth(main.folderPathBox);

                object column = GetColumnHeader(GetColumns(main.fileListView), 0);
                initialDimensions[column.ToString()] = GetColumnHeaderWidth(column);

                initialLocations[(string) GetControlName(main.folderPathBox)] = GetLocation(main.folderPathBox);
                initialDimensions[(string) GetControlName(main.presetCombo)] = GetWidth(main.presetCombo);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ApplyScaledLayout(bool e)
            {
                // Reads the stored starting values, not the current ones, so calling this again
                // gives the same result.
                Main main = (Main) mainForm;
                string name = (string) GetControlName(main.folderPathBox);

                if (e)
                {
                    // Example: stored location (10, 20) and width 200 give (15, 20) with width 195
                    // when e is true, or (10, 16) with width 204 when it is false.
                    SetLocation(main.folderPathBox,
                        new Point(initialLocations[name].X + 5, initialLocations[name].Y));
                    SetWidth(main.folderPathBox, initialDimensions[name] - 5);
                }
                else
                {
                    SetLocation(main.folderPathBox,
                        new Point(initialLocations[name].X, initialLocations[name].Y - 4));
                    SetWidth(main.folderPathBox, initialDimensions[name] + 4);
                }

                // Runs last, so on a screen above 96 dpi the button height is reset after the text
                // box has moved.
                AdjustOnDpiChange();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void AdjustOnThemeChange(bool e)
            {
                Main main = (Main) mainForm;

                // Rebuilds the list background only when the flag matches the last call. Since the
                // field starts false, a first call with true changes nothing but the stored flag.
                if (e == lastThemeFlag)
                {
                    if (e)
                    {
                        // Cuts from the form's background image the rectangle under the list, at
                        // the list's location and size, so the list shows that part of the image.
                        main.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(
                            (Bitmap) GetBackgroundImage(mainForm), GetLocation(main.fileListView).X,
                            GetLocation(main.fileListView).Y, GetWidth(main.fileListView),
                            GetHeight(main.fileListView)));
                    }
                    else
                    {
                        // Same cut, but starting 2 pixels further left.
                        main.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(
                            (Bitmap) GetBackgroundImage(mainForm), GetLocation(main.fileListView).X - 2,
                            GetLocation(main.fileListView).Y, GetWidth(main.fileListView),
                            GetHeight(main.fileListView)));

                        // Forces a repaint of the list when the form has no background image.
                        if (GetBackgroundImage(mainForm) == null)
                        {
                            RefreshControl(main.fileListView);
                        }
                    }
                }

                // Saved in every case, so the next call compares with this one.
                lastThemeFlag = e;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void AdjustOnDpiChange()
            {
                // Written as a negation, so a NaN dpiX also returns early. At 96 dpi or less
                // nothing changes.
                if (!(((LocalizableForm) mainForm).dpiX > 96.0f))
                {
                    return;
                }

                Main main = (Main) mainForm;
                // Makes the button end 1 pixel below the category combo. Example: combo top 50 and
                // height 30, button top 55, gives height 26, so the button's bottom is 81 and the
                // combo's is 80.
                SetHeight(main.presetSettingsButton,
                    GetTop(main.categoryCombo) + GetHeight(main.categoryCombo) - GetTop(main.presetSettingsButton) + 1);
                main.presetCombo.PreciseHeight = 34;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Adjust(bool e, bool o)
            {
                // When o is true, the preset combo is told the visual-style state first and then
                // the list background is rebuilt. The layout pass below runs in every case.
                if (o)
                {
                    ((Main) mainForm).presetCombo.OnSystemThemeChanged(((DvsMain) mainForm).visualStylesEnabled);
                    AdjustOnThemeChange(e);
                }

                ApplyScaledLayout(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ResizeListViewColumns()
            {
                Main main = (Main) mainForm;
                object column = GetColumnHeader(GetColumns(main.fileListView), 0);
                int itemCount = GetItemCount(GetItems(main.fileListView));

                // The itemCount check skips empty lists, so item 0 is never read from one. The
                // test is whether all rows, each as tall as the first, would be taller than the
                // list.
                if (itemCount > 0 &&
                    GetItemBounds(GetListViewItem(GetItems(main.fileListView), 0)).Height * itemCount >
                    GetHeight(main.fileListView))
                {
                    // Example: 20 rows of 17 pixels is 340, taller than a 300-pixel list, so a
                    // recorded column width of 250 becomes 228 and the background image is turned
                    // off.
                    main.fileListView.DrawBackgroundImage = false;
                    SetColumnHeaderWidth(column, initialDimensions[column.ToString()] - 22);
                }
                else
                {
                    main.fileListView.DrawBackgroundImage = true;
                    SetColumnHeaderWidth(column, initialDimensions[column.ToString()]);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AdjustComboLayout(bool e)
            {
                Main main = (Main) mainForm;
                DoubleCombo combo = main.presetCombo;
                string name = (string) GetControlName(combo);

                // On later calls this puts the combo back at its first left edge.
                if (savedLeft == 0)
                {
                    savedLeft = GetLocation(combo).X;
                }

                // Moving the left edge back while widening by the same amount keeps the right edge
                // fixed. Example: savedLeft 100 and current X 110 give offset -10, so width 300
                // becomes 310 and the right edge stays at 410.
                int offset = savedLeft - GetLocation(combo).X;
                SetLocation(combo, new Point(savedLeft, GetLocation(combo).Y));
                Size size = GetSize(combo);
                SetSize(combo, new Size(size.Width - offset, size.Height));

                // Takes the current width if no width is stored for this name yet.
                if (initialDimensions[name] == 0)
                {
                    initialDimensions[name] = GetWidth(combo);
                }

                // When e is true, the version label and category combo are hidden and the preset
                // combo stretches left to the category combo's X. Example: stored width 200, X 100
                // and category X 20 give width 280 at X 20.
                if (e)
                {
                    SetVisible(main.versionLabel, false);
                    SetVisible(main.categoryCombo, false);
                    SetWidth(combo,
                        initialDimensions[name] + (GetLocation(combo).X - GetLocation(main.categoryCombo).X));
                    SetLocation(combo, new Point(GetLocation(main.categoryCombo).X, GetLocation(combo).Y));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetControlName(object e)
            {
                // Returns the Name text as an object; the callers cast it to string for use as a
                // key.
                return ((Control) e).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetWidth(object e)
            {
                return ((Control) e).Width;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetColumns(object e)
            {
                return ((ListView) e).Columns;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetColumnHeader(object e, int o)
            {
                // Indexing past the column count throws ArgumentOutOfRangeException.
                return ((ListView.ColumnHeaderCollection) e)[o];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetColumnHeaderWidth(object e)
            {
                return ((ColumnHeader) e).Width;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Point GetLocation(object e)
            {
                return ((Control) e).Location;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetLocation(object e, Point o)
            {
                ((Control) e).Location = o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetWidth(object e, int o)
            {
                ((Control) e).Width = o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBackgroundImage(object e)
            {
                // May be null, which AdjustOnThemeChange checks after setting the list background.
                return ((Control) e).BackgroundImage;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetHeight(object e)
            {
                return ((Control) e).Height;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RefreshControl(object e)
            {
                ((Control) e).Refresh();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetTop(object e)
            {
                return ((Control) e).Top;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetHeight(object e, int o)
            {
                ((Control) e).Height = o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItems(object e)
            {
                return ((ListView) e).Items;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetItemCount(object e)
            {
                return ((ListView.ListViewItemCollection) e).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetListViewItem(object e, int o)
            {
                // Callers check that Count is above zero before reading index 0.
                return ((ListView.ListViewItemCollection) e)[o];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Rectangle GetItemBounds(object e)
            {
                // Bounds gives the item's rectangle in list coordinates; only its Height is used
                // here.
                return ((ListViewItem) e).Bounds;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetColumnHeaderWidth(object e, int o)
            {
                ((ColumnHeader) e).Width = o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Size GetSize(object e)
            {
                return ((Control) e).Size;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetSize(object e, Size o)
            {
                ((Control) e).Size = o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetVisible(object e, bool o)
            {
                ((Control) e).Visible = o;
            }
        }
    }
}
