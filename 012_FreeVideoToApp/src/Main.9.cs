/*
 * Builds the main window's menu, dialogs, timers, buttons, combo boxes and file list, applies
 * their resources and attaches their event handlers.
 */
namespace FreeVideoToApp
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using AlnoZa.AppFx;
	using AlnoZa.Controls;

	/// <summary>
	/// Application main class. 	
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Form and menu layout stay suspended from the start until every control is configured and
		/// added.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
			addFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			themeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			languageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			websiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			updateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			loadTimer = new System.Windows.Forms.Timer(components);
			toolTip = new System.Windows.Forms.ToolTip(components);
			convertButton = new System.Windows.Forms.Button();
			settingsButton = new System.Windows.Forms.Button();
			aboutButton = new System.Windows.Forms.Button();
			startButton = new System.Windows.Forms.Button();
			closeButton = new System.Windows.Forms.Button();
			refreshTimer = new System.Windows.Forms.Timer(components);
			captionLabel = new System.Windows.Forms.Label();
			categoryComboBox = new System.Windows.Forms.ComboBox();
			outputLabel = new System.Windows.Forms.Label();
			hintLabel = new System.Windows.Forms.Label();
			removeButton = new System.Windows.Forms.Button();
			addButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			browseButton = new System.Windows.Forms.Button();
			outputFolderBox = new System.Windows.Forms.TextBox();
			convertButton2 = new System.Windows.Forms.Button();
			clearButton = new System.Windows.Forms.Button();
			statusLabel = new System.Windows.Forms.Label();
			presetComboBox = new AlnoZa.Controls.DoubleCombo();
			fileListView = new AlnoZa.Controls.SkinListView();
			nameColumn = new System.Windows.Forms.ColumnHeader();
			sizeColumn = new System.Windows.Forms.ColumnHeader();
			contextMenu.SuspendLayout();
			SuspendLayout();
			openFileDialog.Multiselect = true;
			contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				addFilesMenuItem,
				menuSeparator1,
				helpMenuItem,
				removeMenuItem,
				clearMenuItem,
				menuSeparator2,
				optionsMenuItem,
				menuSeparator3,
				exitMenuItem,
				themeMenuItem,
				menuSeparator5,
				aboutMenuItem,
				menuSeparator4,
				languageMenuItem,
				websiteMenuItem,
				updateMenuItem });
			contextMenu.Name = ResourceStrings.ResourceKeys.GetString(4478);
			resources.ApplyResources(contextMenu, ResourceStrings.ResourceKeys.GetString(4514));
			contextMenu.Opening += new System.ComponentModel.CancelEventHandler(OnFormClosingNoOp);
			addFilesMenuItem.Name = ResourceStrings.ResourceKeys.GetString(4550);
			resources.ApplyResources(addFilesMenuItem, ResourceStrings.ResourceKeys.GetString(4586));
			addFilesMenuItem.Click += new System.EventHandler(AddFilesFromDialog);
			menuSeparator1.Name = ResourceStrings.ResourceKeys.GetString(4622);
			resources.ApplyResources(menuSeparator1, ResourceStrings.ResourceKeys.GetString(4664));
			helpMenuItem.Name = ResourceStrings.ResourceKeys.GetString(4706);
			resources.ApplyResources(helpMenuItem, ResourceStrings.ResourceKeys.GetString(4744));
			helpMenuItem.Click += new System.EventHandler(CheckAllItems);
			removeMenuItem.Name = ResourceStrings.ResourceKeys.GetString(4782);
			resources.ApplyResources(removeMenuItem, ResourceStrings.ResourceKeys.GetString(4814));
			removeMenuItem.Click += new System.EventHandler(ProcessListUpdates);
			clearMenuItem.Name = ResourceStrings.ResourceKeys.GetString(4846);
			resources.ApplyResources(clearMenuItem, ResourceStrings.ResourceKeys.GetString(4884));
			clearMenuItem.Click += new System.EventHandler(UpdateListState);
			menuSeparator2.Name = ResourceStrings.ResourceKeys.GetString(4922);
			resources.ApplyResources(menuSeparator2, ResourceStrings.ResourceKeys.GetString(4964));
			optionsMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5006);
			resources.ApplyResources(optionsMenuItem, ResourceStrings.ResourceKeys.GetString(5034));
			optionsMenuItem.Click += new System.EventHandler(OnShowConversionQueue);
			menuSeparator3.Name = ResourceStrings.ResourceKeys.GetString(5062);
			resources.ApplyResources(menuSeparator3, ResourceStrings.ResourceKeys.GetString(5104));
			exitMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5146);
			resources.ApplyResources(exitMenuItem, ResourceStrings.ResourceKeys.GetString(5182));
			exitMenuItem.Click += new System.EventHandler(SaveListToFile);
			themeMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5218);
			resources.ApplyResources(themeMenuItem, ResourceStrings.ResourceKeys.GetString(5272));
			themeMenuItem.Click += new System.EventHandler(LoadListFromFile);
			menuSeparator5.Name = ResourceStrings.ResourceKeys.GetString(5326);
			resources.ApplyResources(menuSeparator5, ResourceStrings.ResourceKeys.GetString(5368));
			aboutMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5410);
			resources.ApplyResources(aboutMenuItem, ResourceStrings.ResourceKeys.GetString(5456));
			aboutMenuItem.Click += new System.EventHandler(OnPlayButtonClick);
			menuSeparator4.Name = ResourceStrings.ResourceKeys.GetString(5502);
			resources.ApplyResources(menuSeparator4, ResourceStrings.ResourceKeys.GetString(5578));
			languageMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5654);
			resources.ApplyResources(languageMenuItem, ResourceStrings.ResourceKeys.GetString(5698));
			websiteMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5742);
			resources.ApplyResources(websiteMenuItem, ResourceStrings.ResourceKeys.GetString(5806));
			websiteMenuItem.Click += new System.EventHandler(OnRestartClick);
			updateMenuItem.Name = ResourceStrings.ResourceKeys.GetString(5870);
			resources.ApplyResources(updateMenuItem, ResourceStrings.ResourceKeys.GetString(5934));
			updateMenuItem.Click += new System.EventHandler(OnEmptyHandler);
			saveFileDialog.DefaultExt = ResourceStrings.ResourceKeys.GetString(5998);
			resources.ApplyResources(saveFileDialog, ResourceStrings.ResourceKeys.GetString(6010));
			resources.ApplyResources(openFileDialog2, ResourceStrings.ResourceKeys.GetString(6050));
			loadTimer.Tick += new System.EventHandler(OnProgressTimerTick);
			resources.ApplyResources(convertButton, ResourceStrings.ResourceKeys.GetString(6090));
			convertButton.Name = ResourceStrings.ResourceKeys.GetString(6130);
			toolTip.SetToolTip(convertButton, resources.GetString(ResourceStrings.ResourceKeys.GetString(6170)));
			convertButton.UseVisualStyleBackColor = true;
			convertButton.Click += new System.EventHandler(OnEditPresets);
			resources.ApplyResources(settingsButton, ResourceStrings.ResourceKeys.GetString(6226));
			settingsButton.Name = ResourceStrings.ResourceKeys.GetString(6254);
			toolTip.SetToolTip(settingsButton, resources.GetString(ResourceStrings.ResourceKeys.GetString(6282)));
			settingsButton.UseVisualStyleBackColor = true;
			settingsButton.Click += new System.EventHandler(OnDeleteSelectedFiles);
			resources.ApplyResources(aboutButton, ResourceStrings.ResourceKeys.GetString(6326));
			aboutButton.Name = ResourceStrings.ResourceKeys.GetString(6358);
			toolTip.SetToolTip(aboutButton, resources.GetString(ResourceStrings.ResourceKeys.GetString(6390)));
			aboutButton.UseVisualStyleBackColor = true;
			aboutButton.Click += new System.EventHandler(OnMoveSelectedDown);
			resources.ApplyResources(startButton, ResourceStrings.ResourceKeys.GetString(6438));
			startButton.Name = ResourceStrings.ResourceKeys.GetString(6466);
			toolTip.SetToolTip(startButton, resources.GetString(ResourceStrings.ResourceKeys.GetString(6494)));
			startButton.UseVisualStyleBackColor = true;
			startButton.Click += new System.EventHandler(OnBrowseFolderClick);
			resources.ApplyResources(closeButton, ResourceStrings.ResourceKeys.GetString(6538));
			closeButton.Name = ResourceStrings.ResourceKeys.GetString(6566);
			toolTip.SetToolTip(closeButton, resources.GetString(ResourceStrings.ResourceKeys.GetString(6594)));
			closeButton.UseVisualStyleBackColor = true;
			closeButton.Click += new System.EventHandler(OnOpenFolderClick);
			refreshTimer.Tick += new System.EventHandler(OnRefreshTimerTick);
			captionLabel.BackColor = GetLabelBackColor();
			resources.ApplyResources(captionLabel, ResourceStrings.ResourceKeys.GetString(6638));
			captionLabel.Name = ResourceStrings.ResourceKeys.GetString(6668);
			categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(categoryComboBox, ResourceStrings.ResourceKeys.GetString(6698));
			categoryComboBox.FormattingEnabled = true;
			categoryComboBox.Name = ResourceStrings.ResourceKeys.GetString(6728);
			categoryComboBox.Tag = "";
			categoryComboBox.SelectedIndexChanged += new System.EventHandler(UpdateButtonStates);
			resources.ApplyResources(outputLabel, ResourceStrings.ResourceKeys.GetString(6758));
			outputLabel.BackColor = GetStatusBackColor();
			outputLabel.Name = ResourceStrings.ResourceKeys.GetString(6788);
			hintLabel.BackColor = GetLabelBackColor();
			resources.ApplyResources(hintLabel, ResourceStrings.ResourceKeys.GetString(6818));
			hintLabel.Name = ResourceStrings.ResourceKeys.GetString(6848);
			resources.ApplyResources(removeButton, ResourceStrings.ResourceKeys.GetString(6878));
			removeButton.Name = ResourceStrings.ResourceKeys.GetString(6908);
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += new System.EventHandler(SaveConfiguration);
			resources.ApplyResources(addButton, ResourceStrings.ResourceKeys.GetString(6938));
			addButton.Name = ResourceStrings.ResourceKeys.GetString(6966);
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new System.EventHandler(ProcessListUpdates);
			cancelButton.BackColor = GetButtonBackColor();
			resources.ApplyResources(cancelButton, ResourceStrings.ResourceKeys.GetString(6994));
			cancelButton.Name = ResourceStrings.ResourceKeys.GetString(7026);
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += new System.EventHandler(AddFilesFromDialog);
			resources.ApplyResources(browseButton, ResourceStrings.ResourceKeys.GetString(7058));
			browseButton.Name = ResourceStrings.ResourceKeys.GetString(7088);
			browseButton.UseVisualStyleBackColor = true;
			browseButton.Click += new System.EventHandler(OnPrepareConversion);
			outputFolderBox.BackColor = GetTextBoxBackColor();
			resources.ApplyResources(outputFolderBox, ResourceStrings.ResourceKeys.GetString(7118));
			outputFolderBox.Name = ResourceStrings.ResourceKeys.GetString(7154);
			outputFolderBox.KeyDown += new System.Windows.Forms.KeyEventHandler(OnPathKeyDown);
			outputFolderBox.Leave += new System.EventHandler(ApplyOutputFolder);
			resources.ApplyResources(convertButton2, ResourceStrings.ResourceKeys.GetString(7190));
			convertButton2.Name = ResourceStrings.ResourceKeys.GetString(7214);
			convertButton2.UseVisualStyleBackColor = true;
			convertButton2.Click += new System.EventHandler(OnShowConversionQueue);
			resources.ApplyResources(clearButton, ResourceStrings.ResourceKeys.GetString(7238));
			clearButton.Name = ResourceStrings.ResourceKeys.GetString(7274);
			clearButton.UseVisualStyleBackColor = true;
			clearButton.Click += new System.EventHandler(PrepareSaveDialog);
			resources.ApplyResources(statusLabel, ResourceStrings.ResourceKeys.GetString(7310));
			statusLabel.BackColor = GetStatusBackColor();
			statusLabel.Name = ResourceStrings.ResourceKeys.GetString(7336);
			presetComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			presetComboBox.DynamicItemHeight = true;
			resources.ApplyResources(presetComboBox, ResourceStrings.ResourceKeys.GetString(7362));
			presetComboBox.FormattingEnabled = true;
			presetComboBox.Line1Font = new System.Drawing.Font(ResourceStrings.ResourceKeys.GetString(7388), 8.1f);
			presetComboBox.Line2Font = new System.Drawing.Font(ResourceStrings.ResourceKeys.GetString(7404), 7.9f);
			presetComboBox.MaximumSize = new System.Drawing.Size(560, 0);
			presetComboBox.Name = ResourceStrings.ResourceKeys.GetString(7420);
			presetComboBox.PreciseHeight = 30;
			fileListView.AllowDrop = true;
			fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				nameColumn,
				sizeColumn });
			fileListView.ContextMenuStrip = contextMenu;
			fileListView.DrawBackgroundImage = true;
			fileListView.FullRowSelect = true;
			fileListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			fileListView.HideSelection = false;
			resources.ApplyResources(fileListView, ResourceStrings.ResourceKeys.GetString(7446));
			fileListView.Name = ResourceStrings.ResourceKeys.GetString(7470);
			fileListView.UseCompatibleStateImageBehavior = false;
			fileListView.View = System.Windows.Forms.View.Details;
			fileListView.DoubleClick += new System.EventHandler(OnRefreshTick);
			fileListView.DragDrop += new System.Windows.Forms.DragEventHandler(OnFilesDropped);
			fileListView.DragEnter += new System.Windows.Forms.DragEventHandler(OnFileDragEnter);
			fileListView.MouseDown += new System.Windows.Forms.MouseEventHandler(OnPlaylistMouseDown);
			resources.ApplyResources(nameColumn, ResourceStrings.ResourceKeys.GetString(7494));
			SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.None);
			resources.ApplyResources(this, ResourceStrings.ResourceKeys.GetString(7524));
			AddControl(GetControls(this), captionLabel);
			AddControl(GetControls(this), convertButton);
			AddControl(GetControls(this), presetComboBox);
			AddControl(GetControls(this), settingsButton);
			AddControl(GetControls(this), aboutButton);
			AddControl(GetControls(this), categoryComboBox);
			AddControl(GetControls(this), outputLabel);
			AddControl(GetControls(this), hintLabel);
			AddControl(GetControls(this), removeButton);
			AddControl(GetControls(this), fileListView);
			AddControl(GetControls(this), addButton);
			AddControl(GetControls(this), cancelButton);
			AddControl(GetControls(this), browseButton);
			AddControl(GetControls(this), outputFolderBox);
			AddControl(GetControls(this), convertButton2);
			AddControl(GetControls(this), startButton);
			AddControl(GetControls(this), closeButton);
			AddControl(GetControls(this), clearButton);
			AddControl(GetControls(this), statusLabel);
			SetFormBorderStyle(this, System.Windows.Forms.FormBorderStyle.FixedDialog);
			SetMaximizeBox(this, false);
			SetName(this, ResourceStrings.ResourceKeys.GetString(7538));
			AttachActivated(this, new System.EventHandler(OnFormActivated));
			AttachLoad(this, new System.EventHandler(OnFormLoad));
			ResumeControlLayout(contextMenu, false);
			ResumeControlLayoutSecond(this, false);
			PerformControlLayout(this);
		}
	}
}
