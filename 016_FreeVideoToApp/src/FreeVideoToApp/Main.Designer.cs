namespace FreeVideoToApp
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using AlnoZa.AppFx;

    public sealed partial class Main : DvsMain
    {
        internal static object GetSelectedFolderPath(object dialog)
        {
            FolderBrowserDialog fb = (FolderBrowserDialog) dialog;
            return fb.SelectedPath;
        }

        internal static bool FocusControl(object control)
        {
            Control c = (Control) control;
            return c.Focus();
        }

        internal static object CreateDirectory(object path)
        {
            string s = (string) path;
            return System.IO.Directory.CreateDirectory(s);
        }

        internal static int GetBuilderLength(object builder)
        {
            System.Text.StringBuilder sb = (System.Text.StringBuilder) builder;
            return sb.Length;
        }

        internal static object RemoveFromBuilder(object builder, int startIndex, int length)
        {
            System.Text.StringBuilder sb = (System.Text.StringBuilder) builder;
            return sb.Remove(startIndex, length);
        }

        internal static int GetConversionItemCount(object items)
        {
            ICollection<AlnoZa.Utils.ConversionItem> c = (ICollection<AlnoZa.Utils.ConversionItem>) items;
            return c.Count;
        }

        internal static void SetRestoreDirectory(object dialog, bool value)
        {
            FileDialog fd = (FileDialog) dialog;
            fd.RestoreDirectory = value;
        }

        internal static void SetMultiselect(object dialog, bool value)
        {
            OpenFileDialog fd = (OpenFileDialog) dialog;
            fd.Multiselect = value;
        }

        internal static void SetUseWaitCursor(object control, bool value)
        {
            Control c = (Control) control;
            c.UseWaitCursor = value;
        }

        internal static object GetWaitCursor()
        {
            return Cursors.WaitCursor;
        }

        internal static void SetCurrentCursor(object cursor)
        {
            Cursor c = (Cursor) cursor;
            Cursor.Current = c;
        }

        internal static object GetSelectedFileNames(object dialog)
        {
            FileDialog fd = (FileDialog) dialog;
            return fd.FileNames;
        }

        internal static object GetFileNameOnly(object path)
        {
            string s = (string) path;
            return System.IO.Path.GetFileName(s);
        }

        internal static object ConcatStrings(object first, object second, object third, object fourth)
        {
            return String.Concat((string) first, (string) second, (string) third, (string) fourth);
        }

        internal static void ClearSelectedItems(object items)
        {
            ListView.SelectedListViewItemCollection i = (ListView.SelectedListViewItemCollection) items;
            i.Clear();
        }

        internal static void SelectControl(object control)
        {
            Control c = (Control) control;
            c.Select();
        }

        internal static void SetItemFocused(object item, bool value)
        {
            ListViewItem i = (ListViewItem) item;
            i.Focused = value;
        }

        internal static void EnsureItemVisibleAtIndex(object listView, int index)
        {
            ListView l = (ListView) listView;
            l.EnsureVisible(index);
        }

        internal static object GetDefaultCursor()
        {
            return Cursors.Default;
        }

        internal static object GetFilesNotOpenedMessage()
        {
            return AlnoZa.Resources.CommonData.FilesNotOpened;
        }

        internal static DialogResult ShowMessageBoxWithOwner(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show((IWin32Window) owner, (string) text, (string) caption, buttons, icon);
        }

        internal static void BeginListUpdate(object listView)
        {
            ListView l = (ListView) listView;
            l.BeginUpdate();
        }

        internal static void RemoveListViewItem(object item)
        {
            ListViewItem i = (ListViewItem) item;
            i.Remove();
        }

        internal static bool IsControlFocused(object control)
        {
            Control c = (Control) control;
            return c.Focused;
        }

        internal static object GetFocusedItem(object listView)
        {
            ListView l = (ListView) listView;
            return l.FocusedItem;
        }

        internal static void EnsureListItemVisible(object item)
        {
            ListViewItem i = (ListViewItem) item;
            i.EnsureVisible();
        }

        internal static void EndListUpdate(object listView)
        {
            ListView l = (ListView) listView;
            l.EndUpdate();
        }

        internal static void StopTimer(object timer)
        {
            Timer t = (Timer) timer;
            t.Stop();
        }

        internal static void StartTimer(object timer)
        {
            Timer t = (Timer) timer;
            t.Start();
        }

        internal static object GetPlayText()
        {
            return AlnoZa.Resources.CommonData.Play;
        }

        internal static void SetToolStripItemText(object item, object text)
        {
            ToolStripItem i = (ToolStripItem) item;
            i.Text = (string) text;
        }

        internal static void SetMenuItemChecked(object item, bool value)
        {
            ToolStripMenuItem i = (ToolStripMenuItem) item;
            i.Checked = value;
        }

        internal static void ClearListViewItems(object items)
        {
            ListView.ListViewItemCollection i = (ListView.ListViewItemCollection) items;
            i.Clear();
        }

        internal static DialogResult ShowDialogWithOwner(object dialog, object owner)
        {
            CommonDialog c = (CommonDialog) dialog;
            return c.ShowDialog((IWin32Window) owner);
        }

        internal static object GetSelectedFileName(object dialog)
        {
            FileDialog fd = (FileDialog) dialog;
            return fd.FileName;
        }

        internal static void WriteText(object writer, object text)
        {
            System.IO.TextWriter t = (System.IO.TextWriter) writer;
            t.Write((string) text);
        }

        internal static void CloseWriter(object writer)
        {
            System.IO.TextWriter t = (System.IO.TextWriter) writer;
            t.Close();
        }

        internal static object ReadLineFromReader(object reader)
        {
            System.IO.TextReader t = (System.IO.TextReader) reader;
            return t.ReadLine();
        }

        internal static void CloseReader(object reader)
        {
            System.IO.TextReader t = (System.IO.TextReader) reader;
            t.Close();
        }

        internal static object GetWarningMessage()
        {
            return AlnoZa.Resources.CommonData.Warning;
        }

        internal static DialogResult ShowMessageBox(object text, object caption)
        {
            return MessageBox.Show((string) text, (string) caption);
        }

        internal static bool IsRootedPath(object path)
        {
            string s = (string) path;
            return System.IO.Path.IsPathRooted(s);
        }

        internal static object GetControlTag(object control)
        {
            Control c = (Control) control;
            return c.Tag;
        }

        internal static bool DirectoryExists(object path)
        {
            string s = (string) path;
            return System.IO.Directory.Exists(s);
        }

        internal static Keys GetKeyCode(object args)
        {
            KeyEventArgs k = (KeyEventArgs) args;
            return k.KeyCode;
        }

        internal static object GetDragData(object args)
        {
            DragEventArgs d = (DragEventArgs) args;
            return d.Data;
        }

        internal static object GetDataByFormat(object data, object format)
        {
            System.Windows.Forms.IDataObject d = (System.Windows.Forms.IDataObject) data;
            return d.GetData((string) format);
        }

        internal static object ToLowerText(object text)
        {
            string s = (string) text;
            return s.ToLower();
        }

        internal static bool ContainsText(object text, object value)
        {
            string s = (string) text;
            return s.Contains((string) value);
        }

        internal static void SetDragEffect(object args, DragDropEffects effect)
        {
            DragEventArgs d = (DragEventArgs) args;
            d.Effect = effect;
        }

        internal static int GetSelectedIndexAt(object indices, int position)
        {
            ListView.SelectedIndexCollection s = (ListView.SelectedIndexCollection) indices;
            return s[position];
        }

        internal static object CloneListViewItem(object item)
        {
            ListViewItem i = (ListViewItem) item;
            return i.Clone();
        }

        internal static void SetListViewItemAt(object items, int index, object item)
        {
            ListView.ListViewItemCollection i = (ListView.ListViewItemCollection) items;
            i[index] = (ListViewItem) item;
        }

        internal static object GetFormatListControl(object editor)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            return p.FormatList_PN;
        }

        internal static object GetCodecListControl(object editor)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            return p.CodecList_PN;
        }

        internal static object GetAppExtenderControl(object editor)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            return p.AppExtender_PN;
        }

        internal static object GetVideoExtensionListControl(object editor)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            return p.VideoExtensioList_PN;
        }

        internal static void InitPresetEditor(object editor, object presets)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            p.Init((AlnoZa.Utils.PresetCollection) presets);
        }

        internal static object GetPresetCollectionFromEditor(object editor)
        {
            AlnoZa.PresetEditor.IPresetEditor p = (AlnoZa.PresetEditor.IPresetEditor) editor;
            return p.GetPresetCollection();
        }

        internal static int GetTimerInterval(object timer)
        {
            Timer t = (Timer) timer;
            return t.Interval;
        }

        internal static void CloseForm(object form)
        {
            Form f = (Form) form;
            f.Close();
        }

        internal static bool IsTextNotEqual(object first, object second)
        {
            return ((string) first) != ((string) second);
        }

        internal static DialogResult ShowFormDialog(object form, object owner)
        {
            Form f = (Form) form;
            return f.ShowDialog((IWin32Window) owner);
        }

        internal static object GetProcessStartInfo(object process)
        {
            System.Diagnostics.Process p = (System.Diagnostics.Process) process;
            return p.StartInfo;
        }

        internal static void SetProcessFileName(object startInfo, object fileName)
        {
            System.Diagnostics.ProcessStartInfo p = (System.Diagnostics.ProcessStartInfo) startInfo;
            p.FileName = (string) fileName;
        }

        internal static object GetProcessFileName(object startInfo)
        {
            System.Diagnostics.ProcessStartInfo p = (System.Diagnostics.ProcessStartInfo) startInfo;
            return p.FileName;
        }

        internal static object GetCurrentThread()
        {
            return System.Threading.Thread.CurrentThread;
        }

        internal static object GetThreadCulture(object thread)
        {
            System.Threading.Thread t = (System.Threading.Thread) thread;
            return t.CurrentCulture;
        }

        internal static object GetCultureName(object culture)
        {
            System.Globalization.CultureInfo c = (System.Globalization.CultureInfo) culture;
            return c.Name;
        }

        internal static void SetProcessArguments(object startInfo, object arguments)
        {
            System.Diagnostics.ProcessStartInfo p = (System.Diagnostics.ProcessStartInfo) startInfo;
            p.Arguments = (string) arguments;
        }

        internal static bool StartProcess(object process)
        {
            System.Diagnostics.Process p = (System.Diagnostics.Process) process;
            return p.Start();
        }

        internal static object StartProcessByPath(object path)
        {
            string s = (string) path;
            return System.Diagnostics.Process.Start(s);
        }

        internal static int AddSelectedIndex(object indices, int index)
        {
            ListView.SelectedIndexCollection c = (ListView.SelectedIndexCollection) indices;
            return c.Add(index);
        }

        internal static object GetStopText()
        {
            return AlnoZa.Resources.CommonData.Stop;
        }

        internal static void SuspendControlLayout2(object control)
        {
            Control c = (Control) control;
            c.SuspendLayout();
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            ToolStrip t = (ToolStrip) toolStrip;
            return t.Items;
        }

        internal static void AddToolStripItems(object items, object newItems)
        {
            ToolStripItemCollection i = (ToolStripItemCollection) items;
            i.AddRange((ToolStripItem[]) newItems);
        }

        internal static void SetControlName(object control, object name)
        {
            Control c = (Control) control;
            c.Name = (string) name;
        }

        internal static void ApplyComponentResources(object resources, object component, object name)
        {
            System.ComponentModel.ComponentResourceManager r = (System.ComponentModel.ComponentResourceManager) resources;
            r.ApplyResources(component, (string) name);
        }

        internal static void AddDropDownOpeningHandler(object dropDown, object handler)
        {
            ToolStripDropDown t = (ToolStripDropDown) dropDown;
            t.Opening += (System.ComponentModel.CancelEventHandler) handler;
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ToolStripItem i = (ToolStripItem) item;
            i.Name = (string) name;
        }

        internal static void AddToolStripItemClickHandler(object item, object handler)
        {
            ToolStripItem i = (ToolStripItem) item;
            i.Click += (System.EventHandler) handler;
        }

        internal static void SetDefaultExtension(object dialog, object extension)
        {
            FileDialog f = (FileDialog) dialog;
            f.DefaultExt = (string) extension;
        }

        internal static void AddTimerTickHandler(object timer, object handler)
        {
            Timer t = (Timer) timer;
            t.Tick += (System.EventHandler) handler;
        }

        internal static void SetControlToolTip(object toolTip, object control, object text)
        {
            ToolTip t = (ToolTip) toolTip;
            t.SetToolTip((Control) control, (string) text);
        }

        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ButtonBase b = (ButtonBase) button;
            b.UseVisualStyleBackColor = value;
        }

        internal static void AddClickHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.Click += (System.EventHandler) handler;
        }

        internal static System.Drawing.Color GetControlDarkDarkColor()
        {
            return System.Drawing.SystemColors.ControlDarkDark;
        }

        internal static void SetControlBackColor(object control, System.Drawing.Color color)
        {
            Control c = (Control) control;
            c.BackColor = color;
        }

        internal static void SetComboBoxDropDownStyle(object comboBox, ComboBoxStyle style)
        {
            ComboBox c = (ComboBox) comboBox;
            c.DropDownStyle = style;
        }

        internal static void SetFormattingEnabled(object listControl, bool value)
        {
            ListControl l = (ListControl) listControl;
            l.FormattingEnabled = value;
        }

        internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler)
        {
            ComboBox c = (ComboBox) comboBox;
            c.SelectionChangeCommitted += (System.EventHandler) handler;
        }

        internal static System.Drawing.Color GetTransparentColor()
        {
            return System.Drawing.Color.Transparent;
        }

        internal static System.Drawing.Color GetControlColor()
        {
            return System.Drawing.SystemColors.Control;
        }

        internal static System.Drawing.Color GetWindowColor()
        {
            return System.Drawing.SystemColors.Window;
        }

        internal static void AddKeyUpHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.KeyUp += (KeyEventHandler) handler;
        }

        internal static void AddLeaveHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.Leave += (System.EventHandler) handler;
        }

        internal static void SetComboBoxDrawMode(object comboBox, DrawMode mode)
        {
            ComboBox c = (ComboBox) comboBox;
            c.DrawMode = mode;
        }

        internal static void SetControlMinimumSize(object control, System.Drawing.Size size)
        {
            Control c = (Control) control;
            c.MinimumSize = size;
        }

        internal static void SetControlAllowDrop(object control, bool value)
        {
            Control c = (Control) control;
            c.AllowDrop = value;
        }

        internal static void AddColumnHeaders(object columns, object headers)
        {
            ListView.ColumnHeaderCollection c = (ListView.ColumnHeaderCollection) columns;
            c.AddRange((ColumnHeader[]) headers);
        }

        internal static void SetControlContextMenuStrip(object control, object menu)
        {
            Control c = (Control) control;
            c.ContextMenuStrip = (ContextMenuStrip) menu;
        }

        internal static void SetFullRowSelect(object listView, bool value)
        {
            ListView l = (ListView) listView;
            l.FullRowSelect = value;
        }

        internal static void SetListViewHeaderStyle(object listView, ColumnHeaderStyle style)
        {
            ListView l = (ListView) listView;
            l.HeaderStyle = style;
        }

        internal static void SetHideSelection(object listView, bool value)
        {
            ListView l = (ListView) listView;
            l.HideSelection = value;
        }

        internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
        {
            ListView l = (ListView) listView;
            l.UseCompatibleStateImageBehavior = value;
        }

        internal static void SetListViewDisplayMode(object listView, View view)
        {
            ListView l = (ListView) listView;
            l.View = view;
        }

        internal static void AddSelectedIndexChangedHandler(object listView, object handler)
        {
            ListView l = (ListView) listView;
            l.SelectedIndexChanged += (System.EventHandler) handler;
        }

        internal static void AddDragDropHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.DragDrop += (DragEventHandler) handler;
        }

        internal static void AddDragEnterHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.DragEnter += (DragEventHandler) handler;
        }

        internal static void AddMouseUpHandler(object control, object handler)
        {
            Control c = (Control) control;
            c.MouseUp += (MouseEventHandler) handler;
        }
    }
}
