/*
 * Builds the main form's controls: it creates the dialogs, timers, buttons, combo boxes, file list
 * and its context menu, applies each one's localized resources through a ComponentResourceManager,
 * wires their events to Main's handlers, and adds them to the form. Layout is suspended during
 * setup and resumed at the end, so the form lays out only once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
  public sealed partial class Main : BrareniaMain
  {
    /// <summary>
    /// Holds the context menu, both timers and the tooltip, because they are created with this
    /// container.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Assigns every field below, so it must run before they are read. Some handlers are shared:
    /// the add-files menu item and button both use OnAddFilesRequested, and one menu item and the
    /// convert button both use OnConvertClick.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Main));
      this.folderBrowser = new FolderBrowserDialog();
      this.addFilesDialog = new OpenFileDialog();
      this.fileContextMenu = new ContextMenuStrip(this.components);
      this.addFilesMenuItem = new ToolStripMenuItem();
      this.firstContextSeparator = new ToolStripSeparator();
      this.resetMenuItem = new ToolStripMenuItem();
      this.removeFilesMenuItem = new ToolStripMenuItem();
      this.clearListMenuItem = new ToolStripMenuItem();
      this.secondContextSeparator = new ToolStripSeparator();
      this.moveUpMenuItem = new ToolStripMenuItem();
      this.thirdContextSeparator = new ToolStripSeparator();
      this.openListMenuItem = new ToolStripMenuItem();
      this.saveListMenuItem = new ToolStripMenuItem();
      this.listContextSeparator = new ToolStripSeparator();
      this.aboutMenuItem = new ToolStripMenuItem();
      this.fourthContextSeparator = new ToolStripSeparator();
      this.showInfoMenuItem = new ToolStripMenuItem();
      this.exitMenuItem = new ToolStripMenuItem();
      this.languageMenuItem = new ToolStripMenuItem();
      this.saveDialog = new SaveFileDialog();
      this.importDialog = new OpenFileDialog();
      this.refreshTimer = new Timer(this.components);
      this.helpToolTip = new ToolTip(this.components);
      this.previewButton = new Button();
      this.helpButton = new Button();
      this.moveDownButton2 = new Button();
      this.clearListButton = new Button();
      this.cancelButton = new Button();
      this.progressTimer = new Timer(this.components);
      this.hintLabel2 = new Label();
      this.categoryCombo = new ComboBox();
      this.statusLabel = new Label();
      this.hintLabel = new Label();
      this.moveUpButton = new Button();
      this.clearButton = new Button();
      this.addFilesButton = new Button();
      this.browseFolderButton = new Button();
      this.outputFolderBox = new TextBox();
      this.convertButton = new Button();
      this.moveDownButton = new Button();
      this.folderLabel = new Label();
      this.formatCombo = new DoubleCombo();
      this.fileListView = new SkinListView();
      this.nameColumn = new ColumnHeader();
      this.durationColumn = new ColumnHeader();
      this.fileContextMenu.SuspendLayout();
      this.SuspendLayout();

      this.addFilesDialog.Multiselect = true;

      this.fileContextMenu.Items.AddRange(new ToolStripItem[]
      {
        this.addFilesMenuItem, this.firstContextSeparator, this.resetMenuItem, this.removeFilesMenuItem, this.clearListMenuItem, this.secondContextSeparator, this.moveUpMenuItem, this.thirdContextSeparator, this.openListMenuItem, this.saveListMenuItem,
        this.listContextSeparator, this.aboutMenuItem, this.fourthContextSeparator, this.showInfoMenuItem, this.exitMenuItem, this.languageMenuItem
      });
      this.fileContextMenu.Name = LocalStrings.StringLookup.EHQYSZSo2(4478);
      componentResourceManager.ApplyResources(this.fileContextMenu, LocalStrings.StringLookup.EHQYSZSo2(4514));
      this.fileContextMenu.Opening += new CancelEventHandler(this.OnFormClosing2);

      this.addFilesMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(4550);
      componentResourceManager.ApplyResources(this.addFilesMenuItem, LocalStrings.StringLookup.EHQYSZSo2(4586));
      this.addFilesMenuItem.Click += new EventHandler(this.OnAddFilesRequested);

      this.firstContextSeparator.Name = LocalStrings.StringLookup.EHQYSZSo2(4622);
      componentResourceManager.ApplyResources(this.firstContextSeparator, LocalStrings.StringLookup.EHQYSZSo2(4664));

      this.resetMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(4706);
      componentResourceManager.ApplyResources(this.resetMenuItem, LocalStrings.StringLookup.EHQYSZSo2(4744));
      this.resetMenuItem.Click += new EventHandler(this.OnSelectAllItemsClick);

      this.removeFilesMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(4782);
      componentResourceManager.ApplyResources(this.removeFilesMenuItem, LocalStrings.StringLookup.EHQYSZSo2(4814));
      this.removeFilesMenuItem.Click += new EventHandler(this.OnPlaylistAction);

      this.clearListMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(4846);
      componentResourceManager.ApplyResources(this.clearListMenuItem, LocalStrings.StringLookup.EHQYSZSo2(4884));
      this.clearListMenuItem.Click += new EventHandler(this.RebuildPlaylist);

      this.secondContextSeparator.Name = LocalStrings.StringLookup.EHQYSZSo2(4922);
      componentResourceManager.ApplyResources(this.secondContextSeparator, LocalStrings.StringLookup.EHQYSZSo2(4964));

      this.moveUpMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5006);
      componentResourceManager.ApplyResources(this.moveUpMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5034));
      this.moveUpMenuItem.Click += new EventHandler(this.OnConvertClick);

      this.thirdContextSeparator.Name = LocalStrings.StringLookup.EHQYSZSo2(5062);
      componentResourceManager.ApplyResources(this.thirdContextSeparator, LocalStrings.StringLookup.EHQYSZSo2(5104));

      this.openListMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5146);
      componentResourceManager.ApplyResources(this.openListMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5182));
      this.openListMenuItem.Click += new EventHandler(this.ExportFileList);

      this.saveListMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5218);
      componentResourceManager.ApplyResources(this.saveListMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5272));
      this.saveListMenuItem.Click += new EventHandler(this.ImportFileList);

      this.listContextSeparator.Name = LocalStrings.StringLookup.EHQYSZSo2(5326);
      componentResourceManager.ApplyResources(this.listContextSeparator, LocalStrings.StringLookup.EHQYSZSo2(5368));

      this.aboutMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5410);
      componentResourceManager.ApplyResources(this.aboutMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5456));
      this.aboutMenuItem.Click += new EventHandler(this.OnPlayerUpdate);

      this.fourthContextSeparator.Name = LocalStrings.StringLookup.EHQYSZSo2(5502);
      componentResourceManager.ApplyResources(this.fourthContextSeparator, LocalStrings.StringLookup.EHQYSZSo2(5578));

      this.showInfoMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5654);
      componentResourceManager.ApplyResources(this.showInfoMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5698));

      this.exitMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5742);
      componentResourceManager.ApplyResources(this.exitMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5806));
      this.exitMenuItem.Click += new EventHandler(this.OnRestartClick);

      this.languageMenuItem.Name = LocalStrings.StringLookup.EHQYSZSo2(5870);
      componentResourceManager.ApplyResources(this.languageMenuItem, LocalStrings.StringLookup.EHQYSZSo2(5934));
      this.languageMenuItem.Click += new EventHandler(this.OnFormShown);

      this.saveDialog.DefaultExt = LocalStrings.StringLookup.EHQYSZSo2(5998);
      componentResourceManager.ApplyResources(this.saveDialog, LocalStrings.StringLookup.EHQYSZSo2(6010));

      componentResourceManager.ApplyResources(this.importDialog, LocalStrings.StringLookup.EHQYSZSo2(6050));

      this.refreshTimer.Tick += new EventHandler(this.OnTimerTick);

      componentResourceManager.ApplyResources(this.previewButton, LocalStrings.StringLookup.EHQYSZSo2(6090));
      this.previewButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6130);
      this.helpToolTip.SetToolTip(this.previewButton, componentResourceManager.GetString(LocalStrings.StringLookup.EHQYSZSo2(6170)));
      this.previewButton.UseVisualStyleBackColor = true;
      this.previewButton.Click += new EventHandler(this.OnEditPresets);

      componentResourceManager.ApplyResources(this.helpButton, LocalStrings.StringLookup.EHQYSZSo2(6226));
      this.helpButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6254);
      this.helpToolTip.SetToolTip(this.helpButton, componentResourceManager.GetString(LocalStrings.StringLookup.EHQYSZSo2(6282)));
      this.helpButton.UseVisualStyleBackColor = true;
      this.helpButton.Click += new EventHandler(this.OnRemoveSelectedFiles);

      componentResourceManager.ApplyResources(this.moveDownButton2, LocalStrings.StringLookup.EHQYSZSo2(6326));
      this.moveDownButton2.Name = LocalStrings.StringLookup.EHQYSZSo2(6358);
      this.helpToolTip.SetToolTip(this.moveDownButton2, componentResourceManager.GetString(LocalStrings.StringLookup.EHQYSZSo2(6390)));
      this.moveDownButton2.UseVisualStyleBackColor = true;
      this.moveDownButton2.Click += new EventHandler(this.OnMoveSelectedFiles);

      componentResourceManager.ApplyResources(this.clearListButton, LocalStrings.StringLookup.EHQYSZSo2(6438));
      this.clearListButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6466);
      this.helpToolTip.SetToolTip(this.clearListButton, componentResourceManager.GetString(LocalStrings.StringLookup.EHQYSZSo2(6494)));
      this.clearListButton.UseVisualStyleBackColor = true;
      this.clearListButton.Click += new EventHandler(this.OnBrowseButtonClick);

      componentResourceManager.ApplyResources(this.cancelButton, LocalStrings.StringLookup.EHQYSZSo2(6538));
      this.cancelButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6566);
      this.helpToolTip.SetToolTip(this.cancelButton, componentResourceManager.GetString(LocalStrings.StringLookup.EHQYSZSo2(6594)));
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new EventHandler(this.OnOpenFolderClick);

      this.progressTimer.Tick += new EventHandler(this.OnRefreshTimerTick);

      this.hintLabel2.ForeColor = bj();
      componentResourceManager.ApplyResources(this.hintLabel2, LocalStrings.StringLookup.EHQYSZSo2(6638));
      this.hintLabel2.Name = LocalStrings.StringLookup.EHQYSZSo2(6668);

      this.categoryCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      componentResourceManager.ApplyResources(this.categoryCombo, LocalStrings.StringLookup.EHQYSZSo2(6698));
      this.categoryCombo.FormattingEnabled = true;
      this.categoryCombo.Name = LocalStrings.StringLookup.EHQYSZSo2(6728);
      this.categoryCombo.Text = "";
      this.categoryCombo.SelectedIndexChanged += new EventHandler(this.OnAppIdle);

      componentResourceManager.ApplyResources(this.statusLabel, LocalStrings.StringLookup.EHQYSZSo2(6758));
      this.statusLabel.ForeColor = bl();
      this.statusLabel.Name = LocalStrings.StringLookup.EHQYSZSo2(6788);

      this.hintLabel.ForeColor = bj();
      componentResourceManager.ApplyResources(this.hintLabel, LocalStrings.StringLookup.EHQYSZSo2(6818));
      this.hintLabel.Name = LocalStrings.StringLookup.EHQYSZSo2(6848);

      componentResourceManager.ApplyResources(this.moveUpButton, LocalStrings.StringLookup.EHQYSZSo2(6878));
      this.moveUpButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6908);
      this.moveUpButton.UseVisualStyleBackColor = true;
      this.moveUpButton.Click += new EventHandler(this.OnConfigurationChanged);

      componentResourceManager.ApplyResources(this.clearButton, LocalStrings.StringLookup.EHQYSZSo2(6938));
      this.clearButton.Name = LocalStrings.StringLookup.EHQYSZSo2(6966);
      this.clearButton.UseVisualStyleBackColor = true;
      this.clearButton.Click += new EventHandler(this.OnPlaylistAction);

      this.addFilesButton.ForeColor = VT3Tujh7PWiyXDCkr3a();
      componentResourceManager.ApplyResources(this.addFilesButton, LocalStrings.StringLookup.EHQYSZSo2(6994));
      this.addFilesButton.Name = LocalStrings.StringLookup.EHQYSZSo2(7026);
      this.addFilesButton.UseVisualStyleBackColor = true;
      this.addFilesButton.Click += new EventHandler(this.OnAddFilesRequested);

      componentResourceManager.ApplyResources(this.browseFolderButton, LocalStrings.StringLookup.EHQYSZSo2(7058));
      this.browseFolderButton.Name = LocalStrings.StringLookup.EHQYSZSo2(7088);
      this.browseFolderButton.UseVisualStyleBackColor = true;
      this.browseFolderButton.Click += new EventHandler(this.OnConvertAction);

      this.outputFolderBox.ForeColor = ThqcMJhel5O5HPfNopH();
      componentResourceManager.ApplyResources(this.outputFolderBox, LocalStrings.StringLookup.EHQYSZSo2(7118));
      this.outputFolderBox.Name = LocalStrings.StringLookup.EHQYSZSo2(7154);
      this.outputFolderBox.KeyDown += new KeyEventHandler(this.OnOutputFolderKeyDown);
      this.outputFolderBox.Leave += new EventHandler(this.ValidateOutputFolder);

      componentResourceManager.ApplyResources(this.convertButton, LocalStrings.StringLookup.EHQYSZSo2(7190));
      this.convertButton.Name = LocalStrings.StringLookup.EHQYSZSo2(7214);
      this.convertButton.UseVisualStyleBackColor = true;
      this.convertButton.Click += new EventHandler(this.OnConvertClick);

      componentResourceManager.ApplyResources(this.moveDownButton, LocalStrings.StringLookup.EHQYSZSo2(7238));
      this.moveDownButton.Name = LocalStrings.StringLookup.EHQYSZSo2(7274);
      this.moveDownButton.UseVisualStyleBackColor = true;
      this.moveDownButton.Click += new EventHandler(this.OnSaveDialogOpening);

      componentResourceManager.ApplyResources(this.folderLabel, LocalStrings.StringLookup.EHQYSZSo2(7310));
      this.folderLabel.ForeColor = bl();
      this.folderLabel.Name = LocalStrings.StringLookup.EHQYSZSo2(7336);

      this.formatCombo.DrawMode = DrawMode.OwnerDrawVariable;
      this.formatCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      this.formatCombo.DynamicItemHeight = true;
      componentResourceManager.ApplyResources(this.formatCombo, LocalStrings.StringLookup.EHQYSZSo2(7362));
      this.formatCombo.FormattingEnabled = true;
      this.formatCombo.Line1Font = new Font(LocalStrings.StringLookup.EHQYSZSo2(7388), 8.1f);
      this.formatCombo.Line2Font = new Font(LocalStrings.StringLookup.EHQYSZSo2(7404), 7.9f);
      this.formatCombo.MaximumSize = new Size(560, 0);
      this.formatCombo.Name = LocalStrings.StringLookup.EHQYSZSo2(7420);
      this.formatCombo.PreciseHeight = 30;

      this.fileListView.AllowDrop = true;
      this.fileListView.Columns.AddRange(new ColumnHeader[] { this.nameColumn, this.durationColumn });
      this.fileListView.ContextMenuStrip = this.fileContextMenu;
      this.fileListView.DrawBackgroundImage = true;
      this.fileListView.FullRowSelect = true;
      this.fileListView.HeaderStyle = ColumnHeaderStyle.None;
      this.fileListView.HideSelection = false;
      componentResourceManager.ApplyResources(this.fileListView, LocalStrings.StringLookup.EHQYSZSo2(7446));
      this.fileListView.Name = LocalStrings.StringLookup.EHQYSZSo2(7470);
      this.fileListView.UseCompatibleStateImageBehavior = false;
      this.fileListView.View = View.Details;
      this.fileListView.SelectedIndexChanged += new EventHandler(this.OnProgressTick);
      this.fileListView.DragDrop += new DragEventHandler(this.OnFilesDropped);
      this.fileListView.DragEnter += new DragEventHandler(this.OnDragEnter);
      this.fileListView.MouseUp += new MouseEventHandler(this.OnFileListMouseUp);

      componentResourceManager.ApplyResources(this.nameColumn, LocalStrings.StringLookup.EHQYSZSo2(7494));

      this.AutoScaleMode = AutoScaleMode.None;
      componentResourceManager.ApplyResources(this, LocalStrings.StringLookup.EHQYSZSo2(7524));
      this.Controls.Add(this.hintLabel2);
      this.Controls.Add(this.previewButton);
      this.Controls.Add(this.formatCombo);
      this.Controls.Add(this.helpButton);
      this.Controls.Add(this.moveDownButton2);
      this.Controls.Add(this.categoryCombo);
      this.Controls.Add(this.statusLabel);
      this.Controls.Add(this.hintLabel);
      this.Controls.Add(this.moveUpButton);
      this.Controls.Add(this.fileListView);
      this.Controls.Add(this.clearButton);
      this.Controls.Add(this.addFilesButton);
      this.Controls.Add(this.browseFolderButton);
      this.Controls.Add(this.outputFolderBox);
      this.Controls.Add(this.convertButton);
      this.Controls.Add(this.clearListButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.moveDownButton);
      this.Controls.Add(this.folderLabel);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = LocalStrings.StringLookup.EHQYSZSo2(7538);
      this.Activated += new EventHandler(this.OnAddFilesClicked);
      this.Load += new EventHandler(this.ApplyTheme);
      this.fileContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private ContextMenuStrip fileContextMenu;
    private ToolStripMenuItem addFilesMenuItem;
    private ToolStripSeparator firstContextSeparator;
    private ToolStripMenuItem resetMenuItem;
    private ToolStripMenuItem removeFilesMenuItem;
    private ToolStripMenuItem clearListMenuItem;
    private ToolStripSeparator secondContextSeparator;
    private ToolStripMenuItem moveUpMenuItem;
    private ToolStripSeparator thirdContextSeparator;
    private ToolStripMenuItem openListMenuItem;
    private ToolStripMenuItem saveListMenuItem;
    private ToolStripSeparator listContextSeparator;
    private ToolStripMenuItem aboutMenuItem;
    private ToolStripSeparator fourthContextSeparator;
    private ToolStripMenuItem showInfoMenuItem;
    private ToolStripMenuItem exitMenuItem;
    private ToolStripMenuItem languageMenuItem;
    private SaveFileDialog saveDialog;
    private Button clearListButton;
    private ComboBox categoryCombo;
    private Label hintLabel2;
    private Timer refreshTimer;
    private Button clearButton;
    private Button moveUpButton;
    private Button helpButton;
    private Button addFilesButton;
    private TextBox outputFolderBox;
    private Button cancelButton;
    private ToolTip helpToolTip;
    private DoubleCombo formatCombo;
    private Button moveDownButton2;
    private Label hintLabel;
    private FolderBrowserDialog folderBrowser;
    private Label statusLabel;
    private SkinListView fileListView;
    private Button convertButton;
    private Label folderLabel;
    private ColumnHeader nameColumn;
    private ColumnHeader durationColumn;
    private Button previewButton;
    private Button moveDownButton;
    private Button browseFolderButton;
    private OpenFileDialog importDialog;
    private OpenFileDialog addFilesDialog;
    /// <summary>
    /// Neither timer is enabled here; refreshTimer ticks into OnTimerTick and progressTimer into
    /// OnRefreshTimerTick.
    /// </summary>
    private Timer progressTimer;
  }
}
