/*
 * Creates the main form's controls, context menu, dialogs and timers, sets their properties from
 * resources, and wires their event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.PlayerApi;
using AlnoZa.AVInfo;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using System.Text;
using System.Xml.XPath;
using System.Threading;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp {
	public sealed partial class Main : DvsMain {
		/// <summary>
		/// Layout stays suspended while every control is configured, then one PerformLayout runs
		/// after all properties are applied.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
			this.folderBrowserDialog = new FolderBrowserDialog();
			this.openFileDialog = new OpenFileDialog();
			this.listContextMenu = new ContextMenuStrip(this.components);
			this.addFilesMenuItem = new ToolStripMenuItem();
			this.firstMenuSeparator = new ToolStripSeparator();
			this.aboutMenuItem = new ToolStripMenuItem();
			this.playMenuItem = new ToolStripMenuItem();
			this.moveUpMenuItem = new ToolStripMenuItem();
			this.secondMenuSeparator = new ToolStripSeparator();
			this.moveDownMenuItem = new ToolStripMenuItem();
			this.thirdMenuSeparator = new ToolStripSeparator();
			this.optionsMenuItem = new ToolStripMenuItem();
			this.saveMenuItem = new ToolStripMenuItem();
			this.fifthMenuSeparator = new ToolStripSeparator();
			this.audioTrackMenuItem = new ToolStripMenuItem();
			this.fourthMenuSeparator = new ToolStripSeparator();
			this.helpMenuItem = new ToolStripMenuItem();
			this.exitMenuItem = new ToolStripMenuItem();
			this.updateMenuItem = new ToolStripMenuItem();
			this.saveFileDialog = new SaveFileDialog();
			this.addFilesDialog = new OpenFileDialog();
			this.animationTimer = new System.Windows.Forms.Timer(this.components);
			this.helpToolTip = new ToolTip(this.components);
			this.secondaryImageButton = new Button();
			this.convertButton = new Button();
			this.mergeButton = new Button();
			this.secondaryButton = new Button();
			this.closeButton = new Button();
			this.offerTimer = new System.Windows.Forms.Timer(this.components);
			this.captionLabel = new Label();
			this.categoryCombo = new ComboBox();
			this.presetLabel = new Label();
			this.statusLabel = new Label();
			this.removeButton = new Button();
			this.addButton = new Button();
			this.outputBrowseButton = new Button();
			this.clearButton = new Button();
			this.outputFolderTextBox = new TextBox();
			this.moveDownButton = new Button();
			this.moveUpButton = new Button();
			this.infoLabel = new Label();
			this.presetCombo = new DoubleCombo();
			this.fileListView = new SkinListView();
			this.firstColumnHeader = new ColumnHeader();
			this.secondColumnHeader = new ColumnHeader();
			this.listContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// openFileDialog
			// 
			this.openFileDialog.Multiselect = true;
			// 
			// listContextMenu
			// 
			this.listContextMenu.Items.AddRange(new ToolStripItem[] {
				this.addFilesMenuItem,
				this.firstMenuSeparator,
				this.aboutMenuItem,
				this.playMenuItem,
				this.moveUpMenuItem,
				this.secondMenuSeparator,
				this.moveDownMenuItem,
				this.thirdMenuSeparator,
				this.optionsMenuItem,
				this.saveMenuItem,
				this.fifthMenuSeparator,
				this.audioTrackMenuItem,
				this.fourthMenuSeparator,
				this.helpMenuItem,
				this.exitMenuItem,
				this.updateMenuItem});
			this.listContextMenu.Name = ResourceLookup.GetString(4478);
			resources.ApplyResources(this.listContextMenu, ResourceLookup.GetString(4514));
			this.listContextMenu.Opening += new CancelEventHandler(this.OnFormClosing2);
			// 
			// addFilesMenuItem
			// 
			this.addFilesMenuItem.Name = ResourceLookup.GetString(4550);
			resources.ApplyResources(this.addFilesMenuItem, ResourceLookup.GetString(4586));
			this.addFilesMenuItem.Click += new EventHandler(this.AddFilesFromDialog);
			// 
			// firstMenuSeparator
			// 
			this.firstMenuSeparator.Name = ResourceLookup.GetString(4622);
			resources.ApplyResources(this.firstMenuSeparator, ResourceLookup.GetString(4664));
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Name = ResourceLookup.GetString(4706);
			resources.ApplyResources(this.aboutMenuItem, ResourceLookup.GetString(4744));
			this.aboutMenuItem.Click += new EventHandler(this.CheckAllItems);
			// 
			// playMenuItem
			// 
			this.playMenuItem.Name = ResourceLookup.GetString(4782);
			resources.ApplyResources(this.playMenuItem, ResourceLookup.GetString(4814));
			this.playMenuItem.Click += new EventHandler(this.PlayNextItem);
			// 
			// moveUpMenuItem
			// 
			this.moveUpMenuItem.Name = ResourceLookup.GetString(4846);
			resources.ApplyResources(this.moveUpMenuItem, ResourceLookup.GetString(4884));
			this.moveUpMenuItem.Click += new EventHandler(this.RebuildFileList);
			// 
			// secondMenuSeparator
			// 
			this.secondMenuSeparator.Name = ResourceLookup.GetString(4922);
			resources.ApplyResources(this.secondMenuSeparator, ResourceLookup.GetString(4964));
			// 
			// moveDownMenuItem
			// 
			this.moveDownMenuItem.Name = ResourceLookup.GetString(5006);
			resources.ApplyResources(this.moveDownMenuItem, ResourceLookup.GetString(5034));
			this.moveDownMenuItem.Click += new EventHandler(this.OnShowConversionDialog);
			// 
			// thirdMenuSeparator
			// 
			this.thirdMenuSeparator.Name = ResourceLookup.GetString(5062);
			resources.ApplyResources(this.thirdMenuSeparator, ResourceLookup.GetString(5104));
			// 
			// optionsMenuItem
			// 
			this.optionsMenuItem.Name = ResourceLookup.GetString(5146);
			resources.ApplyResources(this.optionsMenuItem, ResourceLookup.GetString(5182));
			this.optionsMenuItem.Click += new EventHandler(this.ExportLog);
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.Name = ResourceLookup.GetString(5218);
			resources.ApplyResources(this.saveMenuItem, ResourceLookup.GetString(5272));
			this.saveMenuItem.Click += new EventHandler(this.OnImportFileListClick);
			// 
			// fifthMenuSeparator
			// 
			this.fifthMenuSeparator.Name = ResourceLookup.GetString(5326);
			resources.ApplyResources(this.fifthMenuSeparator, ResourceLookup.GetString(5368));
			// 
			// audioTrackMenuItem
			// 
			this.audioTrackMenuItem.Name = ResourceLookup.GetString(5410);
			resources.ApplyResources(this.audioTrackMenuItem, ResourceLookup.GetString(5456));
			this.audioTrackMenuItem.Click += new EventHandler(this.TogglePlayback);
			// 
			// fourthMenuSeparator
			// 
			this.fourthMenuSeparator.Name = ResourceLookup.GetString(5502);
			resources.ApplyResources(this.fourthMenuSeparator, ResourceLookup.GetString(5578));
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Name = ResourceLookup.GetString(5654);
			resources.ApplyResources(this.helpMenuItem, ResourceLookup.GetString(5698));
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Name = ResourceLookup.GetString(5742);
			resources.ApplyResources(this.exitMenuItem, ResourceLookup.GetString(5806));
			this.exitMenuItem.Click += new EventHandler(this.OnExitClick);
			// 
			// updateMenuItem
			// 
			this.updateMenuItem.Name = ResourceLookup.GetString(5870);
			resources.ApplyResources(this.updateMenuItem, ResourceLookup.GetString(5934));
			this.updateMenuItem.Click += new EventHandler(this.HandleBlankEvent);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = ResourceLookup.GetString(5998);
			resources.ApplyResources(this.saveFileDialog, ResourceLookup.GetString(6010));
			// 
			// addFilesDialog
			// 
			resources.ApplyResources(this.addFilesDialog, ResourceLookup.GetString(6050));
			// 
			// animationTimer
			// 
			this.animationTimer.Tick += new EventHandler(this.OnTimerTick);
			// 
			// secondaryImageButton
			// 
			resources.ApplyResources(this.secondaryImageButton, ResourceLookup.GetString(6090));
			this.secondaryImageButton.Name = ResourceLookup.GetString(6130);
			this.helpToolTip.SetToolTip(this.secondaryImageButton, resources.GetString(ResourceLookup.GetString(6170)));
			this.secondaryImageButton.UseVisualStyleBackColor = true;
			this.secondaryImageButton.Click += new EventHandler(this.OnEditPresets);
			// 
			// convertButton
			// 
			resources.ApplyResources(this.convertButton, ResourceLookup.GetString(6226));
			this.convertButton.Name = ResourceLookup.GetString(6254);
			this.helpToolTip.SetToolTip(this.convertButton, resources.GetString(ResourceLookup.GetString(6282)));
			this.convertButton.UseVisualStyleBackColor = true;
			this.convertButton.Click += new EventHandler(this.OnConvertClick);
			// 
			// mergeButton
			// 
			resources.ApplyResources(this.mergeButton, ResourceLookup.GetString(6326));
			this.mergeButton.Name = ResourceLookup.GetString(6358);
			this.helpToolTip.SetToolTip(this.mergeButton, resources.GetString(ResourceLookup.GetString(6390)));
			this.mergeButton.UseVisualStyleBackColor = true;
			this.mergeButton.Click += new EventHandler(this.OnMoveSelection);
			// 
			// secondaryButton
			// 
			resources.ApplyResources(this.secondaryButton, ResourceLookup.GetString(6438));
			this.secondaryButton.Name = ResourceLookup.GetString(6466);
			this.helpToolTip.SetToolTip(this.secondaryButton, resources.GetString(ResourceLookup.GetString(6494)));
			this.secondaryButton.UseVisualStyleBackColor = true;
			this.secondaryButton.Click += new EventHandler(this.OnBrowseClick);
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, ResourceLookup.GetString(6538));
			this.closeButton.Name = ResourceLookup.GetString(6566);
			this.helpToolTip.SetToolTip(this.closeButton, resources.GetString(ResourceLookup.GetString(6594)));
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.OnOpenFolderClick);
			// 
			// offerTimer
			// 
			this.offerTimer.Tick += new EventHandler(this.OnPollTimerTick);
			// 
			// captionLabel
			// 
			this.captionLabel.BackColor = Color.Transparent;
			resources.ApplyResources(this.captionLabel, ResourceLookup.GetString(6638));
			this.captionLabel.Name = ResourceLookup.GetString(6668);
			// 
			// categoryCombo
			// 
			this.categoryCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.categoryCombo, ResourceLookup.GetString(6698));
			this.categoryCombo.FormattingEnabled = true;
			this.categoryCombo.Name = ResourceLookup.GetString(6728);
			this.categoryCombo.Tag = "";
			this.categoryCombo.SelectedIndexChanged += new EventHandler(this.UpdateButtonsState);
			// 
			// presetLabel
			// 
			resources.ApplyResources(this.presetLabel, ResourceLookup.GetString(6758));
			this.presetLabel.BackColor = SystemColors.Control;
			this.presetLabel.Name = ResourceLookup.GetString(6788);
			// 
			// statusLabel
			// 
			this.statusLabel.BackColor = Color.Transparent;
			resources.ApplyResources(this.statusLabel, ResourceLookup.GetString(6818));
			this.statusLabel.Name = ResourceLookup.GetString(6848);
			// 
			// removeButton
			// 
			resources.ApplyResources(this.removeButton, ResourceLookup.GetString(6878));
			this.removeButton.Name = ResourceLookup.GetString(6908);
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new EventHandler(this.OnSaveSettings);
			// 
			// addButton
			// 
			resources.ApplyResources(this.addButton, ResourceLookup.GetString(6938));
			this.addButton.Name = ResourceLookup.GetString(6966);
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new EventHandler(this.PlayNextItem);
			// 
			// outputBrowseButton
			// 
			this.outputBrowseButton.BackColor = SystemColors.ButtonFace;
			resources.ApplyResources(this.outputBrowseButton, ResourceLookup.GetString(6994));
			this.outputBrowseButton.Name = ResourceLookup.GetString(7026);
			this.outputBrowseButton.UseVisualStyleBackColor = true;
			this.outputBrowseButton.Click += new EventHandler(this.AddFilesFromDialog);
			// 
			// clearButton
			// 
			resources.ApplyResources(this.clearButton, ResourceLookup.GetString(7058));
			this.clearButton.Name = ResourceLookup.GetString(7088);
			this.clearButton.UseVisualStyleBackColor = true;
			this.clearButton.Click += new EventHandler(this.OnPrepareConversionItems);
			// 
			// outputFolderTextBox
			// 
			this.outputFolderTextBox.BackColor = SystemColors.Window;
			resources.ApplyResources(this.outputFolderTextBox, ResourceLookup.GetString(7118));
			this.outputFolderTextBox.Name = ResourceLookup.GetString(7154);
			this.outputFolderTextBox.KeyDown += new KeyEventHandler(this.OnOutputFolderKeyDown);
			this.outputFolderTextBox.Leave += new EventHandler(this.ValidateOutputFolder);
			// 
			// moveDownButton
			// 
			resources.ApplyResources(this.moveDownButton, ResourceLookup.GetString(7190));
			this.moveDownButton.Name = ResourceLookup.GetString(7214);
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new EventHandler(this.OnShowConversionDialog);
			// 
			// moveUpButton
			// 
			resources.ApplyResources(this.moveUpButton, ResourceLookup.GetString(7238));
			this.moveUpButton.Name = ResourceLookup.GetString(7274);
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new EventHandler(this.OnSaveFileDialogOpening);
			// 
			// infoLabel
			// 
			resources.ApplyResources(this.infoLabel, ResourceLookup.GetString(7310));
			this.infoLabel.BackColor = SystemColors.Control;
			this.infoLabel.Name = ResourceLookup.GetString(7336);
			// 
			// presetCombo
			// 
			this.presetCombo.DrawMode = DrawMode.OwnerDrawVariable;
			this.presetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.presetCombo.DynamicItemHeight = true;
			resources.ApplyResources(this.presetCombo, ResourceLookup.GetString(7362));
			this.presetCombo.FormattingEnabled = true;
			this.presetCombo.Line1Font = new Font(ResourceLookup.GetString(7388), 8.1f);
			this.presetCombo.Line2Font = new Font(ResourceLookup.GetString(7404), 7.9f);
			this.presetCombo.MaximumSize = new Size(560, 0);
			this.presetCombo.Name = ResourceLookup.GetString(7420);
			this.presetCombo.PreciseHeight = 30;
			// 
			// fileListView
			// 
			this.fileListView.AllowDrop = true;
			this.fileListView.Columns.AddRange(new ColumnHeader[] {
				this.firstColumnHeader,
				this.secondColumnHeader});
			this.fileListView.ContextMenuStrip = this.listContextMenu;
			this.fileListView.DrawBackgroundImage = true;
			this.fileListView.FullRowSelect = true;
			this.fileListView.HeaderStyle = ColumnHeaderStyle.None;
			this.fileListView.HideSelection = false;
			resources.ApplyResources(this.fileListView, ResourceLookup.GetString(7446));
			this.fileListView.Name = ResourceLookup.GetString(7470);
			this.fileListView.UseCompatibleStateImageBehavior = false;
			this.fileListView.View = View.Details;
			this.fileListView.SelectedIndexChanged += new EventHandler(this.OnRefreshTimerTick);
			this.fileListView.DragDrop += new DragEventHandler(this.OnFilesDropped);
			this.fileListView.DragEnter += new DragEventHandler(this.OnDragEnter);
			this.fileListView.MouseDoubleClick += new MouseEventHandler(this.SelectLastItem);
			// 
			// firstColumnHeader
			// 
			resources.ApplyResources(this.firstColumnHeader, ResourceLookup.GetString(7494));
			// 
			// Main
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, ResourceLookup.GetString(7524));
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.secondaryImageButton);
			this.Controls.Add(this.presetCombo);
			this.Controls.Add(this.convertButton);
			this.Controls.Add(this.mergeButton);
			this.Controls.Add(this.categoryCombo);
			this.Controls.Add(this.presetLabel);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.fileListView);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.outputBrowseButton);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.outputFolderTextBox);
			this.Controls.Add(this.moveDownButton);
			this.Controls.Add(this.secondaryButton);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.moveUpButton);
			this.Controls.Add(this.infoLabel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = ResourceLookup.GetString(7538);
			this.Activated += new EventHandler(this.AddStartupFiles);
			this.Load += new EventHandler(this.ApplyThemeToForm);
			this.listContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
