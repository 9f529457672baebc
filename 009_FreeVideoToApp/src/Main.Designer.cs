using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AVConverter;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.addFilesDialog = new System.Windows.Forms.OpenFileDialog();
            this.listContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.playMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.loadFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.helpToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.browseButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cancelButton2 = new System.Windows.Forms.Button();
            this.loadTimer = new System.Windows.Forms.Timer(this.components);
            this.captionLabel = new System.Windows.Forms.Label();
            this.categoryCombo = new System.Windows.Forms.ComboBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.stopButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.browseButton2 = new System.Windows.Forms.Button();
            this.folderPathBox = new System.Windows.Forms.TextBox();
            this.exitButton = new System.Windows.Forms.Button();
            this.optionsButton = new System.Windows.Forms.Button();
            this.hintLabel = new System.Windows.Forms.Label();
            this.presetCombo = new AlnoZa.Controls.DoubleCombo();
            this.fileListView = new AlnoZa.Controls.SkinListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.sizeColumn = new System.Windows.Forms.ColumnHeader();
            this.listContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // addFilesDialog
            // 
            this.addFilesDialog.Multiselect = true;
            // 
            // listContextMenu
            // 
            this.listContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFilesMenuItem,
            this.firstSeparator,
            this.aboutMenuItem,
            this.removeMenuItem,
            this.clearMenuItem,
            this.secondSeparator,
            this.moveUpMenuItem,
            this.thirdSeparator,
            this.selectAllMenuItem,
            this.loadListMenuItem,
            this.fifthSeparator,
            this.playMenuItem,
            this.fourthSeparator,
            this.saveListMenuItem,
            this.exitMenuItem,
            this.helpMenuItem});
            this.listContextMenu.Name = StringResources.ImageResources.GetString(4478);
            resources.ApplyResources(this.listContextMenu, StringResources.ImageResources.GetString(4514));
            this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnFormClosing2);
            // 
            // addFilesMenuItem
            // 
            this.addFilesMenuItem.Name = StringResources.ImageResources.GetString(4550);
            resources.ApplyResources(this.addFilesMenuItem, StringResources.ImageResources.GetString(4586));
            this.addFilesMenuItem.Click += new System.EventHandler(this.OnAddFilesClicked);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = StringResources.ImageResources.GetString(4622);
            resources.ApplyResources(this.firstSeparator, StringResources.ImageResources.GetString(4664));
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = StringResources.ImageResources.GetString(4706);
            resources.ApplyResources(this.aboutMenuItem, StringResources.ImageResources.GetString(4744));
            this.aboutMenuItem.Click += new System.EventHandler(this.SelectAllItems);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Name = StringResources.ImageResources.GetString(4782);
            resources.ApplyResources(this.removeMenuItem, StringResources.ImageResources.GetString(4814));
            this.removeMenuItem.Click += new System.EventHandler(this.OnSelectionChanged);
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Name = StringResources.ImageResources.GetString(4846);
            resources.ApplyResources(this.clearMenuItem, StringResources.ImageResources.GetString(4884));
            this.clearMenuItem.Click += new System.EventHandler(this.OnPlayerReset);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = StringResources.ImageResources.GetString(4922);
            resources.ApplyResources(this.secondSeparator, StringResources.ImageResources.GetString(4964));
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.Name = StringResources.ImageResources.GetString(5006);
            resources.ApplyResources(this.moveUpMenuItem, StringResources.ImageResources.GetString(5034));
            this.moveUpMenuItem.Click += new System.EventHandler(this.ShowConversionDialog);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = StringResources.ImageResources.GetString(5062);
            resources.ApplyResources(this.thirdSeparator, StringResources.ImageResources.GetString(5104));
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = StringResources.ImageResources.GetString(5146);
            resources.ApplyResources(this.selectAllMenuItem, StringResources.ImageResources.GetString(5182));
            this.selectAllMenuItem.Click += new System.EventHandler(this.OnExportListClicked);
            // 
            // loadListMenuItem
            // 
            this.loadListMenuItem.Name = StringResources.ImageResources.GetString(5218);
            resources.ApplyResources(this.loadListMenuItem, StringResources.ImageResources.GetString(5272));
            this.loadListMenuItem.Click += new System.EventHandler(this.OnImportListClicked);
            // 
            // fifthSeparator
            // 
            this.fifthSeparator.Name = StringResources.ImageResources.GetString(5326);
            resources.ApplyResources(this.fifthSeparator, StringResources.ImageResources.GetString(5368));
            // 
            // playMenuItem
            // 
            this.playMenuItem.Name = StringResources.ImageResources.GetString(5410);
            resources.ApplyResources(this.playMenuItem, StringResources.ImageResources.GetString(5456));
            this.playMenuItem.Click += new System.EventHandler(this.OnPlayPauseClick);
            // 
            // fourthSeparator
            // 
            this.fourthSeparator.Name = StringResources.ImageResources.GetString(5502);
            resources.ApplyResources(this.fourthSeparator, StringResources.ImageResources.GetString(5578));
            // 
            // saveListMenuItem
            // 
            this.saveListMenuItem.Name = StringResources.ImageResources.GetString(5654);
            resources.ApplyResources(this.saveListMenuItem, StringResources.ImageResources.GetString(5698));
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = StringResources.ImageResources.GetString(5742);
            resources.ApplyResources(this.exitMenuItem, StringResources.ImageResources.GetString(5806));
            this.exitMenuItem.Click += new System.EventHandler(this.OnRestartClick);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = StringResources.ImageResources.GetString(5870);
            resources.ApplyResources(this.helpMenuItem, StringResources.ImageResources.GetString(5934));
            this.helpMenuItem.Click += new System.EventHandler(this.HandleNoOp);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = StringResources.ImageResources.GetString(5998);
            resources.ApplyResources(this.saveFileDialog, StringResources.ImageResources.GetString(6010));
            // 
            // loadFileDialog
            // 
            resources.ApplyResources(this.loadFileDialog, StringResources.ImageResources.GetString(6050));
            // 
            // progressTimer
            // 
            this.progressTimer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, StringResources.ImageResources.GetString(6090));
            this.browseButton.Name = StringResources.ImageResources.GetString(6130);
            this.helpToolTip.SetToolTip(this.browseButton, resources.GetString(StringResources.ImageResources.GetString(6170)));
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.EditPresetSettings);
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, StringResources.ImageResources.GetString(6226));
            this.moveDownButton.Name = StringResources.ImageResources.GetString(6254);
            this.helpToolTip.SetToolTip(this.moveDownButton, resources.GetString(StringResources.ImageResources.GetString(6282)));
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.MoveSelectedItemUp);
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, StringResources.ImageResources.GetString(6326));
            this.moveUpButton.Name = StringResources.ImageResources.GetString(6358);
            this.helpToolTip.SetToolTip(this.moveUpButton, resources.GetString(StringResources.ImageResources.GetString(6390)));
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.MoveSelectedItem);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, StringResources.ImageResources.GetString(6438));
            this.cancelButton.Name = StringResources.ImageResources.GetString(6466);
            this.helpToolTip.SetToolTip(this.cancelButton, resources.GetString(StringResources.ImageResources.GetString(6494)));
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // cancelButton2
            // 
            resources.ApplyResources(this.cancelButton2, StringResources.ImageResources.GetString(6538));
            this.cancelButton2.Name = StringResources.ImageResources.GetString(6566);
            this.helpToolTip.SetToolTip(this.cancelButton2, resources.GetString(StringResources.ImageResources.GetString(6594)));
            this.cancelButton2.UseVisualStyleBackColor = true;
            this.cancelButton2.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // loadTimer
            // 
            this.loadTimer.Tick += new System.EventHandler(this.StopPolling);
            // 
            // captionLabel
            // 
            this.captionLabel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.captionLabel, StringResources.ImageResources.GetString(6638));
            this.captionLabel.Name = StringResources.ImageResources.GetString(6668);
            // 
            // categoryCombo
            // 
            this.categoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.categoryCombo, StringResources.ImageResources.GetString(6698));
            this.categoryCombo.FormattingEnabled = true;
            this.categoryCombo.Name = StringResources.ImageResources.GetString(6728);
            this.categoryCombo.Text = "";
            this.categoryCombo.SelectedIndexChanged += new System.EventHandler(this.OnIdleUpdateButtons);
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, StringResources.ImageResources.GetString(6758));
            this.versionLabel.ForeColor = System.Drawing.Color.Gray;
            this.versionLabel.Name = StringResources.ImageResources.GetString(6788);
            // 
            // titleLabel
            // 
            this.titleLabel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.titleLabel, StringResources.ImageResources.GetString(6818));
            this.titleLabel.Name = StringResources.ImageResources.GetString(6848);
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, StringResources.ImageResources.GetString(6878));
            this.stopButton.Name = StringResources.ImageResources.GetString(6908);
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.SaveOptions);
            // 
            // convertButton
            // 
            resources.ApplyResources(this.convertButton, StringResources.ImageResources.GetString(6938));
            this.convertButton.Name = StringResources.ImageResources.GetString(6966);
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.OnSelectionChanged);
            // 
            // clearButton
            // 
            this.clearButton.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.clearButton, StringResources.ImageResources.GetString(6994));
            this.clearButton.Name = StringResources.ImageResources.GetString(7026);
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.OnAddFilesClicked);
            // 
            // browseButton2
            // 
            resources.ApplyResources(this.browseButton2, StringResources.ImageResources.GetString(7058));
            this.browseButton2.Name = StringResources.ImageResources.GetString(7088);
            this.browseButton2.UseVisualStyleBackColor = true;
            this.browseButton2.Click += new System.EventHandler(this.OnConvertClick);
            // 
            // folderPathBox
            // 
            this.folderPathBox.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.folderPathBox, StringResources.ImageResources.GetString(7118));
            this.folderPathBox.Name = StringResources.ImageResources.GetString(7154);
            this.folderPathBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
            this.folderPathBox.Leave += new System.EventHandler(this.ValidateOutputFolder);
            // 
            // exitButton
            // 
            resources.ApplyResources(this.exitButton, StringResources.ImageResources.GetString(7190));
            this.exitButton.Name = StringResources.ImageResources.GetString(7214);
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.ShowConversionDialog);
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, StringResources.ImageResources.GetString(7238));
            this.optionsButton.Name = StringResources.ImageResources.GetString(7274);
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.ConfigureExtension);
            // 
            // hintLabel
            // 
            resources.ApplyResources(this.hintLabel, StringResources.ImageResources.GetString(7310));
            this.hintLabel.ForeColor = System.Drawing.Color.Gray;
            this.hintLabel.Name = StringResources.ImageResources.GetString(7336);
            // 
            // presetCombo
            // 
            this.presetCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetCombo.DynamicItemHeight = true;
            resources.ApplyResources(this.presetCombo, StringResources.ImageResources.GetString(7362));
            this.presetCombo.FormattingEnabled = true;
            this.presetCombo.Line1Font = new System.Drawing.Font(StringResources.ImageResources.GetString(7388), 8.1F);
            this.presetCombo.Line2Font = new System.Drawing.Font(StringResources.ImageResources.GetString(7404), 7.9F);
            this.presetCombo.MaximumSize = new System.Drawing.Size(560, 0);
            this.presetCombo.Name = StringResources.ImageResources.GetString(7420);
            this.presetCombo.PreciseHeight = 30;
            // 
            // fileListView
            // 
            this.fileListView.AllowDrop = true;
            this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.sizeColumn});
            this.fileListView.ContextMenuStrip = this.listContextMenu;
            this.fileListView.DrawBackgroundImage = true;
            this.fileListView.FullRowSelect = true;
            this.fileListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.fileListView.HideSelection = false;
            resources.ApplyResources(this.fileListView, StringResources.ImageResources.GetString(7446));
            this.fileListView.Name = StringResources.ImageResources.GetString(7470);
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = System.Windows.Forms.View.Details;
            this.fileListView.SelectedIndexChanged += new System.EventHandler(this.OnStopPlayback);
            this.fileListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnFilesDropped);
            this.fileListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnterCopy);
            this.fileListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.EnsureSelectionOnMouse);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, StringResources.ImageResources.GetString(7494));
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, StringResources.ImageResources.GetString(7524));
            this.Controls.Add(this.captionLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.presetCombo);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.categoryCombo);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.browseButton2);
            this.Controls.Add(this.folderPathBox);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.cancelButton2);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.hintLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = StringResources.ImageResources.GetString(7538);
            this.Activated += new System.EventHandler(this.OnAddFiles);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.listContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
