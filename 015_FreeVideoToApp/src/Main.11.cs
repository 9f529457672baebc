/*
 * Gives the main window a set of static one-call helpers, each of which takes its arguments as
 * object, casts them to the concrete Windows Forms, IO, diagnostics, globalization or
 * preset-editor type, and forwards to exactly one framework member, returning that member's result
 * as object where there is one. No state is shared among the helpers; all state lives in the
 * control, dialog, timer, reader or process passed in, so call order matters only as those objects
 * require, for instance BeginListUpdate before EndListUpdate, or setting the start file name
 * before StartProcess. The casts are not checked at compile time, so an argument of the wrong type
 * throws InvalidCastException at the call, and a null target throws NullReferenceException when
 * its member is used. NoInlining keeps each helper as its own frame on the call stack instead of
 * letting the JIT fold it into the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using AlnoZa.Utils;
using AlnoZa.Resources;
using AlnoZa.AppFx;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Returns false when the control cannot take focus, for example while it is hidden or
		/// disabled, so a caller can tell whether keyboard input will actually reach it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool FocusControl(object control) { return ((System.Windows.Forms.Control)control).Focus(); }
		/// <summary>
		/// Creates every missing folder along the path and does nothing if the folder already
		/// exists, so no prior DirectoryExists check is needed; for example "D:\out\ps3" is created
		/// even when "D:\out" is missing too.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object CreateFolder(object path) { return System.IO.Directory.CreateDirectory((string)path); }
		/// <summary>
		/// Paired with RemoveFromBuilder to trim a builder's tail: if this returns 12, removing
		/// (10, 2) drops the last two characters, and on an empty builder the start index would be
		/// negative and throw.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int GetBuilderLength(object builder) { return ((System.Text.StringBuilder)builder).Length; }
		/// <summary>
		/// Returns the same builder it was given, not a copy. It throws ArgumentOutOfRangeException
		/// when startIndex plus length passes the current length, e.g. Remove(11, 2) on a length of
		/// 12.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object RemoveFromBuilder(object builder, int startIndex, int length) { return ((System.Text.StringBuilder)builder).Remove(startIndex, length); }
		/// <summary>
		/// The argument must implement ICollection of ConversionItem; a plain enumerable of
		/// conversion items fails the cast rather than being counted.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int GetConversionItemCount(object items) { return ((System.Collections.Generic.ICollection<AlnoZa.Utils.ConversionItem>)items).Count; }
		/// <summary>
		/// When true, the dialog puts the process's current directory back after it closes, so a
		/// folder the user browsed to does not change how later relative paths resolve.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetRestoreDirectory(object dialog, bool value) { ((System.Windows.Forms.FileDialog)dialog).RestoreDirectory = value; }
		/// <summary>
		/// Only applies to an open dialog, hence the narrower OpenFileDialog cast; with it left
		/// false, GetSelectedFileNames still returns an array, holding at most one name.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetMultiselect(object dialog, bool value) { ((System.Windows.Forms.OpenFileDialog)dialog).Multiselect = value; }
		/// <summary>
		/// Unlike SetCurrentCursor, this setting persists over the control and its children until
		/// it is set back to false, so each true needs a matching false once the work ends.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetWaitCursorUsage(object control, bool value) { ((System.Windows.Forms.Control)control).UseWaitCursor = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetWaitCursor() { return System.Windows.Forms.Cursors.WaitCursor; }
		/// <summary>
		/// Cursor.Current lasts only until Windows next resets the cursor, typically on the next
		/// mouse move or message loop pass, which suits a blocking step on the UI thread;
		/// GetDefaultCursor supplies the value to restore afterwards.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetCurrentCursor(object cursor) { System.Windows.Forms.Cursor.Current = (System.Windows.Forms.Cursor)cursor; }
		/// <summary>
		/// Returns a string array of full paths, empty when nothing was chosen; it is meaningful
		/// after ShowDialogWithOwner returns OK.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetSelectedFileNames(object dialog) { return ((System.Windows.Forms.FileDialog)dialog).FileNames; }
		/// <summary>
		/// Keeps only the part after the last directory separator: "C:\clips\trip.avi" gives
		/// "trip.avi", and a path ending in a separator gives an empty name.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetFileNameOnly(object path) { return System.IO.Path.GetFileName((string)path); }
		/// <summary>
		/// Plain string concatenation, where a null operand counts as empty: "a", null, "b", "c"
		/// yields "abc" rather than throwing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ConcatFourStrings(object first, object second, object third, object fourth) { return ((string)first)+((string)second)+((string)third)+((string)fourth); }
		/// <summary>
		/// Deselects every item but leaves the items in the list; ClearListItems is the helper that
		/// removes them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void ClearSelectedItems(object items) { ((System.Windows.Forms.ListView.SelectedListViewItemCollection)items).Clear(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SelectControl(object control) { ((System.Windows.Forms.Control)control).Select(); }
		/// <summary>
		/// Moves the focus rectangle to this item only; it does not select the item or scroll to
		/// it, which EnsureListItemVisible or EnsureItemVisible do.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetItemFocused(object item, bool value) { ((System.Windows.Forms.ListViewItem)item).Focused = value; }
		/// <summary>
		/// Scrolls the list just far enough that the item at the index is shown; an index outside
		/// the item count throws ArgumentOutOfRangeException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void EnsureListItemVisible(object listView, int index) { ((System.Windows.Forms.ListView)listView).EnsureVisible(index); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetDefaultCursor() { return System.Windows.Forms.Cursors.Default; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetFilesNotOpenedMessage() { return CommonData.FilesNotOpened; }
		/// <summary>
		/// Passing the owner makes the box modal to that window and centred in front of it; the
		/// returned value tells which of the given buttons closed it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Windows.Forms.DialogResult ShowMessageWithOwner(object owner, object text, object caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon) { return System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)owner, (string)text, (string)caption, buttons, icon); }
		/// <summary>
		/// Stops the list from redrawing until EndListUpdate, so a batch of removals or
		/// replacements paints once; the calls nest, so every Begin needs its own End or the list
		/// stays frozen.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void BeginListUpdate(object listView) { ((System.Windows.Forms.ListView)listView).BeginUpdate(); }
		/// <summary>
		/// Takes the item out of whichever list holds it, so the indexes of the items after it
		/// shift down by one, e.g. removing index 2 of 5 moves the old index 4 to 3.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void RemoveListItem(object item) { ((System.Windows.Forms.ListViewItem)item).Remove(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool IsControlFocused(object control) { return ((System.Windows.Forms.Control)control).Focused; }
		/// <summary>
		/// Returns null when no item in the list has focus, so the result must be checked before it
		/// is passed to SetItemFocused or EnsureItemVisible.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetFocusedListItem(object listView) { return ((System.Windows.Forms.ListView)listView).FocusedItem; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void EnsureItemVisible(object item) { ((System.Windows.Forms.ListViewItem)item).EnsureVisible(); }
		/// <summary>
		/// Closes the matching BeginListUpdate and repaints the list in one go; it should run even
		/// when the batch in between throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void EndListUpdate(object listView) { ((System.Windows.Forms.ListView)listView).EndUpdate(); }
		/// <summary>
		/// A Windows Forms timer raises Tick on the UI thread, so after Stop returns no further
		/// Tick handler runs, and Start later restarts counting from a full interval.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void StopTimer(object timer) { ((System.Windows.Forms.Timer)timer).Stop(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void StartTimer(object timer) { ((System.Windows.Forms.Timer)timer).Start(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetPlayLabel() { return CommonData.Play; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetToolStripItemText(object item, object text) { ((System.Windows.Forms.ToolStripItem)item).Text = (string)text; }
		/// <summary>
		/// The check mark only changes appearance; it does not raise the item's Click event or run
		/// its handler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetMenuItemChecked(object item, bool value) { ((System.Windows.Forms.ToolStripMenuItem)item).Checked = value; }
		/// <summary>
		/// Removes every item, which also empties the selection and leaves GetFocusedListItem
		/// returning null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void ClearListItems(object items) { ((System.Windows.Forms.ListView.ListViewItemCollection)items).Clear(); }
		/// <summary>
		/// Blocks until the dialog closes and returns OK only when the user confirms, which is the
		/// result to check before reading GetSelectedFileName or GetSelectedFileNames.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Windows.Forms.DialogResult ShowDialogWithOwner(object dialog, object owner) { return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog((System.Windows.Forms.IWin32Window)owner); }
		/// <summary>
		/// After a multiselect pick this holds only the first chosen path; GetSelectedFileNames
		/// returns all of them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetSelectedFileName(object dialog) { return ((System.Windows.Forms.FileDialog)dialog).FileName; }
		/// <summary>
		/// Text may sit in the writer's buffer until CloseWriter, which flushes it; writing after
		/// close throws ObjectDisposedException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void WriteText(object writer, object text) { ((System.IO.TextWriter)writer).Write((string)text); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void CloseWriter(object writer) { ((System.IO.TextWriter)writer).Close(); }
		/// <summary>
		/// Returns null once the end of the input is reached, which is the stop condition for a
		/// read loop; a blank line comes back as an empty string, not null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ReadTextLine(object reader) { return ((System.IO.TextReader)reader).ReadLine(); }
		/// <summary>
		/// Releases the underlying stream, and the reader cannot be used afterwards, so this
		/// belongs after the loop that calls ReadTextLine.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void CloseReader(object reader) { ((System.IO.TextReader)reader).Close(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetWarningLabel() { return CommonData.Warning; }
		/// <summary>
		/// With no owner the box is not tied to any window and may appear behind the main form;
		/// ShowMessageWithOwner avoids that.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Windows.Forms.DialogResult ShowMessage(object text, object caption) { return System.Windows.Forms.MessageBox.Show((string)text, (string)caption); }
		/// <summary>
		/// True for drive or root forms such as "C:\out" or "\out", false for "out\ps3"; a rooted
		/// result does not mean the folder exists, which DirectoryExists tests.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool IsRootedPath(object path) { return System.IO.Path.IsPathRooted((string)path); }
		/// <summary>
		/// The Tag is whatever object was stored on the control earlier, or null if nothing was
		/// stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetControlTag(object control) { return ((System.Windows.Forms.Control)control).Tag; }
		/// <summary>
		/// Returns false for a path that names a file rather than a folder, and also when the
		/// folder cannot be accessed.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool DirectoryExists(object path) { return System.IO.Directory.Exists((string)path); }
		/// <summary>
		/// Reports the key without modifier flags, so Ctrl+A gives Keys.A, and modifiers must be
		/// read from the event arguments separately.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Windows.Forms.Keys GetKeyCode(object args) { return ((System.Windows.Forms.KeyEventArgs)args).KeyCode; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetDragData(object args) { return ((System.Windows.Forms.DragEventArgs)args).Data; }
		/// <summary>
		/// Returns null when the dragged data does not offer the named format; for
		/// DataFormats.FileDrop the result is a string array of full paths.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetDataFromObject(object dataObject, object format) { return ((System.Windows.Forms.IDataObject)dataObject).GetData((string)format); }
		/// <summary>
		/// Lowers using the current culture, so results can differ between system languages for
		/// some letters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ToLowerText(object text) { return ((string)text).ToLower(); }
		/// <summary>
		/// The match is ordinal and case sensitive, so "Clip.AVI" does not contain ".avi"; lowering
		/// both sides with ToLowerText first gives a match that ignores case.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool StringContains(object text, object value) { return ((string)text).Contains((string)value); }
		/// <summary>
		/// The effect set while dragging decides whether a drop is allowed: DragDropEffects.None
		/// shows the no-drop cursor and the DragDrop event does not fire.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetDragEffect(object args, System.Windows.Forms.DragDropEffects effect) { ((System.Windows.Forms.DragEventArgs)args).Effect = effect; }
		/// <summary>
		/// The position counts within the selection, not within the list: with items 2 and 5
		/// selected, position 1 returns 5, and a position at or past the selected count throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int GetSelectedIndex(object indices, int position) { return ((System.Windows.Forms.ListView.SelectedIndexCollection)indices)[position]; }
		/// <summary>
		/// The copy belongs to no list, so it can be placed with SetListItemAt; an item still held
		/// by a list cannot be put in a second place.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object CloneListItem(object item) { return ((System.Windows.Forms.ListViewItem)item).Clone(); }
		/// <summary>
		/// Replaces the item at the index, so swapping two rows takes clones of both followed by
		/// two of these calls.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetListItemAt(object items, int index, object item) { ((System.Windows.Forms.ListView.ListViewItemCollection)items)[index] = (System.Windows.Forms.ListViewItem)item; }
		/// <summary>
		/// The next four getters read the editor's lists, which are passed back untyped and cast by
		/// the caller to whatever the editor declares.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetFormatList(object editor) { return ((AlnoZa.PresetEditor.IPresetEditor)editor).FormatList_PN; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetCodecList(object editor) { return ((AlnoZa.PresetEditor.IPresetEditor)editor).CodecList_PN; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetAppExtender(object editor) { return ((AlnoZa.PresetEditor.IPresetEditor)editor).AppExtender_PN; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetVideoExtensionList(object editor) { return ((AlnoZa.PresetEditor.IPresetEditor)editor).VideoExtensioList_PN; }
		/// <summary>
		/// Hands the editor the preset collection it works on; GetPresetCollectionFromEditor is
		/// read afterwards to obtain the edited result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void InitPresetEditor(object editor, object presets) { ((AlnoZa.PresetEditor.IPresetEditor)editor).Init((AlnoZa.Utils.PresetCollection)presets); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetPresetCollectionFromEditor(object editor) { return ((AlnoZa.PresetEditor.IPresetEditor)editor).GetPresetCollection(); }
		/// <summary>
		/// The interval is in milliseconds, so a value of 1000 means Tick fires about once a second
		/// while the timer runs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int GetTimerInterval(object timer) { return ((System.Windows.Forms.Timer)timer).Interval; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void CloseForm(object form) { ((System.Windows.Forms.Form)form).Close(); }
		/// <summary>
		/// Both sides are cast to string, so this compares the text, not the references, and case
		/// counts: "mp4" and "MP4" are unequal, and null equals only null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool IsNotEqualString(object left, object right) { return (string)left!=(string)right; }
		/// <summary>
		/// Blocks until the form closes and returns its DialogResult; a form shown this way is
		/// hidden rather than disposed on closing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Windows.Forms.DialogResult ShowFormDialog(object form, object owner) { return ((System.Windows.Forms.Form)form).ShowDialog((System.Windows.Forms.IWin32Window)owner); }
		/// <summary>
		/// Paired with the setters below, which change this same StartInfo object in place;
		/// FileName and Arguments must be set before StartProcess reads them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetProcessStartInfo(object process) { return ((System.Diagnostics.Process)process).StartInfo; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetProcessFileName(object startInfo, object fileName) { ((System.Diagnostics.ProcessStartInfo)startInfo).FileName = (string)fileName; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetProcessFileName(object startInfo) { return ((System.Diagnostics.ProcessStartInfo)startInfo).FileName; }
		/// <summary>
		/// The three culture helpers chain: the current thread, its culture, and then the culture's
		/// name such as "en-US".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetCurrentThread() { return System.Threading.Thread.CurrentThread; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetThreadCulture(object thread) { return ((System.Threading.Thread)thread).CurrentCulture; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetCultureName(object culture) { return ((System.Globalization.CultureInfo)culture).Name; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetProcessArguments(object startInfo, object arguments) { ((System.Diagnostics.ProcessStartInfo)startInfo).Arguments = (string)arguments; }
		/// <summary>
		/// Returns true when a new process was started; with shell execution it can return false
		/// when an already running program handles the request.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool StartProcess(object process) { return ((System.Diagnostics.Process)process).Start(); }
		/// <summary>
		/// Opens the path through the shell, so a document or web address starts its associated
		/// program; the result is null when no new process was started.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object StartProcessByPath(object path) { return System.Diagnostics.Process.Start((string)path); }
		/// <summary>
		/// Selects the item at that list index and adds it to the current selection instead of
		/// replacing it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int AddSelectedIndex(object indices, int index) { return ((System.Windows.Forms.ListView.SelectedIndexCollection)indices).Add(index); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetStopLabel() { return CommonData.Stop; }
		/// <summary>
		/// Stops the control's layout logic from running until layout is resumed, so the property
		/// settings that follow do not each trigger a relayout.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SuspendControlLayout2(object control) { ((System.Windows.Forms.Control)control).SuspendLayout(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetToolStripItems(object toolStrip) { return ((System.Windows.Forms.ToolStrip)toolStrip).Items; }
		/// <summary>
		/// Appends the array in order after any items already on the strip.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddToolStripItems(object items, object newItems) { ((System.Windows.Forms.ToolStripItemCollection)items).AddRange((System.Windows.Forms.ToolStripItem[])newItems); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetControlName2(object control, object name) { ((System.Windows.Forms.Control)control).Name = (string)name; }
		/// <summary>
		/// Reads each resource whose key begins with the name and a dot, for example
		/// "buttonStop.Text", and assigns it to the matching property of the component.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void ApplyComponentResources(object resources, object component, object objectName) { ((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(component, (string)objectName); }
		/// <summary>
		/// The handler can set Cancel on its event arguments to keep the menu from opening, for
		/// example when nothing is selected.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddDropDownOpeningHandler(object dropDown, object handler) { ((System.Windows.Forms.ToolStripDropDown)dropDown).Opening += (System.ComponentModel.CancelEventHandler)handler; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetToolStripItemName(object item, object name) { ((System.Windows.Forms.ToolStripItem)item).Name = (string)name; }
		/// <summary>
		/// The handler must be an EventHandler instance itself; a delegate of another type with the
		/// same signature fails the cast.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddToolStripItemClickHandler(object item, object handler) { ((System.Windows.Forms.ToolStripItem)item).Click += (System.EventHandler)handler; }
		/// <summary>
		/// Appended only when the user types a name with no extension and the dialog's AddExtension
		/// is true.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetDefaultExtension(object dialog, object extension) { ((System.Windows.Forms.FileDialog)dialog).DefaultExt = (string)extension; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddTimerTickHandler(object timer, object handler) { ((System.Windows.Forms.Timer)timer).Tick += (System.EventHandler)handler; }
		/// <summary>
		/// Setting a caption replaces any tip the same ToolTip component already held for that
		/// control.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetControlToolTip(object toolTip, object control, object caption) { ((System.Windows.Forms.ToolTip)toolTip).SetToolTip((System.Windows.Forms.Control)control, (string)caption); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetVisualStyleBackColor(object button, bool value) { ((System.Windows.Forms.ButtonBase)button).UseVisualStyleBackColor = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddControlClickHandler(object control, object handler) { ((System.Windows.Forms.Control)control).Click += (System.EventHandler)handler; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Drawing.Color GetControlDarkDarkColor() { return System.Drawing.SystemColors.ControlDarkDark; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetBackColor(object control, System.Drawing.Color color) { ((System.Windows.Forms.Control)control).BackColor = color; }
		/// <summary>
		/// With DropDownList the user can only pick existing entries and cannot type text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetComboBoxDropDownStyle(object comboBox, System.Windows.Forms.ComboBoxStyle style) { ((System.Windows.Forms.ComboBox)comboBox).DropDownStyle = style; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetFormattingEnabled(object listControl, bool value) { ((System.Windows.Forms.ListControl)listControl).FormattingEnabled = value; }
		/// <summary>
		/// Fires only for a choice the user makes, not when code sets the selected index, so it
		/// will not loop back from programmatic updates.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler) { ((System.Windows.Forms.ComboBox)comboBox).SelectionChangeCommitted += (System.EventHandler)handler; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Drawing.Color GetTransparentColor() { return System.Drawing.Color.Transparent; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Drawing.Color GetControlColor() { return System.Drawing.SystemColors.Control; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static System.Drawing.Color GetWindowColor() { return System.Drawing.SystemColors.Window; }
		/// <summary>
		/// KeyUp is raised on the control that has focus, so the handler runs only while this
		/// control is focused.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddKeyUpHandler(object control, object handler) { ((System.Windows.Forms.Control)control).KeyUp += (System.Windows.Forms.KeyEventHandler)handler; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddLeaveHandler(object control, object handler) { ((System.Windows.Forms.Control)control).Leave += (System.EventHandler)handler; }
		/// <summary>
		/// In owner-draw modes the box paints no item text itself; items appear only through a
		/// DrawItem handler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetComboBoxDrawMode(object comboBox, System.Windows.Forms.DrawMode mode) { ((System.Windows.Forms.ComboBox)comboBox).DrawMode = mode; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetMinimumSize(object control, System.Drawing.Size size) { ((System.Windows.Forms.Control)control).MinimumSize = size; }
		/// <summary>
		/// Must be true before the DragEnter and DragDrop handlers added below receive any events.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetAllowDrop(object control, bool value) { ((System.Windows.Forms.Control)control).AllowDrop = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddColumnHeaders(object columns, object headers) { ((System.Windows.Forms.ListView.ColumnHeaderCollection)columns).AddRange((System.Windows.Forms.ColumnHeader[])headers); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetContextMenuStrip(object control, object menu) { ((System.Windows.Forms.Control)control).ContextMenuStrip = (System.Windows.Forms.ContextMenuStrip)menu; }
		/// <summary>
		/// Takes effect only in Details view, where a click anywhere on a row selects the whole
		/// row.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetFullRowSelect(object listView, bool value) { ((System.Windows.Forms.ListView)listView).FullRowSelect = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetListHeaderStyle(object listView, System.Windows.Forms.ColumnHeaderStyle style) { ((System.Windows.Forms.ListView)listView).HeaderStyle = style; }
		/// <summary>
		/// When false, the selection stays highlighted after the list loses focus, for example
		/// while a button beside it is clicked.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetHideSelection(object listView, bool value) { ((System.Windows.Forms.ListView)listView).HideSelection = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetCompatibleStateImageBehavior(object listView, bool value) { ((System.Windows.Forms.ListView)listView).UseCompatibleStateImageBehavior = value; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetListView(object listView, System.Windows.Forms.View view) { ((System.Windows.Forms.ListView)listView).View = view; }
		/// <summary>
		/// The event fires for each change in the selection, so selecting a new item can raise it
		/// twice: once for the old item being cleared and once for the new one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddSelectedIndexChangedHandler(object listView, object handler) { ((System.Windows.Forms.ListView)listView).SelectedIndexChanged += (System.EventHandler)handler; }
		/// <summary>
		/// DragDrop arrives only when DragEnter left an effect other than None, which makes
		/// DragEnter the place to filter what may be dropped.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddDragDropHandler(object control, object handler) { ((System.Windows.Forms.Control)control).DragDrop += (DragEventHandler)handler; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddDragEnterHandler(object control, object handler) { ((System.Windows.Forms.Control)control).DragEnter += (DragEventHandler)handler; }
		/// <summary>
		/// MouseUp is raised after the button is released over this control, the point at which a
		/// context menu can be shown for the clicked row.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void AddMouseUpHandler(object control, object handler) { ((System.Windows.Forms.Control)control).MouseUp += (MouseEventHandler)handler; }
		/// <summary>
		/// Decides whether the form scales by font or by DPI when its settings differ from those at
		/// design time.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetAutoScaleMode(object container, System.Windows.Forms.AutoScaleMode mode) { ((System.Windows.Forms.ContainerControl)container).AutoScaleMode = mode; }
	}
}
