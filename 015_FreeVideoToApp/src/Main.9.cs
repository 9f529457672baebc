/*
 * Creates and configures the form's controls, list menu, dialogs and timers, then wires their
 * events.
 */
namespace FreeVideoToApp
{
	using System.Drawing;
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using AlnoZa.AppFx;
	using AlnoZa.Controls;

    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Layout stays suspended until every control is configured and added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources;
            components = new Container();
            resources = new ComponentResourceManager(typeof(Main));
            FolderDialog = new FolderBrowserDialog();
            openFileDialog = new OpenFileDialog();
            ListMenu = new ContextMenuStrip(components);
            AddFilesItem = new ToolStripMenuItem();
            FirstSeparator = new ToolStripSeparator();
            ThemeItem = new ToolStripMenuItem();
            RemoveItem = new ToolStripMenuItem();
            ClearItem = new ToolStripMenuItem();
            SecondSeparator = new ToolStripSeparator();
            PlayItem = new ToolStripMenuItem();
            ThirdSeparator = new ToolStripSeparator();
            SaveItem = new ToolStripMenuItem();
            LoadItem = new ToolStripMenuItem();
            FifthSeparator = new ToolStripSeparator();
            ActionMenuItem = new ToolStripMenuItem();
            FourthSeparator = new ToolStripSeparator();
            ExitItem = new ToolStripMenuItem();
            AboutItem = new ToolStripMenuItem();
            LanguageItem = new ToolStripMenuItem();
            SaveDialog = new SaveFileDialog();
            OpenListDialog = new OpenFileDialog();
            UpdateTimer = new Timer(components);
            ButtonToolTip = new ToolTip(components);
            ConvertButton = new Button();
            CancelButton = new Button();
            MoveUpButton = new Button();
            FolderButton = new Button();
            HelpButton = new Button();
            AnimationTimer = new Timer(components);
            FooterLabel = new Label();
            categoryCombo = new ComboBox();
            TitleLabel = new Label();
            StatusLabel = new Label();
            ClearButton = new Button();
            RemoveButton = new Button();
            AddButton = new Button();
            MoveDownButton = new Button();
            OutputFolderBox = new TextBox();
            EditButton = new Button();
            MoveUpButton2 = new Button();
            HintLabel = new Label();
            presetCombo = new DoubleCombo();
            FileList = new SkinListView();
            NameColumn = new ColumnHeader();
            SizeColumn = new ColumnHeader();
            ListMenu.SuspendLayout();
            SuspendLayout();

            SetDialogFlag(openFileDialog, true);

            ListMenu.Items.AddRange(new ToolStripItem[]
            {
                AddFilesItem,
                FirstSeparator,
                ThemeItem,
                RemoveItem,
                ClearItem,
                SecondSeparator,
                PlayItem,
                ThirdSeparator,
                SaveItem,
                LoadItem,
                FifthSeparator,
                ActionMenuItem,
                FourthSeparator,
                ExitItem,
                AboutItem,
                LanguageItem
            });
            ListMenu.Name = StringTables.ResourceKeys.Get(4478);
            resources.ApplyResources(ListMenu, StringTables.ResourceKeys.Get(4514));
            ListMenu.Opening += new CancelEventHandler(OnClosingNoOp);

            AddFilesItem.Name = StringTables.ResourceKeys.Get(4550);
            resources.ApplyResources(AddFilesItem, StringTables.ResourceKeys.Get(4586));
            AddFilesItem.Click += new EventHandler(AddSelectedFiles);

            FirstSeparator.Name = StringTables.ResourceKeys.Get(4622);
            resources.ApplyResources(FirstSeparator, StringTables.ResourceKeys.Get(4664));

            ThemeItem.Name = StringTables.ResourceKeys.Get(4706);
            resources.ApplyResources(ThemeItem, StringTables.ResourceKeys.Get(4744));
            ThemeItem.Click += new EventHandler(CheckAllItems);

            RemoveItem.Name = StringTables.ResourceKeys.Get(4782);
            resources.ApplyResources(RemoveItem, StringTables.ResourceKeys.Get(4814));
            RemoveItem.Click += new EventHandler(RemoveChecked);

            ClearItem.Name = StringTables.ResourceKeys.Get(4846);
            resources.ApplyResources(ClearItem, StringTables.ResourceKeys.Get(4884));
            ClearItem.Click += new EventHandler(RebuildSelection);

            SecondSeparator.Name = StringTables.ResourceKeys.Get(4922);
            resources.ApplyResources(SecondSeparator, StringTables.ResourceKeys.Get(4964));

            PlayItem.Name = StringTables.ResourceKeys.Get(5006);
            resources.ApplyResources(PlayItem, StringTables.ResourceKeys.Get(5034));
            PlayItem.Click += new EventHandler(OnConversionItemsEdit);

            ThirdSeparator.Name = StringTables.ResourceKeys.Get(5062);
            resources.ApplyResources(ThirdSeparator, StringTables.ResourceKeys.Get(5104));

            SaveItem.Name = StringTables.ResourceKeys.Get(5146);
            resources.ApplyResources(SaveItem, StringTables.ResourceKeys.Get(5182));
            SaveItem.Click += new EventHandler(ExportList);

            LoadItem.Name = StringTables.ResourceKeys.Get(5218);
            resources.ApplyResources(LoadItem, StringTables.ResourceKeys.Get(5272));
            LoadItem.Click += new EventHandler(ImportList);

            FifthSeparator.Name = StringTables.ResourceKeys.Get(5326);
            resources.ApplyResources(FifthSeparator, StringTables.ResourceKeys.Get(5368));

            ActionMenuItem.Name = StringTables.ResourceKeys.Get(5410);
            resources.ApplyResources(ActionMenuItem, StringTables.ResourceKeys.Get(5456));
            ActionMenuItem.Click += new EventHandler(TogglePlayback);

            FourthSeparator.Name = StringTables.ResourceKeys.Get(5502);
            resources.ApplyResources(FourthSeparator, StringTables.ResourceKeys.Get(5578));

            ExitItem.Name = StringTables.ResourceKeys.Get(5654);
            resources.ApplyResources(ExitItem, StringTables.ResourceKeys.Get(5698));

            AboutItem.Name = StringTables.ResourceKeys.Get(5742);
            resources.ApplyResources(AboutItem, StringTables.ResourceKeys.Get(5806));
            AboutItem.Click += new EventHandler(OnRestartClick);

            LanguageItem.Name = StringTables.ResourceKeys.Get(5870);
            resources.ApplyResources(LanguageItem, StringTables.ResourceKeys.Get(5934));
            LanguageItem.Click += new EventHandler(OnNoOpClick);

            SetDialogText(SaveDialog, StringTables.ResourceKeys.Get(5998));
            resources.ApplyResources(SaveDialog, StringTables.ResourceKeys.Get(6010));

            resources.ApplyResources(OpenListDialog, StringTables.ResourceKeys.Get(6050));

            UpdateTimer.Tick += new EventHandler(OnElapsedTimerTick);

            resources.ApplyResources(ConvertButton, StringTables.ResourceKeys.Get(6090));
            ConvertButton.Name = StringTables.ResourceKeys.Get(6130);
            ButtonToolTip.SetToolTip(ConvertButton, resources.GetString(StringTables.ResourceKeys.Get(6170)));
            ConvertButton.UseVisualStyleBackColor = true;
            ConvertButton.Click += new EventHandler(RefreshPresetList);

            resources.ApplyResources(CancelButton, StringTables.ResourceKeys.Get(6226));
            CancelButton.Name = StringTables.ResourceKeys.Get(6254);
            ButtonToolTip.SetToolTip(CancelButton, resources.GetString(StringTables.ResourceKeys.Get(6282)));
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += new EventHandler(OnSelectedItemsRemoved);

            resources.ApplyResources(MoveUpButton, StringTables.ResourceKeys.Get(6326));
            MoveUpButton.Name = StringTables.ResourceKeys.Get(6358);
            ButtonToolTip.SetToolTip(MoveUpButton, resources.GetString(StringTables.ResourceKeys.Get(6390)));
            MoveUpButton.UseVisualStyleBackColor = true;
            MoveUpButton.Click += new EventHandler(OnSelectedItemsMoved);

            resources.ApplyResources(FolderButton, StringTables.ResourceKeys.Get(6438));
            FolderButton.Name = StringTables.ResourceKeys.Get(6466);
            ButtonToolTip.SetToolTip(FolderButton, resources.GetString(StringTables.ResourceKeys.Get(6494)));
            FolderButton.UseVisualStyleBackColor = true;
            FolderButton.Click += new EventHandler(OnBrowseFolderClick);

            resources.ApplyResources(HelpButton, StringTables.ResourceKeys.Get(6538));
            HelpButton.Name = StringTables.ResourceKeys.Get(6566);
            ButtonToolTip.SetToolTip(HelpButton, resources.GetString(StringTables.ResourceKeys.Get(6594)));
            HelpButton.UseVisualStyleBackColor = true;
            HelpButton.Click += new EventHandler(OnOpenFolderClick);

            AnimationTimer.Tick += new EventHandler(OnRefreshTimerTick);

            SetControlColor(FooterLabel, GetStatusColor());
            resources.ApplyResources(FooterLabel, StringTables.ResourceKeys.Get(6638));
            FooterLabel.Name = StringTables.ResourceKeys.Get(6668);

            categoryCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(categoryCombo, StringTables.ResourceKeys.Get(6698));
            categoryCombo.FormattingEnabled = true;
            categoryCombo.Name = StringTables.ResourceKeys.Get(6728);
            SetComboText(categoryCombo, "");
            AttachComboHandler(categoryCombo, new EventHandler(OnCheckButtonsStateRequested));

            resources.ApplyResources(TitleLabel, StringTables.ResourceKeys.Get(6758));
            SetControlColor(TitleLabel, GetCaptionColor());
            TitleLabel.Name = StringTables.ResourceKeys.Get(6788);

            SetControlColor(StatusLabel, GetStatusColor());
            resources.ApplyResources(StatusLabel, StringTables.ResourceKeys.Get(6818));
            StatusLabel.Name = StringTables.ResourceKeys.Get(6848);

            resources.ApplyResources(ClearButton, StringTables.ResourceKeys.Get(6878));
            ClearButton.Name = StringTables.ResourceKeys.Get(6908);
            ClearButton.UseVisualStyleBackColor = true;
            ClearButton.Click += new EventHandler(SaveOptions);

            resources.ApplyResources(RemoveButton, StringTables.ResourceKeys.Get(6938));
            RemoveButton.Name = StringTables.ResourceKeys.Get(6966);
            RemoveButton.UseVisualStyleBackColor = true;
            RemoveButton.Click += new EventHandler(RemoveChecked);

            SetControlColor(AddButton, GetAddButtonColor());
            resources.ApplyResources(AddButton, StringTables.ResourceKeys.Get(6994));
            AddButton.Name = StringTables.ResourceKeys.Get(7026);
            AddButton.UseVisualStyleBackColor = true;
            AddButton.Click += new EventHandler(AddSelectedFiles);

            resources.ApplyResources(MoveDownButton, StringTables.ResourceKeys.Get(7058));
            MoveDownButton.Name = StringTables.ResourceKeys.Get(7088);
            MoveDownButton.UseVisualStyleBackColor = true;
            MoveDownButton.Click += new EventHandler(OnStartConversion);

            SetControlColor(OutputFolderBox, GetInputColor());
            resources.ApplyResources(OutputFolderBox, StringTables.ResourceKeys.Get(7118));
            OutputFolderBox.Name = StringTables.ResourceKeys.Get(7154);
            OutputFolderBox.KeyDown += new KeyEventHandler(HandleOutputKeyDown);
            AttachTextBoxHandler(OutputFolderBox, new EventHandler(LoadOutputFolder));

            resources.ApplyResources(EditButton, StringTables.ResourceKeys.Get(7190));
            EditButton.Name = StringTables.ResourceKeys.Get(7214);
            EditButton.UseVisualStyleBackColor = true;
            EditButton.Click += new EventHandler(OnConversionItemsEdit);

            resources.ApplyResources(MoveUpButton2, StringTables.ResourceKeys.Get(7238));
            MoveUpButton2.Name = StringTables.ResourceKeys.Get(7274);
            MoveUpButton2.UseVisualStyleBackColor = true;
            MoveUpButton2.Click += new EventHandler(OnRegisterExtension);

            resources.ApplyResources(HintLabel, StringTables.ResourceKeys.Get(7310));
            SetControlColor(HintLabel, GetCaptionColor());
            HintLabel.Name = StringTables.ResourceKeys.Get(7336);

            presetCombo.DrawMode = DrawMode.OwnerDrawVariable;
            presetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            presetCombo.DynamicItemHeight = true;
            resources.ApplyResources(presetCombo, StringTables.ResourceKeys.Get(7362));
            presetCombo.FormattingEnabled = true;
            presetCombo.Line1Font = new Font(StringTables.ResourceKeys.Get(7388), 8.1f);
            presetCombo.Line2Font = new Font(StringTables.ResourceKeys.Get(7404), 7.9f);
            SetComboSize(presetCombo, new Size(560, 0));
            presetCombo.Name = StringTables.ResourceKeys.Get(7420);
            presetCombo.PreciseHeight = 30;

            SetListDropEnabled(FileList, true);
            FileList.Columns.AddRange(new ColumnHeader[]
            {
                NameColumn,
                SizeColumn
            });
            FileList.ContextMenuStrip = ListMenu;
            FileList.DrawBackgroundImage = true;
            SetListRowSelect(FileList, true);
            FileList.HeaderStyle = ColumnHeaderStyle.None;
            SetListHideSelection(FileList, false);
            resources.ApplyResources(FileList, StringTables.ResourceKeys.Get(7446));
            FileList.Name = StringTables.ResourceKeys.Get(7470);
            SetListStateImageBehavior(FileList, false);
            FileList.View = View.Details;
            AttachListHandler(FileList, new EventHandler(ClosePlayer));
            FileList.DragDrop += new DragEventHandler(OnFilesDropped);
            FileList.DragEnter += new DragEventHandler(OnDragEnterSetCopy);
            FileList.MouseDown += new MouseEventHandler(HandleItemListMouseDown);

            resources.ApplyResources(NameColumn, StringTables.ResourceKeys.Get(7494));

            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, StringTables.ResourceKeys.Get(7524));
            Controls.Add(FooterLabel);
            Controls.Add(ConvertButton);
            Controls.Add(presetCombo);
            Controls.Add(CancelButton);
            Controls.Add(MoveUpButton);
            Controls.Add(categoryCombo);
            Controls.Add(TitleLabel);
            Controls.Add(StatusLabel);
            Controls.Add(ClearButton);
            Controls.Add(FileList);
            Controls.Add(RemoveButton);
            Controls.Add(AddButton);
            Controls.Add(MoveDownButton);
            Controls.Add(OutputFolderBox);
            Controls.Add(EditButton);
            Controls.Add(FolderButton);
            Controls.Add(HelpButton);
            Controls.Add(MoveUpButton2);
            Controls.Add(HintLabel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            SetFormFlag(this, false);
            Name = StringTables.ResourceKeys.Get(7538);
            Activated += new EventHandler(AddDroppedFiles);
            Load += new EventHandler(ApplyThemeOnLoad);
            ListMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
