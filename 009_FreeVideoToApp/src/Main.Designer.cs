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
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tagsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.playMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.loadFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.helpToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.presetSettingsButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.browseButton = new System.Windows.Forms.Button();
            this.openFolderButton = new System.Windows.Forms.Button();
            this.loadTimer = new System.Windows.Forms.Timer(this.components);
            this.captionLabel = new System.Windows.Forms.Label();
            this.categoryCombo = new System.Windows.Forms.ComboBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.optionsButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addFilesButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.folderPathBox = new System.Windows.Forms.TextBox();
            this.tagsButton = new System.Windows.Forms.Button();
            this.nameFormatButton = new System.Windows.Forms.Button();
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
            this.selectAllMenuItem,
            this.removeMenuItem,
            this.clearMenuItem,
            this.secondSeparator,
            this.tagsMenuItem,
            this.thirdSeparator,
            this.exportListMenuItem,
            this.loadListMenuItem,
            this.fifthSeparator,
            this.playMenuItem,
            this.fourthSeparator,
            this.saveListMenuItem,
            this.restartMenuItem,
            this.helpMenuItem});
            this.listContextMenu.Name = StringResources.ImageResources.GetString(4478);
            resources.ApplyResources(this.listContextMenu, StringResources.ImageResources.GetString(4514));
            this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnListMenuOpening);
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
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = StringResources.ImageResources.GetString(4706);
            resources.ApplyResources(this.selectAllMenuItem, StringResources.ImageResources.GetString(4744));
            this.selectAllMenuItem.Click += new System.EventHandler(this.SelectAllItems);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Name = StringResources.ImageResources.GetString(4782);
            resources.ApplyResources(this.removeMenuItem, StringResources.ImageResources.GetString(4814));
            this.removeMenuItem.Click += new System.EventHandler(this.RemoveSelectedItems);
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Name = StringResources.ImageResources.GetString(4846);
            resources.ApplyResources(this.clearMenuItem, StringResources.ImageResources.GetString(4884));
            this.clearMenuItem.Click += new System.EventHandler(this.ClearList);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = StringResources.ImageResources.GetString(4922);
            resources.ApplyResources(this.secondSeparator, StringResources.ImageResources.GetString(4964));
            // 
            // tagsMenuItem
            // 
            this.tagsMenuItem.Name = StringResources.ImageResources.GetString(5006);
            resources.ApplyResources(this.tagsMenuItem, StringResources.ImageResources.GetString(5034));
            this.tagsMenuItem.Click += new System.EventHandler(this.ShowTagsDialog);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = StringResources.ImageResources.GetString(5062);
            resources.ApplyResources(this.thirdSeparator, StringResources.ImageResources.GetString(5104));
            // 
            // exportListMenuItem
            // 
            this.exportListMenuItem.Name = StringResources.ImageResources.GetString(5146);
            resources.ApplyResources(this.exportListMenuItem, StringResources.ImageResources.GetString(5182));
            this.exportListMenuItem.Click += new System.EventHandler(this.OnExportListClicked);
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
            // restartMenuItem
            // 
            this.restartMenuItem.Name = StringResources.ImageResources.GetString(5742);
            resources.ApplyResources(this.restartMenuItem, StringResources.ImageResources.GetString(5806));
            this.restartMenuItem.Click += new System.EventHandler(this.OnRestartClick);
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
            // presetSettingsButton
            // 
            resources.ApplyResources(this.presetSettingsButton, StringResources.ImageResources.GetString(6090));
            this.presetSettingsButton.Name = StringResources.ImageResources.GetString(6130);
            this.helpToolTip.SetToolTip(this.presetSettingsButton, resources.GetString(StringResources.ImageResources.GetString(6170)));
            this.presetSettingsButton.UseVisualStyleBackColor = true;
            this.presetSettingsButton.Click += new System.EventHandler(this.EditPresetSettings);
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, StringResources.ImageResources.GetString(6226));
            this.moveUpButton.Name = StringResources.ImageResources.GetString(6254);
            this.helpToolTip.SetToolTip(this.moveUpButton, resources.GetString(StringResources.ImageResources.GetString(6282)));
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.MoveSelectedItemUp);
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, StringResources.ImageResources.GetString(6326));
            this.moveDownButton.Name = StringResources.ImageResources.GetString(6358);
            this.helpToolTip.SetToolTip(this.moveDownButton, resources.GetString(StringResources.ImageResources.GetString(6390)));
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.MoveSelectedItemDown);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, StringResources.ImageResources.GetString(6438));
            this.browseButton.Name = StringResources.ImageResources.GetString(6466);
            this.helpToolTip.SetToolTip(this.browseButton, resources.GetString(StringResources.ImageResources.GetString(6494)));
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // openFolderButton
            // 
            resources.ApplyResources(this.openFolderButton, StringResources.ImageResources.GetString(6538));
            this.openFolderButton.Name = StringResources.ImageResources.GetString(6566);
            this.helpToolTip.SetToolTip(this.openFolderButton, resources.GetString(StringResources.ImageResources.GetString(6594)));
            this.openFolderButton.UseVisualStyleBackColor = true;
            this.openFolderButton.Click += new System.EventHandler(this.OnOpenFolderClick);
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
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, StringResources.ImageResources.GetString(6878));
            this.optionsButton.Name = StringResources.ImageResources.GetString(6908);
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.ShowOptionsDialog);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, StringResources.ImageResources.GetString(6938));
            this.removeButton.Name = StringResources.ImageResources.GetString(6966);
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.RemoveSelectedItems);
            // 
            // addFilesButton
            // 
            this.addFilesButton.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.addFilesButton, StringResources.ImageResources.GetString(6994));
            this.addFilesButton.Name = StringResources.ImageResources.GetString(7026);
            this.addFilesButton.UseVisualStyleBackColor = true;
            this.addFilesButton.Click += new System.EventHandler(this.OnAddFilesClicked);
            // 
            // convertButton
            // 
            resources.ApplyResources(this.convertButton, StringResources.ImageResources.GetString(7058));
            this.convertButton.Name = StringResources.ImageResources.GetString(7088);
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.OnConvertClick);
            // 
            // folderPathBox
            // 
            this.folderPathBox.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.folderPathBox, StringResources.ImageResources.GetString(7118));
            this.folderPathBox.Name = StringResources.ImageResources.GetString(7154);
            this.folderPathBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
            this.folderPathBox.Leave += new System.EventHandler(this.ValidateOutputFolder);
            // 
            // tagsButton
            // 
            resources.ApplyResources(this.tagsButton, StringResources.ImageResources.GetString(7190));
            this.tagsButton.Name = StringResources.ImageResources.GetString(7214);
            this.tagsButton.UseVisualStyleBackColor = true;
            this.tagsButton.Click += new System.EventHandler(this.ShowTagsDialog);
            // 
            // nameFormatButton
            // 
            resources.ApplyResources(this.nameFormatButton, StringResources.ImageResources.GetString(7238));
            this.nameFormatButton.Name = StringResources.ImageResources.GetString(7274);
            this.nameFormatButton.UseVisualStyleBackColor = true;
            this.nameFormatButton.Click += new System.EventHandler(this.ShowNameFormatDialog);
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
            this.fileListView.SelectedIndexChanged += new System.EventHandler(this.OnListSelectionChanged);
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
            this.Controls.Add(this.presetSettingsButton);
            this.Controls.Add(this.presetCombo);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.categoryCombo);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addFilesButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.folderPathBox);
            this.Controls.Add(this.tagsButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.openFolderButton);
            this.Controls.Add(this.nameFormatButton);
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
