/*
 * Shows the child videos of a playlist `DownloadingInfo` in a modal, check-box list, and writes
 * the user's ticks back into that info when the user presses OK. `ShowPlaylistVideos` fills the
 * list in the same order as `info.childs`. Every handler that touches a child looks it up by list
 * index, so list position and child position must stay aligned. `selectedVideosCount` is changed
 * step by step on each check change and recounted from scratch by `videosList_Click`.
 * `supportAutoPlAdd` makes `checkSelect_Click` ignore changes while it is set.
 */
namespace FreeYouTubeToDVDConverter
{
	using AlnoZa.AppFx;
	using AlnoZa.Resources;
	using AlnoZa.Utils;
	using AlnoZa.YoutubeUtils;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Threading;
	using System.Windows.Forms;
	
	public partial class YouTubePlaylistForm : LocalizableForm
	{
		private DownloadingInfo info;
		private int selectedVideosCount;
		private bool supportAutoPlAdd;
		private IContainer components;
		private CheckBox checkSelect;
		private Label labelVideosCount;
		private Panel panelButtons;
		private Button buttonCancel;
		private Button buttonOk;
		private Panel panelVideos;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuItemCopyTitles;
		private ToolStripMenuItem menuItemCopyUrls;
		private ToolStripMenuItem menuItemOpenUrl;
		private ToolStripMenuItem menuItemSelectAll;
		private ToolStripMenuItem menuItemSelectNone;
		private StyleListView videosList;
		private ColumnHeader columnHeaderTitle;
		private ColumnHeader columnHeaderDuration;
		private ToolStripMenuItem menuItemRename;
		
		public YouTubePlaylistForm()
		{
			this.InitializeComponent();
			this.videosList.AfterLabelEdit += new LabelEditEventHandler(this.videosList_AfterLabelEdit);
		}
		
		private void menuItemRename_Click(object sender, EventArgs e)
		{
			// Renaming works only on a single selection. `LabelEdit` is switched on just for this
			// edit and off again in `videosList_AfterLabelEdit`.
			if (this.videosList.SelectedItems.Count != 1)
			{
				return;
			}
			this.videosList.LabelEdit = true;
			this.videosList.SelectedItems[0].BeginEdit();
		}
		
		private void videosList_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			this.videosList.LabelEdit = false;
			// An empty or null label cancels the edit, so both the item text and the child keep
			// their old title.
			if (string.IsNullOrEmpty(e.Label))
			{
				e.CancelEdit = true;
				return;
			}
			// `e.Item` is the list index, which matches the child's index because of the fill
			// order. `TagTitle` gets the name passed through `MakeSafeName`, while `Title` keeps
			// the raw text.
			this.info.childs[e.Item].Title = e.Label;
			this.info.childs[e.Item].TagTitle = FileUtils.MakeSafeName(e.Label);
		}
		
		public void UpdateLanguage()
		{
			ComponentResourceManager manager = new ComponentResourceManager(typeof(YouTubePlaylistForm));
			CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
			foreach (Control control in this.Controls)
			{
				manager.ApplyResources(control, control.Name, currentUICulture);
			}
			// The loop casts each entry to `ToolStripMenuItem`, which holds for every entry added
			// in `InitializeComponent`.
			foreach (ToolStripMenuItem item in this.contextMenu.Items)
			{
				manager.ApplyResources(item, item.Name, currentUICulture);
			}
			// The buttons sit inside `panelButtons`, so the loop over `this.Controls` does not
			// reach them.
			foreach (Control control in this.panelButtons.Controls)
			{
				manager.ApplyResources(control, control.Name, currentUICulture);
			}
			this.updateStatus();
		}
		
		public override void SetCulture(string culture)
		{
			this.updateStatus();
		}
		
		private void updateStatus()
		{
			// The text is built from the checked count, separator strings, `CommonData.Of`, the
			// total and `CommonData.Videos`. For 3 checked out of 10 it begins with "3" and has
			// "10" before the `Videos` word.
			this.labelVideosCount.Text = string.Concat(new string[]
			{
				this.selectedVideosCount.ToString(),
				StringTable.StringLookup.fh(9286),
				CommonData.Of,
				StringTable.StringLookup.fh(9292),
				this.videosList.Items.Count.ToString(),
				StringTable.StringLookup.fh(9298),
				CommonData.Videos
			});
			// This right-aligns the label 9 pixels inside the panel's width. For example, a panel
			// width of 400 and a label width of 120 give a `Left` of 271.
			this.labelVideosCount.Left = this.panelButtons.Width - 9 - this.labelVideosCount.Width;
		}
		
		public void ShowPlaylistVideos(DownloadingInfo info)
		{
			this.Text = info.Title;
			this.info = info;
			this.videosList.Items.Clear();
			// A non-playlist clears the list and returns without showing the dialog.
			if (!info.IsPlaylist)
			{
				return;
			}
			// The flag is set during the fill so that `checkSelect_Click` ignores changes made by
			// the code.
			this.supportAutoPlAdd = true;
			this.videosList.BeginUpdate();
			foreach (DownloadingInfo child in info.childs)
			{
				ListViewItem item = this.videosList.Items.Add(child.Title);
				// Setting `Checked` here can raise `ItemChecked`, which increments the count. The
				// recount at the end of this method replaces that count with the true one.
				item.Checked = child.IsChecked;
				item.SubItems.Add(TimeSpan.FromSeconds(child.Duration).ToString());
			}
			this.supportAutoPlAdd = false;
			this.videosList.EndUpdate();
			this.updateStatus();
			this.videosList_Click(this, null);
			// This call blocks until OK, Cancel or Escape sets `DialogResult`.
			this.ShowDialog();
		}
		
		private void videosList_Click(object sender, EventArgs e)
		{
			try
			{
				this.selectedVideosCount = 0;
				for (int index = 0; index < this.videosList.Items.Count; index++)
				{
					if (this.videosList.Items[index].Checked)
					{
						// The box is enabled as soon as any item is checked. Only an empty list
						// disables it again.
						this.checkSelect.Enabled = true;
						this.selectedVideosCount++;
					}
				}
				this.supportAutoPlAdd = true;
				// The box is checked only when every item is checked. With an empty list, 0 == 0
				// makes this true, so the block below forces it back to false.
				this.checkSelect.Checked = this.videosList.Items.Count == this.selectedVideosCount;
				this.supportAutoPlAdd = false;
				if (this.videosList.Items.Count == 0)
				{
					this.checkSelect.Checked = false;
					this.checkSelect.Enabled = false;
				}
				this.updateStatus();
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
			}
		}
		
		private void checkSelect_Click(object sender, EventArgs e)
		{
			if (this.supportAutoPlAdd)
			{
				return;
			}
			for (int index = 0; index < this.videosList.Items.Count; index++)
			{
				// Each change raises `ItemChecked`, which adjusts the count. The lines below then
				// set the exact value.
				this.videosList.Items[index].Checked = this.checkSelect.Checked;
			}
			if (this.checkSelect.Checked)
			{
				this.selectedVideosCount = this.videosList.Items.Count;
			}
			else
			{
				this.selectedVideosCount = 0;
			}
			this.updateStatus();
		}
		
		private void buttonOk_Click(object sender, EventArgs e)
		{
			for (int num = 0; num < this.videosList.Items.Count; num++)
			{
				// Item `num` maps to `info.childs[num]`, as set by the fill order in
				// `ShowPlaylistVideos`.
				bool flag = this.videosList.Items[num].Checked;
				this.info.childs[num].IsChecked = flag;
			}
			this.DialogResult = DialogResult.OK;
		}
		
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		private void OnHotKey(object sender, KeyPressEventArgs e)
		{
			// 27 is the Escape character, so Escape closes the dialog as Cancel.
			if (e.KeyChar == 27)
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}
		
		private void videosList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.menuItemCopyTitles.Enabled = this.videosList.SelectedIndices.Count != 0;
			this.menuItemCopyUrls.Enabled = this.videosList.SelectedIndices.Count != 0;
			this.menuItemOpenUrl.Enabled = this.videosList.SelectedIndices.Count == 1;
			this.menuItemRename.Enabled = this.videosList.SelectedIndices.Count == 1;
		}
		
		private void menuItemCopyTitles_Click(object sender, EventArgs e)
		{
			if (this.videosList.SelectedIndices.Count == 0)
			{
				return;
			}
			try
			{
				string text = "";
				foreach (ListViewItem item in this.videosList.SelectedItems)
				{
					if (!string.IsNullOrEmpty(text))
					{
						// The separator is added only between entries, never before the first one.
						text = text + StringTable.StringLookup.fh(9304);
					}
					text = text + item.Text;
				}
				// Any exception from the clipboard is swallowed, so the copy silently does
				// nothing.
				Clipboard.SetText(text);
			}
			catch (Exception)
			{
			}
		}
		
		private void menuItemCopyUrls_Click(object sender, EventArgs e)
		{
			if (this.videosList.SelectedIndices.Count == 0)
			{
				return;
			}
			try
			{
				string text = "";
				foreach (int index in this.videosList.SelectedIndices)
				{
					if (!string.IsNullOrEmpty(text))
					{
						text = text + StringTable.StringLookup.fh(9312);
					}
					// A selected index is used directly as the child index.
					text = text + this.info.childs[index].URL;
				}
				Clipboard.SetText(text);
			}
			catch (Exception)
			{
			}
		}
		
		private void menuItemOpenUrl_Click(object sender, EventArgs e)
		{
			if (this.videosList.SelectedIndices.Count != 1)
			{
				return;
			}
			YouTubeFunctions.ShowURL(this.info.childs[this.videosList.SelectedIndices[0]].URL);
		}
		
		private void menuItemSelectAll_Click(object sender, EventArgs e)
		{
			for (int index = 0; index < this.videosList.Items.Count; index++)
			{
				this.videosList.Items[index].Checked = true;
			}
			this.checkSelect.Checked = true;
			// This overwrites whatever `ItemChecked` added along the way with the exact total.
			this.selectedVideosCount = this.videosList.Items.Count;
		}
		
		private void menuItemSelectNone_Click(object sender, EventArgs e)
		{
			for (int num = 0; num < this.videosList.Items.Count; num++)
			{
				this.videosList.Items[num].Checked = false;
			}
			this.checkSelect.Checked = false;
			this.selectedVideosCount = 0;
		}
		
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			int checkedCount = 0;
			for (int index = 0; index < this.videosList.Items.Count; index++)
			{
				if (this.videosList.Items[index].Checked)
				{
					checkedCount++;
				}
			}
			// With an empty list both comparisons give false, so both items are disabled.
			this.menuItemSelectAll.Enabled = checkedCount != this.videosList.Items.Count;
			this.menuItemSelectNone.Enabled = checkedCount != 0;
		}
		
		private void OnClose(object sender, FormClosingEventArgs e)
		{
		}
		
		/// <summary>
		/// `Close` hides the form instead of closing it.
		/// </summary>
		public new void Close()
		{
			this.Hide();
		}
		
		private void videosList_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (e.Item.Checked)
			{
				// When the count reaches the total, the header box becomes checked. Any uncheck
				// always clears it.
				this.selectedVideosCount++;
				if (this.selectedVideosCount == this.videosList.Items.Count)
				{
					this.checkSelect.Checked = true;
				}
			}
			else
			{
				this.checkSelect.Checked = false;
				this.selectedVideosCount--;
			}
			this.updateStatus();
		}
		
		private void OnShown(object sender, EventArgs e)
		{
			// Recounting on display makes the label and `checkSelect` match the items shown.
			this.videosList_Click(this, null);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the controls and wires every handler used above. Names and resource keys come
		/// from the string table. The two resource list items it adds are removed by `Items.Clear`
		/// in `ShowPlaylistVideos`.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager manager = new ComponentResourceManager(typeof(YouTubePlaylistForm));
			this.contextMenu = new ContextMenuStrip(this.components);
			this.menuItemCopyTitles = new ToolStripMenuItem();
			this.menuItemCopyUrls = new ToolStripMenuItem();
			this.menuItemOpenUrl = new ToolStripMenuItem();
			this.menuItemRename = new ToolStripMenuItem();
			this.menuItemSelectAll = new ToolStripMenuItem();
			this.menuItemSelectNone = new ToolStripMenuItem();
			this.checkSelect = new CheckBox();
			this.labelVideosCount = new Label();
			this.panelButtons = new Panel();
			this.buttonCancel = new Button();
			this.buttonOk = new Button();
			this.panelVideos = new Panel();
			this.videosList = new StyleListView();
			this.columnHeaderTitle = new ColumnHeader();
			this.columnHeaderDuration = new ColumnHeader();
			this.contextMenu.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			this.contextMenu.Items.AddRange(new ToolStripItem[]
			{
				this.menuItemCopyTitles,
				this.menuItemCopyUrls,
				this.menuItemOpenUrl,
				this.menuItemRename,
				this.menuItemSelectAll,
				this.menuItemSelectNone
			});
			this.contextMenu.Name = StringTable.StringLookup.fh(9368);
			manager.ApplyResources(this.contextMenu, StringTable.StringLookup.fh(9398));
			this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
			this.menuItemCopyTitles.Name = StringTable.StringLookup.fh(9428);
			manager.ApplyResources(this.menuItemCopyTitles, StringTable.StringLookup.fh(9458));
			this.menuItemCopyTitles.Click += new EventHandler(this.menuItemCopyTitles_Click);
			this.menuItemCopyUrls.Name = StringTable.StringLookup.fh(9488);
			manager.ApplyResources(this.menuItemCopyUrls, StringTable.StringLookup.fh(9514));
			this.menuItemCopyUrls.Click += new EventHandler(this.menuItemCopyUrls_Click);
			this.menuItemOpenUrl.Name = StringTable.StringLookup.fh(9540);
			manager.ApplyResources(this.menuItemOpenUrl, StringTable.StringLookup.fh(9566));
			this.menuItemOpenUrl.Click += new EventHandler(this.menuItemOpenUrl_Click);
			this.menuItemRename.Name = StringTable.StringLookup.fh(9592);
			manager.ApplyResources(this.menuItemRename, StringTable.StringLookup.fh(9616));
			this.menuItemRename.Click += new EventHandler(this.menuItemRename_Click);
			this.menuItemSelectAll.Name = StringTable.StringLookup.fh(9640);
			manager.ApplyResources(this.menuItemSelectAll, StringTable.StringLookup.fh(9670));
			this.menuItemSelectAll.Click += new EventHandler(this.menuItemSelectAll_Click);
			this.menuItemSelectNone.Name = StringTable.StringLookup.fh(9700);
			manager.ApplyResources(this.menuItemSelectNone, StringTable.StringLookup.fh(9734));
			this.menuItemSelectNone.Click += new EventHandler(this.menuItemSelectNone_Click);
			manager.ApplyResources(this.checkSelect, StringTable.StringLookup.fh(9768));
			this.checkSelect.Name = StringTable.StringLookup.fh(9794);
			this.checkSelect.UseVisualStyleBackColor = true;
			this.checkSelect.Click += new EventHandler(this.checkSelect_Click);
			manager.ApplyResources(this.labelVideosCount, StringTable.StringLookup.fh(9820));
			this.labelVideosCount.Name = StringTable.StringLookup.fh(9842);
			manager.ApplyResources(this.panelButtons, StringTable.StringLookup.fh(9864));
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonOk);
			this.panelButtons.Name = StringTable.StringLookup.fh(9882);
			manager.ApplyResources(this.buttonCancel, StringTable.StringLookup.fh(9900));
			this.buttonCancel.Name = StringTable.StringLookup.fh(9922);
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			manager.ApplyResources(this.buttonOk, StringTable.StringLookup.fh(9944));
			this.buttonOk.Name = StringTable.StringLookup.fh(9958);
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			manager.ApplyResources(this.panelVideos, StringTable.StringLookup.fh(9972));
			this.panelVideos.BackColor = SystemColors.ControlDark;
			this.panelVideos.Name = StringTable.StringLookup.fh(9998);
			manager.ApplyResources(this.videosList, StringTable.StringLookup.fh(10024));
			this.videosList.CheckBoxes = true;
			this.videosList.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeaderTitle,
				this.columnHeaderDuration
			});
			this.videosList.ContextMenuStrip = this.contextMenu;
			this.videosList.FullRowSelect = true;
			this.videosList.HeaderStyle = ColumnHeaderStyle.None;
			this.videosList.Items.AddRange(new ListViewItem[]
			{
				(ListViewItem) manager.GetObject(StringTable.StringLookup.fh(10044)),
				(ListViewItem) manager.GetObject(StringTable.StringLookup.fh(10076))
			});
			this.videosList.Name = StringTable.StringLookup.fh(10110);
			this.videosList.UseCompatibleStateImageBehavior = false;
			this.videosList.View = View.Details;
			this.videosList.ItemChecked += new ItemCheckedEventHandler(this.videosList_ItemChecked);
			this.videosList.SelectedIndexChanged += new EventHandler(this.videosList_SelectedIndexChanged);
			this.videosList.Click += new EventHandler(this.videosList_Click);
			manager.ApplyResources(this.columnHeaderTitle, StringTable.StringLookup.fh(10130));
			manager.ApplyResources(this.columnHeaderDuration, StringTable.StringLookup.fh(10156));
			this.AutoScaleMode = AutoScaleMode.None;
			manager.ApplyResources(this, StringTable.StringLookup.fh(10190));
			this.Controls.Add(this.videosList);
			this.Controls.Add(this.panelVideos);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.labelVideosCount);
			this.Controls.Add(this.checkSelect);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MinimizeBox = false;
			this.Name = StringTable.StringLookup.fh(10204);
			this.ShowInTaskbar = false;
			this.Shown += new EventHandler(this.OnShown);
			this.KeyPress += new KeyPressEventHandler(this.OnHotKey);
			this.FormClosing += new FormClosingEventHandler(this.OnClose);
			this.contextMenu.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
