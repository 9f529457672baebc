/*
 * Thin static helpers cast an untyped object to a Windows Forms type, then set one property,
 * attach one event handler, add a child control or resume or perform layout. A nested adjuster
 * repositions and resizes the main form's controls. Its Init records starting widths and
 * locations, and OffsetControls, UpdateListColumns and AlignComboBoxes size controls from those
 * recorded values, so Init must run before them. Adjust runs an optional theme step and then the
 * offset step, and the offset step ends by reapplying the DPI adjustment.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    sealed public partial class Main : DvsMain
    {
        /// <summary>
        /// Each helper casts its arguments directly, so an object of the wrong type throws
        /// InvalidCastException; NoInlining keeps each one a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object obj, AutoScaleMode value)
        {
            ((ContainerControl)obj).AutoScaleMode = value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object obj)
        {
            // The result is typed object but is a Control.ControlCollection, the type AddControl
            // casts its first argument to.
            return ((Control)obj).Controls;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object obj, object value)
        {
            ((Control.ControlCollection)obj).Add((Control)value);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object obj, FormBorderStyle value)
        {
            ((Form)obj).FormBorderStyle = value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object obj, bool value)
        {
            ((Form)obj).MaximizeBox = value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName(object obj, object value)
        {
            ((Control)obj).Name = (string)value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachActivated(object obj, object value)
        {
            ((Form)obj).Activated += (EventHandler)value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachLoad(object obj, object value)
        {
            ((Form)obj).Load += (EventHandler)value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object obj, bool value)
        {
            ((Control)obj).ResumeLayout(value);
        }
        
        /// <summary>
        /// Same body as ResumeControlLayout; passing true makes the control carry out pending
        /// layout at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayoutSecond(object obj, bool value)
        {
            ((Control)obj).ResumeLayout(value);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object obj)
        {
            ((Control)obj).PerformLayout();
        }

        /// <summary>
        /// Sizes are computed from the inherited name-keyed initialDimensions and initialLocations
        /// maps, not from current sizes, so repeated calls do not accumulate offsets.
        /// </summary>
        private class BorderAdjuster : AlnoZa.Utils.LayoutAdjusterBase
        {
            private Main mainForm;
            /// <summary>
            /// Zero means not yet captured; AlignComboBoxes stores the preset box's first X here
            /// and snaps the box back to it on later calls.
            /// </summary>
            private int anchorX;
            /// <summary>
            /// Theme flag seen by the previous AdjustOnThemeChange call; starts false.
            /// </summary>
            private bool lastThemeState;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Init(Form e)
            {
                base.Init(e);
                // The as cast gives null for any form that is not Main, and every later mainForm
                // access depends on this field.
                mainForm = form as Main;

                initialDimensions[mainForm.outputFolderBox.Name] = mainForm.outputFolderBox.Width;
                // The first column is keyed by its ToString text, the same key UpdateListColumns
                // reads back.
                initialDimensions[mainForm.fileListView.Columns[0].ToString()] = mainForm.fileListView.Columns[0].Width;
                initialLocations[mainForm.outputFolderBox.Name] = mainForm.outputFolderBox.Location;
                initialDimensions[mainForm.presetComboBox.Name] = mainForm.presetComboBox.Width;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OffsetControls(bool expanded)
            {
                string boxName = mainForm.outputFolderBox.Name;

                // Example: recorded at (100, 20) with width 200, expanded gives (105, 20) width
                // 195, collapsed gives (100, 16) width 204.
                if (expanded)
                {
                    mainForm.outputFolderBox.Location = new Point(initialLocations[boxName].X + 5, initialLocations[boxName].Y);
                    mainForm.outputFolderBox.Width = initialDimensions[boxName] - 5;
                }
                else
                {
                    mainForm.outputFolderBox.Location = new Point(initialLocations[boxName].X, initialLocations[boxName].Y - 4);
                    mainForm.outputFolderBox.Width = initialDimensions[boxName] + 4;
                }

                // Redoes the high-DPI height changes each time the box is repositioned.
                AdjustOnDpiChange();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void AdjustOnThemeChange(bool visualStyles)
            {
                // The list background is rebuilt only when the flag matches the previous call's,
                // so a call that changes the flag only records it.
                if (visualStyles == lastThemeState)
                {
                    Bitmap background = (Bitmap)mainForm.BackgroundImage;
                    Point listLocation = mainForm.fileListView.Location;

                    if (visualStyles)
                    {
                        // Clips the part of the form's background image lying under the list,
                        // using the list's location and size.
                        mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(background, listLocation.X, listLocation.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
                    }
                    else
                    {
                        // Without visual styles the clip starts 2 pixels further left.
                        mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(background, listLocation.X - 2, listLocation.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));

                        if (mainForm.BackgroundImage == null)
                        {
                            mainForm.fileListView.Refresh();
                        }
                    }
                }

                lastThemeState = visualStyles;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void AdjustOnDpiChange()
            {            
                // Only above the 96 DPI baseline. The button is stretched so its bottom sits one
                // pixel below the category combo's bottom. Example: combo top 50, height 21,
                // button top 40 gives height 32.
                if (mainForm.dpiX > 96f)
                {
                    mainForm.convertButton.Height = mainForm.categoryComboBox.Top + mainForm.categoryComboBox.Height - mainForm.convertButton.Top + 1;
                    mainForm.presetComboBox.PreciseHeight = 34;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Adjust(bool expanded, bool test)
            {
                // With test set, the theme step receives expanded as its visual-styles flag.
                if (test)
                {
                    mainForm.presetComboBox.OnSystemThemeChanged(mainForm.visualStylesEnabled);
                    AdjustOnThemeChange(expanded);
                }

                OffsetControls(expanded);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void UpdateListColumns()
            {
                ColumnHeader firstColumn = mainForm.fileListView.Columns[0];
                int itemCount = mainForm.fileListView.Items.Count;

                // An empty list takes the else branch, so Items[0] is read only when it exists.
                // Example: 10 rows of 17 pixels is 170 against a 150-pixel list, so background
                // drawing stops and the first column loses 22 pixels.
                if (itemCount > 0 && mainForm.fileListView.Items[0].Bounds.Height * itemCount > mainForm.fileListView.Height)
                {
                    mainForm.fileListView.DrawBackgroundImage = false;
                    firstColumn.Width = initialDimensions[firstColumn.ToString()] - 22;
                }
                else
                {
                    mainForm.fileListView.DrawBackgroundImage = true;
                    firstColumn.Width = initialDimensions[firstColumn.ToString()];
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AlignComboBoxes(bool expanded)
            {
                DoubleCombo presetBox = mainForm.presetComboBox;

                if (anchorX == 0)
                {
                    anchorX = presetBox.Location.X;
                }

                // deltaW is how far the box has drifted from the anchor, and the width shrinks by
                // it so the right edge stays put. Example: anchor 120, X 110 gives delta 10, so
                // the box moves to 120 and loses 10 pixels.
                int deltaW = anchorX - presetBox.Location.X;

                presetBox.Location = new Point(anchorX, presetBox.Location.Y);
                presetBox.Size = new Size(presetBox.Size.Width - deltaW, presetBox.Size.Height);

                // A zero entry is filled with the box's current width before it is used as the
                // base width.
                if (initialDimensions[presetBox.Name] == 0)
                {
                    initialDimensions[presetBox.Name] = presetBox.Width;
                }

                if (expanded)
                {
                    // Expanded hides the label and category combo and stretches the preset box
                    // left to the combo's X. Example: recorded width 150, box X 200, combo X 80
                    // gives width 270 at X 80, keeping the right edge at 350.
                    mainForm.outputLabel.Visible = mainForm.categoryComboBox.Visible = false;
                    presetBox.Width = initialDimensions[presetBox.Name] + (presetBox.Location.X - mainForm.categoryComboBox.Location.X);
                    presetBox.Location = new Point(mainForm.categoryComboBox.Location.X, presetBox.Location.Y);
                }
            }
        }
    }
}
