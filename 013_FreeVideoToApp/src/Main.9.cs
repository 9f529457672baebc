using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.AppFx;

namespace FreeVideoToApp
{
    /// <summary>
    /// Main form class
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Initialize dialog items
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.listMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFilesItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.optionsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearListItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.moveDownItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveListItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadListItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.helpItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.importListDialog = new System.Windows.Forms.OpenFileDialog();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.hintToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.aboutButton = new System.Windows.Forms.Button();
            this.convertButton2 = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.detailLabel = new System.Windows.Forms.Label();
            this.categoryCombo = new System.Windows.Forms.ComboBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.pathLabel = new System.Windows.Forms.Label();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.browseButton = new System.Windows.Forms.Button();
            this.outputFolderBox = new System.Windows.Forms.TextBox();
            this.browseButton2 = new System.Windows.Forms.Button();
            this.extensionButton = new System.Windows.Forms.Button();
            this.hintLabel = new System.Windows.Forms.Label();
            this.presetCombo = new AlnoZa.Controls.DoubleCombo();
            this.fileListView = new AlnoZa.Controls.SkinListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.sizeColumn = new System.Windows.Forms.ColumnHeader();
            this.listMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            // 
            // listMenu
            // 
            this.listMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.addFilesItem,
                this.firstSeparator,
                this.optionsItem,
                this.clearListItem,
                this.moveUpItem,
                this.secondSeparator,
                this.moveDownItem,
                this.thirdSeparator,
                this.saveListItem,
                this.loadListItem,
                this.exitSeparator,
                this.helpItem,
                this.fileSeparator,
                this.exitItem,
                this.aboutItem,
                this.themeItem});
            this.listMenu.Name = AppResources.KeyLookup.GetString(4478);
            resources.ApplyResources(this.listMenu, AppResources.KeyLookup.GetString(4514));
            this.listMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnFormClosing2);
            // 
            // addFilesItem
            // 
            this.addFilesItem.Name = AppResources.KeyLookup.GetString(4550);
            resources.ApplyResources(this.addFilesItem, AppResources.KeyLookup.GetString(4586));
            this.addFilesItem.Click += new System.EventHandler(this.OnAddFilesClick2);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = AppResources.KeyLookup.GetString(4622);
            resources.ApplyResources(this.firstSeparator, AppResources.KeyLookup.GetString(4664));
            // 
            // optionsItem
            // 
            this.optionsItem.Name = AppResources.KeyLookup.GetString(4706);
            resources.ApplyResources(this.optionsItem, AppResources.KeyLookup.GetString(4744));
            this.optionsItem.Click += new System.EventHandler(this.CheckAllItems);
            // 
            // clearListItem
            // 
            this.clearListItem.Name = AppResources.KeyLookup.GetString(4782);
            resources.ApplyResources(this.clearListItem, AppResources.KeyLookup.GetString(4814));
            this.clearListItem.Click += new System.EventHandler(this.OnRemoveSelectedClick);
            // 
            // moveUpItem
            // 
            this.moveUpItem.Name = AppResources.KeyLookup.GetString(4846);
            resources.ApplyResources(this.moveUpItem, AppResources.KeyLookup.GetString(4884));
            this.moveUpItem.Click += new System.EventHandler(this.OnMoveItemClick);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = AppResources.KeyLookup.GetString(4922);
            resources.ApplyResources(this.secondSeparator, AppResources.KeyLookup.GetString(4964));
            // 
            // moveDownItem
            // 
            this.moveDownItem.Name = AppResources.KeyLookup.GetString(5006);
            resources.ApplyResources(this.moveDownItem, AppResources.KeyLookup.GetString(5034));
            this.moveDownItem.Click += new System.EventHandler(this.EditConversionItems);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = AppResources.KeyLookup.GetString(5062);
            resources.ApplyResources(this.thirdSeparator, AppResources.KeyLookup.GetString(5104));
            // 
            // saveListItem
            // 
            this.saveListItem.Name = AppResources.KeyLookup.GetString(5146);
            resources.ApplyResources(this.saveListItem, AppResources.KeyLookup.GetString(5182));
            this.saveListItem.Click += new System.EventHandler(this.OnExportListClick);
            // 
            // loadListItem
            // 
            this.loadListItem.Name = AppResources.KeyLookup.GetString(5218);
            resources.ApplyResources(this.loadListItem, AppResources.KeyLookup.GetString(5272));
            this.loadListItem.Click += new System.EventHandler(this.OnImportListClick);
            // 
            // exitSeparator
            // 
            this.exitSeparator.Name = AppResources.KeyLookup.GetString(5326);
            resources.ApplyResources(this.exitSeparator, AppResources.KeyLookup.GetString(5368));
            // 
            // helpItem
            // 
            this.helpItem.Name = AppResources.KeyLookup.GetString(5410);
            resources.ApplyResources(this.helpItem, AppResources.KeyLookup.GetString(5456));
            this.helpItem.Click += new System.EventHandler(this.UpdatePlayback);
            // 
            // fileSeparator
            // 
            this.fileSeparator.Name = AppResources.KeyLookup.GetString(5502);
            resources.ApplyResources(this.fileSeparator, AppResources.KeyLookup.GetString(5578));
            // 
            // exitItem
            // 
            this.exitItem.Name = AppResources.KeyLookup.GetString(5654);
            resources.ApplyResources(this.exitItem, AppResources.KeyLookup.GetString(5698));
            // 
            // aboutItem
            // 
            this.aboutItem.Name = AppResources.KeyLookup.GetString(5742);
            resources.ApplyResources(this.aboutItem, AppResources.KeyLookup.GetString(5806));
            this.aboutItem.Click += new System.EventHandler(this.OnRestartClick);
            // 
            // themeItem
            // 
            this.themeItem.Name = AppResources.KeyLookup.GetString(5870);
            resources.ApplyResources(this.themeItem, AppResources.KeyLookup.GetString(5934));
            this.themeItem.Click += new System.EventHandler(this.OnNoOpClick);
            // 
            // exportSaveDialog
            // 
            this.exportSaveDialog.DefaultExt = AppResources.KeyLookup.GetString(5998);
            resources.ApplyResources(this.exportSaveDialog, AppResources.KeyLookup.GetString(6010));
            // 
            // importListDialog
            // 
            resources.ApplyResources(this.importListDialog, AppResources.KeyLookup.GetString(6050));
            // 
            // refreshTimer
            // 
            this.refreshTimer.Tick += new System.EventHandler(this.OnRefreshTimerTick);
            // 
            // aboutButton
            // 
            resources.ApplyResources(this.aboutButton, AppResources.KeyLookup.GetString(6090));
            this.aboutButton.Name = AppResources.KeyLookup.GetString(6130);
            this.hintToolTip.SetToolTip(this.aboutButton, resources.GetString(AppResources.KeyLookup.GetString(6170)));
            this.aboutButton.UseVisualStyleBackColor = true;
            this.aboutButton.Click += new System.EventHandler(this.EditPresets);
            // 
            // convertButton2
            // 
            resources.ApplyResources(this.convertButton2, AppResources.KeyLookup.GetString(6226));
            this.convertButton2.Name = AppResources.KeyLookup.GetString(6254);
            this.hintToolTip.SetToolTip(this.convertButton2, resources.GetString(AppResources.KeyLookup.GetString(6282)));
            this.convertButton2.UseVisualStyleBackColor = true;
            this.convertButton2.Click += new System.EventHandler(this.MoveSelectedUp);
            // 
            // exitButton
            // 
            resources.ApplyResources(this.exitButton, AppResources.KeyLookup.GetString(6326));
            this.exitButton.Name = AppResources.KeyLookup.GetString(6358);
            this.hintToolTip.SetToolTip(this.exitButton, resources.GetString(AppResources.KeyLookup.GetString(6390)));
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.MoveSelectedDown);
            // 
            // openButton
            // 
            resources.ApplyResources(this.openButton, AppResources.KeyLookup.GetString(6438));
            this.openButton.Name = AppResources.KeyLookup.GetString(6466);
            this.hintToolTip.SetToolTip(this.openButton, resources.GetString(AppResources.KeyLookup.GetString(6494)));
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.OnBrowseFolderClick);
            // 
            // convertButton
            // 
            resources.ApplyResources(this.convertButton, AppResources.KeyLookup.GetString(6538));
            this.convertButton.Name = AppResources.KeyLookup.GetString(6566);
            this.hintToolTip.SetToolTip(this.convertButton, resources.GetString(AppResources.KeyLookup.GetString(6594)));
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // pollTimer
            // 
            this.pollTimer.Tick += new System.EventHandler(this.OnPollTick);
            // 
            // detailLabel
            // 
            this.detailLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.detailLabel, AppResources.KeyLookup.GetString(6638));
            this.detailLabel.Name = AppResources.KeyLookup.GetString(6668);
            // 
            // categoryCombo
            // 
            this.categoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.categoryCombo, AppResources.KeyLookup.GetString(6698));
            this.categoryCombo.FormattingEnabled = true;
            this.categoryCombo.Name = AppResources.KeyLookup.GetString(6728);
            this.categoryCombo.Tag = "";
            this.categoryCombo.SelectedIndexChanged += new System.EventHandler(this.RefreshButtonStates);
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, AppResources.KeyLookup.GetString(6758));
            this.titleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.titleLabel.Name = AppResources.KeyLookup.GetString(6788);
            // 
            // pathLabel
            // 
            this.pathLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pathLabel, AppResources.KeyLookup.GetString(6818));
            this.pathLabel.Name = AppResources.KeyLookup.GetString(6848);
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, AppResources.KeyLookup.GetString(6878));
            this.moveUpButton.Name = AppResources.KeyLookup.GetString(6908);
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.ShowOptions);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, AppResources.KeyLookup.GetString(6938));
            this.addButton.Name = AppResources.KeyLookup.GetString(6966);
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.OnRemoveSelectedClick);
            // 
            // removeButton
            // 
            this.removeButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.removeButton, AppResources.KeyLookup.GetString(6994));
            this.removeButton.Name = AppResources.KeyLookup.GetString(7026);
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.OnAddFilesClick2);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, AppResources.KeyLookup.GetString(7058));
            this.browseButton.Name = AppResources.KeyLookup.GetString(7088);
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnConvertClick);
            // 
            // outputFolderBox
            // 
            this.outputFolderBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.outputFolderBox, AppResources.KeyLookup.GetString(7118));
            this.outputFolderBox.Name = AppResources.KeyLookup.GetString(7154);
            this.outputFolderBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PathKeyDown);
            this.outputFolderBox.Leave += new System.EventHandler(this.ValidateOutputFolder);
            // 
            // browseButton2
            // 
            resources.ApplyResources(this.browseButton2, AppResources.KeyLookup.GetString(7190));
            this.browseButton2.Name = AppResources.KeyLookup.GetString(7214);
            this.browseButton2.UseVisualStyleBackColor = true;
            this.browseButton2.Click += new System.EventHandler(this.EditConversionItems);
            // 
            // extensionButton
            // 
            resources.ApplyResources(this.extensionButton, AppResources.KeyLookup.GetString(7238));
            this.extensionButton.Name = AppResources.KeyLookup.GetString(7274);
            this.extensionButton.UseVisualStyleBackColor = true;
            this.extensionButton.Click += new System.EventHandler(this.SetOutputExtension);
            // 
            // hintLabel
            // 
            resources.ApplyResources(this.hintLabel, AppResources.KeyLookup.GetString(7310));
            this.hintLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.hintLabel.Name = AppResources.KeyLookup.GetString(7336);
            // 
            // presetCombo
            // 
            this.presetCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetCombo.DynamicItemHeight = true;
            resources.ApplyResources(this.presetCombo, AppResources.KeyLookup.GetString(7362));
            this.presetCombo.FormattingEnabled = true;
            this.presetCombo.Line1Font = new System.Drawing.Font(AppResources.KeyLookup.GetString(7388), 8.1F);
            this.presetCombo.Line2Font = new System.Drawing.Font(AppResources.KeyLookup.GetString(7404), 7.9F);
            this.presetCombo.MinimumSize = new System.Drawing.Size(560, 0);
            this.presetCombo.Name = AppResources.KeyLookup.GetString(7420);
            this.presetCombo.PreciseHeight = 30;
            // 
            // fileListView
            // 
            this.fileListView.AllowDrop = true;
            this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.nameColumn,
                this.sizeColumn});
            this.fileListView.ContextMenuStrip = this.listMenu;
            this.fileListView.DrawBackgroundImage = true;
            this.fileListView.FullRowSelect = true;
            this.fileListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.fileListView.HideSelection = false;
            resources.ApplyResources(this.fileListView, AppResources.KeyLookup.GetString(7446));
            this.fileListView.Name = AppResources.KeyLookup.GetString(7470);
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = System.Windows.Forms.View.Details;
            this.fileListView.DoubleClick += new System.EventHandler(this.OnRefreshTick);
            this.fileListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleFileDrop);
            this.fileListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
            this.fileListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveSelectedItem);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, AppResources.KeyLookup.GetString(7494));
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, AppResources.KeyLookup.GetString(7524));
            this.Controls.Add(this.detailLabel);
            this.Controls.Add(this.aboutButton);
            this.Controls.Add(this.presetCombo);
            this.Controls.Add(this.convertButton2);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.categoryCombo);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.pathLabel);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.outputFolderBox);
            this.Controls.Add(this.browseButton2);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.extensionButton);
            this.Controls.Add(this.hintLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = AppResources.KeyLookup.GetString(7538);
            this.Activated += new System.EventHandler(this.OnAddFilesClick);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.listMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
