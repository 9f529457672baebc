/*
 * Supplies static wrappers that cast loosely typed object arguments to WinForms types to add
 * controls, set form and control properties, hook Activated and Load handlers and resume or
 * perform layout, plus a nested layout adjuster for the main form. The adjuster records starting
 * widths and locations in Init. Adjust then refreshes the preset combo and list background when
 * the theme changed, and on every call reapplies the text box offsets followed by the DPI tweaks.
 * Init must run before any other adjuster method, because they all read mainForm and the recorded
 * dimensions.
 */
using System;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using AlnoZa;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AppFxApi = AlnoZa.AppFx.DvsMain;

namespace FreeVideoToApp
{
    public sealed partial class Main : AppFxApi
    {
        /// <summary>
        /// Each wrapper uses direct casts, so an argument of the wrong type throws
        /// InvalidCastException instead of being ignored.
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

        internal static void AddActivatedHandler(object form, object handler)
        {
            ((Form)form).Activated += (EventHandler)handler;
        }

        internal static void AddLoadHandler(object form, object handler)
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

        private class BorderLayout : LayoutAdjusterBase
        {
            private Main mainForm;
            /// <summary>
            /// Zero means no anchor yet; the first AlignComboBoxes call records the preset combo's
            /// X here.
            /// </summary>
            private int anchorX;
            /// <summary>
            /// Holds the visual-style flag from the previous theme adjustment; it starts false.
            /// </summary>
            private bool lastVisualStyleState;

            public override void Init(Form targetForm)
            {
                base.Init(targetForm);
                mainForm = form as Main;
                initialDimensions[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Width;
                // The column is keyed by its ToString text, and UpdateListBackground looks it up
                // the same way, so both keys must stay identical.
                initialDimensions[mainForm.fileListView.Columns[0].ToString()] = mainForm.fileListView.Columns[0].Width;
                initialLocations[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Location;
                initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
            }

            public void ApplyLayoutOffsets(bool visualStyles)
            {
                // Offsets are applied to the recorded base values rather than the current ones, so
                // repeated calls do not drift. With a base of X 100 and width 200, styles give X
                // 105 and width 195, while classic gives X 100, Y minus 4 and width 204.
                if (visualStyles)
                {
                    mainForm.outputFolderTextBox.Location = new Point(initialLocations[mainForm.outputFolderTextBox.Name].X + 5, initialLocations[mainForm.outputFolderTextBox.Name].Y);
                    mainForm.outputFolderTextBox.Width = initialDimensions[mainForm.outputFolderTextBox.Name] - 5;
                }
                else
                {
                    mainForm.outputFolderTextBox.Location = new Point(initialLocations[mainForm.outputFolderTextBox.Name].X, initialLocations[mainForm.outputFolderTextBox.Name].Y - 4);
                    mainForm.outputFolderTextBox.Width = initialDimensions[mainForm.outputFolderTextBox.Name] + 4;
                }

                AdjustOnDpiChange();
            }

            protected override void AdjustOnThemeChange(bool visualStyles)
            {
                // The list background is re-clipped only when the style flag equals the value
                // stored by the previous call.
                if (visualStyles == lastVisualStyleState)
                {
                    if (visualStyles)
                    {
                        mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
                    }
                    else
                    {
                        // Without visual styles, the clip is taken 2 pixels further left than the
                        // list's own X.
                        mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.fileListView.Location.X - 2, mainForm.fileListView.Location.Y, mainForm.fileListView.Width, mainForm.fileListView.Height));
                        if (mainForm.BackgroundImage == null)
                        {
                            mainForm.fileListView.Refresh();
                        }
                    }
                }

                lastVisualStyleState = visualStyles;
            }

            protected override void AdjustOnDpiChange()
            {
                // This runs only above 96 DPI. The button is stretched so its bottom lies one
                // pixel below the category combo's bottom: with combo top 50, combo height 21 and
                // button top 40, the height becomes 32.
                if (mainForm.dpiX > 96F)
                {
                    mainForm.optionsButton.Height = mainForm.categoryCombo.Top + mainForm.categoryCombo.Height - mainForm.optionsButton.Top + 1;
                    mainForm.presetCombo.PreciseHeight = 34;
                }
            }

            public override void Adjust(bool visualStyles, bool themeChanged)
            {
                if (themeChanged)
                {
                    mainForm.presetCombo.OnSystemThemeChanged(mainForm.visualStylesEnabled);
                    AdjustOnThemeChange(visualStyles);
                }

                ApplyLayoutOffsets(visualStyles);
            }

            public void UpdateListBackground()
            {
                ColumnHeader firstColumn = mainForm.fileListView.Columns[0];
                if (mainForm.fileListView.Items.Count > 0)
                {
                    Rectangle itemBounds = mainForm.fileListView.Items[0].Bounds;
                    // When the rows are taller than the list, for example 20-pixel rows times 10
                    // items is 200 against a 180-pixel list, background drawing is turned off and
                    // the first column is narrowed 22 pixels from its recorded width. Otherwise
                    // both are restored.
                    if (itemBounds.Height * mainForm.fileListView.Items.Count > mainForm.fileListView.Height)
                    {
                        mainForm.fileListView.DrawBackgroundImage = false;
                        firstColumn.Width = initialDimensions[firstColumn.ToString()] - 22;
                        return;
                    }
                }

                mainForm.fileListView.DrawBackgroundImage = true;
                firstColumn.Width = initialDimensions[firstColumn.ToString()];
            }

            public void AlignComboBoxes(bool hideCategory)
            {
                if (anchorX == 0)
                {
                    anchorX = mainForm.presetCombo.Location.X;
                }

                // The offset is negative when the combo sits right of the anchor, so the width
                // grows and the right edge stays put. With anchor 120, X 130 and width 200, the
                // result is X 120 and width 210.
                int offset = anchorX - mainForm.presetCombo.Location.X;
                mainForm.presetCombo.Location = new Point(anchorX, mainForm.presetCombo.Location.Y);
                mainForm.presetCombo.Size = new Size(mainForm.presetCombo.Size.Width - offset, mainForm.presetCombo.Size.Height);

                // A recorded width of zero is replaced by the current width.
                if (initialDimensions[mainForm.presetCombo.Name] == 0)
                {
                    initialDimensions[mainForm.presetCombo.Name] = mainForm.presetCombo.Width;
                }

                if (hideCategory)
                {
                    mainForm.outputLabel.Visible = false;
                    mainForm.categoryCombo.Visible = false;
                    // The preset combo takes over the hidden category slot. With preset X 120,
                    // category X 20 and recorded width 200, it becomes 300 wide at X 20.
                    mainForm.presetCombo.Width = initialDimensions[mainForm.presetCombo.Name] + (mainForm.presetCombo.Location.X - mainForm.categoryCombo.Location.X);
                    mainForm.presetCombo.Location = new Point(mainForm.categoryCombo.Location.X, mainForm.presetCombo.Location.Y);
                }
            }
        }
    }
}
