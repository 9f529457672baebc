/*
 * Each method here is a static pass-through. It takes its arguments as object, casts them to one
 * framework type (a dialog, control, list view, timer, reader, writer, process or preset editor)
 * and forwards a single call or property access, returning reference results as object. The window
 * reaches dialogs, list views, cursors, timers, drag-and-drop data, processes and control setup
 * through these calls, so type checks happen only at run time. An argument of the wrong type
 * throws InvalidCastException, and a null argument passes the cast but fails on member access
 * unless the forwarded framework call accepts null. The methods keep no state, so ordering rules
 * come from the forwarded calls, such as pairing BeginListUpdate with EndListUpdate or filling in
 * a process's start info before StartProcess. NoInlining keeps every wrapper its own call frame
 * instead of letting the JIT fold it into the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;

using AlnoZa.Resources;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
		/// <summary>
		/// Shows any CommonDialog without an explicit owner and blocks until the user closes it;
		/// ShowDialogWithOwner is the variant that ties the dialog to a given window.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowCommonDialog(object dialog)
		{
			return ((CommonDialog)dialog).ShowDialog();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSelectedFolderPath(object dialog)
		{
			// The selected path is meant to be read after the dialog returned OK; before that it
			// holds whatever the dialog was initialised with.
			return ((FolderBrowserDialog)dialog).SelectedPath;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool FocusControl(object control)
		{
			return ((Control)control).Focus();
		}

		/// <summary>
		/// Directory.CreateDirectory creates every missing parent folder and succeeds without
		/// change when the folder already exists; a null path throws ArgumentNullException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateDirectoryAt(object path)
		{
			return Directory.CreateDirectory((string)path);
		}

		/// <summary>
		/// GetBuilderLength and RemoveFromBuilder are used together to trim text: for "a, b, " the
		/// length is 6, and RemoveFromBuilder(builder, 4, 2) leaves "a, b".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetBuilderLength(object builder)
		{
			return ((StringBuilder)builder).Length;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object RemoveFromBuilder(object builder, int startIndex, int length)
		{
			// StringBuilder.Remove returns the same builder it changed, and throws
			// ArgumentOutOfRangeException when startIndex plus length goes past the current
			// length.
			return ((StringBuilder)builder).Remove(startIndex, length);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetConversionItemCount(object items)
		{
			// Counts through ICollection, so any collection of ConversionItem works, whether it is
			// a list or another kind.
			return ((ICollection<ConversionItem>)items).Count;
		}

		/// <summary>
		/// With RestoreDirectory true, a file dialog puts the process's current directory back
		/// after it closes, so later relative paths are not silently resolved against the folder
		/// the user browsed to.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetRestoreDirectory(object dialog, bool value)
		{
			((FileDialog)dialog).RestoreDirectory = value;
		}

		/// <summary>
		/// Multiselect must be on before the dialog is shown for GetFileNames to return more than
		/// one path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetMultiselect(object dialog, bool value)
		{
			((OpenFileDialog)dialog).Multiselect = value;
		}

		/// <summary>
		/// UseWaitCursor stays in effect until it is set back to false. By contrast, the cursor set
		/// by SetCurrentCursor lasts only until the next mouse message resets it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUseWaitCursor(object control, bool value)
		{
			((Control)control).UseWaitCursor = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetWaitCursor()
		{
			return Cursors.WaitCursor;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetCurrentCursor(object cursor)
		{
			// Cursor.Current changes the cursor immediately, which suits a short blocking
			// operation on the UI thread; pair it with GetDefaultCursor to restore.
			Cursor.Current = (Cursor)cursor;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileNames(object dialog)
		{
			// Returns every chosen path when multiselect is on, otherwise an array holding the
			// single chosen path.
			return ((FileDialog)dialog).FileNames;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileNameOf(object path)
		{
			// Keeps only the last path segment, so "C:\Music\song.mp3" gives "song.mp3"; a null
			// path gives null back.
			return Path.GetFileName((string)path);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatFourStrings(object first, object second, object third, object fourth)
		{
			// String.Concat treats null parts as empty, so ("a", "b", null, "c") yields "abc"
			// instead of throwing.
			return String.Concat((string)first, (string)second, (string)third, (string)fourth);
		}

		/// <summary>
		/// Only deselects; the items stay in the list view.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearSelectedItems(object items)
		{
			((ListView.SelectedListViewItemCollection)items).Clear();
		}

		/// <summary>
		/// Select activates the control, while FocusControl asks for keyboard focus and reports
		/// whether it got it; Focus returns false for a control that is hidden or disabled.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SelectControl(object control)
		{
			((Control)control).Select();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetItemFocused(object item, bool value)
		{
			((ListViewItem)item).Focused = value;
		}

		/// <summary>
		/// Scrolls the list so the item at that index shows; an index outside the item range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void EnsureItemVisibleAt(object listView, int index)
		{
			((ListView)listView).EnsureVisible(index);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDefaultCursor()
		{
			return Cursors.Default;
		}

		/// <summary>
		/// Returns shared message text from CommonData, used as the body of the failure message
		/// box.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFilesNotOpenedMessage()
		{
			return CommonData.FilesNotOpened;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageWithOwner(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Passing an owner makes the message box modal to that window and keeps it in front of
			// it.
			return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon);
		}

		/// <summary>
		/// Suspends repainting while many items change; every call must be matched by
		/// EndListUpdate, or the list view stops redrawing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void BeginListUpdate(object listView)
		{
			((ListView)listView).BeginUpdate();
		}

		/// <summary>
		/// Takes the item out of whichever list view currently holds it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RemoveListItem(object item)
		{
			((ListViewItem)item).Remove();
		}

		/// <summary>
		/// Focused is true only when this control itself holds keyboard focus, not when one of its
		/// children does.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsControlFocused(object control)
		{
			return ((Control)control).Focused;
		}

		/// <summary>
		/// FocusedItem can be null when no item has focus, so callers must check before using the
		/// result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFocusedItem(object listView)
		{
			return ((ListView)listView).FocusedItem;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void EnsureListItemVisible(object item)
		{
			((ListViewItem)item).EnsureVisible();
		}

		/// <summary>
		/// Closes a BeginListUpdate bracket and repaints the list once with all changes applied.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void EndListUpdate(object listView)
		{
			((ListView)listView).EndUpdate();
		}

		/// <summary>
		/// A Windows Forms timer raises Tick on the UI thread, so its handlers may touch controls
		/// directly; stopping it ends further ticks.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void StopTimer(object timer)
		{
			((System.Windows.Forms.Timer)timer).Stop();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void StartTimer(object timer)
		{
			((System.Windows.Forms.Timer)timer).Start();
		}

		/// <summary>
		/// GetPlayLabel and GetStopLabel supply the two captions that SetToolStripItemText switches
		/// between.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetPlayLabel()
		{
			return CommonData.Play;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemText(object item, object text)
		{
			((ToolStripItem)item).Text = (string)text;
		}

		/// <summary>
		/// Checked only changes the check mark; it does not raise the item's Click handlers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetMenuItemChecked(object item, bool value)
		{
			((ToolStripMenuItem)item).Checked = value;
		}

		/// <summary>
		/// Removes every item, unlike ClearSelectedItems, which only drops the selection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearListItems(object items)
		{
			((ListView.ListViewItemCollection)items).Clear();
		}

		/// <summary>
		/// Shows the dialog modally to the given window and returns the DialogResult the caller
		/// tests, for example OK.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialogWithOwner(object dialog, object owner)
		{
			return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileName(object dialog)
		{
			// With several files chosen, FileName holds only the first; GetFileNames returns all
			// of them.
			return ((FileDialog)dialog).FileName;
		}

		/// <summary>
		/// Writes the text as is, adding no line terminator.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteText(object writer, object text)
		{
			((TextWriter)writer).Write((string)text);
		}

		/// <summary>
		/// Closing flushes buffered text and releases the underlying stream; writing through the
		/// same writer afterwards throws ObjectDisposedException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseWriter(object writer)
		{
			((TextWriter)writer).Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadLineFromReader(object reader)
		{
			// ReadLine returns the next line without its terminator and returns null at the end of
			// input, which is how a read loop knows to stop.
			return ((TextReader)reader).ReadLine();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseReader(object reader)
		{
			((TextReader)reader).Close();
		}

		/// <summary>
		/// Shared caption text from CommonData for warning message boxes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetWarningCaption()
		{
			return CommonData.Warning;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessage(object text, object caption)
		{
			// No owner and no button choice, so the box is shown with the OK button only.
			return MessageBox.Show((string)text, (string)caption);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsRootedPath(object path)
		{
			// "C:\Music\a.mp3" and "\a.mp3" count as rooted, "Music\a.mp3" does not; a null path
			// yields false.
			return Path.IsPathRooted((string)path);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetControlTag(object control)
		{
			// Tag is null unless something stored a value on the control.
			return ((Control)control).Tag;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
		{
			// Directory.Exists never throws: it returns false for null, malformed paths or folders
			// the process may not read, as well as for folders that are absent.
			return Directory.Exists((string)path);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Keys GetKeyCode(object args)
		{
			// KeyCode holds the key alone, without Shift, Ctrl or Alt modifier bits.
			return ((KeyEventArgs)args).KeyCode;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDragData(object args)
		{
			// Data is the dropped payload; GetDataOfFormat pulls one format out of it.
			return ((DragEventArgs)args).Data;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDataOfFormat(object data, object format)
		{
			// GetData returns null when the payload has no data in the requested format. For the
			// file-drop format, the value is an array of paths.
			return ((IDataObject)data).GetData((string)format);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToLowerText(object text)
		{
			// ToLower follows the current culture, so "Song.MP3" becomes "song.mp3"; lowercasing
			// first turns the case-sensitive StringContains into a case-insensitive test.
			return ((string)text).ToLower();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool StringContains(object text, object value)
		{
			// Contains compares ordinally and is case-sensitive; a null value throws
			// ArgumentNullException.
			return ((string)text).Contains((string)value);
		}

		/// <summary>
		/// Sets the drop effect the user sees during a drag. While it stays None, the control's
		/// DragDrop event is never raised.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetDragEffect(object args, DragDropEffects effect)
		{
			((DragEventArgs)args).Effect = effect;
		}

		/// <summary>
		/// Maps a position in the selection to a position in the whole list: with items 2 and 5
		/// selected, index 1 returns 5.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetSelectedIndexAt(object indices, int index)
		{
			return ((ListView.SelectedIndexCollection)indices)[index];
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CloneListItem(object item)
		{
			// A ListViewItem can sit in only one list slot at a time, so a clone is needed before
			// the same content can be assigned to another position with SetListItemAt.
			return ((ListViewItem)item).Clone();
		}

		/// <summary>
		/// Replaces whatever item occupied that index; the index must be within the current item
		/// count.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetListItemAt(object items, int index, object item)
		{
			((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
		}

		/// <summary>
		/// Reads FormatList_PN from the preset editor and returns it unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFormatList(object editor)
		{
			return ((AlnoZa.PresetEditor.IPresetEditor)editor).FormatList_PN;
		}

		/// <summary>
		/// Reads CodecList_PN from the preset editor and returns it unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCodecList(object editor)
		{
			return ((AlnoZa.PresetEditor.IPresetEditor)editor).CodecList_PN;
		}

		/// <summary>
		/// Reads AppExtender_PN from the preset editor and returns it unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAppExtender(object editor)
		{
			return ((AlnoZa.PresetEditor.IPresetEditor)editor).AppExtender_PN;
		}

		/// <summary>
		/// Reads VideoExtensioList_PN from the preset editor and returns it unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetVideoExtensionList(object editor)
		{
			return ((AlnoZa.PresetEditor.IPresetEditor)editor).VideoExtensioList_PN;
		}

		/// <summary>
		/// Hands the preset collection to the editor's Init; the argument must be a
		/// PresetCollection or the cast throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitPresetEditor(object editor, object presets)
		{
			((AlnoZa.PresetEditor.IPresetEditor)editor).Init((PresetCollection)presets);
		}

		/// <summary>
		/// Returns the editor's GetPresetCollection result as object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object LoadPresetCollection(object editor)
		{
			return ((AlnoZa.PresetEditor.IPresetEditor)editor).GetPresetCollection();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetTimerInterval(object timer)
		{
			// Interval is in milliseconds.
			return ((System.Windows.Forms.Timer)timer).Interval;
		}

		/// <summary>
		/// Close raises FormClosing first, and a handler there can cancel the close.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseForm(object form)
		{
			((Form)form).Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsStringDifferent(object first, object second)
		{
			// Ordinal, case-sensitive inequality: "a" against "A" is true, and two nulls are not
			// different.
			return (string)first != (string)second;
		}

		/// <summary>
		/// Blocks until the form closes and returns the DialogResult it was closed with; the owner
		/// keeps the form in front of the main window.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowFormDialog(object form, object owner)
		{
			return ((Form)form).ShowDialog((IWin32Window)owner);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetProcessStartInfo(object process)
		{
			// StartInfo is a live object: GetProcessStartInfo, SetProcessFileName and
			// SetProcessArguments change the process's own settings, and StartProcess must come
			// after them.
			return ((Process)process).StartInfo;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetProcessFileName(object startInfo, object fileName)
		{
			((ProcessStartInfo)startInfo).FileName = (string)fileName;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetProcessFileName(object startInfo)
		{
			return ((ProcessStartInfo)startInfo).FileName;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCurrentThread()
		{
			return Thread.CurrentThread;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetThreadCulture(object thread)
		{
			return ((Thread)thread).CurrentCulture;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCultureName(object culture)
		{
			return ((System.Globalization.CultureInfo)culture).Name;
		}

		/// <summary>
		/// Arguments is a single command-line string, so any quoting of paths with spaces must
		/// already be in the text passed here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetProcessArguments(object startInfo, object arguments)
		{
			((ProcessStartInfo)startInfo).Arguments = (string)arguments;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool StartProcess(object process)
		{
			// Throws InvalidOperationException when no file name is set; returns false when no new
			// process is started.
			return ((Process)process).Start();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object LaunchProcess(object fileName)
		{
			// The static Process.Start opens the file or program through the shell, so a document
			// opens in its associated application. It can return null when no new process starts,
			// so the result must be checked before use.
			return Process.Start((string)fileName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int AddSelectedIndex(object indices, int index)
		{
			// Adding an index selects that item in the list view.
			return ((ListView.SelectedIndexCollection)indices).Add(index);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetStopLabel()
		{
			return CommonData.Stop;
		}

		/// <summary>
		/// Defers layout until the matching ResumeLayout, so many property changes cause one layout
		/// pass instead of one each.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout2(object control)
		{
			((Control)control).SuspendLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetToolStripItems(object toolStrip)
		{
			return ((ToolStrip)toolStrip).Items;
		}

		/// <summary>
		/// AddRange appends in array order, which is the order the items show on the strip.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddToolStripItems(object items, object range)
		{
			((ToolStripItemCollection)items).AddRange((ToolStripItem[])range);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		/// <summary>
		/// ApplyResources sets every resource whose key starts with the object name, such as its
		/// Text and Size for the current UI culture.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ApplyComponentResources(object resources, object component, object objectName)
		{
			((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(component, (string)objectName);
		}

		/// <summary>
		/// The Opening handler receives CancelEventArgs, so setting Cancel there keeps the
		/// drop-down closed.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddDropDownOpeningHandler(object dropDown, object handler)
		{
			((ToolStripDropDown)dropDown).Opening += (CancelEventHandler)handler;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemName(object item, object name)
		{
			((ToolStripItem)item).Name = (string)name;
		}

		/// <summary>
		/// Handlers added with += accumulate, so adding the same handler twice makes it run twice
		/// per click.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddToolStripItemClickHandler(object item, object handler)
		{
			((ToolStripItem)item).Click += (EventHandler)handler;
		}

		/// <summary>
		/// The default extension is appended when the user types a file name with no extension.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFileDefaultExtension(object dialog, object extension)
		{
			((FileDialog)dialog).DefaultExt = (string)extension;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddTimerTickHandler(object timer, object handler)
		{
			((System.Windows.Forms.Timer)timer).Tick += (EventHandler)handler;
		}

		/// <summary>
		/// Later calls replace the tooltip text previously set for the same control.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetControlToolTip(object toolTip, object control, object caption)
		{
			((ToolTip)toolTip).SetToolTip((Control)control, (string)caption);
		}

		/// <summary>
		/// When true and visual styles are on, the button draws the themed background instead of
		/// its BackColor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object button, bool value)
		{
			((ButtonBase)button).UseVisualStyleBackColor = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddControlClickHandler(object control, object handler)
		{
			((Control)control).Click += (EventHandler)handler;
		}

		/// <summary>
		/// SystemColors values follow the user's current Windows theme, not fixed RGB values.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Color GetControlDarkDarkColor()
		{
			return SystemColors.ControlDarkDark;
		}

		/// <summary>
		/// Setting Transparent on a control that does not support a transparent back color throws
		/// ArgumentException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetControlBackColor(object control, Color color)
		{
			((Control)control).BackColor = color;
		}

		/// <summary>
		/// DropDownList style stops typing, so the combo box can only hold values from its list.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetComboBoxDropDownStyle(object comboBox, ComboBoxStyle style)
		{
			((ComboBox)comboBox).DropDownStyle = style;
		}

		/// <summary>
		/// With formatting enabled, list items are shown through their format settings instead of
		/// plain ToString.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFormattingEnabled(object listControl, bool value)
		{
			((ListControl)listControl).FormattingEnabled = value;
		}

		/// <summary>
		/// SelectionChangeCommitted fires only on user choices, not when code sets the selected
		/// index, so handlers here do not loop on programmatic changes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler)
		{
			((ComboBox)comboBox).SelectionChangeCommitted += (EventHandler)handler;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Color GetTransparentColor()
		{
			return Color.Transparent;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Color GetControlColor()
		{
			return SystemColors.Control;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Color GetWindowColor()
		{
			return SystemColors.Window;
		}

		/// <summary>
		/// KeyUp fires after the key is released, once per release.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddKeyUpHandler(object control, object handler)
		{
			((Control)control).KeyUp += (KeyEventHandler)handler;
		}

		/// <summary>
		/// Leave fires when focus moves from this control to another control on the form.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddLeaveHandler(object control, object handler)
		{
			((Control)control).Leave += (EventHandler)handler;
		}

		/// <summary>
		/// The owner-draw modes leave drawing to a DrawItem handler; without one, the items paint
		/// blank.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetComboBoxDrawMode(object comboBox, DrawMode mode)
		{
			((ComboBox)comboBox).DrawMode = mode;
		}

		/// <summary>
		/// The control cannot be resized below this size by docking, anchoring or the user.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetControlMinimumSize(object control, Size size)
		{
			((Control)control).MinimumSize = size;
		}

		/// <summary>
		/// AllowDrop must be true before the control raises any drag events, including the one
		/// added by AddDragDropHandler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetAllowDrop(object control, bool value)
		{
			((Control)control).AllowDrop = value;
		}

		/// <summary>
		/// Columns show only when the list view is in Details mode.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddColumnHeaders(object columns, object headers)
		{
			((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])headers);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetControlContextMenuStrip(object control, object menu)
		{
			((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
		}

		/// <summary>
		/// FullRowSelect highlights the whole row, and has an effect only in Details view.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFullRowSelect(object listView, bool value)
		{
			((ListView)listView).FullRowSelect = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetListViewHeaderStyle(object listView, ColumnHeaderStyle style)
		{
			((ListView)listView).HeaderStyle = style;
		}

		/// <summary>
		/// With HideSelection false, the selected rows stay highlighted after the list view loses
		/// focus.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetHideSelection(object listView, bool value)
		{
			((ListView)listView).HideSelection = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
		{
			((ListView)listView).UseCompatibleStateImageBehavior = value;
		}

		/// <summary>
		/// The view mode decides whether column headers and subitems are shown at all.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetListViewMode(object listView, View view)
		{
			((ListView)listView).View = view;
		}

		/// <summary>
		/// SelectedIndexChanged can fire once per item that changes selection, so a multi-item
		/// change raises it several times.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddSelectedIndexChangedHandler(object listView, object handler)
		{
			((ListView)listView).SelectedIndexChanged += (EventHandler)handler;
		}

		/// <summary>
		/// DragDrop fires only when AllowDrop is on and a drag handler has set an effect other than
		/// None.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddDragDropHandler(object control, object handler)
		{
			((Control)control).DragDrop += (DragEventHandler)handler;
		}
	}
}
