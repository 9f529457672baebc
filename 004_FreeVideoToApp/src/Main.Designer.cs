#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Auto-generated InitializeComponent

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.fileOpenDialog = new System.Windows.Forms.OpenFileDialog();
			this.listContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.moveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.savePlaylistMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.actionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportSaveDialog = new System.Windows.Forms.SaveFileDialog();
			this.listOpenDialog = new System.Windows.Forms.OpenFileDialog();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.buttonToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.browseButton = new System.Windows.Forms.Button();
			this.moveDownButton = new System.Windows.Forms.Button();
			this.moveUpButton = new System.Windows.Forms.Button();
			this.actionButton = new System.Windows.Forms.Button();
			this.convertButton = new System.Windows.Forms.Button();
			this.pollTimer = new System.Windows.Forms.Timer(this.components);
			this.themeValueLabel = new System.Windows.Forms.Label();
			this.categoryComboBox = new System.Windows.Forms.ComboBox();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.themePropertyLabel = new System.Windows.Forms.Label();
			this.removeFilesButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.chooseButton = new System.Windows.Forms.Button();
			this.clearButton = new System.Windows.Forms.Button();
			this.outputFolderTextBox = new System.Windows.Forms.TextBox();
			this.processButton = new System.Windows.Forms.Button();
			this.moveUpButton2 = new System.Windows.Forms.Button();
			this.statusLabel = new System.Windows.Forms.Label();
			this.presetCombo = new AlnoZa.Controls.DoubleCombo();
			this.fileListView = new AlnoZa.Controls.SkinListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.pathColumn = new System.Windows.Forms.ColumnHeader();
			this.listContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// fileOpenDialog
			// 
			this.fileOpenDialog.Multiselect = true;
			// 
			// listContextMenu
			// 
			this.listContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					this.clearMenuItem,
																					this.firstSeparator,
																					this.helpMenuItem,
																					this.addMenuItem,
																					this.moveUpMenuItem,
																					this.secondSeparator,
																					this.moveDownMenuItem,
																					this.thirdSeparator,
																					this.selectAllMenuItem,
																					this.savePlaylistMenuItem,
																					this.fifthSeparator,
																					this.actionMenuItem,
																					this.fourthSeparator,
																					this.openMenuItem,
																					this.aboutMenuItem,
																					this.optionsMenuItem});
			this.listContextMenu.Name = StringResources.Resolver.GetString(4478);
			resources.ApplyResources(this.listContextMenu, StringResources.Resolver.GetString(4514));
			this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
			// 
			// clearMenuItem
			// 
			this.clearMenuItem.Name = StringResources.Resolver.GetString(4550);
			resources.ApplyResources(this.clearMenuItem, StringResources.Resolver.GetString(4586));
			this.clearMenuItem.Click += new System.EventHandler(this.HandleAddFilesClick);
			// 
			// firstSeparator
			// 
			this.firstSeparator.Name = StringResources.Resolver.GetString(4622);
			resources.ApplyResources(this.firstSeparator, StringResources.Resolver.GetString(4664));
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Name = StringResources.Resolver.GetString(4706);
			resources.ApplyResources(this.helpMenuItem, StringResources.Resolver.GetString(4744));
			this.helpMenuItem.Click += new System.EventHandler(this.OnHelpClick);
			// 
			// addMenuItem
			// 
			this.addMenuItem.Name = StringResources.Resolver.GetString(4782);
			resources.ApplyResources(this.addMenuItem, StringResources.Resolver.GetString(4814));
			this.addMenuItem.Click += new System.EventHandler(this.HandleItemCommand);
			// 
			// moveUpMenuItem
			// 
			this.moveUpMenuItem.Name = StringResources.Resolver.GetString(4846);
			resources.ApplyResources(this.moveUpMenuItem, StringResources.Resolver.GetString(4884));
			this.moveUpMenuItem.Click += new System.EventHandler(this.HandleSelectionChanged);
			// 
			// secondSeparator
			// 
			this.secondSeparator.Name = StringResources.Resolver.GetString(4922);
			resources.ApplyResources(this.secondSeparator, StringResources.Resolver.GetString(4964));
			// 
			// moveDownMenuItem
			// 
			this.moveDownMenuItem.Name = StringResources.Resolver.GetString(5006);
			resources.ApplyResources(this.moveDownMenuItem, StringResources.Resolver.GetString(5034));
			this.moveDownMenuItem.Click += new System.EventHandler(this.OnAddFilesClick);
			// 
			// thirdSeparator
			// 
			this.thirdSeparator.Name = StringResources.Resolver.GetString(5062);
			resources.ApplyResources(this.thirdSeparator, StringResources.Resolver.GetString(5104));
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Name = StringResources.Resolver.GetString(5146);
			resources.ApplyResources(this.selectAllMenuItem, StringResources.Resolver.GetString(5182));
			this.selectAllMenuItem.Click += new System.EventHandler(this.ExportFileList);
			// 
			// savePlaylistMenuItem
			// 
			this.savePlaylistMenuItem.Name = StringResources.Resolver.GetString(5218);
			resources.ApplyResources(this.savePlaylistMenuItem, StringResources.Resolver.GetString(5272));
			this.savePlaylistMenuItem.Click += new System.EventHandler(this.ImportFileList);
			// 
			// fifthSeparator
			// 
			this.fifthSeparator.Name = StringResources.Resolver.GetString(5326);
			resources.ApplyResources(this.fifthSeparator, StringResources.Resolver.GetString(5368));
			// 
			// actionMenuItem
			// 
			this.actionMenuItem.Name = StringResources.Resolver.GetString(5410);
			resources.ApplyResources(this.actionMenuItem, StringResources.Resolver.GetString(5456));
			this.actionMenuItem.Click += new System.EventHandler(this.OnPreviewClick);
			// 
			// fourthSeparator
			// 
			this.fourthSeparator.Name = StringResources.Resolver.GetString(5502);
			resources.ApplyResources(this.fourthSeparator, StringResources.Resolver.GetString(5578));
			// 
			// openMenuItem
			// 
			this.openMenuItem.Name = StringResources.Resolver.GetString(5654);
			resources.ApplyResources(this.openMenuItem, StringResources.Resolver.GetString(5698));
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Name = StringResources.Resolver.GetString(5742);
			resources.ApplyResources(this.aboutMenuItem, StringResources.Resolver.GetString(5806));
			this.aboutMenuItem.Click += new System.EventHandler(this.OnRestartRequested);
			// 
			// optionsMenuItem
			// 
			this.optionsMenuItem.Name = StringResources.Resolver.GetString(5870);
			resources.ApplyResources(this.optionsMenuItem, StringResources.Resolver.GetString(5934));
			this.optionsMenuItem.Click += new System.EventHandler(this.OnPlaceholderEvent);
			// 
			// reportSaveDialog
			// 
			this.reportSaveDialog.DefaultExt = StringResources.Resolver.GetString(5998);
			resources.ApplyResources(this.reportSaveDialog, StringResources.Resolver.GetString(6010));
			// 
			// listOpenDialog
			// 
			resources.ApplyResources(this.listOpenDialog, StringResources.Resolver.GetString(6050));
			// 
			// refreshTimer
			// 
			this.refreshTimer.Tick += new System.EventHandler(this.OnProgressTick);
			// 
			// browseButton
			// 
			resources.ApplyResources(this.browseButton, StringResources.Resolver.GetString(6090));
			this.browseButton.Name = StringResources.Resolver.GetString(6130);
			this.buttonToolTip.SetToolTip(this.browseButton, resources.GetString(StringResources.Resolver.GetString(6170)));
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.OnEditPresetClicked);
			// 
			// moveDownButton
			// 
			resources.ApplyResources(this.moveDownButton, StringResources.Resolver.GetString(6226));
			this.moveDownButton.Name = StringResources.Resolver.GetString(6254);
			this.buttonToolTip.SetToolTip(this.moveDownButton, resources.GetString(StringResources.Resolver.GetString(6282)));
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new System.EventHandler(this.OnRemoveSelected);
			// 
			// moveUpButton
			// 
			resources.ApplyResources(this.moveUpButton, StringResources.Resolver.GetString(6326));
			this.moveUpButton.Name = StringResources.Resolver.GetString(6358);
			this.buttonToolTip.SetToolTip(this.moveUpButton, resources.GetString(StringResources.Resolver.GetString(6390)));
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new System.EventHandler(this.MoveSelectedFiles);
			// 
			// actionButton
			// 
			resources.ApplyResources(this.actionButton, StringResources.Resolver.GetString(6438));
			this.actionButton.Name = StringResources.Resolver.GetString(6466);
			this.buttonToolTip.SetToolTip(this.actionButton, resources.GetString(StringResources.Resolver.GetString(6494)));
			this.actionButton.UseVisualStyleBackColor = true;
			this.actionButton.Click += new System.EventHandler(this.OnBrowseClick);
			// 
			// convertButton
			// 
			resources.ApplyResources(this.convertButton, StringResources.Resolver.GetString(6538));
			this.convertButton.Name = StringResources.Resolver.GetString(6566);
			this.buttonToolTip.SetToolTip(this.convertButton, resources.GetString(StringResources.Resolver.GetString(6594)));
			this.convertButton.UseVisualStyleBackColor = true;
			this.convertButton.Click += new System.EventHandler(this.OnConvertClick);
			// 
			// pollTimer
			// 
			this.pollTimer.Tick += new System.EventHandler(this.OnStopTimerClick);
			// 
			// themeValueLabel
			// 
			this.themeValueLabel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			resources.ApplyResources(this.themeValueLabel, StringResources.Resolver.GetString(6638));
			this.themeValueLabel.Name = StringResources.Resolver.GetString(6668);
			// 
			// categoryComboBox
			// 
			this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.categoryComboBox, StringResources.Resolver.GetString(6698));
			this.categoryComboBox.FormattingEnabled = true;
			this.categoryComboBox.Name = StringResources.Resolver.GetString(6728);
			this.categoryComboBox.Tag = "";
			this.categoryComboBox.SelectionChangeCommitted += new System.EventHandler(this.OnApplicationIdle);
			// 
			// sizeLabel
			// 
			resources.ApplyResources(this.sizeLabel, StringResources.Resolver.GetString(6758));
			this.sizeLabel.BackColor = System.Drawing.Color.Transparent;
			this.sizeLabel.Name = StringResources.Resolver.GetString(6788);
			// 
			// themePropertyLabel
			// 
			this.themePropertyLabel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			resources.ApplyResources(this.themePropertyLabel, StringResources.Resolver.GetString(6818));
			this.themePropertyLabel.Name = StringResources.Resolver.GetString(6848);
			// 
			// removeFilesButton
			// 
			resources.ApplyResources(this.removeFilesButton, StringResources.Resolver.GetString(6878));
			this.removeFilesButton.Name = StringResources.Resolver.GetString(6908);
			this.removeFilesButton.UseVisualStyleBackColor = true;
			this.removeFilesButton.Click += new System.EventHandler(this.OnOptionsClick);
			// 
			// removeButton
			// 
			resources.ApplyResources(this.removeButton, StringResources.Resolver.GetString(6938));
			this.removeButton.Name = StringResources.Resolver.GetString(6966);
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new System.EventHandler(this.HandleItemCommand);
			// 
			// chooseButton
			// 
			this.chooseButton.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.chooseButton, StringResources.Resolver.GetString(6994));
			this.chooseButton.Name = StringResources.Resolver.GetString(7026);
			this.chooseButton.UseVisualStyleBackColor = true;
			this.chooseButton.Click += new System.EventHandler(this.HandleAddFilesClick);
			// 
			// clearButton
			// 
			resources.ApplyResources(this.clearButton, StringResources.Resolver.GetString(7058));
			this.clearButton.Name = StringResources.Resolver.GetString(7088);
			this.clearButton.UseVisualStyleBackColor = true;
			this.clearButton.Click += new System.EventHandler(this.RunConversionWorkflow);
			// 
			// outputFolderTextBox
			// 
			this.outputFolderTextBox.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.outputFolderTextBox, StringResources.Resolver.GetString(7118));
			this.outputFolderTextBox.Name = StringResources.Resolver.GetString(7154);
			this.outputFolderTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnOutputFolderKeyUp);
			this.outputFolderTextBox.Leave += new System.EventHandler(this.ValidateOutputFolder);
			// 
			// processButton
			// 
			resources.ApplyResources(this.processButton, StringResources.Resolver.GetString(7190));
			this.processButton.Name = StringResources.Resolver.GetString(7214);
			this.processButton.UseVisualStyleBackColor = true;
			this.processButton.Click += new System.EventHandler(this.OnAddFilesClick);
			// 
			// moveUpButton2
			// 
			resources.ApplyResources(this.moveUpButton2, StringResources.Resolver.GetString(7238));
			this.moveUpButton2.Name = StringResources.Resolver.GetString(7274);
			this.moveUpButton2.UseVisualStyleBackColor = true;
			this.moveUpButton2.Click += new System.EventHandler(this.OnOutputExtensionChanged);
			// 
			// statusLabel
			// 
			resources.ApplyResources(this.statusLabel, StringResources.Resolver.GetString(7310));
			this.statusLabel.BackColor = System.Drawing.Color.Transparent;
			this.statusLabel.Name = StringResources.Resolver.GetString(7336);
			// 
			// presetCombo
			// 
			this.presetCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetCombo.DynamicItemHeight = true;
			resources.ApplyResources(this.presetCombo, StringResources.Resolver.GetString(7362));
			this.presetCombo.FormattingEnabled = true;
			this.presetCombo.Line1Font = new System.Drawing.Font(StringResources.Resolver.GetString(7388), 8.1f);
			this.presetCombo.Line2Font = new System.Drawing.Font(StringResources.Resolver.GetString(7404), 7.9f);
			this.presetCombo.MinimumSize = new System.Drawing.Size(560, 0);
			this.presetCombo.Name = StringResources.Resolver.GetString(7420);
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
			resources.ApplyResources(this.fileListView, StringResources.Resolver.GetString(7446));
			this.fileListView.Name = StringResources.Resolver.GetString(7470);
			this.fileListView.UseCompatibleStateImageBehavior = false;
			this.fileListView.View = System.Windows.Forms.View.Details;
			this.fileListView.SelectedIndexChanged += new System.EventHandler(this.HandleTimerTick);
			this.fileListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnFilesDropped);
			this.fileListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
			this.fileListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMoveUpClick);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, StringResources.Resolver.GetString(7494));
			// 
			// Main
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, StringResources.Resolver.GetString(7524));
			this.Controls.Add(this.themeValueLabel);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.presetCombo);
			this.Controls.Add(this.moveDownButton);
			this.Controls.Add(this.moveUpButton);
			this.Controls.Add(this.categoryComboBox);
			this.Controls.Add(this.sizeLabel);
			this.Controls.Add(this.themePropertyLabel);
			this.Controls.Add(this.removeFilesButton);
			this.Controls.Add(this.fileListView);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.chooseButton);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.outputFolderTextBox);
			this.Controls.Add(this.processButton);
			this.Controls.Add(this.actionButton);
			this.Controls.Add(this.convertButton);
			this.Controls.Add(this.moveUpButton2);
			this.Controls.Add(this.statusLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = StringResources.Resolver.GetString(7538);
			this.Activated += new System.EventHandler(this.AddSelectedFiles);
			this.Load += new System.EventHandler(this.ApplyThemeOnLoad);
			this.listContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
