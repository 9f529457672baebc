/*
 * Builds the main form's controls, menu, dialogs and timers, wires their handlers, then resumes
 * layout once everything is added.
 */
using AlnoZa.AppFx;
using AlnoZa.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Layout stays suspended until every control is added, so resizing happens once, not per
		/// control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Main));
			this.FolderDialog = new FolderBrowserDialog();
			this.openFileDialog = new OpenFileDialog();
			this.listContextMenu = new ContextMenuStrip(this.components);
			this.removeMenuItem = new ToolStripMenuItem();
			this.firstSeparator = new ToolStripSeparator();
			this.helpMenuItem = new ToolStripMenuItem();
			this.clearMenuItem = new ToolStripMenuItem();
			this.moveUpMenuItem = new ToolStripMenuItem();
			this.secondSeparator = new ToolStripSeparator();
			this.moveDownMenuItem = new ToolStripMenuItem();
			this.thirdSeparator = new ToolStripSeparator();
			this.addFilesMenuItem = new ToolStripMenuItem();
			this.optionsMenuItem = new ToolStripMenuItem();
			this.fifthSeparator = new ToolStripSeparator();
			this.languageMenuItem = new ToolStripMenuItem();
			this.fourthSeparator = new ToolStripSeparator();
			this.exitMenuItem = new ToolStripMenuItem();
			this.themeMenuItem = new ToolStripMenuItem();
			this.recentMenuItem = new ToolStripMenuItem();
			this.saveFileDialog = new SaveFileDialog();
			this.loadListDialog = new OpenFileDialog();
			this.refreshTimer = new Timer(this.components);
			this.helpToolTip = new ToolTip(this.components);
			this.aboutButton = new Button();
			this.convertButton = new Button();
			this.helpButton = new Button();
			this.clearListButton = new Button();
			this.closeButton = new Button();
			this.refreshTimer2 = new Timer(this.components);
			this.footerLabel = new Label();
			this.categoryBox = new ComboBox();
			this.titleLabel = new Label();
			this.statusLabel = new Label();
			this.addButton = new Button();
			this.removeButton = new Button();
			this.startButton = new Button();
			this.runButton = new Button();
			this.outputFolderBox = new TextBox();
			this.browseButton = new Button();
			this.clearButton = new Button();
			this.infoLabel = new Label();
			this.presetBox = new DoubleCombo();
			this.fileListView = new SkinListView();
			this.nameColumn = new ColumnHeader();
			this.infoColumn = new ColumnHeader();
			SuspendControlLayout2(this.listContextMenu);
			SuspendControlLayout(this);
			SetMultiselect(this.openFileDialog, true);
			object menuItems = GetToolStripItems(this.listContextMenu);
			ToolStripItem[] value = new ToolStripItem[16]
			{
				this.removeMenuItem,
				this.firstSeparator,
				this.helpMenuItem,
				this.clearMenuItem,
				this.moveUpMenuItem,
				this.secondSeparator,
				this.moveDownMenuItem,
				this.thirdSeparator,
				this.addFilesMenuItem,
				this.optionsMenuItem,
				this.fifthSeparator,
				this.languageMenuItem,
				this.fourthSeparator,
				this.exitMenuItem,
				this.themeMenuItem,
				this.recentMenuItem
			};
			AddToolStripItems(menuItems, value);
			SetControlName2(this.listContextMenu, StringTable.GetString(4478));
			ApplyResources2(componentResourceManager, this.listContextMenu, StringTable.GetString(4514));
			AddDropDownOpeningHandler(this.listContextMenu, new CancelEventHandler(this.OnClosingNoOp));
			SetToolStripItemName(this.removeMenuItem, StringTable.GetString(4550));
			ApplyResources2(componentResourceManager, this.removeMenuItem, StringTable.GetString(4586));
			AddToolStripItemClickHandler(this.removeMenuItem, new EventHandler(this.AddFilesFromDialog));
			SetToolStripItemName(this.firstSeparator, StringTable.GetString(4622));
			ApplyResources2(componentResourceManager, this.firstSeparator, StringTable.GetString(4664));
			SetToolStripItemName(this.helpMenuItem, StringTable.GetString(4706));
			ApplyResources2(componentResourceManager, this.helpMenuItem, StringTable.GetString(4744));
			AddToolStripItemClickHandler(this.helpMenuItem, new EventHandler(this.SelectAllItems));
			SetToolStripItemName(this.clearMenuItem, StringTable.GetString(4782));
			ApplyResources2(componentResourceManager, this.clearMenuItem, StringTable.GetString(4814));
			AddToolStripItemClickHandler(this.clearMenuItem, new EventHandler(this.UpdateItemsState));
			SetToolStripItemName(this.moveUpMenuItem, StringTable.GetString(4846));
			ApplyResources2(componentResourceManager, this.moveUpMenuItem, StringTable.GetString(4884));
			AddToolStripItemClickHandler(this.moveUpMenuItem, new EventHandler(this.RefreshListAndSelection));
			SetToolStripItemName(this.secondSeparator, StringTable.GetString(4922));
			ApplyResources2(componentResourceManager, this.secondSeparator, StringTable.GetString(4964));
			SetToolStripItemName(this.moveDownMenuItem, StringTable.GetString(5006));
			ApplyResources2(componentResourceManager, this.moveDownMenuItem, StringTable.GetString(5034));
			AddToolStripItemClickHandler(this.moveDownMenuItem, new EventHandler(this.OnConvertItems));
			SetToolStripItemName(this.thirdSeparator, StringTable.GetString(5062));
			ApplyResources2(componentResourceManager, this.thirdSeparator, StringTable.GetString(5104));
			SetToolStripItemName(this.addFilesMenuItem, StringTable.GetString(5146));
			ApplyResources2(componentResourceManager, this.addFilesMenuItem, StringTable.GetString(5182));
			AddToolStripItemClickHandler(this.addFilesMenuItem, new EventHandler(this.SaveListToFile));
			SetToolStripItemName(this.optionsMenuItem, StringTable.GetString(5218));
			ApplyResources2(componentResourceManager, this.optionsMenuItem, StringTable.GetString(5272));
			AddToolStripItemClickHandler(this.optionsMenuItem, new EventHandler(this.LoadListFromFile));
			SetToolStripItemName(this.fifthSeparator, StringTable.GetString(5326));
			ApplyResources2(componentResourceManager, this.fifthSeparator, StringTable.GetString(5368));
			SetToolStripItemName(this.languageMenuItem, StringTable.GetString(5410));
			ApplyResources2(componentResourceManager, this.languageMenuItem, StringTable.GetString(5456));
			AddToolStripItemClickHandler(this.languageMenuItem, new EventHandler(this.OnPlayButtonClick));
			SetToolStripItemName(this.fourthSeparator, StringTable.GetString(5502));
			ApplyResources2(componentResourceManager, this.fourthSeparator, StringTable.GetString(5578));
			SetToolStripItemName(this.exitMenuItem, StringTable.GetString(5654));
			ApplyResources2(componentResourceManager, this.exitMenuItem, StringTable.GetString(5698));
			SetToolStripItemName(this.themeMenuItem, StringTable.GetString(5742));
			ApplyResources2(componentResourceManager, this.themeMenuItem, StringTable.GetString(5806));
			AddToolStripItemClickHandler(this.themeMenuItem, new EventHandler(this.OnThemeMenuClick));
			SetToolStripItemName(this.recentMenuItem, StringTable.GetString(5870));
			ApplyResources2(componentResourceManager, this.recentMenuItem, StringTable.GetString(5934));
			AddToolStripItemClickHandler(this.recentMenuItem, new EventHandler(this.OnPlaceholderEvent));
			SetDefaultExtension(this.saveFileDialog, StringTable.GetString(5998));
			ApplyResources2(componentResourceManager, this.saveFileDialog, StringTable.GetString(6010));
			ApplyResources2(componentResourceManager, this.loadListDialog, StringTable.GetString(6050));
			AddTimerTickHandler(this.refreshTimer, new EventHandler(this.OnTimerTick));
			ApplyResources2(componentResourceManager, this.aboutButton, StringTable.GetString(6090));
			SetControlName2(this.aboutButton, StringTable.GetString(6130));
			SetToolTipText(this.helpToolTip, this.aboutButton, GetResourceString(componentResourceManager, StringTable.GetString(6170)));
			SetUseVisualStyleBackColor(this.aboutButton, true);
			AddControlClickHandler(this.aboutButton, new EventHandler(this.OnEditPresets));
			ApplyResources2(componentResourceManager, this.convertButton, StringTable.GetString(6226));
			SetControlName2(this.convertButton, StringTable.GetString(6254));
			SetToolTipText(this.helpToolTip, this.convertButton, GetResourceString(componentResourceManager, StringTable.GetString(6282)));
			SetUseVisualStyleBackColor(this.convertButton, true);
			AddControlClickHandler(this.convertButton, new EventHandler(this.OnMoveSelectedUp));
			ApplyResources2(componentResourceManager, this.helpButton, StringTable.GetString(6326));
			SetControlName2(this.helpButton, StringTable.GetString(6358));
			SetToolTipText(this.helpToolTip, this.helpButton, GetResourceString(componentResourceManager, StringTable.GetString(6390)));
			SetUseVisualStyleBackColor(this.helpButton, true);
			AddControlClickHandler(this.helpButton, new EventHandler(this.OnMoveSelectedDown));
			ApplyResources2(componentResourceManager, this.clearListButton, StringTable.GetString(6438));
			SetControlName2(this.clearListButton, StringTable.GetString(6466));
			SetToolTipText(this.helpToolTip, this.clearListButton, GetResourceString(componentResourceManager, StringTable.GetString(6494)));
			SetUseVisualStyleBackColor(this.clearListButton, true);
			AddControlClickHandler(this.clearListButton, new EventHandler(this.OnBrowseFolderClick));
			ApplyResources2(componentResourceManager, this.closeButton, StringTable.GetString(6538));
			SetControlName2(this.closeButton, StringTable.GetString(6566));
			SetToolTipText(this.helpToolTip, this.closeButton, GetResourceString(componentResourceManager, StringTable.GetString(6594)));
			SetUseVisualStyleBackColor(this.closeButton, true);
			AddControlClickHandler(this.closeButton, new EventHandler(this.OnOpenFolderClick));
			AddTimerTickHandler(this.refreshTimer2, new EventHandler(this.OnRefreshTick));
			SetBackColor(this.footerLabel, GetControlDarkDarkColor());
			ApplyResources2(componentResourceManager, this.footerLabel, StringTable.GetString(6638));
			SetControlName2(this.footerLabel, StringTable.GetString(6668));
			SetDropDownStyle(this.categoryBox, ComboBoxStyle.DropDownList);
			ApplyResources2(componentResourceManager, this.categoryBox, StringTable.GetString(6698));
			SetFormattingEnabled(this.categoryBox, true);
			SetControlName2(this.categoryBox, StringTable.GetString(6728));
			SetControlTag(this.categoryBox, "");
			AddSelectionChangeCommittedHandler(this.categoryBox, new EventHandler(this.UpdateButtonsState));
			ApplyResources2(componentResourceManager, this.titleLabel, StringTable.GetString(6758));
			SetBackColor(this.titleLabel, GetTransparentColor());
			SetControlName2(this.titleLabel, StringTable.GetString(6788));
			SetBackColor(this.statusLabel, GetControlDarkDarkColor());
			ApplyResources2(componentResourceManager, this.statusLabel, StringTable.GetString(6818));
			SetControlName2(this.statusLabel, StringTable.GetString(6848));
			ApplyResources2(componentResourceManager, this.addButton, StringTable.GetString(6878));
			SetControlName2(this.addButton, StringTable.GetString(6908));
			SetUseVisualStyleBackColor(this.addButton, true);
			AddControlClickHandler(this.addButton, new EventHandler(this.OnOptionsClick));
			ApplyResources2(componentResourceManager, this.removeButton, StringTable.GetString(6938));
			SetControlName2(this.removeButton, StringTable.GetString(6966));
			SetUseVisualStyleBackColor(this.removeButton, true);
			AddControlClickHandler(this.removeButton, new EventHandler(this.UpdateItemsState));
			SetBackColor(this.startButton, GetControlColor());
			ApplyResources2(componentResourceManager, this.startButton, StringTable.GetString(6994));
			SetControlName2(this.startButton, StringTable.GetString(7026));
			SetUseVisualStyleBackColor(this.startButton, true);
			AddControlClickHandler(this.startButton, new EventHandler(this.AddFilesFromDialog));
			ApplyResources2(componentResourceManager, this.runButton, StringTable.GetString(7058));
			SetControlName2(this.runButton, StringTable.GetString(7088));
			SetUseVisualStyleBackColor(this.runButton, true);
			AddControlClickHandler(this.runButton, new EventHandler(this.OnConvertClick));
			SetBackColor(this.outputFolderBox, GetWindowColor());
			ApplyResources2(componentResourceManager, this.outputFolderBox, StringTable.GetString(7118));
			SetControlName2(this.outputFolderBox, StringTable.GetString(7154));
			AddKeyUpHandler(this.outputFolderBox, new KeyEventHandler(this.OnOutputFolderKeyDown));
			AddLeaveHandler(this.outputFolderBox, new EventHandler(this.LoadLastOutputFolder));
			ApplyResources2(componentResourceManager, this.browseButton, StringTable.GetString(7190));
			SetControlName2(this.browseButton, StringTable.GetString(7214));
			SetUseVisualStyleBackColor(this.browseButton, true);
			AddControlClickHandler(this.browseButton, new EventHandler(this.OnConvertItems));
			ApplyResources2(componentResourceManager, this.clearButton, StringTable.GetString(7238));
			SetControlName2(this.clearButton, StringTable.GetString(7274));
			SetUseVisualStyleBackColor(this.clearButton, true);
			AddControlClickHandler(this.clearButton, new EventHandler(this.OnSelectFileExtension));
			ApplyResources2(componentResourceManager, this.infoLabel, StringTable.GetString(7310));
			SetBackColor(this.infoLabel, GetTransparentColor());
			SetControlName2(this.infoLabel, StringTable.GetString(7336));
			SetDrawMode(this.presetBox, DrawMode.OwnerDrawVariable);
			SetDropDownStyle(this.presetBox, ComboBoxStyle.DropDownList);
			this.presetBox.DynamicItemHeight = true;
			ApplyResources2(componentResourceManager, this.presetBox, StringTable.GetString(7362));
			SetFormattingEnabled(this.presetBox, true);
			this.presetBox.Line1Font = new Font(StringTable.GetString(7388), 8.1f);
			this.presetBox.Line2Font = new Font(StringTable.GetString(7404), 7.9f);
			SetMinimumSize(this.presetBox, new Size(560, 0));
			SetControlName2(this.presetBox, StringTable.GetString(7420));
			this.presetBox.PreciseHeight = 30;
			SetAllowDrop(this.fileListView, true);
			object columns = GetListViewColumns(this.fileListView);
			ColumnHeader[] headers = new ColumnHeader[2]
			{
				this.nameColumn,
				this.infoColumn
			};
			AddColumnHeaders(columns, headers);
			SetContextMenuStrip(this.fileListView, this.listContextMenu);
			this.fileListView.DrawBackgroundImage = true;
			SetFullRowSelect(this.fileListView, true);
			SetHeaderStyle(this.fileListView, ColumnHeaderStyle.None);
			SetHideSelection(this.fileListView, false);
			ApplyResources2(componentResourceManager, this.fileListView, StringTable.GetString(7446));
			SetControlName2(this.fileListView, StringTable.GetString(7470));
			SetUseCompatibleStateImageBehavior(this.fileListView, false);
			SetView(this.fileListView, View.Details);
			AddSelectedIndexChangedHandler2(this.fileListView, new EventHandler(this.ShutdownPlayer));
			AddDragDropHandler(this.fileListView, new DragEventHandler(this.OnFilesDropped));
			AddDragEnterHandler(this.fileListView, new DragEventHandler(this.OnDragEnter));
			AddMouseUpHandler(this.fileListView, new MouseEventHandler(this.OnFileListMouseDown));
			ApplyResources2(componentResourceManager, this.nameColumn, StringTable.GetString(7494));
			SetAutoScaleMode(this, AutoScaleMode.None);
			ApplyResources2(componentResourceManager, this, StringTable.GetString(7524));
			AddControl(GetControls(this), this.footerLabel);
			AddControl(GetControls(this), this.aboutButton);
			AddControl(GetControls(this), this.presetBox);
			AddControl(GetControls(this), this.convertButton);
			AddControl(GetControls(this), this.helpButton);
			AddControl(GetControls(this), this.categoryBox);
			AddControl(GetControls(this), this.titleLabel);
			AddControl(GetControls(this), this.statusLabel);
			AddControl(GetControls(this), this.addButton);
			AddControl(GetControls(this), this.fileListView);
			AddControl(GetControls(this), this.removeButton);
			AddControl(GetControls(this), this.startButton);
			AddControl(GetControls(this), this.runButton);
			AddControl(GetControls(this), this.outputFolderBox);
			AddControl(GetControls(this), this.browseButton);
			AddControl(GetControls(this), this.clearListButton);
			AddControl(GetControls(this), this.closeButton);
			AddControl(GetControls(this), this.clearButton);
			AddControl(GetControls(this), this.infoLabel);
			SetFormBorderStyle(this, FormBorderStyle.FixedDialog);
			SetMaximizeBox(this, false);
			SetControlName(this, StringTable.GetString(7538));
			AddFormEventHandler(this, new EventHandler(this.HandleFileList));
			AddLoadHandler(this, new EventHandler(this.ApplyThemeAndLayout));
			ResumeControlLayout(this.listContextMenu, false);
			ResumeFormLayout(this, false);
			PerformControlLayout(this);
		}
	}
}
