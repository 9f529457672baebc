/*
 * Collects the form's framework calls into one-line static helpers. Each helper takes its
 * arguments as object, casts them to the Windows Forms, IO, StringBuilder, Process, threading or
 * preset-editor type it expects, and forwards to exactly one member, returning the result as
 * object or as a value type. The helpers keep no state and never call one another, so any order
 * rule comes from the wrapped member, for example BeginListUpdate before EndListUpdate. A wrong
 * argument type fails with InvalidCastException at the cast. A null argument passes the cast and
 * then fails at member access, unless the wrapped member is static and accepts null. NoInlining
 * keeps each helper as its own call that the JIT does not fold into its caller.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.Utils.IOUtils;
using AlnoZa.VideoUtils.MediaInfo;
using AlnoZa.VideoUtils.MultiFormat;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;

namespace FreeVideoToApp {
	public sealed partial class Main : DvsMain {
		/// <summary>
		/// Holds the folder the user picked only after the dialog has returned OK; before that it
		/// holds whatever SelectedPath was set to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSelectedFolderPath(object dialog) { return ((FolderBrowserDialog)dialog).SelectedPath; }
		/// <summary>
		/// Focus returns false when the control cannot take focus, for example when it is hidden or
		/// disabled, and callers get that flag unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool FocusControl(object control) { return ((Control)control).Focus(); }
		/// <summary>
		/// Directory.CreateDirectory builds every missing level of the path and succeeds without
		/// change when the folder already exists; the DirectoryInfo comes back as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object EnsureDirectory(object path) { return Directory.CreateDirectory((string)path); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetBuilderLength(object builder) { return ((StringBuilder)builder).Length; }
		/// <summary>
		/// Returns the same builder, so calls can chain. Remove throws ArgumentOutOfRangeException
		/// when startIndex plus length passes the end: for a builder of length 10, Remove(8, 2)
		/// leaves 8 characters and Remove(8, 3) throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object RemoveFromBuilder(object builder, int startIndex, int length) { return ((StringBuilder)builder).Remove(startIndex, length); }
		/// <summary>
		/// The cast works for any list or collection of ConversionItem, and an element type other
		/// than ConversionItem fails it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetConversionItemCount(object items) { return ((ICollection<ConversionItem>)items).Count; }
		/// <summary>
		/// With true, the dialog puts the process's current directory back after it closes, so
		/// browsing does not change where relative paths resolve.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetRestoreDirectory(object dialog, bool value) { ((FileDialog)dialog).RestoreDirectory = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetMultiselect(object dialog, bool value) { ((OpenFileDialog)dialog).Multiselect = value; }
		/// <summary>
		/// UseWaitCursor applies to the control and all its children and stays on until it is set
		/// back to false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetUseWaitCursor(object control, bool value) { ((Control)control).UseWaitCursor = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetWaitCursor() { return Cursors.WaitCursor; }
		/// <summary>
		/// Pairs with GetWaitCursor and GetDefaultCursor to show and then clear a busy cursor on
		/// the calling thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetCurrentCursor(object cursor) { Cursor.Current = (Cursor)cursor; }
		/// <summary>
		/// Gives full paths, and with Multiselect on it gives every chosen file, in an array that
		/// the caller casts back to string[].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFileNames(object dialog) { return ((FileDialog)dialog).FileNames; }
		/// <summary>
		/// Path.GetFileName keeps the extension, so "C:\Videos\clip.avi" gives "clip.avi"; a null
		/// path gives null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFileNameOnly(object path) { return Path.GetFileName((string)path); }
		/// <summary>
		/// string.Concat treats a null part as empty, so "out", "\", "clip", null gives "out\clip"
		/// without a null check.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatFourStrings(object first, object second, object third, object fourth) { return (string.Concat((string)first, (string)second, (string)third, (string)fourth)); }
		/// <summary>
		/// Clearing the selected collection only deselects the items, and they stay in the list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void ClearSelectedItems(object items) { ((ListView.SelectedListViewItemCollection)items).Clear(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SelectControl(object control) { ((Control)control).Select(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetItemFocused(object item, bool value) { ((ListViewItem)item).Focused = value; }
		/// <summary>
		/// Scrolls by index, while EnsureListItemVisible does the same from an item reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void EnsureItemVisible(object listView, int index) { ((ListView)listView).EnsureVisible(index); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDefaultCursor() { return Cursors.Default; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFilesNotOpenedMessage() { return CommonData.FilesNotOpened; }
		/// <summary>
		/// Passing an owner makes the box modal to that window. The returned DialogResult tells
		/// which of the given buttons was pressed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowMessageWithOwner(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon); }
		/// <summary>
		/// BeginUpdate stops the list from redrawing until EndUpdate, so each call needs a matching
		/// EndListUpdate or the list stays frozen.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void BeginListUpdate(object listView) { ((ListView)listView).BeginUpdate(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void RemoveListItem(object item) { ((ListViewItem)item).Remove(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsControlFocused(object control) { return ((Control)control).Focused; }
		/// <summary>
		/// FocusedItem is null when no item has focus, so the result must be checked before it goes
		/// to EnsureListItemVisible or SetItemFocused.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFocusedListItem(object listView) { return ((ListView)listView).FocusedItem; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void EnsureListItemVisible(object item) { ((ListViewItem)item).EnsureVisible(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void EndListUpdate(object listView) { ((ListView)listView).EndUpdate(); }
		/// <summary>
		/// Stop halts further Tick events, and Start resumes them, with the first tick one full
		/// Interval later.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void StopTimer(object timer) { ((System.Windows.Forms.Timer)timer).Stop(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void StartTimer(object timer) { ((System.Windows.Forms.Timer)timer).Start(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPlayResource() { return CommonData.Play; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetToolStripItemText(object item, object text) { ((ToolStripItem)item).Text = (string)text; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetMenuItemChecked(object item, bool value) {  ((ToolStripMenuItem)item).Checked  = value; }
		/// <summary>
		/// Clear on the item collection removes every row from the list view, unlike
		/// ClearSelectedItems.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void ClearListItems(object items) { ((ListView.ListViewItemCollection)items).Clear(); }
		/// <summary>
		/// ShowDialog blocks until the dialog closes. Only DialogResult.OK means the user
		/// confirmed, and then the dialog's FileName or SelectedPath is valid.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowCommonDialog(object dialog, object owner) { return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSelectedFileName(object dialog) { return ((FileDialog)dialog).FileName; }
		/// <summary>
		/// Write adds text without a line break, so line structure must come from the text itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void WriteText(object writer, object text) { ((TextWriter)writer).Write((string)text); }
		/// <summary>
		/// Close flushes buffered text and releases the underlying stream, so text written before
		/// it reaches the file only after this call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void CloseWriter(object writer) { ((TextWriter)writer).Close(); }
		/// <summary>
		/// ReadLine returns null at the end of the stream, which is the stop signal for a read
		/// loop; an empty line still returns a string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadTextLine(object reader) { return ((TextReader)reader).ReadLine(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void CloseReader(object reader) { ((TextReader)reader).Close(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetWarningResource() { return CommonData.Warning; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowMessageBox(object text, object caption) { return MessageBox.Show((string)text, (string)caption); }
		/// <summary>
		/// A rooted path is not always absolute: "C:\Out" and "\Out" are rooted, while "Out\Video"
		/// is not and resolves against the current directory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsRootedPath(object path) { return Path.IsPathRooted((string)path); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetControlTag(object control) { return ((Control)control).Tag; }
		/// <summary>
		/// Directory.Exists returns false rather than throwing for a missing folder, an invalid
		/// path or one the process cannot access.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool DirectoryExists(object path) { return Directory.Exists((string)path); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Keys GetKeyCode(object args) { return ((KeyEventArgs)args).KeyCode; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDragData(object args) { return ((DragEventArgs)args).Data; }
		/// <summary>
		/// GetData returns null when the dragged data has nothing in the given format, so the
		/// result must be checked before it is cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDataByFormat(object data, object format) { return ((IDataObject)data).GetData((string)format); }
		/// <summary>
		/// ToLower uses the current culture. Contains is ordinal and case-sensitive, so lowering
		/// both sides first gives a case-insensitive match, such as ".AVI" against ".avi".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ToLowerText(object text) { return ((string)text).ToLower(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool StringContains(object text, object value) { return ((string)text).Contains((string)value); }
		/// <summary>
		/// The effect set during DragEnter picks the cursor, and DragDropEffects.None stops the
		/// DragDrop event from firing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetDragEffect(object args, DragDropEffects effect) { ((DragEventArgs)args).Effect = effect; }
		/// <summary>
		/// The position must be below the collection's Count, or the indexer throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetSelectedIndexAt(object indices, int position) { return ((ListView.SelectedIndexCollection)indices)[position]; }
		/// <summary>
		/// Clone returns a copy that is not attached to any list, so it can be written into another
		/// slot. For example, cloning the row at 3 and storing it at 2 overwrites row 2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object CloneListItem(object item) { return ((ListViewItem)item).Clone(); }
		/// <summary>
		/// Assigning through the indexer replaces the row at that index in place, without changing
		/// the item count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetListItemAt(object items, int index, object item) { ((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item; }
		/// <summary>
		/// The four editor getters return the editor's FormatList_PN, CodecList_PN, AppExtender_PN
		/// and VideoExtensioList_PN members unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFormatList(object editor) { return ((IPresetEditor)editor).FormatList_PN; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCodecList(object editor) { return ((IPresetEditor)editor).CodecList_PN; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetAppExtender(object editor) { return ((IPresetEditor)editor).AppExtender_PN; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetVideoExtensionList(object editor) { return ((IPresetEditor)editor).VideoExtensioList_PN; }
		/// <summary>
		/// Init hands the current preset collection to the editor, and FetchPresetCollection reads
		/// the editor's collection back after editing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void InitPresetEditor(object editor, object presets) { ((IPresetEditor)editor).Init((PresetCollection)presets); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object FetchPresetCollection(object editor) { return ((IPresetEditor)editor).GetPresetCollection(); }
		/// <summary>
		/// Interval is in milliseconds, so 1000 means one tick per second.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetTimerInterval(object timer) { return ((System.Windows.Forms.Timer)timer).Interval; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void CloseForm(object form) { ((Form)form).Close(); }
		/// <summary>
		/// The != operator compares string contents ordinally, so two nulls count as equal and null
		/// against any string counts as different.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsStringDifferent(object first, object second) { return (string)first != (string)second; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowFormDialog(object form, object owner) { return ((Form)form).ShowDialog((IWin32Window)owner); }
		/// <summary>
		/// The StartInfo file name and arguments must be set before StartProcess, because Start
		/// reads them at that moment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetProcessStartInfo(object process) { return ((Process)process).StartInfo; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetProcessFileName(object startInfo, object fileName) { ((ProcessStartInfo)startInfo).FileName = (string)fileName; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetProcessFileName(object startInfo) { return ((ProcessStartInfo)startInfo).FileName; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCurrentThread() { return Thread.CurrentThread; }
		/// <summary>
		/// CurrentCulture is the formatting culture, not the UI culture, and its Name looks like
		/// "en-US".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetThreadCulture(object thread) { return ((Thread)thread).CurrentCulture; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCultureName(object culture) { return ((CultureInfo)culture).Name; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetProcessArguments(object startInfo, object arguments) { ((ProcessStartInfo)startInfo).Arguments = (string)arguments; }
		/// <summary>
		/// Start returns true when a new process was created and false when an existing one was
		/// reused.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool StartProcess(object process) { return ((Process)process).Start(); }
		/// <summary>
		/// The static Process.Start passes the name through the shell, so a document or folder
		/// opens in its associated program; it returns null when no new process is started.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object StartProcessFile(object fileName) { return Process.Start((string)fileName); }
		/// <summary>
		/// Adding an index to the selected indices selects that row in the list view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int AddSelectedIndex(object indices, int index) {return ((ListView.SelectedIndexCollection)indices).Add(index); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetStopResource() { return CommonData.Stop; }
		/// <summary>
		/// Layout logic on the control waits until ResumeLayout is called on it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]	internal static void SuspendControlLayout(object control) { ((Control)control).SuspendLayout(); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetToolStripItems(object toolStrip) { return ((ToolStrip)toolStrip).Items; }
		/// <summary>
		/// AddRange appends the items in array order after any items already present.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddToolStripItems(object items, object toAdd) { ((ToolStripItemCollection)items).AddRange((ToolStripItem[])toAdd); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetControlName(object control, object name) { ((Control)control).Name = (string)name; }
		/// <summary>
		/// ApplyResources sets the component's properties from resource entries named after the
		/// given name, for the current UI culture.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void ApplyComponentResources(object resources, object component, object name) { ((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(component, (string)name); }
		/// <summary>
		/// The Opening handler receives a CancelEventArgs, and setting Cancel keeps the menu
		/// closed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddDropDownOpeningHandler(object dropDown, object handler) { ((ToolStripDropDown)dropDown).Opening += (System.ComponentModel.CancelEventHandler)handler; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetToolStripItemName(object item, object name) { ((ToolStripItem)item).Name = (string)name; }
		/// <summary>
		/// Each call adds one more subscription, so registering the same handler twice runs it
		/// twice per click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddToolStripItemClickHandler(object item, object handler) { ((ToolStripItem)item).Click += (EventHandler)handler; }
		/// <summary>
		/// The dialog appends DefaultExt when the user types a name without an extension; the
		/// extension is given without its leading dot.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetDefaultExtension(object dialog, object extension) { ((FileDialog)dialog).DefaultExt = (string)extension; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddTimerTickHandler(object timer, object handler) { ((System.Windows.Forms.Timer)timer).Tick += (EventHandler)handler; }
		/// <summary>
		/// SetToolTip replaces any earlier caption for the same control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetControlToolTip(object toolTip, object control, object caption) { ((ToolTip)toolTip).SetToolTip((Control)control, (string)caption); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetUseVisualStyleBackColor(object button, bool value) { ((ButtonBase)button).UseVisualStyleBackColor = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddControlClickHandler(object control, object handler) { ((Control)control).Click += (EventHandler)handler; }
		/// <summary>
		/// SystemColors values follow the current Windows theme rather than fixed colours.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetControlDarkDarkColor() {return SystemColors.ControlDarkDark; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetControlBackColor(object control, Color color) { ((Control)control).BackColor = color; }
		/// <summary>
		/// ComboBoxStyle.DropDownList limits the user to listed entries and allows no typed text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetComboBoxDropDownStyle(object comboBox, ComboBoxStyle style) { ((ComboBox)comboBox).DropDownStyle = style; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetFormattingEnabled(object listControl, bool value) { ((ListControl)listControl).FormattingEnabled = value; }
		/// <summary>
		/// SelectionChangeCommitted fires only on a user's choice, not when code sets
		/// SelectedIndex, so code updates do not re-enter the handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler) { ((ComboBox)comboBox).SelectionChangeCommitted += (EventHandler)handler; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetTransparentColor() {return Color.Transparent; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetControlColor() {return SystemColors.Control; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetWindowColor() {return SystemColors.Window; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddKeyUpHandler(object control, object handler) { ((Control)control).KeyUp += (KeyEventHandler)handler; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddLeaveHandler(object control, object handler) { ((Control)control).Leave += (EventHandler)handler; }
		/// <summary>
		/// The owner-draw modes draw nothing until a DrawItem handler paints each entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetComboBoxDrawMode(object comboBox, DrawMode mode) { ((ComboBox)comboBox).DrawMode = mode; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetControlMinimumSize(object control, Size size) { ((Control)control).MinimumSize = size; }
		/// <summary>
		/// AllowDrop must be true for DragEnter and DragDrop to fire on the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetAllowDrop(object control, bool value) { ((Control)control).AllowDrop = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddColumnHeaders(object columns, object headers) { ((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])headers); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetContextMenuStrip(object control, object menu) { ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetFullRowSelect(object listView, bool value) { ((ListView)listView).FullRowSelect = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetListHeaderStyle(object listView, ColumnHeaderStyle style) { ((ListView)listView).HeaderStyle = style; }
		/// <summary>
		/// With false, the selected rows stay highlighted after the list loses focus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetHideSelection(object listView, bool value) { ((ListView)listView).HideSelection = value; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetUseCompatibleStateImageBehavior(object listView, bool value) { ((ListView)listView).UseCompatibleStateImageBehavior = value; }
		/// <summary>
		/// Column headers and subitems show only in View.Details.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetListView(object listView, View view) { ((ListView)listView).View = view; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddSelectedIndexChangedHandler(object listView, object handler) { ((ListView)listView).SelectedIndexChanged += (EventHandler)handler; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddDragDropHandler(object control, object handler) { ((Control)control).DragDrop += (DragEventHandler)handler; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddDragEnterHandler(object control, object handler) { ((Control)control).DragEnter += (DragEventHandler)handler; }
		/// <summary>
		/// MouseUp passes the button and position, which lets a handler tell right-clicks apart.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddMouseUpHandler(object control, object handler) { ((Control)control).MouseUp += (MouseEventHandler)handler; }
	}
}
