/*
 * Defines, in a static constructor, the names under which the main window stores its settings, and
 * supplies many static one-line helpers for the window, lists, dialogs, files and text. Each
 * helper takes loosely typed object arguments, casts them to a concrete Windows Forms, collection,
 * file, string or resource type, and forwards to one framework or library call, returning its
 * result unchanged. The helpers keep no state, so they can be called in any order except where the
 * wrapped API requires one, such as advancing an enumerator before reading it or disposing a
 * Graphics it created. A wrong argument type fails at the cast with InvalidCastException, and a
 * null object whose member is then accessed fails with NullReferenceException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils.TrackSet;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// The runtime runs a static constructor once, before any static member is read or any
        /// instance is created, so these setting keys are always assigned before code in Main can
        /// use them to load or save values.
        /// </summary>
        static Main()
        {
            // This key is built at run time by appending "0" to Controller.UI_EN, so it changes
            // whenever that value changes; the other three keys are fixed literals.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + "0";
            LastOutputFolder_PN = "LastOutputFolder";
            LastPresetIndex_PN = "LastPresetIndex";
            LastCategoryIndex_PN = "LastCategoryIndex";
        }

        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        /// <summary>
        /// A non-string text argument throws InvalidCastException here rather than being converted
        /// with ToString.
        /// </summary>
        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static object GetFailedToLoadPresetsText()
        {
            return CommonData.FailedToLoadPresets;
        }

        internal static void SetControlTag(object control, object tag)
        {
            ((Control)control).Tag = tag;
        }

        /// <summary>
        /// string.EndsWith(string) compares with the current culture and is case-sensitive, so
        /// "clip.AVI" does not end with ".avi".
        /// </summary>
        internal static bool EndsWithText(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetListViewColumns(object listView)
        {
            return ((ListView)listView).Columns;
        }

        /// <summary>
        /// The index must be within 0 to Count-1 of the column collection, otherwise the indexer
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetColumnHeader(object columns, int index)
        {
            return ((ListView.ColumnHeaderCollection)columns)[index];
        }

        /// <summary>
        /// CreateGraphics returns a new Graphics that the caller owns; it should be released
        /// through DisposeObject after MeasureTextSize is done with it.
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
        /// The returned SizeF is in the units of the given Graphics, normally pixels for one from
        /// CreateControlGraphics, and usually needs rounding up before it is passed to
        /// SetColumnWidth as an int.
        /// </summary>
        internal static SizeF MeasureTextSize(object graphics, object text, object font)
        {
            return ((Graphics)graphics).MeasureString((string)text, (Font)font);
        }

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
        /// Works only on a List&lt;string&gt;; any other list type, even a List&lt;object&gt;,
        /// throws InvalidCastException.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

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
        /// Indexes into all items, not the selected ones; see GetSelectedItemAt for the selection.
        /// </summary>
        internal static object GetListViewItemAt(object items, int index)
        {
            return ((ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        internal static void RefreshWorkspaceView(object adjuster)
        {
            ((BorderAdjuster)adjuster).UpdateListColumns();
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, so callers must check for that before
        /// using the value as a list index.
        /// </summary>
        internal static int GetSelectedIndex(object listControl)
        {
            return ((ListControl)listControl).SelectedIndex;
        }

        /// <summary>
        /// Shown is raised only the first time the form is displayed; adding the same handler twice
        /// makes it run twice.
        /// </summary>
        internal static void AddFormShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        internal static object GetFormIcon(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void AssignFormIcon(object form, object icon)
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
        /// With GetEnumeratorCurrent and MoveEnumeratorNext this walks the selection step by step:
        /// MoveNext must return true before Current is read, and the selection must not change
        /// while walking it.
        /// </summary>
        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        internal static object GetItemTag(object item)
        {
            return ((ListViewItem)item).Tag;
        }

        internal static bool MoveEnumeratorNext(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// Throws InvalidCastException when the object does not implement IDisposable.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        /// <summary>
        /// UserState and ProgressPercentage carry whatever object and percentage the background
        /// work passed when it reported progress.
        /// </summary>
        internal static object GetProgressUserState(object args)
        {
            return ((ProgressChangedEventArgs)args).UserState;
        }

        /// <summary>
        /// True when the caller runs on a thread other than the one that created the control; in
        /// that case InvokeOnControl must be used to touch it.
        /// </summary>
        internal static bool GetInvokeRequired(object control)
        {
            return ((Control)control).InvokeRequired;
        }

        internal static int GetProgressPercentage(object args)
        {
            return ((ProgressChangedEventArgs)args).ProgressPercentage;
        }

        internal static void SleepThread(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the control's UI thread and blocks the caller until
        /// it returns, passing its return value back; args must be an object[] matching the
        /// delegate's parameters.
        /// </summary>
        internal static object InvokeOnControl(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// AppendFormat returns the same builder, so calls can be chained; for example format "{0}
        /// of {1}" with 3 and 5 appends "3 of 5".
        /// </summary>
        internal static object AppendFormatTwo(object builder, object format, object arg0, object arg1)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1);
        }

        internal static object AppendFormatOne(object builder, object format, object arg0)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0);
        }

        /// <summary>
        /// Cancelled is true when the asynchronous work stopped by cancellation rather than running
        /// to its end.
        /// </summary>
        internal static bool GetCancelled(object args)
        {
            return ((AsyncCompletedEventArgs)args).Cancelled;
        }

        internal static object GetFileIsFailedText()
        {
            return CommonData.FileIsFailed;
        }

        internal static object GetConversionCompleteText()
        {
            return CommonData.ConversionCompleteSuccessful;
        }

        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        internal static object GetSomeFilesNotProcessedText()
        {
            return CommonData.SomeFilesWereNotProcessed;
        }

        internal static object GetConversionFailedText()
        {
            return CommonData.ConversionFailed;
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so its handler can update controls
        /// without InvokeOnControl.
        /// </summary>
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
        /// Returns the string for the current UI culture, or null when the resource name is
        /// unknown, which is why IsNullOrEmptyString is available for the result.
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
        /// Returns the index where the item was placed; in an unsorted combo box that is the
        /// previous Count.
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
        /// An index of -1 clears the selection; any other value outside the item range throws
        /// ArgumentOutOfRangeException, and a valid change raises SelectedIndexChanged.
        /// </summary>
        internal static void SetSelectedIndex(object listControl, int index)
        {
            ((ListControl)listControl).SelectedIndex = index;
        }

        internal static int GetStringCollectionCount(object collection)
        {
            return ((ICollection<string>)collection).Count;
        }

        /// <summary>
        /// The string == operator compares ordinally and case-sensitively, and two nulls compare
        /// equal.
        /// </summary>
        internal static bool StringEquals(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        /// <summary>
        /// Returns -1 when the item is not in the collection.
        /// </summary>
        internal static int IndexOfComboBoxItem(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).IndexOf(item);
        }

        /// <summary>
        /// Returns null when the assembly has no resource with that exact name; the caller owns the
        /// returned stream and must dispose it.
        /// </summary>
        internal static object OpenManifestResource(object assembly, object name)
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

        internal static void SetFileDialogFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        internal static object GetFileDialogFilter(object dialog)
        {
            return ((FileDialog)dialog).Filter;
        }

        /// <summary>
        /// Pairs with RemoveComboBoxSelectionChangedHandler so handlers can be detached while the
        /// code changes the selection itself; removing a handler that was never added does nothing.
        /// </summary>
        internal static void AddComboBoxSelectionChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static bool GetControlVisible(object control)
        {
            return ((Control)control).Visible;
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// File.Copy without an overwrite flag throws IOException when the destination already
        /// exists.
        /// </summary>
        internal static void CopyFile(object source, object destination)
        {
            File.Copy((string)source, (string)destination);
        }

        internal static object ConcatStringArray(object values)
        {
            return string.Concat((string[])values);
        }

        /// <summary>
        /// For "C:\out\clip.mp4" this gives "C:\out"; for a root path such as "C:\" it gives null.
        /// </summary>
        internal static object GetDirectoryPath(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        /// <summary>
        /// For "C:\out\clip.mp4" this gives "clip"; GetFileExtension gives ".mp4" with the leading
        /// dot.
        /// </summary>
        internal static object GetFileNameOnly(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        internal static object GetFileExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        /// <summary>
        /// File.Move throws IOException when the destination already exists.
        /// </summary>
        internal static void MoveFile(object source, object destination)
        {
            File.Move((string)source, (string)destination);
        }

        internal static object GetSelectedIndices(object listView)
        {
            return ((ListView)listView).SelectedIndices;
        }

        internal static int GetSelectedIndexCount(object selectedIndices)
        {
            return ((ListView.SelectedIndexCollection)selectedIndices).Count;
        }

        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((Control)control).Enabled = enabled;
        }

        internal static bool GetControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static int GetSelectedItemCount(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).Count;
        }

        internal static object GetSelectedIndicesEnumerator(object selectedIndices)
        {
            return ((ListView.SelectedIndexCollection)selectedIndices).GetEnumerator();
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        internal static bool CheckAvConverterInstalled()
        {
            return VideoFunctions.CheckForAVConverter();
        }

        /// <summary>
        /// Each SuspendLayout must be matched by ResumeControlLayout, which then applies any layout
        /// changes made in between in a single pass.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        internal static void SetViewState(object adjuster, bool state)
        {
            ((BorderAdjuster)adjuster).AlignComboBoxes(state);
        }

        internal static object GetConversionProgressText()
        {
            return CommonData.ConversionProgress;
        }

        internal static void RemoveComboBoxSelectionChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
        }

        internal static void SetViewVisibility(object adjuster, bool visible)
        {
            ((BorderAdjuster)adjuster).OffsetControls(visible);
        }

        internal static void SetListViewBorderStyle(object listView, BorderStyle style)
        {
            ((ListView)listView).BorderStyle = style;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle style)
        {
            ((TextBoxBase)textBox).BorderStyle = style;
        }

        internal static object GetSelectedComboItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        /// <summary>
        /// If the second path is rooted, Path.Combine returns it alone; "C:\out" and "clip.mp4"
        /// give "C:\out\clip.mp4".
        /// </summary>
        internal static object CombinePaths(object first, object second)
        {
            return Path.Combine((string)first, (string)second);
        }

        internal static object GetListViewItemsEnumerator(object items)
        {
            return ((ListView.ListViewItemCollection)items).GetEnumerator();
        }

        internal static object GetItemText(object item)
        {
            return ((ListViewItem)item).Text;
        }

        /// <summary>
        /// Culture-sensitive comparison returning negative, zero or positive; with ignoreCase true,
        /// "Clip.MP4" and "clip.mp4" compare as 0.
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
        /// Math.Pow returns a double, for example 1024 and 2 give 1048576.
        /// </summary>
        internal static double PowerOf(double value, double power)
        {
            return Math.Pow(value, power);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when start plus length runs past the end of the text.
        /// </summary>
        internal static object SubstringOf(object text, int start, int length)
        {
            return ((string)text).Substring(start, length);
        }

        /// <summary>
        /// Returns the new ListViewItem so that sub-items and a tag can be attached to it next.
        /// </summary>
        internal static object AddListViewItem(object items, object text)
        {
            return ((ListView.ListViewItemCollection)items).Add((string)text);
        }

        internal static object GetItemSubItems(object item)
        {
            return ((ListViewItem)item).SubItems;
        }

        /// <summary>
        /// The item's text occupies the first sub-item, so the first sub-item added here shows in
        /// the second column.
        /// </summary>
        internal static object AddSubItem(object subItems, object text)
        {
            return ((ListViewItem.ListViewSubItemCollection)subItems).Add((string)text);
        }

        internal static int GetTrackInfoCount(object tracks)
        {
            return ((ICollection<BasicTrackInfo>)tracks).Count;
        }

        internal static void ClearIntList(object list)
        {
            ((List<int>)list).Clear();
        }

        internal static void SetItemTag(object item, object tag)
        {
            ((ListViewItem)item).Tag = tag;
        }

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
        /// Shows the dialog modally and returns DialogResult.OK when the user confirms;
        /// GetSelectedFolderPath is only meaningful after such a result.
        /// </summary>
        internal static DialogResult ShowCommonDialog(object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }

        internal static object GetSelectedFolderPath(object dialog)
        {
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }
    }
}
