using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  /// <summary>The video converter's window (009 FreeVideoToApp.Main) as its start builds it: presets, the file
  /// list, category and preset, the output folder, closing and restart.</summary>
  public class ConverterTests : ConverterWindowTests
  {
    private static object Call(object o, string method, params object[] args)
    {
      return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
    }

    private static SkinListView List(FreeVideoToApp.Main main)
    {
      return (SkinListView)Get(main, "fileListView");
    }

    private static void Pump(int milliseconds)
    {
      DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
      while (DateTime.Now < end)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(20);
      }
    }

    private static string[] Names(FreeVideoToApp.Main main)
    {
      return List(main).Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.Text)).ToArray();
    }

    private static void Select(FreeVideoToApp.Main main, params int[] indices)
    {
      ListView list = List(main);
      list.SelectedItems.Clear();
      foreach (int i in indices)
        list.Items[i].Selected = true;
      Pump(300);                            // the list-selection timer updates the buttons
    }

    /// <summary>Answers the next showing of a file dialog by typing the text in its name box and pressing its button.</summary>
    private static void AnswerFileDialog(FileDialog dialog, string text)
    {
      Timer timer = new Timer { Interval = 200 };
      timer.Tick += delegate
      {
        Form form = (Form)typeof(FileDialog).GetField("form", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        if (form == null || !form.Visible)
          return;
        timer.Dispose();
        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = text;
        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
      };
      timer.Start();
    }

    [Fact]
    public void Start_OpensTheWindowWithThePresetsCategoriesAndPresets()
    {
      FreeVideoToApp.Main main = Start();

      ComboBox categories = (ComboBox)Get(main, "categoryCombo");
      DoubleCombo presets = (DoubleCombo)Get(main, "presetCombo");
      Assert.True(main.Visible);
      Assert.Equal(new[] { "Video", "Audio", "Phones" }, categories.Items.Cast<string>().ToArray());
      Assert.Equal("Video", categories.SelectedItem);
      Assert.Equal(5, presets.Items.Count);
      Assert.Equal("MP4 (H.264, AAC)", ((Preset)((CustomListItem<CustomListItemRow>)presets.SelectedItem).Object).Name);
      // The user's own copy of the shipped presets file is made in the program's data folder.
      Assert.Single(Directory.GetFiles(Path.Combine(dir, "config", "FreeVideoToApp"), "*Presets.xml"));
    }

    [Fact]
    public void Start_WithoutFfmpeg_ShowsTheErrorReportInsteadOfTheWindow()
    {
      string path = Environment.GetEnvironmentVariable("PATH");
      string message = null;
      Timer timer = new Timer { Interval = 200 };
      timer.Tick += delegate
      {
        ErrorReportForm report = Application.OpenForms.OfType<ErrorReportForm>().FirstOrDefault();
        if (report == null)
          return;
        timer.Dispose();
        message = report.Controls.Cast<Control>().First(c => c is Label).Text;
        report.Close();
      };
      timer.Start();
      Environment.SetEnvironmentVariable("PATH", dir);
      try
      {
        Type launcher = typeof(FreeVideoToApp.Main).Assembly.GetType("SplashLauncher.Bootstrapper");
        launcher.GetMethod("StartApplication", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
      }
      finally
      {
        Environment.SetEnvironmentVariable("PATH", path);
      }
      Assert.NotNull(message);
      Assert.Empty(Application.OpenForms.OfType<FreeVideoToApp.Main>());
    }

    [Fact]
    public void AddFiles_ByDialogAndByDragAndDrop()
    {
      string[] files = MakeMedia("a.avi", "b.wav", "c.avi");
      FreeVideoToApp.Main main = Start();

      AnswerFileDialog((FileDialog)Get(main, "addFilesDialog"), "\"" + files[0] + "\" \"" + files[1] + "\"");
      Click(main, "addFilesButton");
      Assert.Equal(new[] { "a.avi", "b.wav" }, Names(main));
      // Each listed file knows its length and carries its conversion item.
      Assert.Equal("00:00:01", List(main).Items[0].SubItems[1].Text);
      Assert.Equal(files[0], ((ConversionItem)List(main).Items[0].Tag).FileName);

      // A folder and a file already listed are passed over; the file after them is still added.
      DataObject data = new DataObject(DataFormats.FileDrop, new[] { dir, files[0], files[2] });
      typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(List(main), new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
      Assert.Equal(new[] { "a.avi", "b.wav", "c.avi" }, Names(main));
    }

    [Fact]
    public void AddFile_AlreadyListed_IsRefused()
    {
      string[] files = MakeMedia("a.avi");
      FreeVideoToApp.Main main = Start();
      main.AddFileToList(files[0]);

      AlnoZa.AppFxApi.FileAdditionException e = Assert.Throws<AlnoZa.AppFxApi.FileAdditionException>(() => main.AddFileToList(files[0].ToUpperInvariant()));
      Assert.Equal(AlnoZa.AppFxApi.FileAdditionException.ErrorTypeEnum.AlreadyExist, e.ErrorType);
      Assert.Single(Names(main));
    }

    [Fact]
    public void ListEdits_MoveUpMoveDownRemoveSelectAllClickOnEmptySpaceClear()
    {
      string[] files = MakeMedia("a.avi", "b.wav", "c.avi");
      FreeVideoToApp.Main main = Start();
      foreach (string f in files)
        main.AddFileToList(f);

      Select(main, 0);
      Assert.False(((Button)Get(main, "moveUpButton")).Enabled);
      Assert.True(((Button)Get(main, "moveDownButton")).Enabled);
      Select(main, 2);
      Click(main, "moveUpButton");
      Assert.Equal(new[] { "a.avi", "c.avi", "b.wav" }, Names(main));
      Assert.Equal(files[2], ((ConversionItem)List(main).Items[1].Tag).FileName);
      Select(main, 0);
      Click(main, "moveDownButton");
      Assert.Equal(new[] { "c.avi", "a.avi", "b.wav" }, Names(main));

      Select(main, 1);
      Click(main, "removeMenuItem");
      Assert.Equal(new[] { "c.avi", "b.wav" }, Names(main));
      Assert.False(((AudioFilePlayer)Get(main, "audioPlayer")).IsOpen);

      Click(main, "selectAllMenuItem");
      Assert.Equal(2, List(main).SelectedItems.Count);

      List(main).SelectedItems.Clear();
      typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(List(main), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 150, 0) });
      Assert.Equal(new[] { 1 }, List(main).SelectedIndices.Cast<int>().ToArray());

      Click(main, "clearMenuItem");
      Assert.Empty(Names(main));
    }

    [Fact]
    public void MoveUpAndDown_EachRowShowsItsOwnDurationAndTheButtonsFollowAtOnce()
    {
      FreeVideoToApp.Main main = Start(MakeMedia("a.avi", "b.wav", "c.avi"));
      Select(main, 2);
      Click(main, "moveUpButton");
      Click(main, "moveUpButton");
      Assert.False(((Button)Get(main, "moveUpButton")).Enabled);
      Click(main, "moveDownButton");
      Assert.Equal(new[] { "a.avi", "c.avi", "b.wav" }, Names(main));
      // The duration column is painted at its sub-item's bounds: on its own row.
      foreach (ListViewItem item in List(main).Items)
        Assert.Equal(item.Bounds.Y, item.SubItems[1].Bounds.Y);
    }

    [Fact]
    public void List_SavedToATextFile_LoadsBack()
    {
      string[] files = MakeMedia("a.avi", "b.wav");
      string listFile = Path.Combine(dir, "list.txt");
      FreeVideoToApp.Main main = Start();
      foreach (string f in files)
        main.AddFileToList(f);

      AnswerFileDialog((FileDialog)Get(main, "saveFileDialog"), listFile);
      Click(main, "exportListMenuItem");
      Assert.Equal(files, File.ReadAllLines(listFile));

      Click(main, "clearMenuItem");
      AnswerFileDialog((FileDialog)Get(main, "loadFileDialog"), listFile);
      Click(main, "loadListMenuItem");
      Assert.Equal(new[] { "a.avi", "b.wav" }, Names(main));
    }

    [Fact]
    public void LoadList_NamingFilesThatCannotBeOpened_LoadsTheOthersAndReportsThem()
    {
      string[] files = MakeMedia("a.avi");
      string broken = Path.Combine(dir, "broken.avi"), listFile = Path.Combine(dir, "list.txt");
      File.WriteAllText(broken, "not a video");
      File.WriteAllLines(listFile, new[] { broken, "", files[0], Path.Combine(dir, "gone.avi") });
      FreeVideoToApp.Main main = Start();
      using (DialogAnswers answers = new DialogAnswers(DialogAnswers.Box(DialogResult.OK)))
      {
        AnswerFileDialog((FileDialog)Get(main, "loadFileDialog"), listFile);
        Click(main, "loadListMenuItem");
        Assert.Equal(new[] { "a.avi" }, Names(main));
        string message = answers.Seen.Single();
        Assert.StartsWith(AlnoZa.Resources.CommonData.FilesNotOpened, message);
        Assert.Equal(2, message.Split(new[] { "STR_CANNOT_ADD_FILE_" }, StringSplitOptions.None).Length - 1);
      }
    }

    [Fact]
    public void CategoryAndPreset_AreRememberedAcrossStarts()
    {
      FreeVideoToApp.Main main = Start();
      ((ComboBox)Get(main, "categoryCombo")).SelectedIndex = 1;
      ((DoubleCombo)Get(main, "presetCombo")).SelectedIndex = 2;
      main.Close();

      main = Start();
      Assert.Equal("Audio", ((ComboBox)Get(main, "categoryCombo")).SelectedItem);
      DoubleCombo presets = (DoubleCombo)Get(main, "presetCombo");
      Assert.Equal(4, presets.Items.Count);
      Assert.Equal("WAV (PCM)", ((Preset)((CustomListItem<CustomListItemRow>)presets.SelectedItem).Object).Name);
    }

    /// <summary>Types a folder in the output box and leaves it, as a user does.</summary>
    private static void TypeOutputFolder(FreeVideoToApp.Main main, string folder)
    {
      TextBox box = (TextBox)Get(main, "folderPathBox");
      box.Text = folder;
      typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.A) });
      typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void OutputFolder_Typed_IsCreatedAndRemembered()
    {
      string folder = Path.Combine(dir, "out", "converted");
      FreeVideoToApp.Main main = Start();
      TypeOutputFolder(main, folder);
      Assert.True(Directory.Exists(folder));
      main.Close();
      Assert.Equal(folder, Registry.CurrentUser.OpenSubKey(RegKey).GetValue("LastOutputFolder"));

      main = Start();
      Assert.Equal(folder, ((TextBox)Get(main, "folderPathBox")).Text);
    }

    [Fact]
    public void OutputFolder_ThatCannotBeCreated_FallsBackToTheDefaultFolder()
    {
      FreeVideoToApp.Main main = Start();
      TextBox box = (TextBox)Get(main, "folderPathBox");
      string defaultFolder = box.Text;
      TypeOutputFolder(main, "/proc/no-such-folder/out");
      Assert.Equal(defaultFolder, box.Text);
      Assert.False(Directory.Exists("/proc/no-such-folder"));
      main.Close();
      Assert.Equal(defaultFolder, Registry.CurrentUser.OpenSubKey(RegKey).GetValue("LastOutputFolder"));
    }

    [Fact]
    public void OutputFolder_OpenButton_SitsAtItsPlaceAndCreatesTheFolder()
    {
      FreeVideoToApp.Main main = Start();
      TypeOutputFolder(main, Path.Combine(dir, "out"));
      string folder = (string)Call(main, "GetOutputFolder");
      Button open = (Button)Get(main, "openFolderButton");
      Assert.Same(open, main.GetChildAtPoint(new System.Drawing.Point(open.Left + open.Width / 2, open.Top + open.Height / 2)));
      Assert.False(Directory.Exists(folder));
      Click(main, "openFolderButton");
      Assert.True(Directory.Exists(folder));
    }

    [Fact]
    public void Presets_ABrokenUserFile_IsSetAsideAndTheShippedOneUsed()
    {
      Start().Close();
      string userFile = Directory.GetFiles(Path.Combine(dir, "config", "FreeVideoToApp"), "*Presets.xml").Single();
      File.WriteAllText(userFile, "not a presets file");

      FreeVideoToApp.Main main = Start();
      Assert.Equal(3, ((ComboBox)Get(main, "categoryCombo")).Items.Count);
      // The broken file is kept under another name (its folder and name are joined by hidden strings, so it lands beside the data folder).
      Assert.Contains(Directory.GetFiles(Path.Combine(dir, "config"), "*", SearchOption.AllDirectories), f => File.ReadAllText(f) == "not a presets file");
      Assert.NotEqual("not a presets file", File.ReadAllText(userFile));
    }

    [Fact]
    public void Restart_FromTheMenu_ClosesAndStartsTheProgramAgain()
    {
      FreeVideoToApp.Main main = Start();
      ((ComboBox)Get(main, "categoryCombo")).SelectedIndex = 2;
      int[] before = Process.GetProcesses().Select(p => p.Id).ToArray();
      Click(main, "restartMenuItem");
      Assert.True(main.IsDisposed || !main.Visible);
      Assert.Equal(2, Registry.CurrentUser.OpenSubKey(RegKey).GetValue("LastCategoryIndex"));

      Process started = null;
      for (int i = 0; i < 50 && started == null; i++)
      {
        started = Process.GetProcesses().FirstOrDefault(p => !before.Contains(p.Id) && CommandLine(p.Id).Contains("FreeVideoToApp.exe"));
        System.Threading.Thread.Sleep(100);
      }
      Assert.NotNull(started);
      started.Kill();
      started.WaitForExit();
    }

    [Fact]
    public void CommandLine_AMissingFile_IsReportedAndNothingConverted()
    {
      string exe = typeof(FreeVideoToApp.Main).Assembly.Location;
      ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\" \"" + Path.Combine(dir, "missing.avi") + "\"");
      info.UseShellExecute = false;
      using (Process p = Process.Start(info))
      {
        // The warning's OK button shows up; once it is answered the window stays, with nothing to convert.
        string okButton = "";
        for (int i = 0; i < 600 && okButton.Length == 0 && !p.HasExited; i++)
        {
          System.Threading.Thread.Sleep(100);
          okButton = Run("xdotool", "search --name ^OK$").Trim();
        }
        Assert.NotEqual("", okButton);
        Run("xdotool", "mousemove --window " + okButton.Split('\n')[0] + " 5 5 click 1");
        bool exited = p.WaitForExit(5000);
        if (!exited)
          p.Kill();
        Assert.False(exited);
      }
      Assert.Equal(new[] { "config" }, Directory.GetDirectories(dir).Select(Path.GetFileName).ToArray());
    }

    private static string CommandLine(int pid)
    {
      try { return File.ReadAllText("/proc/" + pid + "/cmdline"); }
      catch (IOException) { return ""; }
      catch (UnauthorizedAccessException) { return ""; }
    }
  }
}
