/*
 * Static helpers for the main window, each taking its target as a plain object and casting it to
 * the expected Windows Forms, collection or downloader type, so passing the wrong type throws
 * InvalidCastException at the call. The helpers keep no state and do not depend on each other.
 * Callers combine them in fixed orders: obtain an enumerator, call MoveEnumeratorNext before each
 * GetEnumeratorCurrent, then release it. They bracket list changes with BeginListViewUpdate and
 * EndListViewUpdate, and set a folder path before showing the dialog. Helpers that touch controls
 * must run on the thread that created them; IsInvokeRequired and InvokeOnControl exist to move
 * work onto that thread.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.DVSDVDVideoCreater;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.VideoUtils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace FreeYouTubeToDVDConverter
{
	public partial class Main : DvsMain
	{
        internal static void RunBootstrap()
        {
            Shared.AppCore.Initialize();
        }

        internal static System.IntPtr GetControlHandle(object control)
        {
            // Reading Handle forces the native window to be created if it does not exist yet, so
            // calling this early can create the window before the form is shown.
            return ((System.Windows.Forms.Control)control).Handle;
        }

        internal static int HandleToInt(System.IntPtr handle)
        {
            // The explicit IntPtr-to-int conversion is checked: in a 64-bit process a handle value
            // outside the int range throws OverflowException instead of being truncated.
            return (int)handle;
        }

        internal static System.IntPtr IntToHandle(int value)
        {
            // Widening int to IntPtr never loses data, so a value produced by HandleToInt converts
            // back to the same handle.
            return (System.IntPtr)value;
        }

        internal static System.Drawing.Point GetControlLocation(object control)
        {
            return ((System.Windows.Forms.Control)control).Location;
        }

        internal static void SetControlLocation(object control, System.Drawing.Point location)
        {
            ((System.Windows.Forms.Control)control).Location = location;
        }

        internal static void SetControlVisible(object control, bool visible)
        {
            ((System.Windows.Forms.Control)control).Visible = visible;
        }

        internal static void AttachDownloadHandler(object downloader, object handler)
        {
            ((ConversionJobs.VideoToDvdJob)downloader).Finished += (ConversionJobs.VideoToDvdJob.FinishedHandler)handler;
        }

        internal static object GetFormIcon(object form)
        {
            return ((System.Windows.Forms.Form)form).Icon;
        }

        internal static void AttachPlayListProgress(object playList, object handler)
        {
            ((AlnoZa.HttpVideoDownloader.CYoutubePlayListClass)playList).Progress += (AlnoZa.HttpVideoDownloader._IYoutubePlayListEvents_ProgressEventHandler)handler;
        }

        internal static System.Drawing.Color GetControlBackColor(object control)
        {
            return ((System.Windows.Forms.Control)control).BackColor;
        }

        internal static void SetControlBackColor(object control, System.Drawing.Color color)
        {
            ((System.Windows.Forms.Control)control).BackColor = color;
        }

        internal static object CombinePaths(object path1, object path2)
        {
            // If the second path is rooted, Path.Combine returns it unchanged and drops the first.
            // A null argument throws ArgumentNullException. For example, "C:\\Out" with "clip.vob"
            // gives "C:\\Out\\clip.vob".
            return System.IO.Path.Combine((string)path1, (string)path2);
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        internal static bool IsAVConverterAvailable()
        {
            return AlnoZa.VideoUtils.VideoFunctions.CheckForAVConverter();
        }

        internal static object GetListViewItems(object listView)
        {
            return ((System.Windows.Forms.ListView)listView).Items;
        }

        internal static object GetListViewItemsEnumerator(object items)
        {
            // The returned enumerator walks the live collection, so adding or removing items while
            // it is in use breaks the walk.
            return ((System.Windows.Forms.ListView.ListViewItemCollection)items).GetEnumerator();
        }

        internal static object GetEnumeratorCurrent(object enumerator)
        {
            // Current is only valid after MoveEnumeratorNext has returned true; before the first
            // move or after the end it throws InvalidOperationException.
            return ((System.Collections.IEnumerator)enumerator).Current;
        }

        internal static object GetListViewItemTag(object item)
        {
            return ((System.Windows.Forms.ListViewItem)item).Tag;
        }

        internal static object GetListViewItemSubItems(object item)
        {
            return ((System.Windows.Forms.ListViewItem)item).SubItems;
        }

        internal static object GetSubItemAt(object subItems, int index)
        {
            // Index 0 is the item's own text column; an index at or beyond the subitem count
            // throws ArgumentOutOfRangeException.
            return ((System.Windows.Forms.ListViewItem.ListViewSubItemCollection)subItems)[index];
        }

        internal static object GetVideosResource()
        {
            // Returns the text of the Videos entry in the shared CommonData resources.
            return AlnoZa.Resources.CommonData.Videos;
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            // string.Concat treats null elements as empty, so ConcatThreeStrings("a", null, "b")
            // gives "ab" rather than throwing.
            return string.Concat(new object[] { (string)first, (string)second, (string)third });
        }

        internal static void SetSubItemText(object subItem, object text)
        {
            ((System.Windows.Forms.ListViewItem.ListViewSubItem)subItem).Text = (string)text;
        }

        internal static object GetVideoResource()
        {
            return AlnoZa.Resources.CommonData.Video;
        }

        internal static bool MoveEnumeratorNext(object enumerator)
        {
            // Returns false once the collection is exhausted, which ends the loop that pairs this
            // with GetEnumeratorCurrent.
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// The argument must implement IDisposable; any other object makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((System.IDisposable)disposable).Dispose();
        }

        internal static void SetControlText(object control, object text)
        {
            ((System.Windows.Forms.Control)control).Text = (string)text;
        }

        internal static bool DirectoryExists(object path)
        {
            // Returns false, rather than throwing, for null, empty or malformed paths and for
            // directories the process cannot read.
            return System.IO.Directory.Exists((string)path);
        }

        internal static object GetExecutablePath()
        {
            // Gives the full path of the running executable, file name and extension included.
            return System.Windows.Forms.Application.ExecutablePath;
        }

        internal static object GetFileNameWithoutExt(object path)
        {
            // Strips both the folder and the last extension, so "C:\\App\\tool.exe" becomes
            // "tool".
            return System.IO.Path.GetFileNameWithoutExtension((string)path);
        }

        internal static int FindLastCharIndex(object text, char value)
        {
            // Returns -1 when the character is absent, and such a result must not be passed on as
            // a start index to RemoveSubstring.
            return ((string)text).LastIndexOf(value);
        }

        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object RemoveSubstring(object text, int startIndex, int count)
        {
            // Used together with FindLastCharIndex and GetStringLength to cut a suffix. For
            // "clip.mp4", the last '.' is at 4 and the length is 8, so RemoveSubstring(text, 4, 8
            // - 4) yields "clip". A negative start or a range past the end throws
            // ArgumentOutOfRangeException.
            return ((string)text).Remove(startIndex, count);
        }

        internal static object FormatString(object format, object arg0, object arg1)
        {
            // The format may only reference {0} and {1}; a higher placeholder throws
            // FormatException, and null arguments are formatted as empty text.
            return string.Format((string)format, arg0, arg1);
        }

        internal static void SetDownloaderProxy(object downloader, object address, object user, object password)
        {
            ((AlnoZa.HttpVideoDownloader.CHttpVideoDownloadClass)downloader).SetProxy((string)address, (string)user, (string)password);
        }

        internal static void SetPlayListProxy(object playList, object address, object user, object password)
        {
            ((AlnoZa.HttpVideoDownloader.CYoutubePlayListClass)playList).SetProxy((string)address, (string)user, (string)password);
        }

        internal static object GetExceptionMessage(object exception)
        {
            return ((System.Exception)exception).Message;
        }

        internal static object ConcatTwoStrings(object first, object second)
        {
            // As with ConcatThreeStrings, a null argument contributes nothing instead of throwing.
            return string.Concat((string)first, (string)second);
        }

        internal static int GetControlWidth(object control)
        {
            return ((System.Windows.Forms.Control)control).Width;
        }

        internal static void SetControlLeft(object control, int left)
        {
            ((System.Windows.Forms.Control)control).Left = left;
        }

        internal static int GetControlLeft(object control)
        {
            return ((System.Windows.Forms.Control)control).Left;
        }

        internal static int GetPresetCount(object presets)
        {
            // The presets object must be exactly a List<Preset>; zero means no presets were
            // loaded.
            return ((System.Collections.Generic.List<Preset>)presets).Count;
        }

        internal static object GetFailedToLoadPresetsMessage()
        {
            return AlnoZa.Resources.CommonData.FailedToLoadPresets;
        }

        internal static object GetErrorCaption()
        {
            return AlnoZa.Resources.CommonData.Error;
        }

        internal static System.Windows.Forms.DialogResult ShowMessageBox(object text, object caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            // Blocks the calling thread until the user closes the box, then returns which button
            // was pressed.
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        internal static void ExitApplication(int exitCode)
        {
            // Ends the whole process with the given exit code and does not return to the caller.
            System.Environment.Exit(exitCode);
        }

        internal static object GetComboBoxItems(object comboBox)
        {
            return ((System.Windows.Forms.ComboBox)comboBox).Items;
        }

        internal static int GetComboBoxItemCount(object items)
        {
            // Zero means the combo box is empty, in which case only index -1 is valid for
            // SetListControlSelectedIndex.
            return ((System.Windows.Forms.ComboBox.ObjectCollection)items).Count;
        }

        internal static void SetListControlSelectedIndex(object listControl, int index)
        {
            ((System.Windows.Forms.ListControl)listControl).SelectedIndex = index;
        }

        internal static object GetComboBoxSelectedItem(object comboBox)
        {
            // Returns null when nothing is selected, so callers must check before casting the
            // result.
            return ((System.Windows.Forms.ComboBox)comboBox).SelectedItem;
        }

        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = enabled;
        }

        internal static object GetControlText(object control)
        {
            return ((System.Windows.Forms.Control)control).Text;
        }

        internal static object GetCurrentThread()
        {
            return System.Threading.Thread.CurrentThread;
        }

        internal static object GetThreadCulture(object thread)
        {
            // CurrentCulture governs number and date formatting, while GetThreadUiCulture below
            // returns the culture used for resource lookup; the two can differ.
            return ((System.Threading.Thread)thread).CurrentCulture;
        }

        internal static object GetCultureName(object culture)
        {
            // Name is the culture tag, for example "en-US" or "de-DE".
            return ((System.Globalization.CultureInfo)culture).Name;
        }

        internal static bool IsControlEnabled(object control)
        {
            return ((System.Windows.Forms.Control)control).Enabled;
        }

        internal static int GetListControlSelectedIndex(object listControl)
        {
            // Returns -1 when no item is selected.
            return ((System.Windows.Forms.ListControl)listControl).SelectedIndex;
        }

        internal static bool IsInvokeRequired(object control)
        {
            // True when the caller is on a thread other than the one that created the control's
            // handle; control properties should then be touched only through InvokeOnControl.
            return ((System.Windows.Forms.Control)control).InvokeRequired;
        }

        internal static object InvokeOnControl(object control, object method, object args)
        {
            // Runs the delegate on the control's UI thread and blocks until it returns, passing
            // back its result. The args array must match the delegate's parameters in count and
            // type.
            return ((System.Windows.Forms.Control)control).Invoke((System.Delegate)method, (object[])args);
        }

        internal static void ProcessPendingEvents()
        {
            // Pumps pending window messages on the current thread, so event handlers, including
            // this form's own, can run re-entrantly before the call returns.
            System.Windows.Forms.Application.DoEvents();
        }

        internal static int GetListViewItemCount(object items)
        {
            return ((System.Windows.Forms.ListView.ListViewItemCollection)items).Count;
        }

        internal static object GetListViewItemAt(object items, int index)
        {
            // Indexes by position in the whole list, not within the selection; out-of-range
            // indexes throw ArgumentOutOfRangeException.
            return ((System.Windows.Forms.ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetListViewItemText(object item, object text)
        {
            ((System.Windows.Forms.ListViewItem)item).Text = (string)text;
        }

        internal static void CancelPlayListProcess(object playList)
        {
            ((AlnoZa.HttpVideoDownloader.CYoutubePlayListClass)playList).CancelProcess();
        }

        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((System.Windows.Forms.Control)control).Enabled = enabled;
        }

        internal static object GetListViewSelectedIndices(object listView)
        {
            return ((System.Windows.Forms.ListView)listView).SelectedIndices;
        }

        /// <summary>
        /// Zero means no row is selected; GetSelectedListViewItemAt is only valid for indexes below
        /// this count.
        /// </summary>
        internal static int GetSelectedIndexCount(object indices)
        {
            return ((System.Windows.Forms.ListView.SelectedIndexCollection)indices).Count;
        }

        internal static void SetListViewItemSelected(object item, bool selected)
        {
            ((System.Windows.Forms.ListViewItem)item).Selected = selected;
        }

        internal static void SetToolStripItemEnabled(object item, bool enabled)
        {
            ((System.Windows.Forms.ToolStripItem)item).Enabled = enabled;
        }

        internal static bool FocusControl(object control)
        {
            // Returns false when the control cannot take focus, for example while it is hidden or
            // disabled.
            return ((System.Windows.Forms.Control)control).Focus();
        }

        internal static object GetListViewSelectedItems(object listView)
        {
            return ((System.Windows.Forms.ListView)listView).SelectedItems;
        }

        internal static object GetSelectedListViewItemAt(object selectedItems, int index)
        {
            // Indexes within the selection only, so index 0 is the first selected row, which need
            // not be row 0 of the list.
            return ((System.Windows.Forms.ListView.SelectedListViewItemCollection)selectedItems)[index];
        }

        internal static System.Windows.Forms.MouseButtons GetMouseButton(object mouseEventArgs)
        {
            // Lets a mouse handler tell, for example, a right click apart before opening the
            // context menu.
            return ((System.Windows.Forms.MouseEventArgs)mouseEventArgs).Button;
        }

        internal static System.Drawing.Point GetCursorPosition()
        {
            // Returns screen coordinates, which is what ShowToolStripDropDown expects, so the two
            // can be chained to open a menu under the pointer.
            return System.Windows.Forms.Cursor.Position;
        }

        internal static void ShowToolStripDropDown(object dropDown, System.Drawing.Point position)
        {
            ((System.Windows.Forms.ToolStripDropDown)dropDown).Show(position);
        }

        internal static object GetCommandLineArguments()
        {
            // The first element is the program's own path; user-supplied arguments start at index
            // 1.
            return System.Environment.GetCommandLineArgs();
        }

        internal static bool StringEquals(object text, object other)
        {
            // Instance Equals throws NullReferenceException when the first string is null;
            // AreStringsEqual below accepts nulls on both sides.
            return ((string)text).Equals((string)other);
        }

        internal static object GetFileExtension(object path)
        {
            // The result includes the leading dot, as in ".txt", and is empty when the name has no
            // extension.
            return System.IO.Path.GetExtension((string)path);
        }

        internal static object ReadFileLines(object path)
        {
            // Reads the whole file into memory at once and throws if it is missing or locked.
            return System.IO.File.ReadAllLines((string)path);
        }

        internal static System.Drawing.Color GetOrangeColor()
        {
            return System.Drawing.Color.Orange;
        }

        internal static System.Drawing.Color GetWhiteColor()
        {
            return System.Drawing.Color.White;
        }

        internal static void SetControlWidth(object control, int width)
        {
            ((System.Windows.Forms.Control)control).Width = width;
        }

        internal static void SetControlToolTip(object toolTip, object control, object caption)
        {
            ((System.Windows.Forms.ToolTip)toolTip).SetToolTip((System.Windows.Forms.Control)control, (string)caption);
        }

        internal static System.TimeSpan GetTimeSpanFromSeconds(double seconds)
        {
            // NaN throws ArgumentException, and values beyond the TimeSpan range throw
            // OverflowException.
            return System.TimeSpan.FromSeconds(seconds);
        }

        internal static void SetFolderBrowserPath(object dialog, object path)
        {
            ((System.Windows.Forms.FolderBrowserDialog)dialog).SelectedPath = (string)path;
        }

        internal static System.Windows.Forms.DialogResult ShowCommonDialog(object dialog)
        {
            // Modal: blocks until the dialog closes. Read GetFolderBrowserPath only when the
            // result is DialogResult.OK.
            return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog();
        }

        internal static object GetFolderBrowserPath(object dialog)
        {
            return ((System.Windows.Forms.FolderBrowserDialog)dialog).SelectedPath;
        }

        internal static bool AreStringsEqual(object text, object other)
        {
            // The == operator compares by value and tolerates null on either side, and two nulls
            // compare equal.
            return (string)text == (string)other;
        }

        internal static int GetListViewItemIndex(object item)
        {
            // Returns -1 for an item that does not belong to any list.
            return ((System.Windows.Forms.ListViewItem)item).Index;
        }

        internal static object GetVideoAlreadyInListMessage()
        {
            return AlnoZa.Resources.CommonData.VideoAlreadyInList;
        }

        internal static object GetInformationCaption()
        {
            return AlnoZa.Resources.CommonData.Information;
        }

        internal static object GetConfirmCaption()
        {
            return AlnoZa.Resources.CommonData.Confirm;
        }

        internal static object GetVideoIsPartOfPlaylistMessage()
        {
            return AlnoZa.Resources.CommonData.VideoIsPartOfPlaylist;
        }

        internal static object GetDontAskAgainText()
        {
            return AlnoZa.Resources.CommonData.DontAskAgain;
        }

        internal static bool ClipboardContainsText()
        {
            // Clipboard access requires an STA thread such as the UI thread; from other threads it
            // throws ThreadStateException.
            return System.Windows.Forms.Clipboard.ContainsText();
        }

        internal static void ClearSelectedListViewItems(object selectedItems)
        {
            ((System.Windows.Forms.ListView.SelectedListViewItemCollection)selectedItems).Clear();
        }

        internal static object GetClipboardText(System.Windows.Forms.TextDataFormat format)
        {
            // Returns an empty string when the clipboard holds no text in the requested format.
            return System.Windows.Forms.Clipboard.GetText(format);
        }

        internal static object ListToArray(object list)
        {
            return ((System.Collections.Generic.List<string>)list).ToArray();
        }

        internal static object SplitString(object text, object separators, System.StringSplitOptions options)
        {
            // With StringSplitOptions.RemoveEmptyEntries, runs of separators yield no empty
            // elements, so "a\r\n\r\nb" split on "\r\n" gives two entries.
            return ((string)text).Split((string[])separators, options);
        }

        internal static int GetStringListCount(object list)
        {
            return ((System.Collections.Generic.List<string>)list).Count;
        }

        internal static int GetPlayListType(object playList, object url)
        {
            return ((AlnoZa.HttpVideoDownloader.CYoutubePlayListClass)playList).GetTypeW((string)url);
        }

        internal static void BeginListViewUpdate(object listView)
        {
            ((System.Windows.Forms.ListView)listView).BeginUpdate();
        }

        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            return ((System.Windows.Forms.ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        internal static void RemoveListViewItem(object items, object item)
        {
            ((System.Windows.Forms.ListView.ListViewItemCollection)items).Remove((System.Windows.Forms.ListViewItem)item);
        }

        internal static object GetFocusedListViewItem(object listView)
        {
            // Returns null when no item holds the focus.
            return ((System.Windows.Forms.ListView)listView).FocusedItem;
        }

        internal static void EnsureListViewItemVisible(object item)
        {
            ((System.Windows.Forms.ListViewItem)item).EnsureVisible();
        }

        internal static void EndListViewUpdate(object listView)
        {
            ((System.Windows.Forms.ListView)listView).EndUpdate();
        }

        internal static void CancelDownload(object downloader)
        {
            ((ConversionJobs.VideoToDvdJob)downloader).CancelDownload();
        }

        internal static bool AreStringsNotEqual(object text, object other)
        {
            return (string)text != (string)other;
        }

        internal static object GetNotUrlToDownloadMessage()
        {
            return AlnoZa.Resources.CommonData.NotURLToDownloadVideoFrom;
        }

        internal static bool IsStringNullOrEmpty(object text)
        {
            // True for both null and the empty string, so callers need no separate null check.
            return string.IsNullOrEmpty((string)text);
        }

        internal static System.Windows.Forms.DialogResult ShowFormDialog(object form)
        {
            // Modal: blocks until the form closes and returns the DialogResult it was closed with.
            return ((System.Windows.Forms.Form)form).ShowDialog();
        }

        internal static object GetThreadUiCulture(object thread)
        {
            // CurrentUICulture chooses which localized resource strings the Get…Message and
            // caption helpers return.
            return ((System.Threading.Thread)thread).CurrentUICulture;
        }
    }
}
