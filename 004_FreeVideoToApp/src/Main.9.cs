/*
 * Holds part of the main window of a converter that turns audio into Flash-format media: a static
 * constructor that sets the keys for saved settings, and many one-line static helpers. Each helper
 * takes its arguments as object, casts them to the expected Windows Forms, collection, file-system
 * or StringBuilder type, and forwards to one member of that type. A wrong argument type therefore
 * raises InvalidCastException. A null control or collection raises NullReferenceException when its
 * member is used. The helpers hold no state of their own. Where several are used together, call
 * order matters, for example for enumerators, layout suspension or cross-thread invocation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using AlnoZa;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Runs once, before Main's static members are first used, and fills in the setting names.
		/// Only the iTunes playlist name is built by prefixing Controller.UI_EN. The other three
		/// are bare literals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Main()
		{
			Main.iTunesPlaylistEnabled_PN = (Controller.UI_EN + "iTunesPlaylistEnabled");
			Main.LastOutputFolder_PN = "LastOutputFolder";
			Main.LastPresetIndex_PN = "LastPresetIndex";
			Main.LastCategoryIndex_PN = "LastCategoryIndex";
		}

		/// <summary>
		/// Returns the Type object for a runtime handle.
		/// </summary>
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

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
		/// Uses the single-argument EndsWith, which compares case-sensitively under the current
		/// culture. "song.mp3" ends with ".mp3" but not with ".MP3", and a null suffix throws
		/// ArgumentNullException.
		/// </summary>
		internal static bool HasSuffix(object text, object suffix)
		{
			return ((string)text).EndsWith((string)suffix);
		}

		/// <summary>
		/// string.Concat treats a null argument as empty, so joining "a" with null gives "a" rather
		/// than throwing.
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
			return ((ListView.ColumnHeaderCollection)columns)[index];
		}

		/// <summary>
		/// The Graphics returned here holds a device context that belongs to the caller. It should
		/// be passed to DisposeObject once MeasureTextSize is done with it.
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
		/// Returns the size as floating-point pixels. Callers fitting a column width through
		/// SetColumnHeaderWidth must convert it to an int.
		/// </summary>
		internal static SizeF MeasureTextSize(object graphics, object text, object font)
		{
			return ((Graphics)graphics).MeasureString((string)text, (Font)font);
		}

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
		/// Casts the argument to Main.ConversionState and calls its UpdateListViewLayout. Any other
		/// type throws InvalidCastException.
		/// </summary>
		internal static void ActivateConversionView(object state)
		{
			((Main.ConversionState)state).UpdateListViewLayout();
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

		internal static void AssignFormIcon(object form, object icon)
		{
			((Form)form).Icon = (Icon)icon;
		}

		internal static void SetPresetEditorIcon(object editor, object icon)
		{
			((IPresetEditor)editor).SetIcon((Icon)icon);
		}

		internal static object GetListViewSelectedItems(object listView)
		{
			return ((ListView)listView).SelectedItems;
		}

		/// <summary>
		/// The enumerator helpers form a manual foreach loop. MoveEnumeratorNext must return true
		/// before GetEnumeratorCurrent is read, because Current is undefined before the first
		/// MoveNext and after the last one.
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

		/// <summary>
		/// Throws InvalidCastException if the object does not implement IDisposable, so it only
		/// suits objects known to be disposable.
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
			return ((Control)control).InvokeRequired;
		}

		internal static int GetProgressPercentage(object args)
		{
			return ((ProgressChangedEventArgs)args).ProgressPercentage;
		}

		/// <summary>
		/// Blocks the calling thread. Called on the UI thread, it freezes the window for the whole
		/// interval.
		/// </summary>
		internal static void SleepThread(int milliseconds)
		{
			System.Threading.Thread.Sleep(milliseconds);
		}

		/// <summary>
		/// Runs the delegate on the thread that owns the control and waits until it finishes, then
		/// returns its result. It is meant for calls where GetInvokeRequired returned true. The
		/// args array supplies the delegate's parameters in order.
		/// </summary>
		internal static object InvokeOnControl(object control, object method, object args)
		{
			return ((Control)control).Invoke((Delegate)method, (object[])args);
		}

		/// <summary>
		/// AppendFormat returns the same builder it was given, so its result can be passed straight
		/// into the next append helper.
		/// </summary>
		internal static object AppendFormattedText(object builder, object format, object firstArg, object secondArg)
		{
			return ((StringBuilder)builder).AppendFormat((string)format, firstArg, secondArg);
		}

		internal static object AppendFormattedValue(object builder, object format, object arg)
		{
			return ((StringBuilder)builder).AppendFormat((string)format, arg);
		}

		internal static bool IsOperationCancelled(object args)
		{
			return ((AsyncCompletedEventArgs)args).Cancelled;
		}

		internal static object GetFileFailedMessage()
		{
			return CommonData.FileIsFailed;
		}

		internal static object GetConversionCompleteMessage()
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
		/// A Windows Forms timer raises Tick on the UI thread, so enabling it here schedules work
		/// on that thread.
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

		internal static object GetResourceString(object resourceManager, object name)
		{
			return ((ResourceManager)resourceManager).GetString((string)name);
		}

		internal static bool IsNullOrEmptyString(object text)
		{
			return string.IsNullOrEmpty((string)text);
		}

		/// <summary>
		/// Returns the zero-based position at which the item was added. This can be stored and
		/// later passed to SetListControlSelectedIndex.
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
		/// Setting -1 clears the selection. Any other value outside the item range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal static void SetListControlSelectedIndex(object listControl, int index)
		{
			((ListControl)listControl).SelectedIndex = index;
		}

		internal static int GetStringCollectionCount(object collection)
		{
			return ((ICollection<string>)collection).Count;
		}

		/// <summary>
		/// Uses string equality, which is ordinal and case-sensitive. Two nulls compare equal, and
		/// null never equals "".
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
		/// Returns -1 when the item is not present, so the result must be checked before it is used
		/// as an index.
		/// </summary>
		internal static int GetComboBoxItemIndex(object items, object item)
		{
			return ((ComboBox.ObjectCollection)items).IndexOf(item);
		}

		/// <summary>
		/// Returns null when no resource of that name is embedded, rather than throwing. The stream
		/// belongs to the caller.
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

		internal static void AddComboSelectedIndexChangedHandler(object comboBox, object handler)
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
		/// Uses the overload that does not overwrite, so an existing destination file raises
		/// IOException.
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
		/// For "C:\in\song.mp3", this returns "C:\in". GetFileStem below returns "song" and
		/// GetFileExtension returns ".mp3", which can be passed back through the concat helpers to
		/// build a new path.
		/// </summary>
		internal static object GetDirectoryPath(object path)
		{
			return Path.GetDirectoryName((string)path);
		}

		internal static object GetFileStem(object path)
		{
			return Path.GetFileNameWithoutExtension((string)path);
		}

		internal static object GetFileExtension(object path)
		{
			return Path.GetExtension((string)path);
		}

		/// <summary>
		/// Throws IOException if the destination already exists. The source is gone only after the
		/// move succeeds.
		/// </summary>
		internal static void MoveFile(object source, object destination)
		{
			File.Move((string)source, (string)destination);
		}

		internal static object GetListViewSelectedIndices(object listView)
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

		internal static bool CheckForAvConverter()
		{
			return VideoFunctions.CheckForAVConverter();
		}

		/// <summary>
		/// Each call should be matched by ResumeControlLayout. Until then, layout changes to the
		/// control are deferred.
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
		/// Casts the state to Main.ConversionState and forwards the flag to its ArrangeComboBoxes.
		/// </summary>
		internal static void SetConversionViewActive(object state, bool active)
		{
			((Main.ConversionState)state).ArrangeComboBoxes(active);
		}

		internal static object GetConversionProgressMessage()
		{
			return CommonData.ConversionProgress;
		}

		internal static void RemoveComboSelectedIndexChangedHandler(object comboBox, object handler)
		{
			((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
		}

		/// <summary>
		/// Casts the state to Main.ConversionState and forwards the flag to its ShakeControl.
		/// </summary>
		internal static void SetConversionViewEnabled(object state, bool enabled)
		{
			((Main.ConversionState)state).ShakeControl(enabled);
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
		/// If the second part is an absolute path, Path.Combine returns it unchanged and drops the
		/// first part.
		/// </summary>
		internal static object CombinePaths(object first, object second)
		{
			return Path.Combine((string)first, (string)second);
		}

		internal static object GetListViewItemsEnumerator(object items)
		{
			return ((ListView.ListViewItemCollection)items).GetEnumerator();
		}

		internal static object GetListViewItemText(object item)
		{
			return ((ListViewItem)item).Text;
		}

		/// <summary>
		/// Returns a negative, zero or positive number, comparing under the current culture. With
		/// ignoreCase true, "Song" and "song" compare as 0.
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
		/// Math.Pow gives 1024 for (2, 10). A negative base with a fractional power gives NaN.
		/// </summary>
		internal static double PowerOf(double value, double power)
		{
			return Math.Pow(value, power);
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when startIndex plus length runs past the end.
		/// ("abcdef", 1, 3) gives "bcd".
		/// </summary>
		internal static object GetSubstring(object text, int startIndex, int length)
		{
			return ((string)text).Substring(startIndex, length);
		}

		/// <summary>
		/// Returns the new ListViewItem. Its SubItems, from GetListViewSubItems, already hold this
		/// text as their first entry, so AddListViewSubItem appends further columns after it.
		/// </summary>
		internal static object AddListViewItem(object items, object text)
		{
			return ((ListView.ListViewItemCollection)items).Add((string)text);
		}

		internal static object GetListViewSubItems(object item)
		{
			return ((ListViewItem)item).SubItems;
		}

		internal static object AddListViewSubItem(object subItems, object text)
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

		internal static void SetListViewItemTag(object item, object tag)
		{
			((ListViewItem)item).Tag = tag;
		}

		/// <summary>
		/// Returns -1 when the item is not in any list view.
		/// </summary>
		internal static int GetListViewItemIndex(object item)
		{
			return ((ListViewItem)item).Index;
		}

		internal static bool IsITunesInstalled()
		{
			return iTunesHelper.IsITtunesInstalled;
		}

		/// <summary>
		/// Indexes only the currently selected items, so index 0 is the first selected row, not row
		/// 0 of the list.
		/// </summary>
		internal static object GetSelectedListViewItem(object selectedItems, int index)
		{
			return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
		}
	}
}
