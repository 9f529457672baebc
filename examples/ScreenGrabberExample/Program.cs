using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using ScreenGrabberCtrl;

namespace ScreenGrabberExample
{
    // Takes a snapshot or records a video with ScreenGrabber and prints what it reports.
    //   ScreenGrabberExample.exe snap  screen|region|window|object <file.png|jpg|bmp> [--delay ms]
    //   ScreenGrabberExample.exe video screen|region|window|object <file.avi> [seconds] [--codec FOURCC]
    // A region is dragged with the mouse, a window or object is clicked; Esc cancels. A video pauses for one
    // second half-way through.
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3 || (args[0] != "snap" && args[0] != "video"))
            {
                Console.Error.WriteLine("usage: ScreenGrabberExample snap|video screen|region|window|object <file> [seconds] [--delay ms] [--codec FOURCC]");
                return 2;
            }
            bool video = args[0] == "video";
            ScreenGrabber.CaptureObjectType target = (ScreenGrabber.CaptureObjectType)Enum.Parse(typeof(ScreenGrabber.CaptureObjectType), args[1], true);
            string file = args[2];
            int seconds = args.Length > 3 && !args[3].StartsWith("--") ? int.Parse(args[3]) : 4;

            Trace.Listeners.Add(new ConsoleTraceListener(true));
            ScreenGrabber grabber = new ScreenGrabber(new TraceLogWriter());
            for (int i = 3; i + 1 < args.Length; i++)
            {
                if (args[i] == "--delay") grabber.DelayBeforeCapture = int.Parse(args[i + 1]);
                if (args[i] == "--codec") grabber.Codec = BitConverter.ToInt32(System.Text.Encoding.ASCII.GetBytes(args[i + 1].PadRight(4)), 0);
            }

            int exitCode = 1;
            grabber.MediaReady += (sender, e) =>
            {
                Console.WriteLine("MediaReady: {0} {1}x{2}", e.StringValue, e.BmpImage.Width, e.BmpImage.Height);
                exitCode = 0;
                Application.Exit();
            };
            grabber.Initialized += (area, cancelled) =>
            {
                Console.WriteLine("Initialized: {0} cancelled={1}", area, cancelled);
                if (cancelled || area.IsEmpty)
                    Application.Exit();
                else if (video)
                    Record(grabber, seconds, file, () => { exitCode = 0; Application.Exit(); });
            };

            Timer start = new Timer { Interval = 100 };
            start.Tick += (s, e) =>
            {
                start.Stop();
                Console.WriteLine("Init {0} {1}: {2}", target, video ? "video" : "snapshot", target == ScreenGrabber.CaptureObjectType.Region ? "drag a rectangle" :
                    target == ScreenGrabber.CaptureObjectType.Screen ? "capturing" : "click the " + target.ToString().ToLower());
                grabber.Init(target, video ? ScreenGrabber.CaptureMediaType.Video : ScreenGrabber.CaptureMediaType.SnapShot, true, file);
            };
            start.Start();
            Application.Run();
            return exitCode;
        }

        // pause half-way for a second, stop after the given recording time
        private static void Record(ScreenGrabber grabber, int seconds, string file, Action done)
        {
            int tick = 0;
            Timer t = new Timer { Interval = 500 };
            t.Tick += (s, e) =>
            {
                tick++;
                if (tick == seconds || tick == seconds + 2)
                {
                    grabber.PauseCapture();
                    Console.WriteLine(tick == seconds ? "Paused" : "Resumed");
                }
                else if (tick == seconds * 2 + 2)
                {
                    t.Stop();
                    grabber.StopCapture();
                    Console.WriteLine("Stopped: {0} (frames per second measured at start: {1})", file, grabber.FramesPerSecond);
                    done();
                }
            };
            t.Start();
        }
    }
}
