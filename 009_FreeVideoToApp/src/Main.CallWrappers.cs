/*
 * Gathers static helpers that each take loosely typed object arguments, cast them to a concrete
 * Windows Forms, IO, threading, process or preset-editor type, and forward to exactly one member
 * of that type. A wrong argument type throws InvalidCastException at the cast. A null argument
 * passes the cast and fails only when the member is reached. No helper keeps state of its own, so
 * ordering rules come from the wrapped APIs, such as pairing BeginListUpdate with EndListUpdate or
 * filling the start info before StartProcess.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{

    public sealed partial class Main : DvsMain
    {
        internal static object GetSelectedFolderPath(object dialog)
        {
            // The path string comes back boxed as object, so callers must cast it back to string
            // before using it as text.
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }

        internal static bool FocusControl(object control)
        {
            return ((Control)control).Focus();
        }

        internal static object CreateDirectory(object path)
        {
            // Directory.CreateDirectory also creates any missing parent folders and does not throw
            // when the folder already exists; the returned DirectoryInfo is passed back as object.
            return Directory.CreateDirectory((string)path);
        }

        internal static int GetBuilderLength(object builder)
        {
            return ((StringBuilder)builder).Length;
        }

        /// <summary>
        /// StringBuilder.Remove returns the same builder, so the result can be chained. It throws
        /// ArgumentOutOfRangeException when startIndex plus length exceeds the current length. For
        /// example, with "a;b;" (Length 4), Remove(3, 1) leaves "a;b".
        /// </summary>
        internal static object RemoveBuilderRange(object builder, int startIndex, int length)
        {
            return ((StringBuilder)builder).Remove(startIndex, length);
        }

        internal static int GetConversionItemCount(object items)
        {
            // Counting goes through ICollection<ConversionItem>, so any list or other collection
            // of conversion items is accepted.
            return ((ICollection<ConversionItem>)items).Count;
        }

        internal static void SetRestoreDirectory(object dialog, bool value)
        {
            ((FileDialog)dialog).RestoreDirectory = value;
        }

        /// <summary>
        /// Multiselect must be set before the dialog is shown; otherwise FileNames can hold at most
        /// one path.
        /// </summary>
        internal static void SetMultiselect(object dialog, bool value)
        {
            ((OpenFileDialog)dialog).Multiselect = value;
        }

        internal static void SetUseWaitCursor(object control, bool value)
        {
            ((Control)control).UseWaitCursor = value;
        }

        internal static object GetWaitCursor()
        {
            return Cursors.WaitCursor;
        }

        internal static void SetCurrentCursor(object cursor)
        {
            // Cursor.Current changes the pointer only until Windows Forms next resets it.
            // SetUseWaitCursor is the per-control setting that persists.
            Cursor.Current = (Cursor)cursor;
        }

        internal static object GetFileNames(object dialog)
        {
            // FileNames returns a string[] of every chosen path, boxed as object.
            return ((FileDialog)dialog).FileNames;
        }

        internal static object GetFileName(object path)
        {
            return Path.GetFileName((string)path);
        }

        internal static object ConcatStrings(object first, object second, object third, object fourth)
        {
            // string.Concat treats null parts as empty, so ("a", null, "b", "c") yields "abc"
            // without throwing.
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        /// <summary>
        /// Clearing the selected-items collection only deselects the items; they stay in the list
        /// view.
        /// </summary>
        internal static void ClearSelectedItems(object items)
        {
            ((ListView.SelectedListViewItemCollection)items).Clear();
        }

        internal static void SelectControl(object control)
        {
            ((Control)control).Select();
        }

        internal static void SetItemFocused(object item, bool value)
        {
            ((ListViewItem)item).Focused = value;
        }

        /// <summary>
        /// EnsureVisible scrolls by index and throws ArgumentOutOfRangeException when the index is
        /// outside the item range.
        /// </summary>
        internal static void EnsureListViewItemVisible(object listView, int index)
        {
            ((ListView)listView).EnsureVisible(index);
        }

        internal static object GetDefaultCursor()
        {
            return Cursors.Default;
        }

        internal static object GetFilesNotOpenedMessage()
        {
            return CommonData.FilesNotOpened;
        }

        internal static DialogResult ShowMessageBox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Passing the owner window makes the box modal to that form. The chosen button comes
            // back as a DialogResult.
            return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon);
        }

        /// <summary>
        /// BeginUpdate suppresses repainting until the matching EndListUpdate, so bulk removals
        /// redraw only once.
        /// </summary>
        internal static void BeginListUpdate(object listView)
        {
            ((ListView)listView).BeginUpdate();
        }

        /// <summary>
        /// The item removes itself from whichever ListView currently holds it.
        /// </summary>
        internal static void RemoveListViewItem(object item)
        {
            ((ListViewItem)item).Remove();
        }

        internal static bool IsControlFocused(object control)
        {
            return ((Control)control).Focused;
        }

        internal static object GetFocusedItem(object listView)
        {
            // FocusedItem is null when no item has focus. Passing that result on to
            // EnsureItemVisible would then throw NullReferenceException.
            return ((ListView)listView).FocusedItem;
        }

        internal static void EnsureItemVisible(object item)
        {
            ((ListViewItem)item).EnsureVisible();
        }

        /// <summary>
        /// This must balance each BeginListUpdate call; the list stays frozen until the calls are
        /// matched.
        /// </summary>
        internal static void EndListUpdate(object listView)
        {
            ((ListView)listView).EndUpdate();
        }

        /// <summary>
        /// The System.Windows.Forms.Timer cast means ticks arrive on the UI thread; stopping
        /// prevents further Tick events until StartTimer is called.
        /// </summary>
        internal static void StopTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Stop();
        }

        internal static void StartTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Start();
        }

        internal static object GetPlayText()
        {
            return CommonData.Play;
        }

        internal static void SetToolStripItemText(object item, object text)
        {
            ((ToolStripItem)item).Text = (string)text;
        }

        internal static void SetMenuItemChecked(object item, bool value)
        {
            ((ToolStripMenuItem)item).Checked = value;
        }

        internal static void ClearListViewItems(object items)
        {
            ((ListView.ListViewItemCollection)items).Clear();
        }

        internal static DialogResult ShowCommonDialog(object dialog, object owner)
        {
            // ShowDialog blocks until the user closes the dialog. The file name read by
            // GetDialogFileName is only meaningful after an OK result.
            return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
        }

        internal static object GetDialogFileName(object dialog)
        {
            return ((FileDialog)dialog).FileName;
        }

        internal static void WriteText(object writer, object text)
        {
            ((TextWriter)writer).Write((string)text);
        }

        internal static void CloseWriter(object writer)
        {
            ((TextWriter)writer).Close();
        }

        internal static object ReadLine2(object reader)
        {
            // ReadLine returns null at end of stream, which is the usual condition for ending a
            // read loop.
            return ((TextReader)reader).ReadLine();
        }

        internal static void CloseReader(object reader)
        {
            ((TextReader)reader).Close();
        }

        internal static object GetWarningText()
        {
            return CommonData.Warning;
        }

        internal static DialogResult ShowMessage(object text, object caption)
        {
            // Unlike ShowMessageBox, this box has no owner window and shows only an OK button.
            return MessageBox.Show((string)text, (string)caption);
        }

        internal static bool IsPathRooted(object path)
        {
            // IsPathRooted is true for "C:\x" and also for "\x", which has no drive. A relative
            // path such as "a\b" gives false.
            return Path.IsPathRooted((string)path);
        }

        internal static object GetControlTag(object control)
        {
            return ((Control)control).Tag;
        }

        internal static bool DirectoryExists(object path)
        {
            // Directory.Exists returns false instead of throwing for null, empty or malformed
            // paths.
            return Directory.Exists((string)path);
        }

        internal static Keys GetKeyCode(object args)
        {
            return ((KeyEventArgs)args).KeyCode;
        }

        internal static object GetDragData(object args)
        {
            return ((DragEventArgs)args).Data;
        }

        internal static object GetDataObjectData(object data, object format)
        {
            // GetData returns null when the dragged data has no entry in the requested format. For
            // DataFormats.FileDrop the value is a string[] of paths.
            return ((IDataObject)data).GetData((string)format);
        }

        internal static object ToLowerText(object text)
        {
            // ToLower uses the current culture. Combined with ContainsText, this gives a
            // case-insensitive match: "CLIP.AVI" becomes "clip.avi", which contains ".avi".
            return ((string)text).ToLower();
        }

        internal static bool ContainsText(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        internal static void SetDragEffect(object args, DragDropEffects effect)
        {
            ((DragEventArgs)args).Effect = effect;
        }

        internal static int GetSelectedIndex(object indices, int position)
        {
            // Position indexes the selected set, and the result is an index in the full list. For
            // example, with items 2 and 5 selected, position 1 returns 5.
            return ((ListView.SelectedIndexCollection)indices)[position];
        }

        internal static object CloneListViewItem(object item)
        {
            // An item that already belongs to a list view cannot be placed into one again, so a
            // clone is what gets stored by SetListViewItemAt.
            return ((ListViewItem)item).Clone();
        }

        internal static void SetListViewItemAt(object items, int index, object item)
        {
            ((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
        }

        internal static object GetFormatList(object editor)
        {
            // The editor's list is returned unchanged, boxed as object. The same applies to the
            // three getters that follow.
            return ((IPresetEditor)editor).FormatList_PN;
        }

        internal static object GetCodecList(object editor)
        {
            return ((IPresetEditor)editor).CodecList_PN;
        }

        internal static object GetAppExtender(object editor)
        {
            return ((IPresetEditor)editor).AppExtender_PN;
        }

        internal static object GetVideoExtensionList(object editor)
        {
            return ((IPresetEditor)editor).VideoExtensioList_PN;
        }

        internal static void InitPresetEditor(object editor, object presets)
        {
            ((IPresetEditor)editor).Init((PresetCollection)presets);
        }

        internal static object GetPresetCollection2(object editor)
        {
            return ((IPresetEditor)editor).GetPresetCollection();
        }

        internal static int GetTimerInterval(object timer)
        {
            return ((System.Windows.Forms.Timer)timer).Interval;
        }

        internal static void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        internal static bool IsDifferentString(object first, object second)
        {
            // The string inequality operator compares by value: two nulls are equal, and null
            // differs from any non-null string.
            return (string)first != (string)second;
        }

        internal static DialogResult ShowFormDialog(object form, object owner)
        {
            // The form is shown modally and this call does not return until it closes. The result
            // reflects the form's DialogResult at that point.
            return ((Form)form).ShowDialog((IWin32Window)owner);
        }

        internal static object GetProcessStartInfo(object process)
        {
            return ((Process)process).StartInfo;
        }

        internal static void SetProcessFileName(object startInfo, object fileName)
        {
            ((ProcessStartInfo)startInfo).FileName = (string)fileName;
        }

        internal static object GetProcessFileName(object startInfo)
        {
            return ((ProcessStartInfo)startInfo).FileName;
        }

        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }

        internal static object GetThreadCulture(object thread)
        {
            // CurrentCulture is the formatting culture of the given thread; its Name has the form
            // "en-US".
            return ((Thread)thread).CurrentCulture;
        }

        internal static object GetCultureName(object culture)
        {
            return ((CultureInfo)culture).Name;
        }

        internal static void SetProcessArguments(object startInfo, object arguments)
        {
            ((ProcessStartInfo)startInfo).Arguments = (string)arguments;
        }

        internal static bool StartProcess(object process)
        {
            // Start returns true when a new process resource is started and false when an existing
            // one is reused.
            return ((Process)process).Start();
        }

        internal static object StartProcessByPath(object path)
        {
            // The static overload on .NET Framework uses the shell, so a document path opens in
            // its associated program. The result is the Process, or null when no new process is
            // started.
            return Process.Start((string)path);
        }

        internal static int AddSelectedIndex(object indices, int index)
        {
            // Adding an index to SelectedIndexCollection selects the item at that index in the
            // list view.
            return ((ListView.SelectedIndexCollection)indices).Add(index);
        }

        internal static object GetStopText()
        {
            return CommonData.Stop;
        }

        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            return ((ToolStrip)toolStrip).Items;
        }

        internal static void AddToolStripItems(object items, object range)
        {
            ((ToolStripItemCollection)items).AddRange((ToolStripItem[])range);
        }

        internal static void SetControlName2(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void ApplyResources3(object resources, object value, object objectName)
        {
            ((ComponentResourceManager)resources).ApplyResources(value, (string)objectName);
        }

        internal static void AddDropDownOpening(object dropDown, object handler)
        {
            ((ToolStripDropDown)dropDown).Opening += (CancelEventHandler)handler;
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ((ToolStripItem)item).Name = (string)name;
        }

        internal static void AddToolStripItemClick(object item, object handler)
        {
            ((ToolStripItem)item).Click += (EventHandler)handler;
        }

        internal static void SetDefaultExt(object dialog, object extension)
        {
            ((FileDialog)dialog).DefaultExt = (string)extension;
        }

        internal static void AddTimerTick(object timer, object handler)
        {
            ((System.Windows.Forms.Timer)timer).Tick += (EventHandler)handler;
        }

        internal static void SetToolTip2(object toolTip, object control, object caption)
        {
            ((ToolTip)toolTip).SetToolTip((Control)control, (string)caption);
        }

        /// <summary>
        /// The ButtonBase cast accepts buttons, check boxes and radio buttons alike.
        /// </summary>
        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        internal static void AddControlClick(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        internal static Color GetControlDarkDarkColor()
        {
            return SystemColors.ControlDarkDark;
        }

        internal static void SetBackColor(object control, Color color)
        {
            ((Control)control).BackColor = color;
        }

        internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style)
        {
            ((ComboBox)comboBox).DropDownStyle = style;
        }

        internal static void SetFormattingEnabled(object listControl, bool value)
        {
            ((ListControl)listControl).FormattingEnabled = value;
        }

        internal static void AddSelectionChangeCommitted(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectionChangeCommitted += (EventHandler)handler;
        }

        internal static Color GetTransparentColor()
        {
            return Color.Transparent;
        }

        internal static Color GetControlColor()
        {
            return SystemColors.Control;
        }

        internal static Color GetWindowColor()
        {
            return SystemColors.Window;
        }

        internal static void AddControlKeyUp(object control, object handler)
        {
            ((Control)control).KeyUp += (KeyEventHandler)handler;
        }

        internal static void AddControlLeave(object control, object handler)
        {
            ((Control)control).Leave += (EventHandler)handler;
        }

        internal static void SetDrawMode(object comboBox, DrawMode mode)
        {
            ((ComboBox)comboBox).DrawMode = mode;
        }

        internal static void SetMinimumSize(object control, Size size)
        {
            ((Control)control).MinimumSize = size;
        }

        internal static void SetAllowDrop(object control, bool value)
        {
            ((Control)control).AllowDrop = value;
        }

        internal static void AddColumnHeaders(object columns, object headers)
        {
            ((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])headers);
        }

        internal static void SetContextMenuStrip(object control, object menu)
        {
            ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
        }

        internal static void SetFullRowSelect(object listView, bool value)
        {
            ((ListView)listView).FullRowSelect = value;
        }

        internal static void SetHeaderStyle(object listView, ColumnHeaderStyle style)
        {
            ((ListView)listView).HeaderStyle = style;
        }

        internal static void SetHideSelection(object listView, bool value)
        {
            ((ListView)listView).HideSelection = value;
        }

        internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
        {
            ((ListView)listView).UseCompatibleStateImageBehavior = value;
        }

        internal static void SetView(object listView, View view)
        {
            ((ListView)listView).View = view;
        }

        internal static void AddSelectedIndexChanged(object listView, object handler)
        {
            ((ListView)listView).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static void AddControlDragDrop(object control, object handler)
        {
            ((Control)control).DragDrop += (DragEventHandler)handler;
        }

        internal static void AddControlDragEnter(object control, object handler)
        {
            ((Control)control).DragEnter += (DragEventHandler)handler;
        }

        internal static void AddControlMouseUp(object control, object handler)
        {
            ((Control)control).MouseUp += (MouseEventHandler)handler;
        }
    }

}
