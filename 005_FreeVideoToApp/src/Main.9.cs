/*
 * Wraps the main window's small operations in static helpers. Each takes object arguments, casts
 * them to a concrete WinForms, IO, string or app type, and makes one call. No state is kept here.
 * Objects returned by one helper are passed back into others. For example, GetListViewItems yields
 * the collection that GetListViewItemCount and GetListViewItemAt read. GetSelectedItemsEnumerator
 * yields the enumerator that MoveEnumeratorNext and GetEnumeratorCurrent drive. A wrong runtime
 * type throws InvalidCastException at the cast, and a null reaching a member access throws
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.VideoUtils;
using AlnoZa.Resources;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AppFx = AlnoZa.AppFx;
using Data = AlnoZa.VideoUtils.Data;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static object GetFailedToLoadPresetsMessage()
        {
            return CommonData.FailedToLoadPresets;
        }

        internal static void SetControlTag(object control, object tag)
        {
            ((Control)control).Tag = tag;
        }

        /// <summary>
        /// EndsWith with a single string argument is culture-sensitive and case-sensitive, so
        /// "clip.MP4" with suffix ".mp4" gives false; a null suffix throws ArgumentNullException.
        /// </summary>
        internal static bool EndsWithText(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so ("a", null) gives "a" rather than
        /// throwing.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetListViewColumns(object listView)
        {
            return ((ListView)listView).Columns;
        }

        internal static object GetColumnHeaderAt(object columns, int index)
        {
            return ((ListView.ColumnHeaderCollection)columns)[index];
        }

        /// <summary>
        /// The returned Graphics belongs to the caller and should be released through DisposeObject
        /// once MeasureTextSize no longer needs it.
        /// </summary>
        internal static object CreateControlGraphics(object control)
        {
            return ((Control)control).CreateGraphics();
        }

        internal static object GetControlFont(object control)
        {
            return ((Control)control).Font;
        }

        /// <summary>
        /// The size comes back in the Graphics object's units, which are pixels for a control's
        /// Graphics, as fractional values. A width of 87.4 must therefore be rounded or truncated
        /// before it reaches SetColumnWidth, which takes an int.
        /// </summary>
        internal static SizeF MeasureTextSize(object graphics, object text, object font)
        {
            return ((Graphics)graphics).MeasureString((string)text, (Font)font);
        }

        /// <summary>
        /// Besides ordinary pixel widths, WinForms reads -1 as size-to-longest-item and -2 as
        /// size-to-header-text.
        /// </summary>
        internal static void SetColumnWidth(object column, int width)
        {
            ((ColumnHeader)column).Width = width;
        }

        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        internal static int GetColumnWidth(object column)
        {
            return ((ColumnHeader)column).Width;
        }

        /// <summary>
        /// Only a List&lt;string&gt; passes this cast; GetCollectionCount accepts any
        /// ICollection&lt;string&gt;.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// File.Exists returns false rather than throwing for null, empty or malformed paths and
        /// for files the process may not read, so false does not prove the file is absent.
        /// </summary>
        internal static bool FileExists(object path)
        {
            return File.Exists((string)path);
        }

        internal static object GetListViewItems(object listView)
        {
            return ((ListView)listView).Items;
        }

        internal static int GetListViewItemCount(object items)
        {
            return ((ListView.ListViewItemCollection)items).Count;
        }

        /// <summary>
        /// Index must run from 0 to count minus one, or ArgumentOutOfRangeException is thrown.
        /// </summary>
        internal static object GetListViewItemAt(object items, int index)
        {
            return ((ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        internal static void RefreshConversionView(object queue)
        {
            ((ConversionQueue)queue).AdjustListViewBackground();
        }

        internal static int GetSelectedIndex(object listControl)
        {
            return ((ListControl)listControl).SelectedIndex;
        }

        internal static void AddFormShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        internal static object GetFormIcon(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void ApplyFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetPresetEditorIcon(object presetEditor, object icon)
        {
            ((IPresetEditor)presetEditor).SetIcon((Icon)icon);
        }

        internal static object GetSelectedItems(object listView)
        {
            return ((ListView)listView).SelectedItems;
        }

        /// <summary>
        /// The returned enumerator starts before the first item, so MoveEnumeratorNext must return
        /// true before GetEnumeratorCurrent gives a meaningful value.
        /// </summary>
        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).Current;
        }

        internal static object GetItemTag(object item)
        {
            return ((ListViewItem)item).Tag;
        }

        internal static bool MoveEnumeratorNext(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// Any object that does not implement IDisposable throws InvalidCastException here. Callers
        /// must pass only disposable objects, such as the Graphics from CreateControlGraphics.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static object GetProgressUserState(object args)
        {
            return ((ProgressChangedEventArgs)args).UserState;
        }

        /// <summary>
        /// True when the caller is on a thread other than the one that owns the control's handle.
        /// In that case control members must be reached through InvokeOnControl rather than
        /// directly.
        /// </summary>
        internal static bool IsInvokeRequired(object control)
        {
            return ((Control)control).InvokeRequired;
        }

        internal static int GetProgressPercentage(object args)
        {
            return ((ProgressChangedEventArgs)args).ProgressPercentage;
        }

        /// <summary>
        /// Blocks the calling thread; on the UI thread the window stops repainting and handling
        /// input for the whole interval.
        /// </summary>
        internal static void SleepThread(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Runs the delegate on the control's UI thread and blocks until it returns, passing back
        /// its return value. The args array must match the delegate's parameters in count and type,
        /// and an exception thrown by the delegate surfaces here on the calling thread.
        /// </summary>
        internal static object InvokeOnControl(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// AppendFormat returns the same builder, so calls can be chained. {0} takes arg0 and {1}
        /// takes arg1; a placeholder such as {2} throws FormatException.
        /// </summary>
        internal static object AppendFormattedText(object builder, object format, object arg0, object arg1)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1);
        }

        internal static object AppendFormatWithArg(object builder, object format, object arg)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg);
        }

        /// <summary>
        /// True when the asynchronous operation ended by cancellation rather than by finishing or
        /// failing.
        /// </summary>
        internal static bool IsOperationCancelled(object args)
        {
            return ((AsyncCompletedEventArgs)args).Cancelled;
        }

        internal static object GetFileFailedMessage()
        {
            return CommonData.FileIsFailed;
        }

        internal static object GetConversionSuccessMessage()
        {
            return CommonData.ConversionCompleteSuccessful;
        }

        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        internal static object GetSomeFilesNotProcessedMessage()
        {
            return CommonData.SomeFilesWereNotProcessed;
        }

        internal static object GetConversionFailedMessage()
        {
            return CommonData.ConversionFailed;
        }

        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = enabled;
        }

        internal static object GetComboBoxItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        internal static void ClearComboBoxItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }

        /// <summary>
        /// GetString returns null when no resource has that name, which IsNullOrEmptyString can
        /// catch before the text is shown.
        /// </summary>
        internal static object GetResourceString(object resourceManager, object name)
        {
            return ((ResourceManager)resourceManager).GetString((string)name);
        }

        internal static bool IsNullOrEmptyString(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Returns the zero-based index where the item landed; on a sorted ComboBox that is its
        /// sorted position, not the end.
        /// </summary>
        internal static int AddComboBoxItem(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).Add(item);
        }

        internal static int GetComboBoxItemCount(object items)
        {
            return ((ComboBox.ObjectCollection)items).Count;
        }

        /// <summary>
        /// Setting -1 clears the selection, and any value below -1 or at or past the item count
        /// throws ArgumentOutOfRangeException. An actual change raises SelectedIndexChanged.
        /// </summary>
        internal static void SetSelectedIndex(object listControl, int index)
        {
            ((ListControl)listControl).SelectedIndex = index;
        }

        internal static int GetCollectionCount(object collection)
        {
            return ((ICollection<string>)collection).Count;
        }

        /// <summary>
        /// Compares ordinally and case-sensitively by value; two nulls are equal, while null and ""
        /// are not.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        /// <summary>
        /// Returns -1 when the item is not in the collection, and SetSelectedIndex accepts -1 as no
        /// selection.
        /// </summary>
        internal static int GetComboBoxItemIndex(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).IndexOf(item);
        }

        /// <summary>
        /// Returns null when the assembly has no resource with exactly that name; a returned stream
        /// is owned by the caller.
        /// </summary>
        internal static object GetManifestResource(object assembly, object name)
        {
            return ((Assembly)assembly).GetManifestResourceStream((string)name);
        }

        internal static void SetButtonImage(object button, object image)
        {
            ((ButtonBase)button).Image = (Image)image;
        }

        internal static void SetControlVisible(object control, bool visible)
        {
            ((Control)control).Visible = visible;
        }

        /// <summary>
        /// The filter alternates description and pattern separated by |, such as
        /// "Video|*.mp4|All|*.*"; an odd number of parts throws ArgumentException.
        /// </summary>
        internal static void SetFileDialogFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        internal static object GetFileDialogFilter(object dialog)
        {
            return ((FileDialog)dialog).Filter;
        }

        /// <summary>
        /// Pairs with RemoveSelectedIndexChangedHandler. Detaching the handler before
        /// SetSelectedIndex and reattaching it afterwards keeps programmatic selection changes from
        /// running it.
        /// </summary>
        internal static void AddSelectedIndexChangedHandler2(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static bool IsControlVisible(object control)
        {
            return ((Control)control).Visible;
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Without an overwrite flag, File.Copy throws IOException when the destination already
        /// exists.
        /// </summary>
        internal static void CopyFile(object source, object destination)
        {
            File.Copy((string)source, (string)destination);
        }

        /// <summary>
        /// Null elements count as empty, but a null array throws ArgumentNullException.
        /// </summary>
        internal static object ConcatStringArray(object parts)
        {
            return string.Concat((string[])parts);
        }

        /// <summary>
        /// Returns null for a root path such as "C:\" and for null input, so the result needs a
        /// check before it is combined.
        /// </summary>
        internal static object GetDirectoryPath(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        internal static object GetFileNameWithoutExt(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        /// <summary>
        /// The result keeps its leading dot, so "clip.avi" gives ".avi"; a name without an
        /// extension gives "".
        /// </summary>
        internal static object GetFileExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        /// <summary>
        /// File.Move throws IOException when the destination exists, and unlike CopyFile it leaves
        /// nothing at the source path.
        /// </summary>
        internal static void MoveFile(object source, object destination)
        {
            File.Move((string)source, (string)destination);
        }

        internal static object GetSelectedIndices(object listView)
        {
            return ((ListView)listView).SelectedIndices;
        }

        internal static int GetSelectedIndexCount(object indices)
        {
            return ((ListView.SelectedIndexCollection)indices).Count;
        }

        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((Control)control).Enabled = enabled;
        }

        internal static bool IsControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static int GetSelectedItemCount(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).Count;
        }

        internal static object GetSelectedIndexEnumerator(object indices)
        {
            return ((ListView.SelectedIndexCollection)indices).GetEnumerator();
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        internal static bool CheckAVConverterInstalled()
        {
            return VideoFunctions.CheckForAVConverter();
        }

        /// <summary>
        /// Each call must be matched by ResumeControlLayout; layout stays deferred until every
        /// suspend has been resumed.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        internal static void ApplyConversionViewState(object queue, bool value)
        {
            ((ConversionQueue)queue).AdjustComboLayout(value);
        }

        internal static object GetConversionProgressMessage()
        {
            return CommonData.ConversionProgress;
        }

        internal static void RemoveSelectedIndexChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
        }

        internal static void SetConversionViewMode(object queue, bool value)
        {
            ((ConversionQueue)queue).AdjustTextBox(value);
        }

        internal static void SetListViewBorderStyle(object listView, BorderStyle borderStyle)
        {
            ((ListView)listView).BorderStyle = borderStyle;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle borderStyle)
        {
            ((TextBoxBase)textBox).BorderStyle = borderStyle;
        }

        internal static object GetComboBoxSelectedItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        /// <summary>
        /// If second is rooted, such as "D:\out", Path.Combine returns it alone and drops first; a
        /// null argument throws ArgumentNullException.
        /// </summary>
        internal static object CombinePath(object first, object second)
        {
            return Path.Combine((string)first, (string)second);
        }

        internal static object GetListViewItemEnumerator(object items)
        {
            return ((ListView.ListViewItemCollection)items).GetEnumerator();
        }

        internal static object GetItemText(object item)
        {
            return ((ListViewItem)item).Text;
        }

        /// <summary>
        /// The result is negative, zero or positive as first sorts before, equal to or after
        /// second, using the current culture. Null sorts before any string, so ("a", null, true) is
        /// positive.
        /// </summary>
        internal static int CompareStrings(object first, object second, bool ignoreCase)
        {
            return string.Compare((string)first, (string)second, ignoreCase);
        }

        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        /// <summary>
        /// Math.Pow returns a double, so (2, 10) gives 1024.0; callers that convert to int must
        /// handle rounding and overflow.
        /// </summary>
        internal static double RaiseToPower(double number, double power)
        {
            return Math.Pow(number, power);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException unless startIndex plus length fits within the text;
        /// ("video.mp4", 0, 5) gives "video".
        /// </summary>
        internal static object GetSubstring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        internal static object AddListViewItem(object items, object text)
        {
            return ((ListView.ListViewItemCollection)items).Add((string)text);
        }

        internal static object GetItemSubItems(object item)
        {
            return ((ListViewItem)item).SubItems;
        }

        /// <summary>
        /// The item's own text is already sub-item 0, so the first text added here becomes sub-item
        /// 1.
        /// </summary>
        internal static object AddSubItemText(object subItems, object text)
        {
            return ((ListViewItem.ListViewSubItemCollection)subItems).Add((string)text);
        }

        internal static int GetTrackInfoCount(object tracks)
        {
            return ((ICollection<TrackSet.BasicTrackInfo>)tracks).Count;
        }

        internal static void ClearIntList(object list)
        {
            ((List<int>)list).Clear();
        }

        internal static void SetItemTag(object item, object tag)
        {
            ((ListViewItem)item).Tag = tag;
        }

        /// <summary>
        /// Returns -1 while the item belongs to no ListView.
        /// </summary>
        internal static int GetItemIndex(object item)
        {
            return ((ListViewItem)item).Index;
        }

        internal static bool IsITunesInstalled()
        {
            return iTunesHelper.IsITtunesInstalled;
        }

        internal static object GetSelectedItemAt(object selectedItems, int index)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
        }

        /// <summary>
        /// Shows the dialog modally and returns OK only when the user confirmed, so the selected
        /// path should be read only after OK.
        /// </summary>
        internal static DialogResult ShowCommonDialog(object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }

        /// <summary>
        /// The property keeps its earlier value when the dialog was cancelled, so it does not by
        /// itself show a new choice.
        /// </summary>
        internal static object GetFolderBrowserSelectedPath(object dialog)
        {
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }
    }
}
