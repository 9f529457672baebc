/*
 * Static helpers for the main window. Nearly every method takes its arguments as object, casts
 * them to one concrete Windows Forms, I/O, reflection or application type, and forwards a single
 * call, returning the result as object or a primitive. No method holds state: the objects passed
 * in keep all of it, so ordering rules such as BeginUpdate before EndUpdate, or MoveNext before
 * Current, fall to the caller. A wrong argument type fails at the cast with InvalidCastException.
 * A null passes any reference cast and only fails if the forwarded member rejects it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.Utils.WebRelatedTypes;

namespace FreeYouTubeUploader
{
  public partial class Main : DvsMain
  {
    /// <summary>
    /// Delegates entirely to UploadHelpers.UploadHelper, so the text shown for a result is decided
    /// there and not in this class.
    /// </summary>
    private static string GetUploadResultText(UploadResult result)
    {
      return UploadHelpers.UploadHelper.UploadResultToString(result);
    }

    /// <summary>
    /// The cast lets a static helper reach the protected Dispose(bool) of a Main instance; passing
    /// true also releases managed resources.
    /// </summary>
    internal static void DisposeComponent(object component, bool disposing)
    {
      ((Main)component).Dispose(disposing);
    }

    /// <summary>
    /// Fixed results that callers can use in place of a literal condition.
    /// </summary>
    internal static bool AlwaysTrue()
    {
      return true;
    }

    internal static bool AlwaysFalse()
    {
      return false;
    }

    /// <summary>
    /// Stops the runtime from running the object's finalizer, which is normally done once its
    /// Dispose has already released everything.
    /// </summary>
    internal static void SuppressFinalize(object obj)
    {
      GC.SuppressFinalize(obj);
    }

    internal static void DisposeObject(object obj)
    {
      ((IDisposable)obj).Dispose();
    }

    /// <summary>
    /// This method and the next three form a chain from a type to its assembly, then to its
    /// AssemblyName, then to the simple name string without version or culture.
    /// </summary>
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
      return Type.GetTypeFromHandle(handle);
    }

    internal static Type GetObjectType(object obj)
    {
      return obj.GetType();
    }

    internal static object GetAssemblyOfType(Type type)
    {
      // Assembly.GetAssembly throws ArgumentNullException when the type is null.
      return Assembly.GetAssembly(type);
    }

    internal static object GetAssemblyName(object assembly)
    {
      return ((Assembly)assembly).GetName();
    }

    internal static object GetNameOfAssembly(object assemblyName)
    {
      return ((AssemblyName)assemblyName).Name;
    }

    internal static int ParseInt(object text)
    {
      // int.Parse accepts an optional sign and surrounding whitespace. "42" gives 42, while null
      // throws ArgumentNullException, "4x" throws FormatException and "3000000000" exceeds
      // Int32.MaxValue and throws OverflowException.
      return int.Parse((string)text);
    }

    internal static bool StringsDiffer(object left, object right)
    {
      // The string operator compares characters ordinally. Two nulls compare equal and give false,
      // and "a" against "A" gives true.
      return (string)left != (string)right;
    }

    internal static void ClearUploadInfoList(object list)
    {
      ((List<UploadInfo>)list).Clear();
    }

    internal static object GetListViewItems(object listView)
    {
      return ((ListView)listView).Items;
    }

    internal static object GetListViewItemAt(object items, int index)
    {
      // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
      return ((ListView.ListViewItemCollection)items)[index];
    }

    internal static object GetItemTag(object item)
    {
      // Returns whatever object was attached to the item earlier, or null if none was.
      return ((ListViewItem)item).Tag;
    }

    internal static int GetListViewItemCount(object items)
    {
      return ((ListView.ListViewItemCollection)items).Count;
    }

    internal static void ClearUploadResultInfoList(object list)
    {
      ((List<UploadResultInfo>)list).Clear();
    }

    internal static object GetUploadingText()
    {
      return CommonData.Uploading;
    }

    internal static int GetUploadInfoCount(object list)
    {
      return ((List<UploadInfo>)list).Count;
    }

    /// <summary>
    /// All three arguments are cast to their application types before the call, so the wrong object
    /// in any position fails before UpdateProgress runs.
    /// </summary>
    internal static void InvokeUpdateProgress(object invoker, object dlg, object task)
    {
      ((UploadProgressInvokerImpl)invoker).UpdateProgress((IProgressDlg)dlg, (UploadTask)task);
    }

    internal static bool StringEndsWith(object text, object value)
    {
      // EndsWith with one string argument uses the current culture, and a null suffix throws
      // ArgumentNullException.
      return ((string)text).EndsWith((string)value);
    }

    internal static int GetStringCollectionCount(object collection)
    {
      return ((ICollection<string>)collection).Count;
    }

    internal static object ReplaceString(object text, object oldValue, object newValue)
    {
      // Strings are immutable, so the replaced text is a new string. An empty oldValue throws
      // ArgumentException.
      return ((string)text).Replace((string)oldValue, (string)newValue);
    }

    internal static void CompleteProgressInvoker(object invoker)
    {
      ((UploadProgressInvokerImpl)invoker).Complete();
    }

    internal static object GetListViewColumns(object listView)
    {
      return ((ListView)listView).Columns;
    }

    internal static object GetColumnAt(object columns, int index)
    {
      return ((ListView.ColumnHeaderCollection)columns)[index];
    }

    internal static object CreateControlGraphics(object control)
    {
      // The caller owns the returned Graphics and should dispose it after measuring, since it
      // holds a device context.
      return ((Control)control).CreateGraphics();
    }

    internal static object GetControlFont(object control)
    {
      return ((Control)control).Font;
    }

    internal static SizeF MeasureText(object graphics, object text, object font)
    {
      // The size is in pixels as floats, so it usually needs rounding up before it is used as an
      // integer column width.
      return ((Graphics)graphics).MeasureString((string)text, (Font)font);
    }

    /// <summary>
    /// Besides a pixel count, a width of -1 sizes the column to its longest item and -2 sizes it to
    /// the header text.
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

    internal static object ConcatTwo(object first, object second)
    {
      // string.Concat treats null as empty, so ("a", null) gives "a" rather than throwing; the
      // three- and four-argument versions behave the same.
      return string.Concat((string)first, (string)second);
    }

    internal static void SetControlText(object control, object text)
    {
      ((Control)control).Text = (string)text;
    }

    internal static object GetTagLengthCannotBeText()
    {
      return CommonData.TagLengthCannotBe;
    }

    internal static object GetATagCannotContainText()
    {
      return CommonData.ATagCannotContain;
    }

    internal static object GetWrongTagText()
    {
      return CommonData.WrongTag;
    }

    internal static object AppendFormatThree(object builder, object format, object arg0, object arg1, object arg2)
    {
      // Returns the same builder so calls can be chained. A format that refers to {3} or higher
      // throws FormatException because only three arguments are supplied.
      return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1, arg2);
    }

    internal static object GetTagCreationHintsText()
    {
      return CommonData.TagCreationHints;
    }

    internal static void SetToolTipTitle(object toolTip, object title)
    {
      ((ToolTip)toolTip).ToolTipTitle = (string)title;
    }

    internal static object GetResourceString(object resourceManager, object name)
    {
      // GetString returns null when no resource has the given name, so callers must allow for a
      // missing entry.
      return ((ResourceManager)resourceManager).GetString((string)name);
    }

    internal static bool IsNullOrEmptyString(object text)
    {
      // Both null and "" give true, but " " gives false because whitespace is not trimmed.
      return string.IsNullOrEmpty((string)text);
    }

    internal static int GetUploadResultInfoCount(object list)
    {
      return ((List<UploadResultInfo>)list).Count;
    }

    /// <summary>
    /// When true, the dialog restores the process's current directory after it closes.
    /// </summary>
    internal static void SetRestoreDirectory(object dialog, bool value)
    {
      ((FileDialog)dialog).RestoreDirectory = value;
    }

    /// <summary>
    /// Without this, FileNames holds at most one path.
    /// </summary>
    internal static void SetMultiselect(object dialog, bool value)
    {
      ((OpenFileDialog)dialog).Multiselect = value;
    }

    internal static DialogResult ShowCommonDialog(object dialog)
    {
      // Blocks until the user closes the dialog; OK means the selection was confirmed.
      return ((CommonDialog)dialog).ShowDialog();
    }

    internal static object GetFileNames(object dialog)
    {
      // Returns a string array, which is empty when nothing was chosen.
      return ((FileDialog)dialog).FileNames;
    }

    internal static object GetFileNameOfPath(object path)
    {
      // Keeps only the part after the last directory separator, so "videos\\clip.mp4" gives
      // "clip.mp4".
      return Path.GetFileName((string)path);
    }

    internal static object AppendFormatOne(object builder, object format, object arg0)
    {
      return ((StringBuilder)builder).AppendFormat((string)format, arg0);
    }

    internal static object AppendString(object builder, object text)
    {
      return ((StringBuilder)builder).Append((string)text);
    }

    internal static object GetExceptionMessage(object exception)
    {
      return ((Exception)exception).Message;
    }

    internal static object ConcatFour(object first, object second, object third, object fourth)
    {
      return string.Concat((string)first, (string)second, (string)third, (string)fourth);
    }

    internal static int GetBuilderLength(object builder)
    {
      return ((StringBuilder)builder).Length;
    }

    internal static object GetFilesNotOpenedText()
    {
      return CommonData.FilesNotOpened;
    }

    internal static object ConcatThree(object first, object second, object third)
    {
      return string.Concat((string)first, (string)second, (string)third);
    }

    internal static DialogResult ShowMessageBoxWithIcon(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      // Blocks until the user answers and returns the DialogResult of the button pressed.
      return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon);
    }

    internal static object GetSelectedItems(object listView)
    {
      return ((ListView)listView).SelectedItems;
    }

    /// <summary>
    /// Clearing this collection deselects the items but leaves them in the list view.
    /// </summary>
    internal static void ClearSelectedItems(object selectedItems)
    {
      ((ListView.SelectedListViewItemCollection)selectedItems).Clear();
    }

    internal static void SetItemSelected(object item, bool value)
    {
      ((ListViewItem)item).Selected = value;
    }

    internal static void SelectControl(object control)
    {
      ((Control)control).Select();
    }

    internal static void SetItemFocused(object item, bool value)
    {
      ((ListViewItem)item).Focused = value;
    }

    /// <summary>
    /// Scrolls the list view until the item at the index is shown. An index out of range throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static void EnsureListViewItemVisible(object listView, int index)
    {
      ((ListView)listView).EnsureVisible(index);
    }

    internal static void RunPendingAction(object action)
    {
      ((Main.PendingAction)action).Run();
    }

    /// <summary>
    /// Given the namespaces in use this is the Windows Forms timer, whose Tick runs on the UI
    /// thread; Stop and Start can be called repeatedly.
    /// </summary>
    internal static void StopTimer(object timer)
    {
      ((Timer)timer).Stop();
    }

    internal static void StartTimer(object timer)
    {
      ((Timer)timer).Start();
    }

    internal static object GetActiveControl(object container)
    {
      // Null when no child control is active.
      return ((ContainerControl)container).ActiveControl;
    }

    internal static void SetControlEnabled(object control, bool value)
    {
      ((Control)control).Enabled = value;
    }

    internal static object GetControlText(object control)
    {
      return ((Control)control).Text;
    }

    internal static int GetSelectedIndex(object listControl)
    {
      // Gives -1 when nothing is selected.
      return ((ListControl)listControl).SelectedIndex;
    }

    internal static void SetControlToolTip(object toolTip, object control, object caption)
    {
      ((ToolTip)toolTip).SetToolTip((Control)control, (string)caption);
    }

    internal static object GetControlToolTip(object toolTip, object control)
    {
      // Gives an empty string when no tooltip text has been set for the control.
      return ((ToolTip)toolTip).GetToolTip((Control)control);
    }

    internal static int GetControlLeft(object control)
    {
      return ((Control)control).Left;
    }

    internal static int GetControlTop(object control)
    {
      return ((Control)control).Top;
    }

    internal static int GetControlHeight(object control)
    {
      return ((Control)control).Height;
    }

    /// <summary>
    /// The x and y offsets are relative to the given window's client area, and duration is in
    /// milliseconds.
    /// </summary>
    internal static void ShowToolTip(object toolTip, object text, object window, int x, int y, int duration)
    {
      ((ToolTip)toolTip).Show((string)text, (IWin32Window)window, x, y, duration);
    }

    internal static char GetKeyChar(object args)
    {
      return ((KeyPressEventArgs)args).KeyChar;
    }

    /// <summary>
    /// Setting Handled to true stops the character from reaching the control, which is how a key
    /// press is rejected.
    /// </summary>
    internal static void SetKeyHandled(object args, bool value)
    {
      ((KeyPressEventArgs)args).Handled = value;
    }

    internal static bool GetKeyHandled(object args)
    {
      return ((KeyPressEventArgs)args).Handled;
    }

    internal static object TrimString(object text)
    {
      // Removes whitespace at both ends only, so "  my tag " becomes "my tag".
      return ((string)text).Trim();
    }

    internal static int GetStringListCount(object list)
    {
      return ((List<string>)list).Count;
    }

    internal static bool FocusControl(object control)
    {
      // Returns false when the control cannot take focus, for example if it is hidden or disabled.
      return ((Control)control).Focus();
    }

    /// <summary>
    /// Suspends redrawing until EndListUpdate. The two calls must be paired or the list stays
    /// frozen.
    /// </summary>
    internal static void BeginListUpdate(object listView)
    {
      ((ListView)listView).BeginUpdate();
    }

    internal static int GetSelectedItemCount(object selectedItems)
    {
      return ((ListView.SelectedListViewItemCollection)selectedItems).Count;
    }

    internal static object GetSelectedItemAt(object selectedItems, int index)
    {
      return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
    }

    /// <summary>
    /// Detaches the item from whichever list view owns it.
    /// </summary>
    internal static void RemoveItem(object item)
    {
      ((ListViewItem)item).Remove();
    }

    internal static bool IsControlFocused(object control)
    {
      return ((Control)control).Focused;
    }

    internal static object GetFocusedItem(object listView)
    {
      // Null when no item has focus.
      return ((ListView)listView).FocusedItem;
    }

    internal static void EnsureItemVisible(object item)
    {
      ((ListViewItem)item).EnsureVisible();
    }

    internal static void EndListUpdate(object listView)
    {
      ((ListView)listView).EndUpdate();
    }

    internal static void SetMenuItemEnabled(object menuItem, bool value)
    {
      ((ToolStripItem)menuItem).Enabled = value;
    }

    internal static bool IsMenuItemEnabled(object menuItem)
    {
      return ((ToolStripItem)menuItem).Enabled;
    }

    internal static void ClearListViewItems(object items)
    {
      ((ListView.ListViewItemCollection)items).Clear();
    }

    internal static DialogResult ShowCommonDialogOwned(object dialog, object owner)
    {
      return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
    }

    internal static object GetItemText(object item)
    {
      return ((ListViewItem)item).Text;
    }

    internal static object GetFileName(object dialog)
    {
      return ((FileDialog)dialog).FileName;
    }

    internal static void WriteText(object writer, object text)
    {
      ((TextWriter)writer).Write((string)text);
    }

    /// <summary>
    /// Close flushes buffered text and releases the underlying stream, so writes not followed by it
    /// may be lost.
    /// </summary>
    internal static void CloseWriter(object writer)
    {
      ((TextWriter)writer).Close();
    }

    internal static object ReadTextLine(object reader)
    {
      // Returns each line without its terminator and returns null at the end of the stream, which
      // is the loop's stop signal.
      return ((TextReader)reader).ReadLine();
    }

    internal static void CloseReader(object reader)
    {
      ((TextReader)reader).Close();
    }

    internal static object GetSelectedIndices(object listView)
    {
      return ((ListView)listView).SelectedIndices;
    }

    internal static int GetSelectedIndexCount(object indices)
    {
      return ((ListView.SelectedIndexCollection)indices).Count;
    }

    internal static int GetSelectedIndexAt(object indices, int index)
    {
      return ((ListView.SelectedIndexCollection)indices)[index];
    }

    internal static object GetSelectedIndexEnumerator(object indices)
    {
      return ((ListView.SelectedIndexCollection)indices).GetEnumerator();
    }

    internal static object GetEnumeratorCurrent(object enumerator)
    {
      // Current is only valid after MoveEnumeratorNext has returned true.
      return ((IEnumerator)enumerator).Current;
    }

    internal static object CloneItem(object item)
    {
      // The clone is not attached to any list view. An item can belong to only one list view at a
      // time, so one still in a list must be cloned before it is assigned by index.
      return ((ListViewItem)item).Clone();
    }

    internal static void SetListViewItemAt(object items, int index, object item)
    {
      ((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
    }

    internal static bool MoveEnumeratorNext(object enumerator)
    {
      // Returns false once past the last element. Changing the collection while enumerating
      // invalidates the enumerator.
      return ((IEnumerator)enumerator).MoveNext();
    }

    internal static object GetListViewItemEnumerator(object items)
    {
      return ((ListView.ListViewItemCollection)items).GetEnumerator();
    }
  }
}
