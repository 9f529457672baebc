/*
 * Sets, once per process, the setting-path strings under which the main window keeps its playlist
 * flag, last output folder and last preset and category indexes. It also supplies many static
 * helpers that take loosely typed object arguments, cast them to a concrete Windows Forms, IO,
 * text or app type, and forward to one member. Callers chain them: they get a ListView's item
 * collection, read its count, then fetch items by index, or take a selection enumerator and drive
 * it with the move-next and current helpers. Because every argument is cast, an object of the
 * wrong type throws InvalidCastException, and null throws once a member is reached, unless the
 * forwarded method itself accepts null.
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
        /// Runs once, before any static member of Main is first used, so every helper and caller
        /// sees the four keys already assigned.
        /// </summary>
        static Main()
        {
            // Only the playlist key gets the Controller.UI_EN prefix; the output folder key is a
            // relative path under Main, and the two index keys are bare names.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + @"Main\Playlist\Enabled";
            LastOutputFolder_PN = @"Main\LastOutputFolder";
            LastPresetIndex_PN = @"LastPresetIndex";
            LastCategoryIndex_PN = @"LastCategoryIndex";
        }

        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Does the same as ApplyFormIcon: the argument must be an Icon or null.
        /// </summary>
        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        /// <summary>
        /// Returned as object so a caller can hand it straight to helpers such as SetControlText
        /// without a cast.
        /// </summary>
        internal static object GetFailedToLoadPresetsText()
        {
            return CommonData.FailedToLoadPresets;
        }

        internal static void SetControlTag(object control, object tag)
        {
            ((Control)control).Tag = tag;
        }

        /// <summary>
        /// EndsWith(string) compares case-sensitively with the current culture, so "clip.AVI"
        /// ending with ".avi" gives false.
        /// </summary>
        internal static bool StringEndsWith(object text, object value)
        {
            return ((string)text).EndsWith((string)value);
        }

        /// <summary>
        /// string.Concat treats null as empty, so ("x", null) gives "x" rather than throwing.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetListViewColumns(object listView)
        {
            return ((ListView)listView).Columns;
        }

        /// <summary>
        /// An index outside 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetColumnHeaderAt(object columns, int index)
        {
            return ((ListView.ColumnHeaderCollection)columns)[index];
        }

        /// <summary>
        /// Returns a new Graphics that the caller owns and must release, for example through
        /// DisposeResource.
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
        /// Together with CreateControlGraphics, GetControlFont and SetColumnHeaderWidth, this lets
        /// a caller size a column from the width of its text in the control's font.
        /// </summary>
        internal static SizeF MeasureTextSize(object graphics, object text, object font)
        {
            return ((Graphics)graphics).MeasureString((string)text, (Font)font);
        }

        /// <summary>
        /// In Windows Forms a width of -1 sizes the column to its content and -2 to its header
        /// text.
        /// </summary>
        internal static void SetColumnHeaderWidth(object column, int width)
        {
            ((ColumnHeader)column).Width = width;
        }

        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        internal static int GetColumnHeaderWidth(object column)
        {
            return ((ColumnHeader)column).Width;
        }

        /// <summary>
        /// The cast needs an actual List&lt;string&gt;; any other string collection throws here,
        /// whereas GetStringCollectionCount accepts any ICollection&lt;string&gt;.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// File.Exists returns false rather than throwing for null, empty or invalid paths and for
        /// files the process cannot reach.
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

        internal static object GetListViewItemAt(object items, int index)
        {
            return ((ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetListViewItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        /// <summary>
        /// The view must be a Main.ConversionView; any other control throws InvalidCastException.
        /// </summary>
        internal static void RefreshConversionView(object view)
        {
            ((Main.ConversionView)view).UpdateBackground();
        }

        internal static int GetSelectedIndex(object listControl)
        {
            return ((ListControl)listControl).SelectedIndex;
        }

        /// <summary>
        /// Each call adds the handler again, so attaching it twice makes it run twice per Shown
        /// event.
        /// </summary>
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

        internal static void ApplyPresetEditorIcon(object presetEditor, object icon)
        {
            ((IPresetEditor)presetEditor).SetIcon((Icon)icon);
        }

        internal static object GetSelectedListViewItems(object listView)
        {
            return ((ListView)listView).SelectedItems;
        }

        /// <summary>
        /// Walk the selection by calling MoveEnumeratorNext and reading GetEnumeratorCurrent only
        /// after it returned true; Current is not valid before the first MoveNext or after it
        /// returns false.
        /// </summary>
        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        internal static object GetListViewItemTag(object item)
        {
            return ((ListViewItem)item).Tag;
        }

        internal static bool MoveEnumeratorNext(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        internal static void DisposeResource(object resource)
        {
            ((IDisposable)resource).Dispose();
        }

        /// <summary>
        /// UserState is whatever object was passed to ReportProgress, and null when none was given.
        /// </summary>
        internal static object GetProgressUserState(object args)
        {
            return ((ProgressChangedEventArgs)args).UserState;
        }

        /// <summary>
        /// True when called from a thread other than the one that created the control's handle;
        /// then UI changes should go through InvokeOnControl.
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
        /// Blocks the calling thread; 0 only gives up the rest of its time slice.
        /// </summary>
        internal static void SleepThread(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the control's thread, waits for it to finish and
        /// returns its return value; args must be an object array matching the delegate's
        /// parameters.
        /// </summary>
        internal static object InvokeOnControl(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// AppendFormat returns the same builder, so calls chain; format "{0} of {1}" with 3 and 10
        /// appends "3 of 10".
        /// </summary>
        internal static object AppendFormatWithTwoValues(object builder, object format, object first, object second)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, first, second);
        }

        internal static object AppendFormatWithValue(object builder, object format, object value)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, value);
        }

        /// <summary>
        /// Cancelled is true when the operation stopped through cancellation rather than by
        /// finishing or failing.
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

        /// <summary>
        /// With System.Windows.Forms.Timer, true starts raising Tick on the UI thread and false
        /// stops it.
        /// </summary>
        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((Timer)timer).Enabled = enabled;
        }

        internal static object GetComboBoxItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        /// <summary>
        /// Clearing the items also leaves the combo box with no selection, so SelectedIndex becomes
        /// -1.
        /// </summary>
        internal static void ClearComboBoxItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }

        /// <summary>
        /// ResourceManager.GetString returns null for a missing name, which IsStringNullOrEmpty
        /// catches.
        /// </summary>
        internal static object GetResourceString(object resourceManager, object name)
        {
            return ((ResourceManager)resourceManager).GetString((string)name);
        }

        internal static bool IsStringNullOrEmpty(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Returns the zero-based position of the new item; in a sorted combo box that is its
        /// sorted place, not always the last index.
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
        /// -1 clears the selection, values below -1 or at least the item count throw, and a change
        /// raises SelectedIndexChanged on any attached handler.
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
        /// == on strings is ordinal and case-sensitive, so "MP4" and "mp4" differ, while two nulls
        /// are equal.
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
        /// Returns -1 when no item equals the given object.
        /// </summary>
        internal static int GetComboBoxItemIndex(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).IndexOf(item);
        }

        /// <summary>
        /// Returns null when the assembly has no resource with exactly that name.
        /// </summary>
        internal static object OpenManifestResourceStream(object assembly, object name)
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
        /// The filter is description and pattern pairs split by '|', such as "Video|*.avi;*.mp4";
        /// an odd number of parts throws ArgumentException.
        /// </summary>
        internal static void SetFileDialogFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        internal static object GetFileDialogFilter(object dialog)
        {
            return ((FileDialog)dialog).Filter;
        }

        internal static void AddComboSelectionChangedHandler(object comboBox, object handler)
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
        /// Without an overwrite flag File.Copy throws IOException when the destination already
        /// exists.
        /// </summary>
        internal static void CopyFile(object source, object destination)
        {
            File.Copy((string)source, (string)destination);
        }

        /// <summary>
        /// Null elements of the array count as empty strings.
        /// </summary>
        internal static object ConcatStringArray(object values)
        {
            return string.Concat((string[])values);
        }

        /// <summary>
        /// "C:\Videos\clip.avi" gives "C:\Videos"; a root such as "C:\" gives null.
        /// </summary>
        internal static object GetDirectoryPath(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        /// <summary>
        /// "C:\Videos\clip.avi" gives "clip".
        /// </summary>
        internal static object GetFileNameWithoutExt(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        /// <summary>
        /// "clip.avi" gives ".avi" with its dot; a path with no extension gives an empty string.
        /// </summary>
        internal static object GetFileExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        /// <summary>
        /// File.Move throws IOException when the destination exists.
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

        internal static int GetSelectedListViewItemCount(object selectedItems)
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
        /// Every SuspendLayout needs a matching ResumeLayout, and the parameterless ResumeLayout
        /// applies any layout that was held back.
        /// </summary>
        internal static void SuspendControlLayout2(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        internal static void SetViewBusyState(object view, bool busy)
        {
            ((Main.ConversionView)view).SetBusyState(busy);
        }

        internal static object GetConversionProgressText()
        {
            return CommonData.ConversionProgress;
        }

        internal static void RemoveComboSelectionChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
        }

        /// <summary>
        /// Passes the flag unchanged to ConversionView.LayoutTextBox.
        /// </summary>
        internal static void SetViewActive(object view, bool active)
        {
            ((Main.ConversionView)view).LayoutTextBox(active);
        }

        internal static void SetListViewBorderStyle(object listView, BorderStyle style)
        {
            ((ListView)listView).BorderStyle = style;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle style)
        {
            ((TextBoxBase)textBox).BorderStyle = style;
        }

        internal static object GetComboBoxSelectedItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        /// <summary>
        /// "C:\Out" and "clip.mp4" give "C:\Out\clip.mp4"; if the second path is rooted,
        /// Path.Combine returns it alone.
        /// </summary>
        internal static object CombinePath(object first, object second)
        {
            return Path.Combine((string)first, (string)second);
        }

        internal static object GetListViewItemEnumerator(object items)
        {
            return ((ListView.ListViewItemCollection)items).GetEnumerator();
        }

        internal static object GetListViewItemText(object item)
        {
            return ((ListViewItem)item).Text;
        }

        /// <summary>
        /// Returns a negative, zero or positive number using the current culture; ("clip", "CLIP",
        /// true) gives 0.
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
        /// (2, 10) gives 1024 and (10, -1) gives 0.1.
        /// </summary>
        internal static double RaisePower(double value, double power)
        {
            return Math.Pow(value, power);
        }

        /// <summary>
        /// ("clip.avi", 0, 4) gives "clip"; a range past the end of the string throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetSubstring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        /// <summary>
        /// Returns the newly created ListViewItem, which a caller can fill through
        /// GetListViewSubItems and AddListViewSubItem.
        /// </summary>
        internal static object AddListViewItem(object items, object text)
        {
            return ((ListView.ListViewItemCollection)items).Add((string)text);
        }

        internal static object GetListViewSubItems(object item)
        {
            return ((ListViewItem)item).SubItems;
        }

        /// <summary>
        /// Sub-item 0 is the item's own text, so the first sub-item added shows in the second
        /// column.
        /// </summary>
        internal static object AddListViewSubItem(object subItems, object text)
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

        internal static void SetListViewItemTag(object item, object tag)
        {
            ((ListViewItem)item).Tag = tag;
        }

        /// <summary>
        /// Index is -1 when the item is not in a ListView.
        /// </summary>
        internal static int GetListViewItemIndex(object item)
        {
            return ((ListViewItem)item).Index;
        }

        internal static bool IsITunesInstalled()
        {
            return iTunesHelper.IsITtunesInstalled;
        }

        internal static object GetSelectedListViewItemAt(object selectedItems, int index)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
        }

        /// <summary>
        /// Shows the dialog modally and returns only after the user closes it, for example with OK
        /// or Cancel.
        /// </summary>
        internal static DialogResult ShowCommonDialog(object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }
    }
}
