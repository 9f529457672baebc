/*
 * Builds the keys for saved settings once and offers a flat set of static wrappers over Windows
 * Forms, string, path, file and threading calls. Each wrapper takes object arguments, casts them
 * to the one type it expects and forwards a single call. A wrong type therefore throws
 * InvalidCastException at the cast. A null control throws NullReferenceException, while a null
 * string is passed on to the string or path method. No wrapper keeps state, so callers must
 * release the graphics, enumerators and streams they get back and keep the paired calls in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Threading;
using System.ComponentModel;
using System.Collections;
using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.VideoUtils;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Runs once, before any static member of Main is first used. The first key is the UI
		/// prefix joined to a table string through ConcatStrings; the other three are table strings
		/// used as they are.
		/// </summary>
		static Main()
		{
			iTunesPlaylistEnabled_PN = (string)ConcatStrings(AlnoZa.AppFx.Controller.UI_EN, StringTables.ResourceKeys.du(7550));
			LastOutputFolder_PN = StringTables.ResourceKeys.du(7598);
			LastPresetIndex_PN = StringTables.ResourceKeys.du(7634);
			LastCategoryIndex_PN = StringTables.ResourceKeys.du(7668);
		}

		/// <summary>
		/// Turns a runtime type handle, such as one taken from typeof, back into its Type.
		/// </summary>
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		/// <summary>
		/// Has the same effect as ApplyFormIcon.
		/// </summary>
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
		/// The one-argument EndsWith overload compares under the current culture, and a null suffix
		/// throws ArgumentNullException.
		/// </summary>
		internal static bool EndsWithText(object text, object suffix)
		{
			return ((string)text).EndsWith((string)suffix);
		}

		/// <summary>
		/// string.Concat treats null as empty, so ConcatStrings(null, "x") returns "x" rather than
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

		internal static object GetColumnHeader(object columns, int index)
		{
			// Index 0 is the first column; an index outside the collection throws
			// ArgumentOutOfRangeException.
			return ((ListView.ColumnHeaderCollection)columns)[index];
		}

		/// <summary>
		/// Each call returns a new Graphics, which the caller must dispose, for example through
		/// DisposeObject.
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
		/// MeasureString returns a float width, so it must be rounded to an int before it goes to
		/// SetColumnHeaderWidth.
		/// </summary>
		internal static SizeF MeasureTextSize(object graphics, object text, object font)
		{
			return ((Graphics)graphics).MeasureString((string)text, (Font)font);
		}

		/// <summary>
		/// ListView also accepts -1 to fit the widest item and -2 to fit the header text.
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

		internal static int GetStringListCount(object list)
		{
			return ((List<string>)list).Count;
		}

		/// <summary>
		/// Returns false instead of throwing for null, empty, invalid or inaccessible paths.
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

		internal static object GetListViewItem(object items, int index)
		{
			return ((ListView.ListViewItemCollection)items)[index];
		}

		internal static void SetListViewItemSelected(object item, bool selected)
		{
			((ListViewItem)item).Selected = selected;
		}

		/// <summary>
		/// Only calls RefreshColumnWidths on the given BorderAdjuster2.
		/// </summary>
		internal static void InvokeViewAction(object adjuster)
		{
			((Main.BorderAdjuster2)adjuster).RefreshColumnWidths();
		}

		/// <summary>
		/// Returns -1 when nothing is selected.
		/// </summary>
		internal static int GetSelectedIndex(object listControl)
		{
			return ((ListControl)listControl).SelectedIndex;
		}

		/// <summary>
		/// The handler runs once, the first time the form is displayed.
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

		internal static object GetSelectedListViewItems(object listView)
		{
			return ((ListView)listView).SelectedItems;
		}

		internal static object GetSelectedItemsEnumerator(object selectedItems)
		{
			// The enumerator starts before the first item. Call MoveNextItem and read
			// GetEnumeratorCurrent only while it returned true.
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

		internal static bool MoveNextItem(object enumerator)
		{
			return ((IEnumerator)enumerator).MoveNext();
		}

		/// <summary>
		/// Accepts any IDisposable, such as the graphics from CreateControlGraphics or a manifest
		/// stream.
		/// </summary>
		internal static void DisposeObject(object disposable)
		{
			((IDisposable)disposable).Dispose();
		}

		internal static object GetProgressUserState(object args)
		{
			return ((ProgressChangedEventArgs)args).UserState;
		}

		internal static bool GetInvokeRequired(object control)
		{
			// True when called from a thread other than the one that owns the control's handle;
			// the control must then be changed through InvokeOnControl.
			return ((Control)control).InvokeRequired;
		}

		internal static int GetProgressPercentage(object args)
		{
			return ((ProgressChangedEventArgs)args).ProgressPercentage;
		}

		internal static void SleepThread(int milliseconds)
		{
			// Blocks the calling thread. On the UI thread, no window messages are handled until it
			// returns.
			Thread.Sleep(milliseconds);
		}

		internal static object InvokeOnControl(object control, object method, object args)
		{
			// Blocks until the delegate has run on the control's thread and returns its result.
			// The args array must match the delegate's parameters, and an exception thrown inside
			// is passed back to the caller.
			return ((Control)control).Invoke((Delegate)method, (object[])args);
		}

		internal static object AppendFormattedWithValues(object builder, object format, object first, object second)
		{
			// AppendFormat returns the same builder, so calls can be chained; the format "{0} of
			// {1}" with 3 and 7 appends "3 of 7".
			return ((StringBuilder)builder).AppendFormat((string)format, first, second);
		}

		internal static object AppendFormattedWithValue(object builder, object format, object value)
		{
			return ((StringBuilder)builder).AppendFormat((string)format, value);
		}

		internal static bool IsOperationCancelled(object args)
		{
			// True only when the asynchronous work ended by cancellation; an error is reported
			// separately.
			return ((AsyncCompletedEventArgs)args).Cancelled;
		}

		internal static object GetFileFailedMessage()
		{
			return CommonData.FileIsFailed;
		}

		internal static object GetConversionSuccessfulMessage()
		{
			return CommonData.ConversionCompleteSuccessful;
		}

		internal static object AppendText(object builder, object text)
		{
			// A null string appends nothing.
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

		internal static object GetResourceString(object resourceManager, object name)
		{
			// Returns null when no resource has that name; IsNullOrEmptyString covers both null
			// and empty.
			return ((ResourceManager)resourceManager).GetString((string)name);
		}

		internal static bool IsNullOrEmptyString(object text)
		{
			return string.IsNullOrEmpty((string)text);
		}

		internal static int AddComboBoxItem(object items, object item)
		{
			// Returns the index where the item landed, which in a sorted combo box need not be the
			// last position.
			return ((ComboBox.ObjectCollection)items).Add(item);
		}

		internal static int GetComboBoxItemCount(object items)
		{
			return ((ComboBox.ObjectCollection)items).Count;
		}

		internal static void SetSelectedIndex(object listControl, int index)
		{
			((ListControl)listControl).SelectedIndex = index;
		}

		internal static int GetStringCollectionCount(object collection)
		{
			return ((ICollection<string>)collection).Count;
		}

		internal static bool AreStringsEqual(object first, object second)
		{
			// The comparison is ordinal and case-sensitive, and two nulls count as equal.
			return (string)first == (string)second;
		}

		internal static void RefreshControl(object control)
		{
			((Control)control).Refresh();
		}

		internal static int GetComboBoxItemIndex(object items, object item)
		{
			// Returns -1 when no item equals the one given.
			return ((ComboBox.ObjectCollection)items).IndexOf(item);
		}

		internal static object GetManifestResource(object assembly, object name)
		{
			// Returns null unless the name matches a resource exactly, namespace prefix and case
			// included; the caller owns the stream.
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

		internal static void CopyFile(object source, object destination)
		{
			// This overload throws IOException when the destination already exists.
			File.Copy((string)source, (string)destination);
		}

		internal static object ConcatStringArray(object values)
		{
			// Null elements are treated as empty.
			return string.Concat((string[])values);
		}

		internal static object GetDirectoryPath(object path)
		{
			// "C:\Videos\clip.avi" gives "C:\Videos", and a root such as "C:\" gives null.
			return Path.GetDirectoryName((string)path);
		}

		internal static object GetFileNameWithoutExt(object path)
		{
			// "C:\Videos\clip.avi" gives "clip".
			return Path.GetFileNameWithoutExtension((string)path);
		}

		internal static object GetFileExtension(object path)
		{
			// The result keeps the dot, as in ".avi", and is empty when there is no extension.
			return Path.GetExtension((string)path);
		}

		internal static void MoveFile(object source, object destination)
		{
			// Throws when the destination already exists.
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

		internal static bool CheckAvConverterInstalled()
		{
			return VideoFunctions.CheckForAVConverter();
		}

		internal static void SuspendControlLayout(object control)
		{
			((Control)control).SuspendLayout();
		}

		internal static void ResumeControlLayout(object control)
		{
			((Control)control).ResumeLayout();
		}

		internal static void SetViewFlag(object adjuster, bool value)
		{
			((Main.BorderAdjuster2)adjuster).ArrangeControls(value);
		}

		internal static object GetConversionProgressMessage()
		{
			return CommonData.ConversionProgress;
		}

		internal static void RemoveSelectedIndexChangedHandler(object comboBox, object handler)
		{
			((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
		}

		internal static void SetViewActive(object adjuster, bool value)
		{
			((Main.BorderAdjuster2)adjuster).AdjustLayout(value);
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

		internal static object CombinePaths(object first, object second)
		{
			// A rooted second path wins: ("C:\Out", "x.mp4") gives "C:\Out\x.mp4", but ("C:\Out",
			// "D:\x.mp4") gives "D:\x.mp4".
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

		internal static int CompareStringsIgnoreCase(object first, object second, bool ignoreCase)
		{
			// Returns a negative, zero or positive value under the current culture, and null sorts
			// before any string.
			return string.Compare((string)first, (string)second, ignoreCase);
		}

		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}

		internal static double PowerOf(double value, double power)
		{
			// For example, PowerOf(2, 10) returns 1024.
			return Math.Pow(value, power);
		}

		internal static object GetSubstring(object text, int start, int length)
		{
			// Throws when start plus length passes the end; ("movie.avi", 0, 5) gives "movie".
			return ((string)text).Substring(start, length);
		}

		internal static object AddListViewItem(object items, object text)
		{
			// The item's own text fills the first column.
			return ((ListView.ListViewItemCollection)items).Add((string)text);
		}

		internal static object GetListViewSubItems(object item)
		{
			return ((ListViewItem)item).SubItems;
		}

		internal static object AddListViewSubItem(object subItems, object text)
		{
			// Sub-item 0 is the item's own text, so the first added sub-item fills the second
			// column.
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

		internal static void SetListViewItemTag(object item, object tag)
		{
			((ListViewItem)item).Tag = tag;
		}

		internal static int GetListViewItemIndex(object item)
		{
			// Returns -1 when the item is not in a ListView.
			return ((ListViewItem)item).Index;
		}

		internal static bool IsITunesInstalled()
		{
			return iTunesHelper.IsITtunesInstalled;
		}

		internal static object GetSelectedListViewItem(object selectedItems, int index)
		{
			// The index counts within the selection, not within all items.
			return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
		}

		internal static DialogResult ShowDialogResult(object dialog)
		{
			// Modal; returns OK when the user confirms.
			return ((CommonDialog)dialog).ShowDialog();
		}

		internal static object GetSelectedFolderPath(object dialog)
		{
			// Meaningful only after ShowDialogResult returned OK.
			return ((FolderBrowserDialog)dialog).SelectedPath;
		}
	}
}
