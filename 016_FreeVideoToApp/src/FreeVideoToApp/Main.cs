/*
 * Gives the Main form a set of static one-step helpers and a static constructor that fills the
 * class's four property-name fields. Each helper takes loosely typed object arguments, casts them
 * to a concrete Windows Forms, file, string or collection type, and does one property read,
 * assignment, event subscription or call. Every helper is marked NoInlining, so each stays its own
 * call at run time. A wrong runtime type makes the cast throw InvalidCastException. A null target
 * passes the cast and then fails at the member access with NullReferenceException.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Runs once, before Main is first used, and always calls RunStartup before any
		/// StringTable.xF1HkT8lk lookup. Three of the names are taken straight from the lookup.
		/// iTunesPlaylistEnabled_PN instead gets Controller.UI_EN put in front of its looked-up
		/// text through ConcatStrings. An exception thrown here makes every later use of Main throw
		/// TypeInitializationException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Main()
		{
			Main.RunStartup();
			Main.iTunesPlaylistEnabled_PN = (string)Main.ConcatStrings(Controller.UI_EN, StringTable.xF1HkT8lk(7550));
			Main.LastOutputFolder_PN = StringTable.xF1HkT8lk(7598);
			Main.LastPresetIndex_PN = StringTable.xF1HkT8lk(7634);
			Main.LastCategoryIndex_PN = StringTable.xF1HkT8lk(7668);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunStartup()
		{
			// Forwards to Bootstrapper.rqaf2w58DKaDjycRnT.crpg0Y4zWA2nV with no arguments and no
			// result; the static constructor is its caller here.
			Bootstrapper.rqaf2w58DKaDjycRnT.crpg0Y4zWA2nV();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type TypeOf(RuntimeTypeHandle e)
		{
			// Turns a runtime type handle, such as the one behind a typeof expression, back into
			// its Type object.
			return Type.GetTypeFromHandle(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrue()
		{
			// Being NoInlining, the call is really made at run time, so its caller cannot see the
			// constant result in advance.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalse()
		{
			return false;
		}

		/// <summary>
		/// Does the same as ApplyFormIcon; a null icon is simply assigned as the form's Icon value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormIcon(object e, object o)
		{
			((Form)e).Icon = (Icon)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlText(object e, object o)
		{
			((Control)e).Text = (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFailedToLoadPresetsText()
		{
			return CommonData.FailedToLoadPresets;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlTag(object e, object o)
		{
			((Control)e).Tag = o;
		}

		/// <summary>
		/// string.EndsWith with a string argument compares using the current culture; a null suffix
		/// throws ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEndsWith(object e, object o)
		{
			return ((string)e).EndsWith((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object e, object o)
		{
			// Null pieces count as empty, so "a" and null give "a".
			return string.Concat((string)e, (string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewColumns(object e)
		{
			return ((ListView)e).Columns;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetColumnHeader(object e, int o)
		{
			// An index outside the column collection throws ArgumentOutOfRangeException.
			return ((ListView.ColumnHeaderCollection)e)[o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateControlGraphics(object e)
		{
			// Each call makes a new Graphics that the caller owns and must release, for example
			// through DisposeObject.
			return ((Control)e).CreateGraphics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlFont(object e)
		{
			return ((Control)e).Font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SizeF MeasureText(object e, object o, object @as)
		{
			// The returned size is in the Graphics object's page units and includes the padding
			// MeasureString adds around the text.
			return ((Graphics)e).MeasureString((string)o, (Font)@as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetColumnWidth(object e, int o)
		{
			((ColumnHeader)e).Width = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetControlWidth(object e)
		{
			return ((Control)e).Width;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetColumnWidth(object e)
		{
			return ((ColumnHeader)e).Width;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListCount(object e)
		{
			// Needs an actual List<string>; GetStringCollectionCount accepts any
			// ICollection<string>.
			return ((List<string>)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FileExists(object e)
		{
			// File.Exists returns false for null, empty or invalid paths and for files the caller
			// cannot see; it does not throw.
			return File.Exists((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItems(object e)
		{
			return ((ListView)e).Items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListViewItemCount(object e)
		{
			return ((ListView.ListViewItemCollection)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItem(object e, int o)
		{
			return ((ListView.ListViewItemCollection)e)[o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewItemSelected(object e, bool o)
		{
			((ListViewItem)e).Selected = o;
		}

		/// <summary>
		/// Despite its name, calls AdjustListViewColumns on a MainLayoutAdjuster.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunStateHolderStep(object e)
		{
			((Main.MainLayoutAdjuster)e).AdjustListViewColumns();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListControlSelectedIndex(object e)
		{
			return ((ListControl)e).SelectedIndex;
		}

		/// <summary>
		/// Form.Shown fires only the first time the form is displayed, so a handler added after
		/// that point never runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormShownHandler(object e, object o)
		{
			((Form)e).Shown += (EventHandler)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFormIcon(object e)
		{
			return ((Form)e).Icon;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyFormIcon(object e, object o)
		{
			((Form)e).Icon = (Icon)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPresetEditorIcon(object e, object o)
		{
			((IPresetEditor)e).SetIcon((Icon)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewSelectedItems(object e)
		{
			return ((ListView)e).SelectedItems;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedItemsEnumerator(object e)
		{
			// The enumerator starts before the first item: MoveEnumeratorNext must return true
			// before GetEnumeratorCurrent reads a valid item.
			return ((ListView.SelectedListViewItemCollection)e).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEnumeratorCurrent(object e)
		{
			return ((IEnumerator)e).Current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItemTag(object e)
		{
			return ((ListViewItem)e).Tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveEnumeratorNext(object e)
		{
			return ((IEnumerator)e).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object e)
		{
			((IDisposable)e).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProgressUserState(object e)
		{
			return ((ProgressChangedEventArgs)e).UserState;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetInvokeRequired(object e)
		{
			// True when called from a thread other than the one that created the control's handle;
			// such callers must go through InvokeControl.
			return ((Control)e).InvokeRequired;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetProgressPercentage(object e)
		{
			return ((ProgressChangedEventArgs)e).ProgressPercentage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SleepThread(int e)
		{
			// Takes milliseconds; 0 gives up the rest of the time slice, -1 blocks forever, and
			// other negative values throw ArgumentOutOfRangeException.
			Thread.Sleep(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeControl(object e, object o, object @as)
		{
			// Control.Invoke runs the delegate on the control's UI thread and blocks the caller
			// until it returns, then passes back its result; the third argument is the delegate's
			// argument array.
			return ((Control)e).Invoke((Delegate)o, (object[])@as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendFormatTwoArgs(object e, object o, object @as, object by)
		{
			// Returns the same StringBuilder, so calls can be chained. A placeholder such as {2}
			// beyond the two supplied values throws FormatException.
			return ((System.Text.StringBuilder)e).AppendFormat((string)o, @as, by);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendFormatOneArg(object e, object o, object @as)
		{
			return ((System.Text.StringBuilder)e).AppendFormat((string)o, @as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAsyncCancelled(object e)
		{
			// True when the asynchronous operation ended by cancellation rather than by completing
			// or failing.
			return ((AsyncCompletedEventArgs)e).Cancelled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileIsFailedText()
		{
			return CommonData.FileIsFailed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConversionCompleteText()
		{
			return CommonData.ConversionCompleteSuccessful;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendString(object e, object o)
		{
			return ((System.Text.StringBuilder)e).Append((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSomeFilesNotProcessedText()
		{
			return CommonData.SomeFilesWereNotProcessed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConversionFailedText()
		{
			return CommonData.ConversionFailed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimerEnabled(object e, bool o)
		{
			((System.Windows.Forms.Timer)e).Enabled = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComboBoxItems(object e)
		{
			return ((ComboBox)e).Items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearComboBoxItems(object e)
		{
			((ComboBox.ObjectCollection)e).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceString(object e, object o)
		{
			// GetString returns null when the resource name is not found, which
			// IsNullOrEmptyString treats as empty.
			return ((ResourceManager)e).GetString((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNullOrEmptyString(object e)
		{
			return string.IsNullOrEmpty((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddComboBoxItem(object e, object o)
		{
			// Returns the index of the new item; in a sorted combo box this need not be the last
			// index.
			return ((ComboBox.ObjectCollection)e).Add(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetComboBoxItemCount(object e)
		{
			return ((ComboBox.ObjectCollection)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListControlSelectedIndex(object e, int o)
		{
			((ListControl)e).SelectedIndex = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringCollectionCount(object e)
		{
			return ((ICollection<string>)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object e, object o)
		{
			// Ordinal value equality; two nulls count as equal, and null never equals a non-null
			// string.
			return (string)e == (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RefreshControl(object e)
		{
			((Control)e).Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetComboBoxItemIndex(object e, object o)
		{
			// Returns -1 when the item is not in the collection.
			return ((ComboBox.ObjectCollection)e).IndexOf(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OpenManifestResource(object e, object o)
		{
			// Returns null when the assembly has no resource of that exact, case-sensitive name.
			return ((Assembly)e).GetManifestResourceStream((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonImage(object e, object o)
		{
			((ButtonBase)e).Image = (Image)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlVisible(object e, bool o)
		{
			((Control)e).Visible = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFileDialogFilter(object e, object o)
		{
			((FileDialog)e).Filter = (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileDialogFilter(object e)
		{
			return ((FileDialog)e).Filter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddComboSelectedIndexChangedHandler(object e, object o)
		{
			((ComboBox)e).SelectedIndexChanged += (EventHandler)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlVisible(object e)
		{
			return ((Control)e).Visible;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object e, object o, object @as)
		{
			return string.Concat((string)e, (string)o, (string)@as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyFile(object e, object o)
		{
			// Does not overwrite: an existing target file makes File.Copy throw IOException.
			File.Copy((string)e, (string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStringArray(object e)
		{
			return string.Concat((string[])e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDirectoryPath(object e)
		{
			// For "C:\v\a.mp4" this gives "C:\v"; a root path or null input gives null.
			return System.IO.Path.GetDirectoryName((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileNameWithoutExt(object e)
		{
			// Only the last extension is removed, so "a.b.mp4" gives "a.b".
			return System.IO.Path.GetFileNameWithoutExtension((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileExtension(object e)
		{
			// The result keeps its leading dot, so "a.b.mp4" gives ".mp4"; a name without an
			// extension gives an empty string.
			return System.IO.Path.GetExtension((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MoveFile(object e, object o)
		{
			// An existing destination file makes File.Move throw IOException.
			File.Move((string)e, (string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewSelectedIndices(object e)
		{
			return ((ListView)e).SelectedIndices;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedIndexCount(object e)
		{
			return ((ListView.SelectedIndexCollection)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlEnabled(object e, bool o)
		{
			((Control)e).Enabled = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlEnabled(object e)
		{
			return ((Control)e).Enabled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedItemCount(object e)
		{
			return ((ListView.SelectedListViewItemCollection)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedIndexEnumerator(object e)
		{
			return ((ListView.SelectedIndexCollection)e).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlText(object e)
		{
			return ((Control)e).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckAvConverterInstalled()
		{
			return VideoFunctions.CheckForAVConverter();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object e)
		{
			((Control)e).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object e)
		{
			((Control)e).ResumeLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStateHolderFlag(object e, bool o)
		{
			((Main.MainLayoutAdjuster)e).AdjustComboLayout(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConversionProgressText()
		{
			return CommonData.ConversionProgress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveComboSelectedIndexChangedHandler(object e, object o)
		{
			((ComboBox)e).SelectedIndexChanged -= (EventHandler)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStateHolderValue(object e, bool o)
		{
			((Main.MainLayoutAdjuster)e).AdjustTextBoxLayout(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewBorderStyle(object e, BorderStyle o)
		{
			((ListView)e).BorderStyle = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTextBoxBorderStyle(object e, BorderStyle o)
		{
			((TextBoxBase)e).BorderStyle = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComboBoxSelectedItem(object e)
		{
			return ((ComboBox)e).SelectedItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePaths(object e, object o)
		{
			// "C:\out" with "a.mp4" gives "C:\out\a.mp4"; when the second path is rooted, the
			// result is just that second path.
			return System.IO.Path.Combine((string)e, (string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItemEnumerator(object e)
		{
			return ((ListView.ListViewItemCollection)e).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItemText(object e)
		{
			return ((ListViewItem)e).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CompareStringsWithCase(object e, object o, bool @as)
		{
			// The bool is ignoreCase, so true ignores case. The culture-sensitive result is
			// negative, zero or positive as the first string sorts before, with or after the
			// second.
			return string.Compare((string)e, (string)o, @as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object e)
		{
			return ((Exception)e).Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double PowerOf(double e, double o)
		{
			// For example, PowerOf(1024, 2) gives 1048576.
			return Math.Pow(e, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringOf(object e, int o, int @as)
		{
			// Takes a start and a length, so ("video.mp4", 0, 5) gives "video"; start plus length
			// beyond the string's length throws ArgumentOutOfRangeException.
			return ((string)e).Substring(o, @as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AddListViewItem(object e, object o)
		{
			// Returns the newly created ListViewItem; its further columns are filled through
			// GetListViewSubItems and AddListViewSubItem.
			return ((ListView.ListViewItemCollection)e).Add((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewSubItems(object e)
		{
			return ((ListViewItem)e).SubItems;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AddListViewSubItem(object e, object o)
		{
			return ((ListViewItem.ListViewSubItemCollection)e).Add((string)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTrackInfoCount(object e)
		{
			return ((ICollection<TrackSet.BasicTrackInfo>)e).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearIntList(object e)
		{
			((List<int>)e).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewItemTag(object e, object o)
		{
			((ListViewItem)e).Tag = o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListViewItemIndex(object e)
		{
			// An item not yet in a ListView reports -1.
			return ((ListViewItem)e).Index;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsITunesInstalled()
		{
			return iTunesHelper.IsITtunesInstalled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedListViewItem(object e, int o)
		{
			return ((ListView.SelectedListViewItemCollection)e)[o];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowCommonDialog(object e)
		{
			// Shows the dialog modally and blocks until it closes; the result is usually OK or
			// Cancel.
			return ((CommonDialog)e).ShowDialog();
		}
	}
}
