using AlnoZa.AppFx;
using AlnoZa.AppFx.Context;
using AlnoZa.AVConverter.AVProcessor;
using AlnoZa.AVConverter.VideoProcessing;
using AlnoZa.Controls;
using AlnoZa.Converting;
using AlnoZa.DialogForms;
using AlnoZa.Language;
using AlnoZa.PresetEditor;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void BuildControls()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.listContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.savePlaylistMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadPlaylistMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fifthMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourthMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openListDialog = new System.Windows.Forms.OpenFileDialog();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.hintToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.optionsButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cancelButton2 = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.autoSaveTimer = new System.Windows.Forms.Timer(this.components);
            this.infoLabel = new System.Windows.Forms.Label();
            this.categoryCombo = new System.Windows.Forms.ComboBox();
            this.outputLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.clearListButton = new System.Windows.Forms.Button();
            this.browseFolderButton = new System.Windows.Forms.Button();
            this.browseButton = new System.Windows.Forms.Button();
            this.outputFolderTextBox = new System.Windows.Forms.TextBox();
            this.addFilesButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.infoLabel2 = new System.Windows.Forms.Label();
            this.presetCombo = new AlnoZa.Controls.DoubleCombo();
            this.fileListView = new AlnoZa.Controls.SkinListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.pathColumn = new System.Windows.Forms.ColumnHeader();
            this.listContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.RestoreDirectory = true;
            // 
            // listContextMenu
            // 
            this.listContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.firstMenuSeparator,
            this.toolsMenuItem,
            this.addFilesMenuItem,
            this.removeMenuItem,
            this.secondMenuSeparator,
            this.clearMenuItem,
            this.thirdMenuSeparator,
            this.savePlaylistMenuItem,
            this.loadPlaylistMenuItem,
            this.fifthMenuSeparator,
            this.contextMenuItem,
            this.fourthMenuSeparator,
            this.exitMenuItem,
            this.aboutMenuItem,
            this.helpMenuItem});
            this.listContextMenu.Name = "listContextMenu";
            resources.ApplyResources(this.listContextMenu, "listContextMenu");
            this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnClosingNoOp);
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Name = "fileMenuItem";
            resources.ApplyResources(this.fileMenuItem, "fileMenuItem");
            this.fileMenuItem.Click += new System.EventHandler(this.AddSelectedFiles);
            // 
            // firstMenuSeparator
            // 
            this.firstMenuSeparator.Name = "firstMenuSeparator";
            resources.ApplyResources(this.firstMenuSeparator, "firstMenuSeparator");
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.Name = "toolsMenuItem";
            resources.ApplyResources(this.toolsMenuItem, "toolsMenuItem");
            this.toolsMenuItem.Click += new System.EventHandler(this.SelectAllItems);
            // 
            // addFilesMenuItem
            // 
            this.addFilesMenuItem.Name = "addFilesMenuItem";
            resources.ApplyResources(this.addFilesMenuItem, "addFilesMenuItem");
            this.addFilesMenuItem.Click += new System.EventHandler(this.RemoveSelectedFiles);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Name = "removeMenuItem";
            resources.ApplyResources(this.removeMenuItem, "removeMenuItem");
            this.removeMenuItem.Click += new System.EventHandler(this.RefreshSelection);
            // 
            // secondMenuSeparator
            // 
            this.secondMenuSeparator.Name = "secondMenuSeparator";
            resources.ApplyResources(this.secondMenuSeparator, "secondMenuSeparator");
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Name = "clearMenuItem";
            resources.ApplyResources(this.clearMenuItem, "clearMenuItem");
            this.clearMenuItem.Click += new System.EventHandler(this.OnConversionListClicked);
            // 
            // thirdMenuSeparator
            // 
            this.thirdMenuSeparator.Name = "thirdMenuSeparator";
            resources.ApplyResources(this.thirdMenuSeparator, "thirdMenuSeparator");
            // 
            // savePlaylistMenuItem
            // 
            this.savePlaylistMenuItem.Name = "savePlaylistMenuItem";
            resources.ApplyResources(this.savePlaylistMenuItem, "savePlaylistMenuItem");
            this.savePlaylistMenuItem.Click += new System.EventHandler(this.ExportFileList);
            // 
            // loadPlaylistMenuItem
            // 
            this.loadPlaylistMenuItem.Name = "loadPlaylistMenuItem";
            resources.ApplyResources(this.loadPlaylistMenuItem, "loadPlaylistMenuItem");
            this.loadPlaylistMenuItem.Click += new System.EventHandler(this.ImportFileList);
            // 
            // fifthMenuSeparator
            // 
            this.fifthMenuSeparator.Name = "fifthMenuSeparator";
            resources.ApplyResources(this.fifthMenuSeparator, "fifthMenuSeparator");
            // 
            // contextMenuItem
            // 
            this.contextMenuItem.Name = "contextMenuItem";
            resources.ApplyResources(this.contextMenuItem, "contextMenuItem");
            this.contextMenuItem.Click += new System.EventHandler(this.OnContextMenuItemClick);
            // 
            // fourthMenuSeparator
            // 
            this.fourthMenuSeparator.Name = "fourthMenuSeparator";
            resources.ApplyResources(this.fourthMenuSeparator, "fourthMenuSeparator");
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "aboutMenuItem";
            resources.ApplyResources(this.aboutMenuItem, "aboutMenuItem");
            this.aboutMenuItem.Click += new System.EventHandler(this.OnRestartClick);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = "helpMenuItem";
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            this.helpMenuItem.Click += new System.EventHandler(this.OnIgnoredEvent);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "mp4";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // openListDialog
            // 
            resources.ApplyResources(this.openListDialog, "openListDialog");
            // 
            // progressTimer
            // 
            this.progressTimer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, "optionsButton");
            this.optionsButton.Name = "optionsButton";
            this.hintToolTip.SetToolTip(this.optionsButton, resources.GetString("optionsButton.ToolTip"));
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.OnPresetEditClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.hintToolTip.SetToolTip(this.cancelButton, resources.GetString("cancelButton.ToolTip"));
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnRemoveSelectedItems);
            // 
            // cancelButton2
            // 
            resources.ApplyResources(this.cancelButton2, "cancelButton2");
            this.cancelButton2.Name = "cancelButton2";
            this.hintToolTip.SetToolTip(this.cancelButton2, resources.GetString("cancelButton2.ToolTip"));
            this.cancelButton2.UseVisualStyleBackColor = true;
            this.cancelButton2.Click += new System.EventHandler(this.OnMoveSelectedItems);
            // 
            // openButton
            // 
            resources.ApplyResources(this.openButton, "openButton");
            this.openButton.Name = "openButton";
            this.hintToolTip.SetToolTip(this.openButton, resources.GetString("openButton.ToolTip"));
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // clearButton
            // 
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.Name = "clearButton";
            this.hintToolTip.SetToolTip(this.clearButton, resources.GetString("clearButton.ToolTip"));
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // autoSaveTimer
            // 
            this.autoSaveTimer.Tick += new System.EventHandler(this.OnTimerTick2);
            // 
            // infoLabel
            // 
            this.infoLabel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.Name = "infoLabel";
            // 
            // categoryCombo
            // 
            this.categoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.categoryCombo, "categoryCombo");
            this.categoryCombo.FormattingEnabled = true;
            this.categoryCombo.Name = "categoryCombo";
            this.categoryCombo.Text = "";
            this.categoryCombo.SelectedIndexChanged += new System.EventHandler(this.OnIdleCheckButtons);
            // 
            // outputLabel
            // 
            resources.ApplyResources(this.outputLabel, "outputLabel");
            this.outputLabel.BackColor = System.Drawing.Color.White;
            this.outputLabel.Name = "outputLabel";
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.OnOptionsClicked);
            // 
            // clearListButton
            // 
            resources.ApplyResources(this.clearListButton, "clearListButton");
            this.clearListButton.Name = "clearListButton";
            this.clearListButton.UseVisualStyleBackColor = true;
            this.clearListButton.Click += new System.EventHandler(this.RemoveSelectedFiles);
            // 
            // browseFolderButton
            // 
            this.browseFolderButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.browseFolderButton, "browseFolderButton");
            this.browseFolderButton.Name = "browseFolderButton";
            this.browseFolderButton.UseVisualStyleBackColor = true;
            this.browseFolderButton.Click += new System.EventHandler(this.AddSelectedFiles);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.Name = "browseButton";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnConvertClick);
            // 
            // outputFolderTextBox
            // 
            this.outputFolderTextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.outputFolderTextBox, "outputFolderTextBox");
            this.outputFolderTextBox.Name = "outputFolderTextBox";
            this.outputFolderTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTabKeyDown);
            this.outputFolderTextBox.TextChanged += new System.EventHandler(this.ValidateOutputFolder);
            // 
            // addFilesButton
            // 
            resources.ApplyResources(this.addFilesButton, "addFilesButton");
            this.addFilesButton.Name = "addFilesButton";
            this.addFilesButton.UseVisualStyleBackColor = true;
            this.addFilesButton.Click += new System.EventHandler(this.OnConversionListClicked);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.OnExtensionChanged);
            // 
            // infoLabel2
            // 
            resources.ApplyResources(this.infoLabel2, "infoLabel2");
            this.infoLabel2.BackColor = System.Drawing.Color.White;
            this.infoLabel2.Name = "infoLabel2";
            // 
            // presetCombo
            // 
            this.presetCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetCombo.DynamicItemHeight = true;
            resources.ApplyResources(this.presetCombo, "presetCombo");
            this.presetCombo.FormattingEnabled = true;
            this.presetCombo.Line1Font = new System.Drawing.Font("tahoma", 8.1F);
            this.presetCombo.Line2Font = new System.Drawing.Font("tahoma", 7.9F);
            this.presetCombo.MinimumSize = new System.Drawing.Size(560, 0);
            this.presetCombo.Name = "presetCombo";
            this.presetCombo.PreciseHeight = 30;
            // 
            // fileListView
            // 
            this.fileListView.AllowDrop = true;
            this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.pathColumn});
            this.fileListView.ContextMenuStrip = this.listContextMenu;
            this.fileListView.DrawBackgroundImage = true;
            this.fileListView.FullRowSelect = true;
            this.fileListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.fileListView.HideSelection = false;
            resources.ApplyResources(this.fileListView, "fileListView");
            this.fileListView.Name = "fileListView";
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = System.Windows.Forms.View.Details;
            this.fileListView.DoubleClick += new System.EventHandler(this.OnPlaybackTimerTick);
            this.fileListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnFilesDropped);
            this.fileListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnFilesDragEnter);
            this.fileListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseDown);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.presetCombo);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.cancelButton2);
            this.Controls.Add(this.categoryCombo);
            this.Controls.Add(this.outputLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.clearListButton);
            this.Controls.Add(this.browseFolderButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.outputFolderTextBox);
            this.Controls.Add(this.addFilesButton);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.infoLabel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Activated += new System.EventHandler(this.RefreshFileList);
            this.Load += new System.EventHandler(this.OnThemeChanged);
            this.listContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox outputFolderTextBox;
        private AlnoZa.Controls.SkinListView fileListView;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Button removeButton;
        private AlnoZa.Controls.DoubleCombo presetCombo;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader pathColumn;
        private System.Windows.Forms.Button optionsButton;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.ComboBox categoryCombo;
        private System.Windows.Forms.Button cancelButton2;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolTip hintToolTip;
        private System.Windows.Forms.Button addFilesButton;
        private System.Windows.Forms.Button browseFolderButton;
        private System.Windows.Forms.ContextMenuStrip listContextMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenuItem;
        private System.Windows.Forms.ToolStripSeparator secondMenuSeparator;
        private System.Windows.Forms.ToolStripSeparator firstMenuSeparator;
        private System.Windows.Forms.ToolStripSeparator thirdMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem savePlaylistMenuItem;
        private System.Windows.Forms.ToolStripSeparator fifthMenuSeparator;
        private System.Windows.Forms.ToolStripSeparator fourthMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadPlaylistMenuItem;
        private System.Windows.Forms.Label infoLabel2;
        private System.Windows.Forms.Button clearListButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.OpenFileDialog openListDialog;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Timer autoSaveTimer;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.Button moveDownButton;
    }
}
