/*
 * Adds thin static wrappers to Main that cast plain object arguments to WinForms types to set form
 * and control properties, add child controls, attach Activated and Load handlers, and resume or
 * perform layout. It also nests a LayoutAdjuster that records the starting widths and positions of
 * a few controls in Init and later derives new geometry from those values. Init must run before
 * the other adjuster methods, because they read the values it stores. Adjust handles a theme
 * change first and then lays out the output-folder box, which in turn runs the high-DPI
 * adjustment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;                   // for DvsMain
using AlnoZa.Controls;                // for AlnoZa.Controls.DoubleCombo, AlnoZa.Controls.SkinListView
using AlnoZa.Utils;                   // for LayoutAdjusterBase, GraphicsUtils

namespace FreeVideoToApp {
    public sealed partial class Main : DvsMain {
        internal static void SetAutoScaleMode ( object control, AutoScaleMode mode )
        {
            ( (ContainerControl)control ).AutoScaleMode = mode;
        }
        internal static object GetControls ( object control )
        {
            return ( (Control)control ).Controls;
        }
        internal static void AddControl ( object controls, object control )
        {
            ( (Control.ControlCollection)controls ).Add( (Control)control );
        }
        internal static void SetFormBorderStyle ( object form, FormBorderStyle style )
        {
            ( (Form)form ).FormBorderStyle = style;
        }
        internal static void SetMaximizeBox ( object form, bool value )
        {
            ( (Form)form ).MaximizeBox = value;
        }
        internal static void SetName ( object control, object name )
        {
            ( (Control)control ).Name = (string)name;
        }
        internal static void AddActivatedHandler ( object form, object handler )
        {
            ( (Form)form ).Activated += (EventHandler)handler;
        }
        internal static void AddLoadHandler ( object form, object handler )
        {
            ( (Form)form ).Load += (EventHandler)handler;
        }
        /// <summary>
        /// Both resume helpers make the same ResumeLayout call with the caller's flag.
        /// </summary>
        internal static void ResumeLayoutNow ( object control, bool performLayout )
        {
            ( (Control)control ).ResumeLayout( performLayout );
        }
        internal static void ResumeLayoutDeferred ( object control, bool performLayout )
        {
            ( (Control)control ).ResumeLayout( performLayout );
        }
        internal static void ApplyLayout ( object control )
        {
            ( (Control)control ).PerformLayout();
        }

        private class LayoutAdjuster : LayoutAdjusterBase
        {
            /// <summary>
            /// This is the owning form, set in Init. It stays null until Init has run.
            /// </summary>
            private Main mainForm;
            /// <summary>
            /// Zero means no X position has been captured yet. A combo that really sits at X = 0 is
            /// therefore captured again on each call.
            /// </summary>
            private int savedX;
            private bool lastStylesEnabled;

            /// <summary>
            /// Widths and locations are keyed by control name. The first list column is keyed by
            /// its header's ToString() text.
            /// </summary>
            public override void Init ( Form form )
            {
                base.Init( form );
                mainForm = this.form as Main;

                initialDimensions[ mainForm.outputFolderBox.Name ] = mainForm.outputFolderBox.Width;
                initialDimensions[ mainForm.fileListView.Columns[ 0 ].ToString() ] = mainForm.fileListView.Columns[ 0 ].Width;
                initialLocations[ mainForm.outputFolderBox.Name ] = mainForm.outputFolderBox.Location;
                initialDimensions[ mainForm.profileCombo.Name ] = mainForm.profileCombo.Width;
            }
            /// <summary>
            /// The box is always placed relative to its initial location, so repeated calls do not
            /// add up. For example, with styles on, a box recorded at (100, 50) with width 200
            /// becomes (105, 50) with width 195. With styles off, it becomes (100, 46) with width
            /// 204.
            /// </summary>
            public void LayoutTextBox ( bool visualStyleEnabled )
            {
                TextBox box = mainForm.outputFolderBox;
                Point initialLocation = initialLocations[ box.Name ];

                if( visualStyleEnabled )
                {
                    box.Location = new Point( initialLocation.X + 5, initialLocation.Y );
                    box.Width = initialDimensions[ box.Name ] - 5;
                }
                else
                {
                    box.Location = new Point( initialLocation.X, initialLocation.Y - 4 );
                    box.Width = initialDimensions[ box.Name ] + 4;
                }
                AdjustOnDpiChange ();
            }
            protected override void AdjustOnDpiChange ()
            {
                // Only resolutions above 96 dpi are changed. At 96 dpi or below the heights are
                // left as they are.
                if( mainForm.dpiX > 96f )
                {
                    // The preview button's bottom is placed one pixel below the category combo's
                    // bottom. For example, with the combo at Top 100 and Height 30, and the button
                    // at Top 95, the height becomes 36.
                    mainForm.previewButton.Height = mainForm.categoryCombo.Top + mainForm.categoryCombo.Height - mainForm.previewButton.Top + 1;
                    mainForm.profileCombo.PreciseHeight = 34;
                }
            }
            protected override void AdjustOnThemeChange ( bool visualStyleEnabled )
            {
                // The background is re-clipped only when the flag equals the value stored by the
                // previous call, which is false before any call. The flag is stored either way.
                if( visualStyleEnabled == lastStylesEnabled )
                {
                    SkinListView list = mainForm.fileListView;
                    Bitmap background = (Bitmap)mainForm.BackgroundImage;
                    Point location = list.Location;

                    if( visualStyleEnabled )
                        list.SetBackground( GraphicsUtils.GetBitmapClip( background, location.X, location.Y, list.Width, list.Height ) );
                    else
                    {
                        // Without visual styles the clip is taken 2 pixels further left in the
                        // form background.
                        list.SetBackground( GraphicsUtils.GetBitmapClip( background, location.X - 2, location.Y, list.Width, list.Height ) );
                        if( mainForm.BackgroundImage == null )
                            list.Refresh ();
                    }
                }
                lastStylesEnabled = visualStyleEnabled;
            }
            public override void Adjust ( bool visualStyleEnabled, bool themeChanged )
            {
                if( themeChanged )
                {
                    // The combo is given the form's visualStylesEnabled field, not this method's
                    // parameter.
                    mainForm.profileCombo.OnSystemThemeChanged ( mainForm.visualStylesEnabled );
                    AdjustOnThemeChange ( visualStyleEnabled );
                }

                LayoutTextBox ( visualStyleEnabled );
            }
            public void UpdateBackground ()
            {
                SkinListView list = mainForm.fileListView;
                ColumnHeader firstColumn = list.Columns[ 0 ];

                // Overflow is estimated as the first row's height times the item count. For
                // example, 10 rows of 20 pixels give 200, which is more than a list 180 high. An
                // empty list takes the else branch.
                if( list.Items.Count > 0 && list.Items[ 0 ].Bounds.Height * list.Items.Count > list.Height )
                {
                    list.DrawBackgroundImage = false;
                    // The first column is 22 pixels narrower than its initial width while the rows
                    // overflow.
                    firstColumn.Width = initialDimensions[ firstColumn.ToString() ] - 22;
                }
                else
                {
                    list.DrawBackgroundImage = true;
                    firstColumn.Width = initialDimensions[ firstColumn.ToString() ];
                }
            }
            public void FixLanguageCombos ( bool languagesChanged )
            {
                DoubleCombo combo = mainForm.profileCombo;
                int columnDelta = 0;

                if( savedX == 0 )
                    savedX = combo.Location.X;

                // Moving the combo back to savedX and shrinking it by the same amount keeps its
                // right edge fixed. For example, with savedX 200, the combo at X 150 and width
                // 300, the delta is 50, so the combo moves to X 200 with width 250, and the right
                // edge stays at 450.
                columnDelta = savedX - combo.Location.X;
                combo.Location = new Point( savedX, combo.Location.Y );
                combo.Size = new Size( combo.Size.Width - columnDelta, combo.Size.Height );

                if( initialDimensions[ combo.Name ] == 0 )
                    initialDimensions[ combo.Name ] = combo.Width;

                if( languagesChanged )
                {
                    mainForm.categoryCombo.Visible = mainForm.statusLabel.Visible = false;
                    // The combo is stretched left to the category combo's X while its right edge
                    // stays at the initial width plus the current X. For example, with width 250,
                    // X 200 and the category combo at X 20, the result is width 430 at X 20.
                    combo.Width = initialDimensions[ combo.Name ] + ( combo.Location.X - mainForm.categoryCombo.Location.X );
                    combo.Location = new Point( mainForm.categoryCombo.Location.X, combo.Location.Y );
                }
            }
        }
    }
}
