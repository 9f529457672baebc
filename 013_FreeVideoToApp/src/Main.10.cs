/*
 * Stores four setting-key names once and supplies a large set of one-call helpers. Each helper
 * takes loosely typed object arguments, casts them to the concrete Windows Forms, file, string or
 * collection type, forwards exactly one member call, and returns the result boxed as object where
 * there is one. A wrong runtime type therefore fails only when the call runs, with
 * InvalidCastException at the cast. Apart from the static keys the helpers hold no state. The
 * enumerator helpers need a fixed order: get the enumerator, call MoveNext, read Current only
 * after MoveNext returned true, then dispose.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFx.Menu;
using AlnoZa.AppFx.UI;
using AlnoZa.DialogForms;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// The static constructor runs once, before any static member of Main is first used, so the
        /// key names are set before anything reads them.
        /// </summary>
        static Main()
        {
            LastPresetIndex_PN = "LastPresetIndex";
            LastCategoryIndex_PN = "LastCategoryIndex";
            // Unlike the other three keys, this one is Controller.UI_EN followed by the fixed
            // suffix, so its stored name changes whenever that prefix does.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + "iTunesPlaylistEnabled";
            LastOutputFolder_PN = "LastOutputFolderPath";
        }

        internal static Type GetTypeOf(RuntimeTypeHandle handle)
        {
            // Resolves a runtime type handle to its Type, the same result the typeof operator
            // gives.
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Has the same effect as ApplyFormIcon; both assign the Icon property of the form.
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
        /// This and the other CommonData getters below return the shared message texts unchanged.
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
        /// String.EndsWith(string) compares using the current culture; a null text throws
        /// NullReferenceException and a null suffix throws ArgumentNullException.
        /// </summary>
        internal static bool StringEndsWith(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }

        /// <summary>
        /// String.Concat treats a null part as empty, so ("a", null) gives "a".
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
        /// The Graphics that is returned belongs to the caller and should be disposed after use,
        /// for example through DisposeObject.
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
        /// Returns a fractional size in pixels for the given font; SetColumnWidth takes an int, so
        /// the width must be converted before it is used there.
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

        internal static int GetStringListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// File.Exists returns false instead of throwing for a null, empty or invalid path or one
        /// the process cannot read.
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
            // Throws ArgumentOutOfRangeException unless 0 <= index < Count.
            return ((ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        /// <summary>
        /// Calls ConversionQueue.AdjustListViewColumns, so the argument must be a ConversionQueue.
        /// </summary>
        internal static void RunWorkerStep(object queue)
        {
            ((ConversionQueue)queue).AdjustListViewColumns();
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected.
        /// </summary>
        internal static int GetSelectedIndex(object listControl)
        {
            return ((ListControl)listControl).SelectedIndex;
        }

        /// <summary>
        /// Each call adds one more subscription, so adding the same handler twice makes it run
        /// twice on each Shown event.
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

        internal static void SetPresetEditorIcon(object presetEditor, object icon)
        {
            ((IPresetEditor)presetEditor).SetIcon((Icon)icon);
        }

        internal static object GetSelectedListItems(object listView)
        {
            return ((ListView)listView).SelectedItems;
        }

        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        /// <summary>
        /// Current is valid only after MoveNext has returned true.
        /// </summary>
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
        /// Throws InvalidCastException if the object does not implement IDisposable.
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
        /// True when called from a thread other than the one that created the control's handle;
        /// such calls should go through InvokeOnControl.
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
        /// Blocks the calling thread; on the UI thread the form stops repainting for that time.
        /// </summary>
        internal static void SleepThread(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the control's thread and waits for it. The array
        /// elements become the delegate's parameters, and the delegate's return value is passed
        /// back.
        /// </summary>
        internal static object InvokeOnControl(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// Takes a format and two arguments, so "{0} of {1}" with 3 and 10 appends "3 of 10". It
        /// returns the same builder, so calls can be chained. A placeholder above {1} throws
        /// FormatException.
        /// </summary>
        internal static object AppendFormatted3(object builder, object format, object arg0, object arg1)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1);
        }

        /// <summary>
        /// Takes one argument, so only {0} may appear in the format.
        /// </summary>
        internal static object AppendFormatted2(object builder, object format, object arg0)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0);
        }

        internal static bool IsAsyncCancelled(object args)
        {
            return ((AsyncCompletedEventArgs)args).Cancelled;
        }

        internal static object GetFileFailedText()
        {
            return CommonData.FileIsFailed;
        }

        internal static object GetConversionSuccessText()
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
        /// For a Windows Forms timer, true starts the ticks and false stops them; ticks run on the
        /// UI thread.
        /// </summary>
        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = enabled;
        }

        internal static object GetComboBoxItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        internal static void ClearComboItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }

        /// <summary>
        /// ResourceManager.GetString returns null when no resource has that name, which
        /// IsNullOrEmptyString can detect.
        /// </summary>
        internal static object GetResourceString(object resourceManager, object name)
        {
            return ((System.Resources.ResourceManager)resourceManager).GetString((string)name);
        }

        internal static bool IsNullOrEmptyString(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Returns the zero-based index at which the new item was added.
        /// </summary>
        internal static int AddComboItem(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).Add(item);
        }

        internal static int GetComboItemCount(object items)
        {
            return ((ComboBox.ObjectCollection)items).Count;
        }

        /// <summary>
        /// Setting the index raises SelectedIndexChanged, and -1 clears the selection. Detaching
        /// the handler with RemoveComboSelectionHandler first, then reattaching it afterwards,
        /// changes the selection without running the handler.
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
        /// The == operator compares strings ordinally and with case, and two nulls count as equal.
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
        /// Returns -1 when the item is not in the list.
        /// </summary>
        internal static int GetComboItemIndex(object items, object item)
        {
            return ((ComboBox.ObjectCollection)items).IndexOf(item);
        }

        /// <summary>
        /// Returns null when the assembly has no resource with that exact, case-sensitive name; the
        /// caller owns the stream that is returned.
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

        /// <summary>
        /// The filter must alternate description and pattern, as in "Video|*.mp4|All|*.*"; an odd
        /// number of parts throws ArgumentException.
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
        /// Every added subscription runs on each selection change until the same handler is
        /// removed.
        /// </summary>
        internal static void AddComboSelectionHandler(object comboBox, object handler)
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
        /// This overload does not overwrite and throws IOException if the destination already
        /// exists.
        /// </summary>
        internal static void CopyFile(object source, object destination)
        {
            File.Copy((string)source, (string)destination);
        }

        internal static object ConcatStringArray(object parts)
        {
            return string.Concat((string[])parts);
        }

        /// <summary>
        /// For "C:\a\b.mp4" this gives "C:\a"; a root path gives null.
        /// </summary>
        internal static object GetDirectoryPath(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        /// <summary>
        /// For "C:\a\b.mp4" this gives "b".
        /// </summary>
        internal static object GetFileNameWithoutExt(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        /// <summary>
        /// For "C:\a\b.mp4" this gives ".mp4" with the dot; a path with no extension gives an empty
        /// string.
        /// </summary>
        internal static object GetFileExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        /// <summary>
        /// Throws IOException if the destination already exists.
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

        /// <summary>
        /// Passes on the result of VideoFunctions.CheckForAVConverter.
        /// </summary>
        internal static bool CheckAVConverterInstalled()
        {
            return VideoFunctions.CheckForAVConverter();
        }

        /// <summary>
        /// Calls must be paired with ResumeControlLayout; the layout that was put off is performed
        /// on resume.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        /// <summary>
        /// Calls ConversionQueue.AdjustComboLayout with the flag.
        /// </summary>
        internal static void SetWorkerFlag(object queue, bool value)
        {
            ((ConversionQueue)queue).AdjustComboLayout(value);
        }

        internal static object GetConversionProgressText()
        {
            return CommonData.ConversionProgress;
        }

        /// <summary>
        /// Removes one subscription of this handler; a handler that is not attached is ignored.
        /// </summary>
        internal static void RemoveComboSelectionHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
        }

        /// <summary>
        /// Calls ConversionQueue.AdjustLayout with the flag.
        /// </summary>
        internal static void SetWorkerState(object queue, bool value)
        {
            ((ConversionQueue)queue).AdjustLayout(value);
        }

        internal static void SetListViewBorderStyle(object listView, BorderStyle style)
        {
            ((ListView)listView).BorderStyle = style;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle style)
        {
            ((TextBoxBase)textBox).BorderStyle = style;
        }

        internal static object GetComboSelectedItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        /// <summary>
        /// ("C:\out", "clip.mp4") gives "C:\out\clip.mp4", but an absolute second path replaces the
        /// first: ("C:\out", "D:\x.mp4") gives "D:\x.mp4".
        /// </summary>
        internal static object CombinePaths(object first, object second)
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
        /// Compares using the current culture and returns a negative number, zero or a positive
        /// number; null sorts before any string.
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
        /// For example, (2, 10) gives 1024.
        /// </summary>
        internal static double RaisePower(double value, double power)
        {
            return Math.Pow(value, power);
        }

        /// <summary>
        /// ("video.mp4", 0, 5) gives "video"; throws ArgumentOutOfRangeException if start plus
        /// length exceeds the text length.
        /// </summary>
        internal static object SubstringOf(object text, int start, int length)
        {
            return ((string)text).Substring(start, length);
        }

        /// <summary>
        /// Creates a ListViewItem with this text as its first column and returns it.
        /// </summary>
        internal static object AddListViewItem(object items, object text)
        {
            return ((ListView.ListViewItemCollection)items).Add((string)text);
        }

        internal static object GetItemSubItems(object item)
        {
            return ((ListViewItem)item).SubItems;
        }

        internal static object AddSubItemText(object subItems, object text)
        {
            // Subitem 0 is the item's own text, so each added text fills the next column to the
            // right.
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
        /// Index is -1 while the item belongs to no ListView.
        /// </summary>
        internal static int GetItemIndex(object item)
        {
            return ((ListViewItem)item).Index;
        }

        /// <summary>
        /// Reads the static IsITtunesInstalled flag.
        /// </summary>
        internal static bool IsITunesInstalled()
        {
            return iTunesHelper.IsITtunesInstalled;
        }

        internal static object GetSelectedItemAt(object selectedItems, int index)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
        }

        internal static DialogResult ShowCommonDialog(object dialog)
        {
            // Blocks until the dialog closes and returns the button the user chose, such as OK or
            // Cancel.
            return ((CommonDialog)dialog).ShowDialog();
        }
    }
}
