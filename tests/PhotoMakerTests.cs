using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Free3DPhotoMaker;
using Microsoft.Win32;
using Xunit;
using PhotoMain = Free3DPhotoMaker.Main;
using Side = Free3DPhotoMaker.StereoProcessor.ImageSide;
using Status = Free3DPhotoMaker.StereoProcessor.ProcessStatus;

namespace Tests
{
  /// <summary>003: the photo maker driven through its main window as the program starts it.</summary>
  public class PhotoMakerTests : IDisposable
  {
    private const string KeyPath = @"Software\AlnoZa\Free3DPhotoMaker";
    private static readonly Color LeftColor = Color.FromArgb(200, 60, 30), RightColor = Color.FromArgb(40, 150, 220);
    private readonly string dir = Path.Combine(Path.GetTempPath(), "photomaker-tests-" + Guid.NewGuid().ToString("N"));
    private readonly List<string> dialogs = new List<string>();
    private readonly System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 50 };
    private Action<Form> onDialog;
    private PhotoMain main;

    public PhotoMakerTests()
    {
      Directory.CreateDirectory(dir);
      Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
        key.SetValue(Configuration.DoNotShowWelcomeScreen, 1);
      // Records every window the program opens over the main one and closes it as a user would.
      HashSet<Form> seen = new HashSet<Form>();
      watcher.Tick += (s, e) =>
      {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
          if (f == main || !f.Visible || !seen.Add(f))
            continue;
          dialogs.Add(f.GetType().Name);
          if (onDialog != null)
            onDialog(f);
          f.DialogResult = DialogResult.OK;
          f.Close();
        }
      };
      watcher.Start();
    }

    public void Dispose()
    {
      if (main != null && !main.IsDisposed)
        main.Close();
      watcher.Dispose();
      Directory.Delete(dir, true);
    }

    private static object Field(object o, string name)
    {
      return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    private static void Call(object o, string name)
    {
      o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });
    }

    private static void Pump(Func<bool> done)
    {
      Stopwatch sw = Stopwatch.StartNew();
      while (!done() && sw.ElapsedMilliseconds < 30000)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
      Assert.True(done(), "timed out");
    }

    private PhotoMain Start()
    {
      main = new PhotoMain();
      main.Show();
      Application.DoEvents();
      return main;
    }

    private StereoProcessor Processor { get { return (StereoProcessor)Field(main, "processor"); } }
    private TextBox Output { get { return (TextBox)Field(main, "output"); } }

    private string MakeImage(string name, int w, int h, Func<int, int, Color> pixel)
    {
      string path = Path.Combine(dir, name);
      using (Bitmap b = new Bitmap(w, h))
      {
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
            b.SetPixel(x, y, pixel(x, y));
        b.Save(path, ImageFormat.Png);
      }
      return path;
    }

    private void LoadPair()
    {
      Assert.NotEqual(0, Processor.OpenImage(MakeImage("l.png", 40, 30, (x, y) => LeftColor), Side.Left));
      Assert.NotEqual(0, Processor.OpenImage(MakeImage("r.png", 40, 30, (x, y) => RightColor), Side.Right));
    }

    /// <summary>Presses the run button and waits until the merge has ended; gives the pixel at (x, 15).</summary>
    private Color Run(string outName, int x)
    {
      Output.Text = Path.Combine(dir, outName);
      Call(main, "RunMerge");
      Pump(() => Processor.Status != Status.Merging && !(bool)Field(main, "isMerging"));
      Pump(() => dialogs.Contains("CompleteMessage"));
      using (Bitmap b = new Bitmap(Output.Text))
        return b.GetPixel(x, 15);
    }

    private static void AssertColor(int r, int g, int b, Color c)
    {
      Assert.True(Math.Abs(c.R - r) <= 1 && Math.Abs(c.G - g) <= 1 && Math.Abs(c.B - b) <= 1, c + " is not " + r + "," + g + "," + b);
    }

    private static int Lum(Color c)
    {
      return (int)(0.299 * c.R + 0.587 * c.G + 0.114 * c.B + 0.5);
    }

    [Fact]
    public void FirstStartLoadsTheSamplePairAndListsTheAlgorithms()
    {
      Start();
      Assert.NotEqual(0, Processor.LeftImage);
      Assert.NotEqual(0, Processor.RightImage);
      Assert.True(((Button)Field(main, "runBtn")).Enabled);
      Assert.Equal(5, ((ComboBox)Field(main, "algComboBox")).Items.Count);
      Assert.Contains("3D Photo Maker", main.Text);
      Assert.DoesNotContain("WelcomeForm", dialogs);
    }

    [Fact]
    public void WelcomeScreenShowsUntilDontShowAgain()
    {
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
        key.DeleteValue(Configuration.DoNotShowWelcomeScreen);
      onDialog = f => ((CheckBox)Field(f, "dontShowCheckBox")).Checked = true;
      Start();
      Pump(() => dialogs.Count > 0);
      Assert.Equal(new[] { "WelcomeForm" }, dialogs);
      main.Close();
      dialogs.Clear();
      Start();
      Application.DoEvents();
      Assert.Empty(dialogs);
    }

    [Fact]
    public void EachAlgorithmFollowsItsRuleAndShowsPreviewAndCompleteDialog()
    {
      Start();
      LoadPair();
      Color l = LeftColor, r = RightColor;
      int[][] expected =
      {
        new int[] { (int)(0.7 * l.G + 0.3 * l.B + 0.5), r.G, r.B }, // optimized
        new int[] { l.R, r.G, r.B },                                // colored
        new int[] { Lum(l), Lum(r), Lum(r) },                       // gray
        new int[] { Lum(l), 0, Lum(r) },                            // dark
        new int[] { l.R, l.G, Lum(r) },                             // yellow/blue
      };
      ComboBox algorithms = (ComboBox)Field(main, "algComboBox");
      for (int i = 0; i < expected.Length; i++)
      {
        dialogs.Clear();
        algorithms.SelectedIndex = i;
        AssertColor(expected[i][0], expected[i][1], expected[i][2], Run("alg" + i + ".png", 20));
        Assert.Equal(new[] { "PreviewForm", "CompleteMessage" }, dialogs);
      }
    }

    [Fact]
    public void SingleImageModeMakesThePairFromOnePhoto()
    {
      Start();
      ((CheckBox)Field(main, "chkUseSingle")).Checked = true;
      Processor.OpenImage(MakeImage("one.png", 80, 30, (x, y) => Color.FromArgb(3 * x, 3 * x, 3 * x)), Side.Left);
      Assert.True(Processor.Ready());
      ((ComboBox)Field(main, "algComboBox")).SelectedIndex = 1;
      // The right view is the photo moved left by 1/40 of its width (2 pixels).
      AssertColor(30, 36, 36, Run("single.png", 10));
    }

    [Fact]
    public void SwapExchangesTheViews()
    {
      Start();
      LoadPair();
      ((ComboBox)Field(main, "algComboBox")).SelectedIndex = 1;
      Call(main, "SwapLeftRightImgs");
      AssertColor(RightColor.R, LeftColor.G, LeftColor.B, Run("swap.png", 20));
    }

    [Fact]
    public void OffsetMovesTheRightView()
    {
      Start();
      LoadPair();
      ((ComboBox)Field(main, "algComboBox")).SelectedIndex = 1;
      ((RadioButton)Field(main, "rRadioBtn")).Checked = true;
      ((NumericUpDown)Field(main, "numericOffsetX")).Value = 10;
      AssertColor(LeftColor.R, 0, 0, Run("offset.png", 5));
      AssertColor(LeftColor.R, RightColor.G, RightColor.B, Run("offset2.png", 15));
    }

    [Fact]
    public void MissingSourceGivesTheLoadErrorStatus()
    {
      Start();
      Assert.Equal(0, Processor.OpenImage(Path.Combine(dir, "missing.png"), Side.Left));
      Assert.Equal(Status.LoadError, Processor.Status);
      Assert.NotEqual(Processor.GetStatusMsg(), new StereoProcessor().GetStatusMsg());
    }

    [Fact]
    public void StopGivesTheCancelledStatusAndNoFile()
    {
      Start();
      string big = Path.Combine(dir, "big.png");
      using (Bitmap b = new Bitmap(2400, 1800))
        b.Save(big, ImageFormat.Png);
      Processor.OpenImage(big, Side.Left);
      Processor.OpenImage(big, Side.Right);
      Output.Text = Path.Combine(dir, "stopped.png");
      Call(main, "RunMerge");
      Call(main, "RunMerge");
      Pump(() => Processor.Status != Status.Merging && !(bool)Field(main, "isMerging"));
      Pump(() => dialogs.Count > 0);
      Assert.Equal(Status.Cancelled, Processor.Status);
      Assert.DoesNotContain("CompleteMessage", dialogs);
      Assert.False(File.Exists(Output.Text));
    }

    [Fact]
    public void StopThenMakeAtOnceWritesOnlyTheLastRunsFile()
    {
      Start();
      foreach (Side side in new[] { Side.Left, Side.Right })
        using (Bitmap b = new Bitmap(2400, 1800))
        {
          using (Graphics g = Graphics.FromImage(b))
            g.Clear(side == Side.Left ? LeftColor : RightColor);
          Processor.OpenImage(b, side);
        }
      ComboBox algorithms = (ComboBox)Field(main, "algComboBox");
      algorithms.SelectedIndex = 3;
      Output.Text = Path.Combine(dir, "first.png");
      Call(main, "RunMerge");
      Call(main, "RunMerge");
      algorithms.SelectedIndex = 1;
      AssertColor(LeftColor.R, RightColor.G, RightColor.B, Run("second.png", 20));
      Assert.Equal(new[] { "PreviewForm", "CompleteMessage" }, dialogs);
      Assert.Equal(new[] { Output.Text }, Directory.GetFiles(dir));
    }

    [Fact]
    public void UnwritableOutputGivesTheCreateResultStatus()
    {
      Start();
      LoadPair();
      File.WriteAllText(Path.Combine(dir, "file"), "");
      string shown = null;
      onDialog = f => shown = (string)Field(f, "msgbox_text");
      Output.Text = Path.Combine(dir, "file", "out.png");
      Call(main, "RunMerge");
      Pump(() => shown != null);
      Assert.Equal(Status.CreateResultError, Processor.Status);
      Assert.Equal(Processor.GetStatusMsg(), shown);
      Assert.DoesNotContain("CompleteMessage", dialogs);
    }

    [Fact]
    public void ExistingOutputNameGetsAnIndex()
    {
      Start();
      LoadPair();
      File.WriteAllText(Path.Combine(dir, "out.png"), "");
      Run("out.png", 0);
      Assert.Equal(Path.Combine(dir, "out_1.png"), Output.Text);
    }

    [Fact]
    public void SettingsPersistAcrossStarts()
    {
      Start();
      ((CheckBox)Field(main, "chkShowPreview")).Checked = false;
      ((CheckBox)Field(main, "chkUseSingle")).Checked = true;
      Output.Text = Path.Combine(dir, "kept.jpg");
      onDialog = f => ((CheckBox)Field(f, "useMulticoreCheckBox")).Checked = false;
      Call(main, "optionsBtn_Click");
      Assert.Equal(new[] { "OptionsForm" }, dialogs);
      main.Close();

      Start();
      Assert.False(((CheckBox)Field(main, "chkShowPreview")).Checked);
      Assert.True(((CheckBox)Field(main, "chkUseSingle")).Checked);
      Assert.Equal(Path.Combine(dir, "kept.jpg"), Output.Text);
      Assert.False(((Configuration)Field(main, "conf")).ConfigHolder.GetBool(Configuration.UseMultiCore));
      Assert.Equal(0, Processor.LeftImage); // the sample pair is loaded at the first start only
    }
  }
}
