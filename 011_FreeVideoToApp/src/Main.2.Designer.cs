using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;
using AlnoZa.DialogForms;
using Loader;

namespace FreeVideoToApp
{
	public sealed partial class Main : AlnoZa.AppFx.DvsMain
	{
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.addFilesDialog = new System.Windows.Forms.OpenFileDialog();
			this.listContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.placeholderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.loadListDialog = new System.Windows.Forms.OpenFileDialog();
			this.progressTimer = new System.Windows.Forms.Timer(this.components);
			this.hintToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.downButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.mergeButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.aboutButton = new System.Windows.Forms.Button();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.sizeLabel = new System.Windows.Forms.Label();
			this.categoryBox = new System.Windows.Forms.ComboBox();
			this.durationLabel = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.removeFilesButton = new System.Windows.Forms.Button();
			this.addFilesButton = new System.Windows.Forms.Button();
			this.startButton = new System.Windows.Forms.Button();
			this.browseOutputButton = new System.Windows.Forms.Button();
			this.outputFolderBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.clearListButton = new System.Windows.Forms.Button();
			this.folderLabel = new System.Windows.Forms.Label();
			this.presetCombo = new AlnoZa.Controls.DoubleCombo();
			this.fileList = new AlnoZa.Controls.SkinListView();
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
			this.listContextMenu.Items.AddRange(new ToolStripItem[] {
				this.removeMenuItem,
				this.firstSeparator,
				this.helpMenuItem,
				this.moveUpMenuItem,
				this.moveDownMenuItem,
				this.secondSeparator,
				this.selectAllMenuItem,
				this.thirdSeparator,
				this.propertiesMenuItem,
				this.openMenuItem,
				this.fifthSeparator,
				this.clearMenuItem,
				this.fourthSeparator,
				this.closeMenuItem,
				this.themeMenuItem,
				this.placeholderMenuItem});
			this.listContextMenu.Name = NativeLoader.DecryptString(4478);
			resources.ApplyResources(this.listContextMenu, NativeLoader.DecryptString(4514));
			this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.HandleClosing);
			// 
			// removeMenuItem
			// 
			this.removeMenuItem.Name = NativeLoader.DecryptString(4550);
			resources.ApplyResources(this.removeMenuItem, NativeLoader.DecryptString(4586));
			this.removeMenuItem.Click += new System.EventHandler(this.AddFilesFromDialog);
			// 
			// firstSeparator
			// 
			this.firstSeparator.Name = NativeLoader.DecryptString(4622);
			resources.ApplyResources(this.firstSeparator, NativeLoader.DecryptString(4664));
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Name = NativeLoader.DecryptString(4706);
			resources.ApplyResources(this.helpMenuItem, NativeLoader.DecryptString(4744));
			this.helpMenuItem.Click += new System.EventHandler(this.SelectAllItems);
			// 
			// moveUpMenuItem
			// 
			this.moveUpMenuItem.Name = NativeLoader.DecryptString(4782);
			resources.ApplyResources(this.moveUpMenuItem, NativeLoader.DecryptString(4814));
			this.moveUpMenuItem.Click += new System.EventHandler(this.RemoveSelectedFiles);
			// 
			// moveDownMenuItem
			// 
			this.moveDownMenuItem.Name = NativeLoader.DecryptString(4846);
			resources.ApplyResources(this.moveDownMenuItem, NativeLoader.DecryptString(4884));
			this.moveDownMenuItem.Click += new System.EventHandler(this.SyncSelectionState);
			// 
			// secondSeparator
			// 
			this.secondSeparator.Name = NativeLoader.DecryptString(4922);
			resources.ApplyResources(this.secondSeparator, NativeLoader.DecryptString(4964));
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Name = NativeLoader.DecryptString(5006);
			resources.ApplyResources(this.selectAllMenuItem, NativeLoader.DecryptString(5034));
			this.selectAllMenuItem.Click += new System.EventHandler(this.OnEditConversionItems);
			// 
			// thirdSeparator
			// 
			this.thirdSeparator.Name = NativeLoader.DecryptString(5062);
			resources.ApplyResources(this.thirdSeparator, NativeLoader.DecryptString(5104));
			// 
			// propertiesMenuItem
			// 
			this.propertiesMenuItem.Name = NativeLoader.DecryptString(5146);
			resources.ApplyResources(this.propertiesMenuItem, NativeLoader.DecryptString(5182));
			this.propertiesMenuItem.Click += new System.EventHandler(this.SaveListToFile);
			// 
			// openMenuItem
			// 
			this.openMenuItem.Name = NativeLoader.DecryptString(5218);
			resources.ApplyResources(this.openMenuItem, NativeLoader.DecryptString(5272));
			this.openMenuItem.Click += new System.EventHandler(this.LoadListFromFile);
			// 
			// fifthSeparator
			// 
			this.fifthSeparator.Name = NativeLoader.DecryptString(5326);
			resources.ApplyResources(this.fifthSeparator, NativeLoader.DecryptString(5368));
			// 
			// clearMenuItem
			// 
			this.clearMenuItem.Name = NativeLoader.DecryptString(5410);
			resources.ApplyResources(this.clearMenuItem, NativeLoader.DecryptString(5456));
			this.clearMenuItem.Click += new System.EventHandler(this.PlayVideoFile);
			// 
			// fourthSeparator
			// 
			this.fourthSeparator.Name = NativeLoader.DecryptString(5502);
			resources.ApplyResources(this.fourthSeparator, NativeLoader.DecryptString(5578));
			// 
			// closeMenuItem
			// 
			this.closeMenuItem.Name = NativeLoader.DecryptString(5654);
			resources.ApplyResources(this.closeMenuItem, NativeLoader.DecryptString(5698));
			// 
			// themeMenuItem
			// 
			this.themeMenuItem.Name = NativeLoader.DecryptString(5742);
			resources.ApplyResources(this.themeMenuItem, NativeLoader.DecryptString(5806));
			this.themeMenuItem.Click += new System.EventHandler(this.RestartOnClick);
			// 
			// placeholderMenuItem
			// 
			this.placeholderMenuItem.Name = NativeLoader.DecryptString(5870);
			resources.ApplyResources(this.placeholderMenuItem, NativeLoader.DecryptString(5934));
			this.placeholderMenuItem.Click += new System.EventHandler(this.OnPlaceholderClick);
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = NativeLoader.DecryptString(5998);
			resources.ApplyResources(this.saveDialog, NativeLoader.DecryptString(6010));
			// 
			// loadListDialog
			// 
			resources.ApplyResources(this.loadListDialog, NativeLoader.DecryptString(6050));
			// 
			// progressTimer
			// 
			this.progressTimer.Tick += new System.EventHandler(this.OnTimerTick);
			// 
			// downButton
			// 
			resources.ApplyResources(this.downButton, NativeLoader.DecryptString(6090));
			this.downButton.Name = NativeLoader.DecryptString(6130);
			this.hintToolTip.SetToolTip(this.downButton, resources.GetString(NativeLoader.DecryptString(6170)));
			this.downButton.UseVisualStyleBackColor = true;
			this.downButton.Click += new System.EventHandler(this.OnEditPresets);
			// 
			// addButton
			// 
			resources.ApplyResources(this.addButton, NativeLoader.DecryptString(6226));
			this.addButton.Name = NativeLoader.DecryptString(6254);
			this.hintToolTip.SetToolTip(this.addButton, resources.GetString(NativeLoader.DecryptString(6282)));
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.RebuildFileList);
			// 
			// mergeButton
			// 
			resources.ApplyResources(this.mergeButton, NativeLoader.DecryptString(6326));
			this.mergeButton.Name = NativeLoader.DecryptString(6358);
			this.hintToolTip.SetToolTip(this.mergeButton, resources.GetString(NativeLoader.DecryptString(6390)));
			this.mergeButton.UseVisualStyleBackColor = true;
			this.mergeButton.Click += new System.EventHandler(this.MoveSelectedFiles);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, NativeLoader.DecryptString(6438));
			this.cancelButton.Name = NativeLoader.DecryptString(6466);
			this.hintToolTip.SetToolTip(this.cancelButton, resources.GetString(NativeLoader.DecryptString(6494)));
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.OnBrowseFolderClicked);
			// 
			// aboutButton
			// 
			resources.ApplyResources(this.aboutButton, NativeLoader.DecryptString(6538));
			this.aboutButton.Name = NativeLoader.DecryptString(6566);
			this.hintToolTip.SetToolTip(this.aboutButton, resources.GetString(NativeLoader.DecryptString(6594)));
			this.aboutButton.UseVisualStyleBackColor = true;
			this.aboutButton.Click += new System.EventHandler(this.OnOpenOutputFolderClicked);
			// 
			// refreshTimer
			// 
			this.refreshTimer.Tick += new System.EventHandler(this.ShutdownTimer);
			// 
			// sizeLabel
			// 
			this.sizeLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.sizeLabel, NativeLoader.DecryptString(6638));
			this.sizeLabel.Name = NativeLoader.DecryptString(6668);
			// 
			// categoryBox
			// 
			this.categoryBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.categoryBox, NativeLoader.DecryptString(6698));
			this.categoryBox.FormattingEnabled = true;
			this.categoryBox.Name = NativeLoader.DecryptString(6728);
			this.categoryBox.Text = "";
			this.categoryBox.SelectedIndexChanged += new System.EventHandler(this.OnIdleCheckButtons);
			// 
			// durationLabel
			// 
			resources.ApplyResources(this.durationLabel, NativeLoader.DecryptString(6758));
			this.durationLabel.BackColor = System.Drawing.Color.White;
			this.durationLabel.Name = NativeLoader.DecryptString(6788);
			// 
			// statusLabel
			// 
			this.statusLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.statusLabel, NativeLoader.DecryptString(6818));
			this.statusLabel.Name = NativeLoader.DecryptString(6848);
			// 
			// removeFilesButton
			// 
			resources.ApplyResources(this.removeFilesButton, NativeLoader.DecryptString(6878));
			this.removeFilesButton.Name = NativeLoader.DecryptString(6908);
			this.removeFilesButton.UseVisualStyleBackColor = true;
			this.removeFilesButton.Click += new System.EventHandler(this.ApplyConfiguration);
			// 
			// addFilesButton
			// 
			resources.ApplyResources(this.addFilesButton, NativeLoader.DecryptString(6938));
			this.addFilesButton.Name = NativeLoader.DecryptString(6966);
			this.addFilesButton.UseVisualStyleBackColor = true;
			this.addFilesButton.Click += new System.EventHandler(this.RemoveSelectedFiles);
			// 
			// startButton
			// 
			this.startButton.BackColor = SystemColors.Control;
			resources.ApplyResources(this.startButton, NativeLoader.DecryptString(6994));
			this.startButton.Name = NativeLoader.DecryptString(7026);
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.AddFilesFromDialog);
			// 
			// browseOutputButton
			// 
			resources.ApplyResources(this.browseOutputButton, NativeLoader.DecryptString(7058));
			this.browseOutputButton.Name = NativeLoader.DecryptString(7088);
			this.browseOutputButton.UseVisualStyleBackColor = true;
			this.browseOutputButton.Click += new System.EventHandler(this.OnConvertClicked);
			// 
			// outputFolderBox
			// 
			this.outputFolderBox.BackColor = SystemColors.Window;
			resources.ApplyResources(this.outputFolderBox, NativeLoader.DecryptString(7118));
			this.outputFolderBox.Name = NativeLoader.DecryptString(7154);
			this.outputFolderBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnOutputFolderKeyDown);
			this.outputFolderBox.Leave += new System.EventHandler(this.ValidateOutputFolder);
			// 
			// browseButton
			// 
			resources.ApplyResources(this.browseButton, NativeLoader.DecryptString(7190));
			this.browseButton.Name = NativeLoader.DecryptString(7214);
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.OnEditConversionItems);
			// 
			// clearListButton
			// 
			resources.ApplyResources(this.clearListButton, NativeLoader.DecryptString(7238));
			this.clearListButton.Name = NativeLoader.DecryptString(7274);
			this.clearListButton.UseVisualStyleBackColor = true;
			this.clearListButton.Click += new System.EventHandler(this.OnSaveDialogOpening);
			// 
			// folderLabel
			// 
			resources.ApplyResources(this.folderLabel, NativeLoader.DecryptString(7310));
			this.folderLabel.BackColor = System.Drawing.Color.White;
			this.folderLabel.Name = NativeLoader.DecryptString(7336);
			// 
			// presetCombo
			// 
			this.presetCombo.DrawMode = DrawMode.OwnerDrawVariable;
			this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetCombo.DynamicItemHeight = true;
			resources.ApplyResources(this.presetCombo, NativeLoader.DecryptString(7362));
			this.presetCombo.FormattingEnabled = true;
			this.presetCombo.Line1Font = new Font(NativeLoader.DecryptString(7388), 8.1f);
			this.presetCombo.Line2Font = new Font(NativeLoader.DecryptString(7404), 7.9f);
			this.presetCombo.MaximumSize = new System.Drawing.Size(560, 0);
			this.presetCombo.Name = NativeLoader.DecryptString(7420);
			this.presetCombo.PreciseHeight = 30;
			// 
			// fileList
			// 
			this.fileList.AllowDrop = true;
			this.fileList.Columns.AddRange(new ColumnHeader[] {
				this.nameColumn,
				this.sizeColumn});
			this.fileList.ContextMenuStrip = this.listContextMenu;
			this.fileList.DrawBackgroundImage = true;
			this.fileList.FullRowSelect = true;
			this.fileList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.fileList.HideSelection = false;
			resources.ApplyResources(this.fileList, NativeLoader.DecryptString(7446));
			this.fileList.Name = NativeLoader.DecryptString(7470);
			this.fileList.UseCompatibleStateImageBehavior = false;
			this.fileList.View = System.Windows.Forms.View.Details;
			this.fileList.SelectedIndexChanged += new System.EventHandler(this.OnPollTimerTick);
			this.fileList.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnFileDrop);
			this.fileList.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnFileDragEnter);
			this.fileList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RemoveSelectedItems);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, NativeLoader.DecryptString(7494));
			// 
			// Main
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, NativeLoader.DecryptString(7524));
			this.Controls.Add(this.sizeLabel);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.presetCombo);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.mergeButton);
			this.Controls.Add(this.categoryBox);
			this.Controls.Add(this.durationLabel);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.removeFilesButton);
			this.Controls.Add(this.fileList);
			this.Controls.Add(this.addFilesButton);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.browseOutputButton);
			this.Controls.Add(this.outputFolderBox);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.aboutButton);
			this.Controls.Add(this.clearListButton);
			this.Controls.Add(this.folderLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = NativeLoader.DecryptString(7538);
			this.Activated += new System.EventHandler(this.HandleOpenFiles);
			this.Load += new System.EventHandler(this.HandleFormLoad);
			this.listContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
