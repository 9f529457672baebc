/*
 * Gives the Main form static helpers that take object arguments, cast them to Windows Forms types,
 * and then add controls, set form properties, attach Activated and Load handlers, or resume and
 * perform layout. It also holds the nested BorderAdjuster2, whose Init records the starting size
 * and position of the output folder box, the first file list column and the preset combo. Its
 * later calls shift and resize those controls for visual styles, theme changes, list overflow, a
 * hidden category and DPI. Init has to run first, since every other method reads the entries it
 * stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Each helper does a plain cast, so an argument of the wrong type throws
        /// InvalidCastException rather than being skipped.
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

        internal static void SubscribeActivated(object form, object handler)
        {
            ((Form)form).Activated += (EventHandler)handler;
        }

        internal static void SubscribeLoad(object form, object handler)
        {
            ((Form)form).Load += (EventHandler)handler;
        }

        internal static void ResumeLayoutPrimary(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        internal static void ResumeLayoutSecondary(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }

        /// <summary>
        /// Tracks one Main form, keyed by control name and by the column's ToString text.
        /// </summary>
        private class BorderAdjuster2 : LayoutAdjusterBase
        {
            private Main mainForm;

            /// <summary>
            /// Zero means the combo's left edge has not been captured yet.
            /// </summary>
            private int savedLeft;

            /// <summary>
            /// Starts false and holds the visual styles flag from the previous AdjustOnThemeChange
            /// call.
            /// </summary>
            private bool lastThemeFlag;

            public override void Init(Form form)
            {
                base.Init(form);
                mainForm = base.form as Main;
                // These stored values are the base for every later adjustment, so repeated calls
                // add no drift.
                initialDimensions[mainForm.OutputFolderBox.Name] = mainForm.OutputFolderBox.Width;
                initialDimensions[mainForm.FileList.Columns[0].ToString()] = mainForm.FileList.Columns[0].Width;
                initialLocations[mainForm.OutputFolderBox.Name] = mainForm.OutputFolderBox.Location;
                initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
            }

            public void AdjustLayout(bool visualStylesOn)
            {
                // With visual styles on, a box at (100,20) with width 200 becomes (105,20) with
                // width 195. With them off, it becomes (100,16) with width 204.
                Point initialLocation = initialLocations[mainForm.OutputFolderBox.Name];
                if (visualStylesOn)
                {
                    mainForm.OutputFolderBox.Location = new Point(initialLocation.X + 5, initialLocation.Y);
                    mainForm.OutputFolderBox.Width = initialDimensions[mainForm.OutputFolderBox.Name] - 5;
                }
                else
                {
                    mainForm.OutputFolderBox.Location = new Point(initialLocation.X, initialLocation.Y - 4);
                    mainForm.OutputFolderBox.Width = initialDimensions[mainForm.OutputFolderBox.Name] + 4;
                }
                // The DPI step runs after the box is placed, on every layout pass.
                AdjustOnDpiChange();
            }

            public override void Adjust(bool visualStylesOn, bool themeChanged)
            {
                // The background clip is re-taken only when the theme changed, before the box is
                // moved.
                if (themeChanged)
                {
                    mainForm.presetCombo.OnSystemThemeChanged(mainForm.visualStylesEnabled);
                    AdjustOnThemeChange(visualStylesOn);
                }
                AdjustLayout(visualStylesOn);
            }

            public void RefreshColumnWidths()
            {
                // Rows overflow when the first row's height times the count exceeds the list
                // height. For example, 20 px times 10 rows is 200, which is more than 180. An
                // empty list goes to the else branch.
                if (mainForm.FileList.Items.Count > 0 && mainForm.FileList.Items[0].Bounds.Height * mainForm.FileList.Items.Count > mainForm.FileList.Height)
                {
                    mainForm.FileList.DrawBackgroundImage = false;
                    // The column gives up 22 px from its recorded width, and background drawing is
                    // turned off.
                    mainForm.FileList.Columns[0].Width = initialDimensions[mainForm.FileList.Columns[0].ToString()] - 22;
                }
                else
                {
                    mainForm.FileList.DrawBackgroundImage = true;
                    mainForm.FileList.Columns[0].Width = initialDimensions[mainForm.FileList.Columns[0].ToString()];
                }
            }

            public void ArrangeControls(bool hideCategory)
            {
                if (savedLeft == 0)
                {
                    savedLeft = mainForm.presetCombo.Location.X;
                }
                // The combo is moved back to savedLeft and shrunk by the same offset, which keeps
                // its right edge fixed. For example, savedLeft 120 and a current X of 80 give an
                // offset of 40.
                int num = savedLeft - mainForm.presetCombo.Location.X;
                mainForm.presetCombo.Location = new Point(savedLeft, mainForm.presetCombo.Location.Y);
                mainForm.presetCombo.Size = new Size(mainForm.presetCombo.Size.Width - num, mainForm.presetCombo.Size.Height);
                // If the width recorded in Init was zero, the current width is taken instead.
                if (initialDimensions[mainForm.presetCombo.Name] == 0)
                {
                    initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
                }
                if (hideCategory)
                {
                    mainForm.TitleLabel.Visible = false;
                    mainForm.categoryCombo.Visible = false;
                    // The combo widens by the gap to the hidden category combo and takes its
                    // place. With X values of 120 and 20, it becomes the recorded width plus 100,
                    // at X 20.
                    mainForm.presetCombo.Width = initialDimensions[mainForm.presetCombo.Name] + (mainForm.presetCombo.Location.X - mainForm.categoryCombo.Location.X);
                    mainForm.presetCombo.Location = new Point(mainForm.categoryCombo.Location.X, mainForm.presetCombo.Location.Y);
                }
            }

            protected override void AdjustOnThemeChange(bool visualStylesOn)
            {
                // The background is re-clipped only when the flag matches the previous call's
                // value, and the flag is always stored afterwards.
                if (visualStylesOn == lastThemeFlag)
                {
                    if (visualStylesOn)
                    {
                        // Cuts the form's background bitmap at the file list's bounds. Without
                        // visual styles, the cut starts 2 px further left.
                        mainForm.FileList.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.FileList.Location.X, mainForm.FileList.Location.Y, mainForm.FileList.Width, mainForm.FileList.Height));
                    }
                    else
                    {
                        mainForm.FileList.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.FileList.Location.X - 2, mainForm.FileList.Location.Y, mainForm.FileList.Width, mainForm.FileList.Height));
                        if (mainForm.BackgroundImage == null)
                        {
                            mainForm.FileList.Refresh();
                        }
                    }
                }
                lastThemeFlag = visualStylesOn;
            }

            protected override void AdjustOnDpiChange()
            {
                // Only above 96 DPI, the button is stretched to end one pixel below the category
                // combo. For example, combo top 50, height 30 and button top 40 give a height of
                // 41.
                if (mainForm.dpiX > 96f)
                {
                    mainForm.ConvertButton.Height = mainForm.categoryCombo.Top + mainForm.categoryCombo.Height - mainForm.ConvertButton.Top + 1;
                    mainForm.presetCombo.PreciseHeight = 34;
                }
            }
        }
    }
}
