using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AlnoZa.GarreVik;
using Xunit;

namespace Tests
{
  public class GarreVikTests
  {
    private static string TempFile(string text)
    {
      string path = Path.GetTempFileName();
      File.WriteAllText(path, text);
      return path;
    }

    // The number of sinks advised at the engine's connection point.
    private static int Connected(VideoDownloaderEngine engine)
    {
      object point = typeof(EngineConnectionPointContainer).GetField("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
      return (int)point.GetType().GetProperty("Count").GetValue(point);
    }

    [Fact]
    public void DownloaderEventsReachHandlersAndLastRemovalReleasesTheConnection()
    {
      string source = TempFile(new string('x', 100000)), target = Path.GetTempFileName();
      VideoDownloaderEngine engine = new VideoDownloaderEngine();
      CVideoDownloader downloader = engine;
      List<int> progress = new List<int>();
      int completes = 0;
      IGarreVik_Events_ProgressEventHandler onProgress = p => { lock (progress) progress.Add(p); };
      IGarreVik_Events_CompleteEventHandler onComplete = () => completes++;
      downloader.Progress += onProgress;
      downloader.Complete += onComplete;
      Assert.Equal(2, Connected(engine));

      downloader.Open(new Uri(source).AbsoluteUri);
      downloader.Save(target, 0);
      downloader.WaitForSaveEnd(-1);

      Assert.Equal(1, completes);
      Assert.Equal(100, progress[progress.Count - 1]);
      Assert.Equal(100000, new FileInfo(target).Length);
      downloader.Progress -= onProgress;
      Assert.Equal(1, Connected(engine));
      downloader.Complete -= onComplete;
      Assert.Equal(0, Connected(engine));
      downloader.Complete += onComplete;   // connects again after the release
      Assert.Equal(1, Connected(engine));
    }

    [Fact]
    public void PlaylistReportsProgressPerItemAndComplete()
    {
      string list = TempFile("http://127.0.0.1/watch?v=a\nhttp://127.0.0.1/watch?v=b\n");
      VideoPlaylist playlist = new VideoPlaylistEngine();
      List<int> progress = new List<int>();
      bool complete = false;
      playlist.Progress += p => progress.Add(p);
      playlist.Complete += () => complete = true;
      playlist.Open(new Uri(list).AbsoluteUri);
      playlist.WaitForOpenComplete();
      Assert.True(complete);
      Assert.Equal(new[] { 50, 100 }, progress);
    }
  }
}
