using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace FreeYouTubeToDVDConverter
{
    public partial class Main
    {
        private IContainer components;
        private Panel toolPanel;
        private Button pasteButton;
        private Button openListButton;
        private Button removeButton;
        private Button moveUpButton;
        private Button moveDownButton;
        private Button playlistButton;
        private Button optionsButton;
        private Button stopButton;
        private StyleListView videoListView;
        private ColumnHeader titleColumn;
        private ColumnHeader typeColumn;
        private ColumnHeader durationColumn;
        private Panel listViewPanel;
        private Label listHintLabel;
        private Panel optionsPanel;
        private ComboBox presetComboBox;
        private Label outputFolderLabel;
        private TextBox OutputFolderBox;
        private Button browseButton;
        private Button openFolderButton;
        private Panel sizeIndicatorLeft;
        private Panel sizeIndicatorRight;
        private PictureBox warningIcon;
        private Label sizeLabel;
        private Button convertButton;
        private ContextMenuStrip listContextMenu;
        private ToolStripMenuItem pasteMenuItem;
        private ToolStripMenuItem pasteAndConvertMenuItem;
        private ToolStripMenuItem openListMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem copyUrlMenuItem;
        private ToolStripMenuItem openLinkMenuItem;
        private ToolStripMenuItem playlistMenuItem;
        private ToolStripMenuItem checkAllMenuItem;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripMenuItem saveListMenuItem;
        private ToolTip sizeToolTip;
        private Timer refreshTimer;

        private static Button NewButton(string name, string text, int left, int top, int width)
        {
            return new Button { Name = name, Text = text, Left = left, Top = top, Width = width, Height = 28, UseVisualStyleBackColor = true };
        }

        private static ToolStripMenuItem NewMenuItem(string name, string text, System.EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text) { Name = name };
            item.Click += onClick;
            return item;
        }

        private void InitializeComponent()
        {
            components = new Container();
            sizeToolTip = new ToolTip(components);
            refreshTimer = new Timer(components) { Interval = 500 };
            refreshTimer.Tick += OnRefreshTick;

            pasteButton = NewButton("pasteButton", "Paste links", 8, 6, 90);
            openListButton = NewButton("openListButton", "Open list...", 102, 6, 90);
            removeButton = NewButton("removeButton", "Remove", 196, 6, 80);
            moveUpButton = NewButton("moveUpButton", "Up", 280, 6, 60);
            moveDownButton = NewButton("moveDownButton", "Down", 344, 6, 60);
            playlistButton = NewButton("playlistButton", "Playlist...", 408, 6, 80);
            optionsButton = NewButton("optionsButton", "Options...", 492, 6, 80);
            stopButton = NewButton("stopButton", "Stop", 576, 6, 70);
            stopButton.Visible = false;
            pasteButton.Click += AddLinksFromInput;
            openListButton.Click += AddFilesFromDialog;
            removeButton.Click += RemoveSelectedItems;
            moveUpButton.Click += MoveSelectedItemsUp;
            moveDownButton.Click += MoveSelectedItemsDown;
            playlistButton.Click += ShowSelectedPlaylistInfo;
            optionsButton.Click += LoadSettingsAndShowOptions;
            stopButton.Click += CancelDownloads;
            toolPanel = new Panel { Name = "toolPanel", Dock = DockStyle.Top, Height = 40 };
            toolPanel.Controls.AddRange(new Control[] { pasteButton, openListButton, removeButton, moveUpButton, moveDownButton, playlistButton, optionsButton, stopButton });

            titleColumn = new ColumnHeader { Text = "Title", Width = 440 };
            typeColumn = new ColumnHeader { Text = "Type", Width = 120 };
            durationColumn = new ColumnHeader { Text = "Duration", Width = 120 };
            videoListView = new StyleListView { Name = "videoListView", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, AllowDrop = true };
            videoListView.Columns.AddRange(new[] { titleColumn, typeColumn, durationColumn });
            videoListView.SelectedIndexChanged += UpdateButtonStates;
            videoListView.MouseUp += ShowMenuOnRightClick;
            videoListView.DoubleClick += OnListDoubleClick;
            videoListView.DragEnter += HandleDragEnter;
            videoListView.DragOver += HandleDragOver;
            videoListView.DragDrop += HandleDragDrop;

            listHintLabel = new Label { Name = "listHintLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Copy video links and press \"Paste links\", or drop a list of links here." };
            listViewPanel = new Panel { Name = "listViewPanel", Dock = DockStyle.Fill, BackColor = SystemColors.Window, AllowDrop = true };
            listViewPanel.Controls.Add(listHintLabel);
            listHintLabel.MouseUp += ShowMenuOnRightClickPanel;
            listViewPanel.MouseUp += ShowMenuOnRightClickPanel;
            listViewPanel.DragEnter += HandleDragOverCopy;
            listViewPanel.DragOver += HandleDragOverCopy;
            listViewPanel.DragDrop += HandleDropPreview;

            presetComboBox = new ComboBox { Name = "presetComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Left = 8, Top = 8, Width = 330 };
            presetComboBox.SelectedIndexChanged += OnRefreshTick;
            outputFolderLabel = new Label { Name = "outputFolderLabel", Text = "Output folder:", Left = 8, Top = 44, Width = 90 };
            OutputFolderBox = new TextBox { Name = "OutputFolderBox", Left = 100, Top = 40, Width = 400 };
            browseButton = NewButton("browseButton", "...", 504, 38, 34);
            openFolderButton = NewButton("openFolderButton", "Open", 542, 38, 60);
            browseButton.Click += BrowseOutputFolder;
            openFolderButton.Click += OpenOutputFolder;
            sizeIndicatorRight = new Panel { Name = "sizeIndicatorRight", Left = 0, Top = 0, Width = 0, Height = 14, BackColor = Color.SteelBlue };
            sizeIndicatorLeft = new Panel { Name = "sizeIndicatorLeft", Left = 8, Top = 78, Width = 310, Height = 14, BackColor = SystemColors.ControlDark };
            sizeIndicatorLeft.Controls.Add(sizeIndicatorRight);
            warningIcon = new PictureBox { Name = "warningIcon", Left = 322, Top = 76, Width = 18, Height = 18, SizeMode = PictureBoxSizeMode.Zoom };
            sizeLabel = new Label { Name = "sizeLabel", Left = 344, Top = 78, Width = 150 };
            convertButton = NewButton("convertButton", "Convert", 640, 8, 100);
            convertButton.Height = 84;
            convertButton.Click += RunDownloadQueue;
            optionsPanel = new Panel { Name = "optionsPanel", Dock = DockStyle.Bottom, Height = 100 };
            optionsPanel.Controls.AddRange(new Control[] { presetComboBox, outputFolderLabel, OutputFolderBox, browseButton, openFolderButton, sizeIndicatorLeft, warningIcon, sizeLabel, convertButton });

            pasteMenuItem = NewMenuItem("pasteMenuItem", "Paste links", AddLinksFromInput);
            pasteAndConvertMenuItem = NewMenuItem("pasteAndConvertMenuItem", "Paste links and convert", PasteAndConvert);
            openListMenuItem = NewMenuItem("openListMenuItem", "Open a list of links...", AddFilesFromDialog);
            removeMenuItem = NewMenuItem("removeMenuItem", "Remove", RemoveSelectedItems);
            copyMenuItem = NewMenuItem("copyMenuItem", "Copy titles", CopyAllItemsToClipboard);
            copyUrlMenuItem = NewMenuItem("copyUrlMenuItem", "Copy links", CopySelectedUrls);
            openLinkMenuItem = NewMenuItem("openLinkMenuItem", "Open link", OpenSelectedUrl);
            playlistMenuItem = NewMenuItem("playlistMenuItem", "Playlist videos...", ShowSelectedPlaylistInfo);
            checkAllMenuItem = NewMenuItem("checkAllMenuItem", "Check all", CheckAllItems);
            clearMenuItem = NewMenuItem("clearMenuItem", "Clear the list", ClearList);
            saveListMenuItem = NewMenuItem("saveListMenuItem", "Save the list of links...", SaveUrlListOnClick);
            listContextMenu = new ContextMenuStrip(components) { Name = "listContextMenu" };
            listContextMenu.Items.AddRange(new ToolStripItem[] { pasteMenuItem, pasteAndConvertMenuItem, openListMenuItem, new ToolStripSeparator(), removeMenuItem, copyMenuItem, copyUrlMenuItem, openLinkMenuItem, playlistMenuItem, new ToolStripSeparator(), checkAllMenuItem, clearMenuItem, saveListMenuItem });
            listContextMenu.Opening += ContextMenuOpening;

            Name = "Main";
            ClientSize = new Size(760, 520);
            MinimumSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterScreen;
            AllowDrop = true;
            Controls.Add(listViewPanel);
            Controls.Add(videoListView);
            Controls.Add(optionsPanel);
            Controls.Add(toolPanel);
            Load += HandleLoad;
            FormClosing += HandleFormClosing;
            Activated += OnRefreshTick;
            DragOver += HandleDragOverCopy;
            DragDrop += HandleDropFinal;
        }
    }
}
