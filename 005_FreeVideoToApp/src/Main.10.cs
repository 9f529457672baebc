/*
 * A nested layout adjuster for the Main form stores the starting widths and positions of the
 * output folder box, the first list column and the preset combo, then applies pixel offsets to
 * those stored values when the font size, system theme or DPI changes. Init must run first,
 * because every other method reads mainForm and the stored dictionaries. Adjust is the entry
 * point: on a system theme change it notifies the preset combo and updates the list background,
 * then it always repositions the text box, which also runs the DPI step. Separate calls narrow the
 * list column when rows overflow and hide the category combo.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.Resources;
using AlnoZa.Controls;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private class ConversionQueue : LayoutAdjusterBase
        {
            private Main mainForm;
            /// <summary>
            /// X position of the preset combo, captured on the first AdjustComboLayout call; zero
            /// means it has not been captured yet.
            /// </summary>
            private int anchorX;
            /// <summary>
            /// Font flag from the previous AdjustOnThemeChange call; it starts as false.
            /// </summary>
            private bool lastThemeState;

            public override void Init(Form baseForm)
            {
                base.Init(baseForm);

                this.mainForm = this.form as Main;

                this.initialDimensions[this.mainForm.outputFolderBox.Name] = this.mainForm.outputFolderBox.Width;
                // The column is keyed by its ToString text, not by a Name, so
                // AdjustListViewBackground must look it up the same way.
                this.initialDimensions[this.mainForm.fileListView.Columns[0].ToString()] = this.mainForm.fileListView.Columns[0].Width;

                this.initialLocations[this.mainForm.outputFolderBox.Name] = this.mainForm.outputFolderBox.Location;

                this.initialDimensions[this.mainForm.presetCombo.Name] = this.mainForm.presetCombo.Width;
            }

            public void AdjustTextBox(bool useSmallFont)
            {
                // Each branch starts from the stored values, so repeated calls do not pile up
                // offsets.
                if (useSmallFont)
                {
                    // The box moves right 5 px and narrows by 5 px, so its right edge stays put: a
                    // box at X=100 with width 200 becomes X=105, width 195, still ending at 300.
                    this.mainForm.outputFolderBox.Location = new Point(this.initialLocations[this.mainForm.outputFolderBox.Name].X + 5, this.initialLocations[this.mainForm.outputFolderBox.Name].Y);
                    this.mainForm.outputFolderBox.Width = this.initialDimensions[this.mainForm.outputFolderBox.Name] - 5;
                }
                else
                {
                    this.mainForm.outputFolderBox.Location = new Point(this.initialLocations[this.mainForm.outputFolderBox.Name].X, this.initialLocations[this.mainForm.outputFolderBox.Name].Y - 4);
                    this.mainForm.outputFolderBox.Width = this.initialDimensions[this.mainForm.outputFolderBox.Name] + 4;
                }

                this.AdjustOnDpiChange();
            }

            protected override void AdjustOnThemeChange(bool useSmallFont)
            {
                // The background is clipped again only when the flag matches the previous call; a
                // call that changes the flag only records it.
                if (useSmallFont == this.lastThemeState)
                {
                    if (useSmallFont)
                    {
                        this.mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(this.mainForm.BackgroundImage as Bitmap,
                            this.mainForm.fileListView.Location.X, this.mainForm.fileListView.Location.Y, this.mainForm.fileListView.Width, this.mainForm.fileListView.Height));
                    }
                    else
                    {
                        // With the larger font, the clip starts 2 px further left on the form
                        // background.
                        this.mainForm.fileListView.SetBackground(GraphicsUtils.GetBitmapClip(this.mainForm.BackgroundImage as Bitmap,
                            this.mainForm.fileListView.Location.X - 2, this.mainForm.fileListView.Location.Y, this.mainForm.fileListView.Width, this.mainForm.fileListView.Height));

                        if (this.mainForm.BackgroundImage == null)
                        {
                            this.mainForm.fileListView.Refresh();
                        }
                    }
                }

                this.lastThemeState = useSmallFont;
            }

            protected override void AdjustOnDpiChange()
            {
                // Runs only above 96 DPI, which is 100% scaling.
                if (this.mainForm.dpiX > 96f)
                {
                    // Stretches the button so its bottom sits 1 px below the category combo: with
                    // a combo top of 50, a combo height of 24 and a button top of 40, the height
                    // becomes 35.
                    this.mainForm.moveDownButton2.Height = (this.mainForm.categoryCombo.Top + this.mainForm.categoryCombo.Height) - this.mainForm.moveDownButton2.Top + 1;

                    this.mainForm.presetCombo.PreciseHeight = 34;
                }
            }

            public override void Adjust(bool useSmallFont, bool isSysThemeChanged)
            {
                if (isSysThemeChanged)
                {
                    this.mainForm.presetCombo.OnSystemThemeChanged(this.mainForm.visualStylesEnabled);

                    this.AdjustOnThemeChange(useSmallFont);
                }

                this.AdjustTextBox(useSmallFont);
            }

            public void AdjustListViewBackground()
            {
                if (this.mainForm.fileListView.Items.Count > 0)
                {
                    Rectangle rectangle = this.mainForm.fileListView.Items[0].Bounds;

                    // Total row height is estimated from the first item: 10 rows of 20 px give
                    // 200, which overflows a 180 px list, so the background is switched off and
                    // the column narrowed by 22 px.
                    if (rectangle.Height * this.mainForm.fileListView.Items.Count > this.mainForm.fileListView.Height)
                    {
                        this.mainForm.fileListView.DrawBackgroundImage = false;

                        this.mainForm.fileListView.Columns[0].Width = this.initialDimensions[this.mainForm.fileListView.Columns[0].ToString()] - 22;
                        return;
                    }
                }

                this.mainForm.fileListView.DrawBackgroundImage = true;

                this.mainForm.fileListView.Columns[0].Width = this.initialDimensions[this.mainForm.fileListView.Columns[0].ToString()];
            }

            public void AdjustComboLayout(bool hideCategory)
            {
                // The anchor is captured only once, so later calls pull the combo back to its
                // first position.
                if (this.anchorX == 0)
                {
                    this.anchorX = this.mainForm.presetCombo.Location.X;
                }

                // With an anchor of 300 and the combo now at 280, shift is 20: the combo moves
                // back to 300 and loses 20 px of width, keeping its right edge.
                int shift = this.anchorX - this.mainForm.presetCombo.Location.X;

                this.mainForm.presetCombo.Location = new System.Drawing.Point(this.anchorX, this.mainForm.presetCombo.Location.Y);
                this.mainForm.presetCombo.Size = new System.Drawing.Size(this.mainForm.presetCombo.Size.Width - shift, this.mainForm.presetCombo.Size.Height);

                if (this.initialDimensions[this.mainForm.presetCombo.Name] == 0)
                {
                    this.initialDimensions[this.mainForm.presetCombo.Name] = this.mainForm.presetCombo.Width;
                }

                if (hideCategory)
                {
                    this.mainForm.categoryCombo.Visible = this.mainForm.outputLabel.Visible = false;

                    // The combo widens by the gap to the category combo and takes its X, so it
                    // fills the space of the hidden controls; passing false later does not undo
                    // this.
                    this.mainForm.presetCombo.Width = this.initialDimensions[this.mainForm.presetCombo.Name] + (this.mainForm.presetCombo.Location.X - this.mainForm.categoryCombo.Location.X);
                    this.mainForm.presetCombo.Location = new Point(this.mainForm.categoryCombo.Location.X, this.mainForm.presetCombo.Location.Y);
                }
            }
        }
    }
}
