/*
 * Thin static wrappers let the main window reach Windows Forms, file, text, process and
 * preset-editor members through parameters typed as object; each one casts its arguments to the
 * concrete type and makes a single call or property access. A wrong argument type fails as
 * InvalidCastException inside the wrapper. A null where an instance is expected fails as
 * NullReferenceException. The wrappers hold no state, so any required order comes from the wrapped
 * APIs: BeginListUpdate must be matched by EndListUpdate, a dialog's result is read only after
 * ShowDialogWithOwner returns OK, and a process prepared via GetProcessStartInfo needs
 * SetProcessFileName before StartProcess. NoInlining keeps every wrapper a distinct call at run
 * time.
 */
#pragma warning disable 0809

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Reads the folder chosen in a FolderBrowserDialog; the value reflects the user's choice
        /// only after ShowDialogWithOwner returned DialogResult.OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedPath(object dialog)
        {
            return ((System.Windows.Forms.FolderBrowserDialog)dialog).SelectedPath;
        }

        /// <summary>
        /// Control.Focus returns false when the control cannot take focus, for example while it is
        /// hidden or disabled, so the result tells whether focus actually moved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FocusControl(object control)
        {
            return ((System.Windows.Forms.Control)control).Focus();
        }

        /// <summary>
        /// Directory.CreateDirectory builds every missing folder along the path and returns a
        /// DirectoryInfo; a folder that already exists is not an error, and the call just returns
        /// its info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path)
        {
            return System.IO.Directory.CreateDirectory((string)path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBuilderLength(object builder)
        {
            return ((System.Text.StringBuilder)builder).Length;
        }

        /// <summary>
        /// Remove throws ArgumentOutOfRangeException when startIndex plus length exceeds Length;
        /// example: for "a;b;" with Length 4, Remove(3, 1) leaves "a;b" and returns the same
        /// builder, not a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RemoveFromBuilder(object builder, int startIndex, int length)
        {
            return ((System.Text.StringBuilder)builder).Remove(startIndex, length);
        }

        /// <summary>
        /// The argument must implement ICollection&lt;ConversionItem&gt;; a non-generic collection
        /// fails the cast even if every element is a ConversionItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetConversionItemCount(object items)
        {
            return ((System.Collections.Generic.ICollection<AlnoZa.Utils.ConversionItem>)items).Count;
        }

        /// <summary>
        /// With RestoreDirectory true the dialog puts the process's current directory back after
        /// closing, so relative paths used elsewhere keep resolving against the same folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRestoreDirectory(object dialog, bool value)
        {
            ((System.Windows.Forms.FileDialog)dialog).RestoreDirectory = value;
        }

        /// <summary>
        /// Multiselect must be set before the dialog is shown; with it on, GetFileNames returns
        /// every picked path, with it off the array holds at most one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMultiselect(object dialog, bool value)
        {
            ((System.Windows.Forms.OpenFileDialog)dialog).Multiselect = value;
        }

        /// <summary>
        /// UseWaitCursor also applies to child controls and stays until set back to false, unlike
        /// SetCurrentCursor, whose change lasts only until Windows next updates the cursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseWaitCursor(object control, bool value)
        {
            ((System.Windows.Forms.Control)control).UseWaitCursor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWaitCursor()
        {
            return System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Cursor.Current takes whatever Cursor it is given and applies it at once; restoring the
        /// normal pointer means passing the object from GetDefaultCursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentCursor(object cursor)
        {
            System.Windows.Forms.Cursor.Current = (System.Windows.Forms.Cursor)cursor;
        }

        /// <summary>
        /// FileNames is a string array of full paths returned as object, so callers cast it back to
        /// string[] before iterating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNames(object dialog)
        {
            return ((System.Windows.Forms.FileDialog)dialog).FileNames;
        }

        /// <summary>
        /// Path.GetFileName drops the folder part and keeps the extension: "C:\in\clip.avi" gives
        /// "clip.avi"; a null path gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNameOnly(object path)
        {
            return System.IO.Path.GetFileName((string)path);
        }

        /// <summary>
        /// string.Concat treats a null argument as missing text rather than throwing, and casting
        /// null to string succeeds; example: "a", null, "b", "c" yields "abc".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        /// <summary>
        /// Clearing the selected-items collection deselects every item but leaves all items in the
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearSelectedItems(object items)
        {
            ((System.Windows.Forms.ListView.SelectedListViewItemCollection)items).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SelectControl(object control)
        {
            ((System.Windows.Forms.Control)control).Select();
        }

        /// <summary>
        /// Focused moves the focus rectangle to the item without selecting it; selection is handled
        /// separately through AddSelectedIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemFocused(object item, bool value)
        {
            ((System.Windows.Forms.ListViewItem)item).Focused = value;
        }

        /// <summary>
        /// Scrolls the list so the item at index is shown; an index outside the item range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureItemVisible(object listView, int index)
        {
            ((System.Windows.Forms.ListView)listView).EnsureVisible(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultCursor()
        {
            return System.Windows.Forms.Cursors.Default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFilesNotOpenedText()
        {
            return AlnoZa.Resources.CommonData.FilesNotOpened;
        }

        /// <summary>
        /// Passing an owner makes the message box modal to that window; the return value is the
        /// button the user pressed, matching the buttons argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowMessageWithOwner(object owner, object text, object caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)owner, (string)text, (string)caption, buttons, icon);
        }

        /// <summary>
        /// BeginUpdate suspends redrawing of the list; the calls are counted, so each
        /// BeginListUpdate needs exactly one EndListUpdate or the list stays frozen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BeginListUpdate(object listView)
        {
            ((System.Windows.Forms.ListView)listView).BeginUpdate();
        }

        /// <summary>
        /// Remove takes the item out of whichever ListView currently holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveListItem(object item)
        {
            ((System.Windows.Forms.ListViewItem)item).Remove();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlFocused(object control)
        {
            return ((System.Windows.Forms.Control)control).Focused;
        }

        /// <summary>
        /// FocusedItem is null when no item has focus, so the result must be checked before it goes
        /// to EnsureListItemVisible or SetItemFocused.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFocusedItem(object listView)
        {
            return ((System.Windows.Forms.ListView)listView).FocusedItem;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureListItemVisible(object item)
        {
            ((System.Windows.Forms.ListViewItem)item).EnsureVisible();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndListUpdate(object listView)
        {
            ((System.Windows.Forms.ListView)listView).EndUpdate();
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread; Start after Stop begins a full new
        /// Interval rather than resuming the old countdown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlayText()
        {
            return AlnoZa.Resources.CommonData.Play;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemText(object item, object text)
        {
            ((System.Windows.Forms.ToolStripItem)item).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMenuItemChecked(object item, bool value)
        {
            ((System.Windows.Forms.ToolStripMenuItem)item).Checked = value;
        }

        /// <summary>
        /// Clears every item from the ListView; column headers are untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearListItems(object items)
        {
            ((System.Windows.Forms.ListView.ListViewItemCollection)items).Clear();
        }

        /// <summary>
        /// CommonDialog.ShowDialog blocks until the dialog closes and returns OK or Cancel;
        /// GetSelectedPath, GetFileName and GetFileNames are meaningful only after OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowDialogWithOwner(object dialog, object owner)
        {
            return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog((System.Windows.Forms.IWin32Window)owner);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileName(object dialog)
        {
            return ((System.Windows.Forms.FileDialog)dialog).FileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteText(object writer, object text)
        {
            ((System.IO.TextWriter)writer).Write((string)text);
        }

        /// <summary>
        /// TextWriter.Close flushes buffered text and releases the stream; writing through
        /// WriteText afterwards throws ObjectDisposedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseWriter(object writer)
        {
            ((System.IO.TextWriter)writer).Close();
        }

        /// <summary>
        /// ReadLine strips the line terminator and returns null at end of input, so a read loop
        /// stops on null before calling CloseReader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadLineText(object reader)
        {
            return ((System.IO.TextReader)reader).ReadLine();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader)
        {
            ((System.IO.TextReader)reader).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWarningText()
        {
            return AlnoZa.Resources.CommonData.Warning;
        }

        /// <summary>
        /// Without an owner or button argument the box shows only OK, so the result is
        /// DialogResult.OK once the user closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowMessage(object text, object caption)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption);
        }

        /// <summary>
        /// IsPathRooted is true for "C:\video" and "\video" and false for "video\a.mp4"; rooted is
        /// not the same as absolute, since "C:video" counts as rooted yet depends on the drive's
        /// current folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRootedPath(object path)
        {
            return System.IO.Path.IsPathRooted((string)path);
        }

        /// <summary>
        /// Tag returns whatever object was stored on the control, or null if nothing was set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlTag(object control)
        {
            return ((System.Windows.Forms.Control)control).Tag;
        }

        /// <summary>
        /// Directory.Exists returns false instead of throwing for null or invalid paths and when
        /// access is denied, so false does not prove the folder is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return System.IO.Directory.Exists((string)path);
        }

        /// <summary>
        /// KeyCode gives the pressed key without modifier flags, so Ctrl+Delete and Delete both
        /// report Keys.Delete.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.Keys GetKeyCode(object args)
        {
            return ((System.Windows.Forms.KeyEventArgs)args).KeyCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDragData(object args)
        {
            return ((System.Windows.Forms.DragEventArgs)args).Data;
        }

        /// <summary>
        /// IDataObject.GetData returns null when the data holds nothing in the requested format, so
        /// the result needs a null check before it is cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataFromObject(object data, object format)
        {
            return ((System.Windows.Forms.IDataObject)data).GetData((string)format);
        }

        /// <summary>
        /// ToLower uses the current culture; combined with StringContains it gives a
        /// case-insensitive test: "Clip.MP4" lowers to "clip.mp4", which contains ".mp4".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
        {
            return ((string)text).ToLower();
        }

        /// <summary>
        /// Contains compares ordinally and is case-sensitive; a null value throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// The Effect set during DragEnter decides the drop cursor and whether DragDrop fires at
        /// all; DragDropEffects.None refuses the drop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDragEffect(object args, System.Windows.Forms.DragDropEffects effect)
        {
            ((System.Windows.Forms.DragEventArgs)args).Effect = effect;
        }

        /// <summary>
        /// The index is a position within the selected set, not within the list: if items 2 and 5
        /// are selected, position 1 returns 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSelectedIndex(object indices, int index)
        {
            return ((System.Windows.Forms.ListView.SelectedIndexCollection)indices)[index];
        }

        /// <summary>
        /// Clone creates a new ListViewItem, including copies of its subitems, that belongs to no
        /// ListView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneListItem(object item)
        {
            return ((System.Windows.Forms.ListViewItem)item).Clone();
        }

        /// <summary>
        /// Assigning through the indexer replaces the item at that position; an index outside the
        /// item range throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetListItemAt(object items, int index, object item)
        {
            ((System.Windows.Forms.ListView.ListViewItemCollection)items)[index] = (System.Windows.Forms.ListViewItem)item;
        }

        /// <summary>
        /// FormatList_PN, CodecList_PN, AppExtender_PN and VideoExtensioList_PN come back as
        /// object, so each caller casts them to the type it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormatList(object editor)
        {
            return ((AlnoZa.PresetEditor.IPresetEditor)editor).FormatList_PN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCodecList(object editor)
        {
            return ((AlnoZa.PresetEditor.IPresetEditor)editor).CodecList_PN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAppExtender(object editor)
        {
            return ((AlnoZa.PresetEditor.IPresetEditor)editor).AppExtender_PN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVideoExtensionList(object editor)
        {
            return ((AlnoZa.PresetEditor.IPresetEditor)editor).VideoExtensioList_PN;
        }

        /// <summary>
        /// The presets argument must be a PresetCollection, or the cast throws before Init runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitPresetEditor(object editor, object presets)
        {
            ((AlnoZa.PresetEditor.IPresetEditor)editor).Init((AlnoZa.Utils.PresetCollection)presets);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadPresetCollection(object editor)
        {
            return ((AlnoZa.PresetEditor.IPresetEditor)editor).GetPresetCollection();
        }

        /// <summary>
        /// Interval is in milliseconds: 1000 means Tick fires about once per second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTimerInterval(object timer)
        {
            return ((System.Windows.Forms.Timer)timer).Interval;
        }

        /// <summary>
        /// Form.Close raises FormClosing first, whose handlers can cancel it and leave the form
        /// open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form)
        {
            ((System.Windows.Forms.Form)form).Close();
        }

        /// <summary>
        /// The != operator on strings compares contents ordinally, not references: "a" against "a"
        /// gives false, "a" against "A" true, null against null false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsDiffer(object first, object second)
        {
            return (string)first != (string)second;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes and returns the form's DialogResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowFormDialog(object form, object owner)
        {
            return ((System.Windows.Forms.Form)form).ShowDialog((System.Windows.Forms.IWin32Window)owner);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProcessStartInfo(object process)
        {
            return ((System.Diagnostics.Process)process).StartInfo;
        }

        /// <summary>
        /// StartInfo.FileName must be set before StartProcess; starting with no file name throws
        /// InvalidOperationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProcessFileName(object startInfo, object fileName)
        {
            ((System.Diagnostics.ProcessStartInfo)startInfo).FileName = (string)fileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProcessFileName(object startInfo)
        {
            return ((System.Diagnostics.ProcessStartInfo)startInfo).FileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentThread()
        {
            return System.Threading.Thread.CurrentThread;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThreadCulture(object thread)
        {
            return ((System.Threading.Thread)thread).CurrentCulture;
        }

        /// <summary>
        /// The thread's CurrentCulture governs number and date formatting; Name gives its
        /// identifier, such as "en-US".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCultureName(object culture)
        {
            return ((System.Globalization.CultureInfo)culture).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProcessArguments(object startInfo, object arguments)
        {
            ((System.Diagnostics.ProcessStartInfo)startInfo).Arguments = (string)arguments;
        }

        /// <summary>
        /// Process.Start returns true when a new process was launched and false when an existing
        /// one was reused.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StartProcess(object process)
        {
            return ((System.Diagnostics.Process)process).Start();
        }

        /// <summary>
        /// The static Process.Start on .NET Framework uses the shell, so a document path opens in
        /// its associated program; the result is null when no new process was started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LaunchProcess(object fileName)
        {
            return System.Diagnostics.Process.Start((string)fileName);
        }

        /// <summary>
        /// Adding an index to SelectedIndices selects that item in the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddSelectedIndex(object indices, int index)
        {
            return ((System.Windows.Forms.ListView.SelectedIndexCollection)indices).Add(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStopText()
        {
            return AlnoZa.Resources.CommonData.Stop;
        }

        /// <summary>
        /// SuspendLayout defers layout work on the control until ResumeLayout is called; the calls
        /// nest like BeginListUpdate and EndListUpdate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control)
        {
            ((System.Windows.Forms.Control)control).SuspendLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetToolStripItems(object toolStrip)
        {
            return ((System.Windows.Forms.ToolStrip)toolStrip).Items;
        }

        /// <summary>
        /// AddRange appends the items in array order, so the array order becomes the left-to-right
        /// or top-to-bottom order on the strip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddToolStripItems(object items, object range)
        {
            ((System.Windows.Forms.ToolStripItemCollection)items).AddRange((System.Windows.Forms.ToolStripItem[])range);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName2(object control, object name)
        {
            ((System.Windows.Forms.Control)control).Name = (string)name;
        }

        /// <summary>
        /// ApplyResources reads resource entries named after objectName plus a property, such as
        /// "okButton.Text", and assigns them to value for the current UI culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyResourcesToControl(object resources, object value, object objectName)
        {
            ((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(value, (string)objectName);
        }

        /// <summary>
        /// The handler receives CancelEventArgs; setting Cancel to true keeps the drop-down closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDropDownOpeningHandler(object dropDown, object handler)
        {
            ((System.Windows.Forms.ToolStripDropDown)dropDown).Opening += (System.ComponentModel.CancelEventHandler)handler;
        }

        /// <summary>
        /// The name becomes the key for lookups in a ToolStripItemCollection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemName(object item, object name)
        {
            ((System.Windows.Forms.ToolStripItem)item).Name = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddToolStripItemClickHandler(object item, object handler)
        {
            ((System.Windows.Forms.ToolStripItem)item).Click += (System.EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDefaultExtension(object dialog, object extension)
        {
            ((System.Windows.Forms.FileDialog)dialog).DefaultExt = (string)extension;
        }

        /// <summary>
        /// Handlers added with += accumulate, so adding the same handler twice runs it twice per
        /// Tick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTimerTickHandler(object timer, object handler)
        {
            ((System.Windows.Forms.Timer)timer).Tick += (System.EventHandler)handler;
        }

        /// <summary>
        /// A ToolTip keeps one caption per control, so a later call for the same control replaces
        /// the earlier caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolTipText(object toolTip, object control, object caption)
        {
            ((System.Windows.Forms.ToolTip)toolTip).SetToolTip((System.Windows.Forms.Control)control, (string)caption);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((System.Windows.Forms.ButtonBase)button).UseVisualStyleBackColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControlClickHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Click += (System.EventHandler)handler;
        }

        /// <summary>
        /// System colors follow the current Windows theme rather than fixed RGB values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetControlDarkDarkColor()
        {
            return System.Drawing.SystemColors.ControlDarkDark;
        }

        /// <summary>
        /// A transparent color is accepted only by controls that support a transparent background;
        /// others throw ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlBackColor(object control, System.Drawing.Color color)
        {
            ((System.Windows.Forms.Control)control).BackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboBoxDropDownStyle(object comboBox, System.Windows.Forms.ComboBoxStyle style)
        {
            ((System.Windows.Forms.ComboBox)comboBox).DropDownStyle = style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormattingEnabled(object listControl, bool value)
        {
            ((System.Windows.Forms.ListControl)listControl).FormattingEnabled = value;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only when the user changes the selection, not when code
        /// sets SelectedIndex, so programmatic updates do not trigger the handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler)
        {
            ((System.Windows.Forms.ComboBox)comboBox).SelectionChangeCommitted += (System.EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetTransparentColor()
        {
            return System.Drawing.Color.Transparent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetControlColor()
        {
            return System.Drawing.SystemColors.Control;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWindowColor()
        {
            return System.Drawing.SystemColors.Window;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddKeyUpHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).KeyUp += (System.Windows.Forms.KeyEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLeaveHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Leave += (System.EventHandler)handler;
        }

        /// <summary>
        /// Any DrawMode other than Normal leaves the combo box items to be painted by DrawItem
        /// handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboBoxDrawMode(object comboBox, System.Windows.Forms.DrawMode mode)
        {
            ((System.Windows.Forms.ComboBox)comboBox).DrawMode = mode;
        }

        /// <summary>
        /// MinimumSize stops layout and user resizing from shrinking the control below the given
        /// size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlMinimumSize(object control, System.Drawing.Size size)
        {
            ((System.Windows.Forms.Control)control).MinimumSize = size;
        }

        /// <summary>
        /// AllowDrop must be true for DragEnter and DragDrop to be raised on the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAllowDrop(object control, bool value)
        {
            ((System.Windows.Forms.Control)control).AllowDrop = value;
        }

        /// <summary>
        /// Headers become columns left to right in array order and are shown only when the view is
        /// Details.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddColumnHeaders(object columns, object headers)
        {
            ((System.Windows.Forms.ListView.ColumnHeaderCollection)columns).AddRange((System.Windows.Forms.ColumnHeader[])headers);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetContextMenuStrip(object control, object menu)
        {
            ((System.Windows.Forms.Control)control).ContextMenuStrip = (System.Windows.Forms.ContextMenuStrip)menu;
        }

        /// <summary>
        /// FullRowSelect has an effect only in Details view, where a click anywhere on the row
        /// selects it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFullRowSelect(object listView, bool value)
        {
            ((System.Windows.Forms.ListView)listView).FullRowSelect = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetListViewHeaderStyle(object listView, System.Windows.Forms.ColumnHeaderStyle style)
        {
            ((System.Windows.Forms.ListView)listView).HeaderStyle = style;
        }

        /// <summary>
        /// With HideSelection false the selected rows stay highlighted after the list loses focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHideSelection(object listView, bool value)
        {
            ((System.Windows.Forms.ListView)listView).HideSelection = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
        {
            ((System.Windows.Forms.ListView)listView).UseCompatibleStateImageBehavior = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetListViewView(object listView, System.Windows.Forms.View view)
        {
            ((System.Windows.Forms.ListView)listView).View = view;
        }

        /// <summary>
        /// SelectedIndexChanged fires once per item whose state changes, so moving the selection
        /// from one item to another raises it twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSelectedIndexChangedHandler(object listView, object handler)
        {
            ((System.Windows.Forms.ListView)listView).SelectedIndexChanged += (System.EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDragDropHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).DragDrop += (System.Windows.Forms.DragEventHandler)handler;
        }

        /// <summary>
        /// DragEnter is where SetDragEffect accepts or refuses the drop; DragDrop then reads the
        /// payload through GetDragData and GetDataFromObject.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDragEnterHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).DragEnter += (System.Windows.Forms.DragEventHandler)handler;
        }
    }
}
