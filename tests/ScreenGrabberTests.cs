using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using ScreenGrabberCtrl;
using Xunit;
using Media = ScreenGrabberCtrl.ScreenGrabber.CaptureMediaType;
using Target = ScreenGrabberCtrl.ScreenGrabber.CaptureObjectType;

namespace Tests
{
  /// <summary>002: the screen grabber as a caller uses it, on the Xvfb screen; the pointer is driven by xdotool.</summary>
  public class ScreenGrabberTests : IDisposable
  {
    private static readonly Color Paint = Color.FromArgb(40, 160, 220);
    private readonly string dir = Path.Combine(Path.GetTempPath(), "grabber-tests-" + Guid.NewGuid().ToString("N"));
    private readonly ScreenGrabber grabber = new ScreenGrabber(new TraceLogWriter());
    private Bitmap media;
    private Rectangle? area;
    private bool cancelled;
    private Form shown;

    public ScreenGrabberTests()
    {
      Directory.CreateDirectory(dir);
      grabber.MediaReady += (s, e) => media = e.BmpImage;
      grabber.Initialized += (a, c) => { area = a; cancelled = c; };
      grabber.DelayBeforeCapture = 200;
    }

    public void Dispose()
    {
      shown?.Dispose();
      Pump(() => false, 100);
      Directory.Delete(dir, true);
    }

    [Fact]
    public void FullScreenSnapshotHoldsTheWindowAndIsSavedByExtension()
    {
      ShowWindow(new Rectangle(200, 150, 160, 120));
      foreach (var (ext, format) in new[] { ("png", ImageFormat.Png), ("bmp", ImageFormat.Bmp), ("jpg", ImageFormat.Jpeg) })
      {
        string file = Path.Combine(dir, "screen." + ext);
        Stopwatch watch = Stopwatch.StartNew();
        grabber.Init(Target.Screen, Media.SnapShot, true, file);
        Assert.True(watch.ElapsedMilliseconds >= 200, "waits DelayBeforeCapture");
        Assert.Equal(Screen.PrimaryScreen.Bounds.Size, media.Size);
        Assert.Equal(Paint.ToArgb(), media.GetPixel(280, 210).ToArgb());
        using (Bitmap saved = new Bitmap(file))
        {
          Assert.Equal(format.Guid, saved.RawFormat.Guid);
          Color c = saved.GetPixel(280, 210);
          Assert.True(Math.Abs(c.R - Paint.R) + Math.Abs(c.G - Paint.G) + Math.Abs(c.B - Paint.B) < 30, c.ToString());
        }
      }
    }

    [Fact]
    public void RegionSnapshotHasTheDraggedRectanglesSizeAndIsSaved()
    {
      string file = Path.Combine(dir, "region.png");
      grabber.Init(Target.Region, Media.SnapShot, true, file);
      Pump(() => false, 700);
      Xdotool("mousemove 300 200 mousedown 1 sleep 0.2 mousemove 400 260 sleep 0.2 mousemove 459 279 sleep 0.2 mouseup 1");
      Assert.True(Pump(() => media != null, 8000), "MediaReady after the drag");
      Assert.Equal(new Rectangle(300, 200, 160, 80), area);
      Assert.Equal(new Size(160, 80), media.Size);
      using (Bitmap saved = new Bitmap(file))
        Assert.Equal(new Size(160, 80), saved.Size);
    }

    [Fact]
    public void WindowPickedByClickBeforeLaunchIsCaptured()
    {
      Rectangle bounds = new Rectangle(500, 300, 200, 100);
      ShowWindow(bounds);
      Xdotool("mousemove 600 350");
      string file = Path.Combine(dir, "window.png");
      grabber.Init(Target.Window, Media.SnapShot, false, file);
      Pump(() => false, 800);
      Xdotool("click 1");
      Assert.True(Pump(() => area != null, 5000), "Initialized after the click");
      Assert.False(cancelled);
      Assert.Equal(bounds, area);
      Assert.Null(media);
      grabber.Launch();
      Assert.Equal(bounds.Size, media.Size);
      Assert.Equal(Paint.ToArgb(), media.GetPixel(5, 5).ToArgb());
      Assert.True(File.Exists(file));
    }

    [Fact]
    public void EscapeCancelsThePick()
    {
      grabber.Init(Target.Window, Media.SnapShot, true, Path.Combine(dir, "none.png"));
      Pump(() => false, 500);
      Xdotool("keydown Escape sleep 0.3 keyup Escape");
      Assert.True(Pump(() => area != null, 5000), "Initialized after Esc");
      Assert.True(cancelled);
      Assert.Null(media);
    }

    [Fact]
    public void ObjectPickCapturesTheInnermostWindowUnderTheClick()
    {
      ShowWindow(new Rectangle(200, 150, 160, 120));
      shown.Controls.Add(new Panel { Bounds = new Rectangle(20, 10, 80, 50), BackColor = Color.Red });
      Pump(() => false, 300);
      Xdotool("mousemove 250 180");
      grabber.Init(Target.Object, Media.SnapShot, true, Path.Combine(dir, "object.png"));
      Pump(() => false, 500);
      Xdotool("click 1");
      Assert.True(Pump(() => media != null, 5000), "MediaReady after the click");
      Assert.Equal(new Rectangle(220, 160, 80, 50), area);
      Assert.Equal(new Size(80, 50), media.Size);
      Assert.Equal(Color.Red.ToArgb(), media.GetPixel(40, 25).ToArgb());
    }

    [Fact]
    public void VideoIsAnAviWithThePatchedFrameRateAndTheChosenCodec()
    {
      string file = Path.Combine(dir, "video.avi");
      grabber.CodecType = FourCC("vids");
      grabber.Codec = FourCC("XVID");
      grabber.Init(Target.Screen, Media.Video, true, file);
      Pump(() => false, 2000);
      grabber.StopCapture();
      byte[] header = File.ReadAllBytes(file);
      int scale = BitConverter.ToInt32(header, 128), rate = BitConverter.ToInt32(header, 132);
      Assert.Equal(1, scale);
      Assert.True(rate > 0);
      string[] probe = Probe(file);
      Assert.Equal("mpeg4", probe[0]);
      Assert.Equal("XVID", probe[1]);
      Assert.Equal(rate + "/1", probe[2]);
    }

    [Fact]
    public void PauseLeavesItsFramesOut()
    {
      string file = Path.Combine(dir, "paused.avi");
      ShowWindow(new Rectangle(300, 300, 240, 160));
      Xdotool("mousemove 400 380");
      grabber.Initialized += (a, c) => grabber.FramesPerSecond = 5; // below what the timer reaches
      grabber.Init(Target.Window, Media.Video, true, file);
      Pump(() => false, 500);
      Xdotool("click 1");
      Assert.True(Pump(() => area != null, 5000), "recording starts on the click");
      Pump(() => false, 1000);
      grabber.PauseCapture();
      Pump(() => false, 2000);
      grabber.PauseCapture();
      Pump(() => false, 1000);
      grabber.StopCapture();
      string[] probe = Probe(file);
      Assert.Equal("mjpeg", probe[0]);
      Assert.InRange(double.Parse(probe[3], System.Globalization.CultureInfo.InvariantCulture), 1.7, 2.4);
      Assert.InRange(int.Parse(probe[4]), 7, 13); // 2 s at 5 frames a second: no catching up on the pause after Resume
    }

    private void ShowWindow(Rectangle bounds)
    {
      shown = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = bounds, BackColor = Paint, TopMost = true };
      shown.Show();
      Pump(() => false, 700);
    }

    // runs the message loop (DoEvents never returns while the 1 ms frame timer is due)
    private static bool Pump(Func<bool> done, int ms)
    {
      Stopwatch watch = Stopwatch.StartNew();
      using (ApplicationContext loop = new ApplicationContext())
      using (System.Windows.Forms.Timer check = new System.Windows.Forms.Timer { Interval = 10 })
      {
        check.Tick += (s, e) => { if (done() || watch.ElapsedMilliseconds >= ms) { check.Stop(); loop.ExitThread(); } };
        check.Start();
        Application.Run(loop);
      }
      return done();
    }

    private static void Xdotool(string args)
    {
      using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
        Pump(() => p.HasExited, 10000);
    }

    // codec, codec tag, frame rate, duration, frame count of the first stream
    private static string[] Probe(string file)
    {
      ProcessStartInfo psi = new ProcessStartInfo("ffprobe", "-v error -select_streams v:0 -show_entries stream=codec_name,codec_tag_string,r_frame_rate,duration,nb_frames -of csv=p=0 \"" + file + "\"")
      { UseShellExecute = false, RedirectStandardOutput = true };
      using (Process p = Process.Start(psi))
      {
        string line = p.StandardOutput.ReadToEnd().Trim();
        p.WaitForExit();
        return line.Split(',');
      }
    }

    private static int FourCC(string s)
    {
      return BitConverter.ToInt32(System.Text.Encoding.ASCII.GetBytes(s), 0);
    }
  }
}
