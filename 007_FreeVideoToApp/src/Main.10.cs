/*
 * Wraps single Windows Forms, file, text, process and preset-editor operations as static methods
 * on the main window's partial class. Every method takes its targets as object, casts them to the
 * expected type and makes one call to the real member. A wrong type throws InvalidCastException at
 * the cast, and a null target throws NullReferenceException at the member access. The methods
 * share no state, so any order comes from the wrapped APIs: BeginListUpdate before EndListUpdate,
 * or file name and arguments before StartProcess. Each is marked NoInlining, so the JIT keeps it
 * as its own call and stack frame.
 */
using System;
using System.Windows.Forms;
using AlnoZa.AppFx;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Focus returns false when the control cannot take focus, for example while it is hidden
        /// or disabled. The caller can test that result rather than assume focus moved.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FocusControl(object control) {
            return ((Control) control).Focus( );
        }

        /// <summary>
        /// Directory.CreateDirectory builds every missing parent folder on the way. It does nothing
        /// if the folder already exists, so repeated calls are harmless. It returns the
        /// DirectoryInfo boxed as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDirectoryPath(object path) {
            return System.IO.Directory.CreateDirectory((string) path);
        }

        /// <summary>
        /// Read together with RemoveFromBuilder when trimming the tail of a builder. For a builder
        /// holding "a;b;" the length is 4, and Remove(3, 1) leaves "a;b".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBuilderLength(object builder) {
            return ((System.Text.StringBuilder) builder).Length;
        }

        /// <summary>
        /// Remove throws ArgumentOutOfRangeException when startIndex plus length runs past Length,
        /// so a zero-length builder must not be trimmed by one. It changes the builder in place and
        /// returns that same instance.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RemoveFromBuilder(object builder, int startIndex, int length) {
            return ((System.Text.StringBuilder) builder).Remove(startIndex, length);
        }

        /// <summary>
        /// The cast is to the ICollection&lt;ConversionItem&gt; interface, so a List or any other
        /// collection of conversion items is accepted. Count is read without enumerating the items.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetConversionItemCount(object items) {
            return ((System.Collections.Generic.ICollection<AlnoZa.Utils.ConversionItem>) items).Count;
        }

        /// <summary>
        /// With RestoreDirectory true, the dialog puts the process's current directory back after
        /// it closes. Without it, a relative path resolved later could point into whatever folder
        /// the user last browsed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRestoreDirectory(object dialog, bool value) {
            ((FileDialog) dialog).RestoreDirectory = value;
        }

        /// <summary>
        /// The cast is to OpenFileDialog, because only open dialogs have Multiselect; passing a
        /// save dialog throws InvalidCastException. Set it before ShowCommonDialog so that
        /// FileNames can hold more than one path.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMultiselect(object dialog, bool value) {
            ((OpenFileDialog) dialog).Multiselect = value;
        }

        /// <summary>
        /// UseWaitCursor stays in force on the control and its children until it is set back to
        /// false. This differs from Cursor.Current, which Windows Forms resets once the message
        /// loop runs again.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseWaitCursor(object control, bool value) {
            ((Control) control).UseWaitCursor = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWaitCursor() {
            return Cursors.WaitCursor;
        }

        /// <summary>
        /// Cursor.Current only lasts until the application next processes messages, so it suits
        /// work that blocks the UI thread. Pair it with GetWaitCursor before the work and
        /// GetDefaultCursor after it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCurrentCursor(object cursor) {
            Cursor.Current = (Cursor) cursor;
        }

        /// <summary>
        /// FileNames returns a string array of full paths, boxed as object, with one entry per file
        /// picked. It is empty when nothing was chosen.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSelectedFileNames(object dialog) {
            return ((FileDialog) dialog).FileNames;
        }

        /// <summary>
        /// Path.GetFileName keeps only the text after the last directory separator, so
        /// "C:\\clips\\a.avi" gives "a.avi". A null path gives null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileNameOnly(object path) {
            return System.IO.Path.GetFileName((string) path);
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so only a non-string argument throws, at
        /// its cast. For example, "a", null, "b", "c" joins to "abc".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third, object fourth) {
            return string.Concat((string) first, (string) second, (string) third, (string) fourth);
        }

        /// <summary>
        /// Clearing the selected-items collection deselects every row without removing any rows
        /// from the list.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearSelectedItems(object items) {
            ((ListView.SelectedListViewItemCollection) items).Clear( );
        }

        /// <summary>
        /// Select activates the control as the form's active control, whereas FocusControl sets
        /// input focus and reports whether that worked.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SelectControl(object control) {
            ((Control) control).Select( );
        }

        /// <summary>
        /// Focused marks the row that keyboard navigation starts from. This is separate from
        /// selection, so a row can be focused without being selected.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemFocused(object item, bool value) {
            ((ListViewItem) item).Focused = value;
        }

        /// <summary>
        /// The index is a position in the ListView's Items, and an index outside 0 to Count minus 1
        /// throws. Scrolling happens only when the row is off screen.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnsureItemVisible(object listView, int index) {
            ((ListView) listView).EnsureVisible(index);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultCursor() {
            return Cursors.Default;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFilesNotOpenedMessage() {
            return AlnoZa.Resources.CommonData.FilesNotOpened;
        }

        /// <summary>
        /// Passing an owner makes the box modal to that window and centres it there. The returned
        /// DialogResult tells which of the requested buttons was pressed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageWithOwner(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            return MessageBox.Show((IWin32Window) owner, (string) text, (string) caption, buttons, icon);
        }

        /// <summary>
        /// BeginUpdate stops the list repainting until the matching EndListUpdate call. Calls nest,
        /// so each one needs its own EndUpdate, or the list stays frozen and does not redraw.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BeginListUpdate(object listView) {
            ((ListView) listView).BeginUpdate( );
        }

        /// <summary>
        /// ListViewItem.Remove detaches the item from whatever ListView holds it. Indexes of the
        /// rows after it shift down by one, so removing by ascending index skips rows.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveListItem(object item) {
            ((ListViewItem) item).Remove( );
        }

        /// <summary>
        /// Focused is true only when this exact control holds keyboard focus; focus on a child of
        /// the control does not count.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsControlFocused(object control) {
            return ((Control) control).Focused;
        }

        /// <summary>
        /// FocusedItem is null when no row has focus, for example in an empty list. Check the
        /// result before passing it to EnsureListItemVisible or SetItemFocused.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFocusedListItem(object listView) {
            return ((ListView) listView).FocusedItem;
        }

        /// <summary>
        /// The item must belong to a ListView, because scrolling works through that list; a
        /// detached item has none to scroll.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnsureListItemVisible(object item) {
            ((ListViewItem) item).EnsureVisible( );
        }

        /// <summary>
        /// EndUpdate undoes one BeginListUpdate and repaints once the outermost pair is closed.
        /// Calling it on a list that is not updating has no lasting effect.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndListUpdate(object listView) {
            ((ListView) listView).EndUpdate( );
        }

        /// <summary>
        /// The cast targets the Windows Forms Timer, whose Tick handlers run on the UI thread. Stop
        /// halts further ticks but does not interrupt a handler that is already running.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StopTimer(object timer) {
            ((Timer) timer).Stop( );
        }

        /// <summary>
        /// Start begins counting a fresh Interval, so calling Stop and then Start delays the next
        /// tick by the whole interval.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartTimer(object timer) {
            ((Timer) timer).Start( );
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPlayLabel() {
            return AlnoZa.Resources.CommonData.Play;
        }

        /// <summary>
        /// The cast is to ToolStripItem, so the same method sets text on menu entries, buttons and
        /// labels of a tool strip. The resource labels returned by GetPlayLabel and GetStopLabel
        /// are strings that can be passed here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemText(object item, object text) {
            ((ToolStripItem) item).Text = (string) text;
        }

        /// <summary>
        /// Checked only changes the tick mark. Whether a click toggles it by itself depends on the
        /// item's CheckOnClick, which this method does not touch.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMenuItemChecked(object item, bool value) {
            ((ToolStripMenuItem) item).Checked = value;
        }

        /// <summary>
        /// Clearing the item collection removes every row, along with any selection, from the list.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearListViewItems(object items) {
            ((ListView.ListViewItemCollection) items).Clear( );
        }

        /// <summary>
        /// The cast to CommonDialog covers both open and save file dialogs. The result is
        /// DialogResult.OK only when the user confirms, and callers should read FileName or
        /// FileNames only in that case.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowCommonDialog(object dialog, object owner) {
            return ((CommonDialog) dialog).ShowDialog((IWin32Window) owner);
        }

        /// <summary>
        /// FileName holds the first, or only, selected full path. When several files are picked,
        /// use GetSelectedFileNames instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSelectedFileName(object dialog) {
            return ((FileDialog) dialog).FileName;
        }

        /// <summary>
        /// Write adds the text with no line break, so any separators must already be in the string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteText(object writer, object text) {
            ((System.IO.TextWriter) writer).Write((string) text);
        }

        /// <summary>
        /// Close flushes buffered text and releases the underlying stream. Text written without
        /// Close, or before a later Write fails, may never reach the file.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseWriter(object writer) {
            ((System.IO.TextWriter) writer).Close( );
        }

        /// <summary>
        /// ReadLine returns the next line without its terminator and returns null at end of stream.
        /// That null is how a read loop knows to stop.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTextLine(object reader) {
            return ((System.IO.TextReader) reader).ReadLine( );
        }

        /// <summary>
        /// Close releases the underlying stream, after which further reads throw
        /// ObjectDisposedException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader) {
            ((System.IO.TextReader) reader).Close( );
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWarningCaption() {
            return AlnoZa.Resources.CommonData.Warning;
        }

        /// <summary>
        /// With no owner given, the box may appear behind the main window. ShowMessageWithOwner is
        /// the variant that ties it to a parent window.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBox(object text, object caption) {
            return MessageBox.Show((string) text, (string) caption);
        }

        /// <summary>
        /// IsPathRooted only checks whether the path starts with a drive or separator, and it does
        /// not touch the disk. "C:\\out" and "\\out" are rooted, while "out\\clips" is not.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRootedPath(object path) {
            return System.IO.Path.IsPathRooted((string) path);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlTag(object control) {
            return ((Control) control).Tag;
        }

        /// <summary>
        /// Directory.Exists returns false, rather than throwing, for null, malformed or
        /// inaccessible paths. It also returns false when the path names a file.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path) {
            return System.IO.Directory.Exists((string) path);
        }

        /// <summary>
        /// KeyCode is the key alone, without modifier flags, so Ctrl+Delete and Delete both report
        /// Keys.Delete.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Keys GetPressedKeyCode(object args) {
            return ((KeyEventArgs) args).KeyCode;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDragData(object args) {
            return ((DragEventArgs) args).Data;
        }

        /// <summary>
        /// GetData returns null when the dropped data lacks the requested format. For a file drop
        /// the result is a string array of paths, which needs casting before use.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDroppedData(object data, object format) {
            return ((IDataObject) data).GetData((string) format);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text) {
            return ((string) text).ToLower( );
        }

        /// <summary>
        /// Contains is an ordinal, case-sensitive match. Lowering the text first with ToLowerText
        /// makes the test case-insensitive for lowercase values: "CLIP.MP4" lowered contains
        /// ".mp4".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object value) {
            return ((string) text).Contains((string) value);
        }

        /// <summary>
        /// In a DragEnter handler, leaving Effect at None makes the control refuse the drop, so
        /// DragDrop never fires.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDragEffect(object args, DragDropEffects effect) {
            ((DragEventArgs) args).Effect = effect;
        }

        /// <summary>
        /// The argument is a position within the selection, not in the list, and the result is the
        /// list index. With rows 2 and 5 selected, index 1 returns 5.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSelectedIndexAt(object indices, int index) {
            return ((ListView.SelectedIndexCollection) indices)[index];
        }

        /// <summary>
        /// Clone returns a new item with the same text, subitems and state that belongs to no
        /// ListView. That unattached copy is what can be placed at another index.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CloneListItem(object item) {
            return ((ListViewItem) item).Clone( );
        }

        /// <summary>
        /// Assigning through the indexer replaces the row at that index in place, and an index
        /// outside the collection throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewItemAt(object items, int index, object item) {
            ((ListView.ListViewItemCollection) items)[index] = (ListViewItem) item;
        }

        /// <summary>
        /// These getters read properties from the IPresetEditor interface, so any implementation of
        /// it can be passed in. The property names are kept as declared there.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormatList(object editor) {
            return ((AlnoZa.PresetEditor.IPresetEditor) editor).FormatList_PN;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCodecList(object editor) {
            return ((AlnoZa.PresetEditor.IPresetEditor) editor).CodecList_PN;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAppExtender(object editor) {
            return ((AlnoZa.PresetEditor.IPresetEditor) editor).AppExtender_PN;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVideoExtensionList(object editor) {
            return ((AlnoZa.PresetEditor.IPresetEditor) editor).VideoExtensioList_PN;
        }

        /// <summary>
        /// Init hands the editor a PresetCollection to work on. GetPresetCollectionFromEditor reads
        /// a collection back through the same interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitPresetEditor(object editor, object presets) {
            ((AlnoZa.PresetEditor.IPresetEditor) editor).Init((AlnoZa.Utils.PresetCollection) presets);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPresetCollectionFromEditor(object editor) {
            return ((AlnoZa.PresetEditor.IPresetEditor) editor).GetPresetCollection();
        }

        /// <summary>
        /// Interval is in milliseconds, and the Windows Forms timer accepts only values of 1 or
        /// more.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTimerInterval(object timer) {
            return ((Timer) timer).Interval;
        }

        /// <summary>
        /// Close raises the FormClosing event, whose handlers may cancel it. For a form shown with
        /// ShowFormDialog, closing ends the dialog and returns control to the caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form) {
            ((Form) form).Close( );
        }

        /// <summary>
        /// The != operator on strings compares values ordinally and is case-sensitive. "Mp4"
        /// against "mp4" gives true, two nulls give false, and null against any string gives true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsStringDifferent(object first, object second) {
            return (string) first != (string) second;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes and returns its DialogResult. A form shown this
        /// way is hidden, not disposed, when it closes, so the caller still owns it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowFormDialog(object form, object owner) {
            return ((Form) form).ShowDialog((IWin32Window) owner);
        }

        /// <summary>
        /// StartInfo is the live settings object of the Process, so values set through
        /// SetStartFileName and SetStartArguments take effect when StartProcess runs.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProcessStartInfo(object process) {
            return ((System.Diagnostics.Process) process).StartInfo;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStartFileName(object startInfo, object fileName) {
            ((System.Diagnostics.ProcessStartInfo) startInfo).FileName = (string) fileName;
        }

        /// <summary>
        /// This reads back whatever file name was last assigned, which is useful for building
        /// messages or for checking the file before starting the process.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStartFileName(object startInfo) {
            return ((System.Diagnostics.ProcessStartInfo) startInfo).FileName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentThread() {
            return System.Threading.Thread.CurrentThread;
        }

        /// <summary>
        /// CurrentCulture governs number and date formatting on that thread. Name gives its
        /// language-region tag, such as "en-US".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetThreadCulture(object thread) {
            return ((System.Threading.Thread) thread).CurrentCulture;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCultureName(object culture) {
            return ((System.Globalization.CultureInfo) culture).Name;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStartArguments(object startInfo, object arguments) {
            ((System.Diagnostics.ProcessStartInfo) startInfo).Arguments = (string) arguments;
        }

        /// <summary>
        /// Start launches the process from StartInfo and returns false when no new process was
        /// created, for example when an existing one was reused. A missing file throws
        /// Win32Exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StartProcess(object process) {
            return ((System.Diagnostics.Process) process).Start( );
        }

        /// <summary>
        /// Process.Start with a path uses the shell by default, so documents and links open in
        /// their associated application. It returns null when no new process resource is started.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object StartProcessByPath(object path) {
            return System.Diagnostics.Process.Start((string) path);
        }

        /// <summary>
        /// Adding an index selects the row at that list index. An index outside the list throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddSelectedIndex(object indices, int index) {
            return ((ListView.SelectedIndexCollection) indices).Add(index);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStopLabel() {
            return AlnoZa.Resources.CommonData.Stop;
        }

        /// <summary>
        /// SuspendLayout holds back layout until ResumeLayout is called on the same control. Calls
        /// nest, so each needs its own resume.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout2(object control) {
            ((Control) control).SuspendLayout( );
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetToolStripItems(object toolStrip) {
            return ((ToolStrip) toolStrip).Items;
        }

        /// <summary>
        /// The range must be a ToolStripItem array. Items are appended in array order after any
        /// existing items.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddToolStripItems(object items, object range) {
            ((ToolStripItemCollection) items).AddRange((ToolStripItem[]) range);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName2(object control, object name) {
            ((Control) control).Name = (string) name;
        }

        /// <summary>
        /// ApplyResources looks up entries named after the given name plus a property, such as
        /// "name.Text", for the current UI culture. It then sets each matching property on the
        /// object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyComponentResources(object resources, object value, object name) {
            ((System.ComponentModel.ComponentResourceManager) resources).ApplyResources(value, (string) name);
        }

        /// <summary>
        /// Opening uses a CancelEventHandler, so the handler can set Cancel to stop the drop-down
        /// from showing. Each call adds another subscription, and the handler then runs once per
        /// subscription.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDropDownOpeningHandler(object dropDown, object handler) {
            ((ToolStripDropDown) dropDown).Opening += (System.ComponentModel.CancelEventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemName(object item, object name) {
            ((ToolStripItem) item).Name = (string) name;
        }

        /// <summary>
        /// Using += means a second call subscribes the same handler again, so it runs twice per
        /// click. The handler must be an EventHandler, or the cast throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddToolStripItemClickHandler(object item, object handler) {
            ((ToolStripItem) item).Click += (EventHandler) handler;
        }

        /// <summary>
        /// DefaultExt is given without a leading dot, for example "mp4". The dialog appends it when
        /// the user types a name without an extension and AddExtension is true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDefaultExtension(object dialog, object extension) {
            ((FileDialog) dialog).DefaultExt = (string) extension;
        }

        /// <summary>
        /// Tick handlers run on the UI thread each Interval while the timer is started. Adding the
        /// same handler twice makes it run twice per tick.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTimerTickHandler(object timer, object handler) {
            ((Timer) timer).Tick += (EventHandler) handler;
        }

        /// <summary>
        /// One ToolTip component can serve many controls; each call sets the caption for just the
        /// control passed in.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlToolTip(object toolTip, object control, object caption) {
            ((ToolTip) toolTip).SetToolTip((Control) control, (string) caption);
        }

        /// <summary>
        /// When this is true, the button draws the visual-style background and overrides a custom
        /// BackColor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetButtonVisualStyleBackColor(object button, bool value) {
            ((ButtonBase) button).UseVisualStyleBackColor = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlClickHandler(object control, object handler) {
            ((Control) control).Click += (EventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetControlDarkDarkColor() {
            return System.Drawing.SystemColors.ControlDarkDark;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlBackColor(object control, System.Drawing.Color color) {
            ((Control) control).BackColor = color;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComboBoxDropDownStyle(object comboBox, ComboBoxStyle style) {
            ((ComboBox) comboBox).DropDownStyle = style;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListControlFormattingEnabled(object listControl, bool value) {
            ((ListControl) listControl).FormattingEnabled = value;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only when the user commits a choice, not when code sets
        /// the selection. Setting SelectedIndex therefore does not trigger this handler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddComboBoxSelectionChangedHandler(object comboBox, object handler) {
            ((ComboBox) comboBox).SelectionChangeCommitted += (EventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetTransparentColor() {
            return System.Drawing.Color.Transparent;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetControlColor() {
            return System.Drawing.SystemColors.Control;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWindowColor() {
            return System.Drawing.SystemColors.Window;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddKeyUpHandler(object control, object handler) {
            ((Control) control).KeyUp += (KeyEventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLeaveHandler(object control, object handler) {
            ((Control) control).Leave += (EventHandler) handler;
        }

        /// <summary>
        /// With an owner-draw mode, the combo box paints nothing itself, and items stay blank
        /// unless a DrawItem handler draws them.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComboBoxDrawMode(object comboBox, DrawMode mode) {
            ((ComboBox) comboBox).DrawMode = mode;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlMinimumSize(object control, System.Drawing.Size size) {
            ((Control) control).MinimumSize = size;
        }

        /// <summary>
        /// AllowDrop must be true for the DragEnter and DragDrop handlers added below to receive
        /// any events.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlAllowDrop(object control, bool value) {
            ((Control) control).AllowDrop = value;
        }

        /// <summary>
        /// The headers must be a ColumnHeader array. Columns are shown only in the Details view set
        /// by SetListViewView.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddColumnHeaders(object columns, object headers) {
            ((ListView.ColumnHeaderCollection) columns).AddRange((ColumnHeader[]) headers);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlContextMenuStrip(object control, object menu) {
            ((Control) control).ContextMenuStrip = (ContextMenuStrip) menu;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewFullRowSelect(object listView, bool value) {
            ((ListView) listView).FullRowSelect = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewHeaderStyle(object listView, ColumnHeaderStyle style) {
            ((ListView) listView).HeaderStyle = style;
        }

        /// <summary>
        /// With HideSelection false, selected rows stay highlighted after focus leaves the list.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewHideSelection(object listView, bool value) {
            ((ListView) listView).HideSelection = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewCompatibleStateImageBehavior(object listView, bool value) {
            ((ListView) listView).UseCompatibleStateImageBehavior = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetListViewView(object listView, View view) {
            ((ListView)listView).View = view;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddListViewSelectedIndexChangedHandler(object listView, object handler) {
            ((ListView)listView).SelectedIndexChanged += (EventHandler) handler;
        }

        /// <summary>
        /// DragDrop fires only if AllowDrop is true and the DragEnter handler set an effect other
        /// than None.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlDragDropHandler(object control, object handler) {
            ((Control) control).DragDrop += (DragEventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlDragEnterHandler(object control, object handler) {
            ((Control) control).DragEnter += (DragEventHandler) handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlMouseUpHandler(object control, object handler) {
            ((Control) control).MouseUp += (MouseEventHandler) handler;
        }

        /// <summary>
        /// AutoScaleMode sets whether child controls are rescaled by font or by screen DPI when the
        /// form loads on a different system.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetContainerAutoScaleMode(object container, AutoScaleMode mode) {
            ((ContainerControl) container).AutoScaleMode = mode;
        }

        /// <summary>
        /// Controls is the live child collection, so adding to or removing from the returned object
        /// changes the control directly.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlChildren(object control) {
            return ((Control) control).Controls;
        }
    }
}
