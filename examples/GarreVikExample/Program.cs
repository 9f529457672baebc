// Example for 001: downloads a URL or a local file through the engine and prints the Progress and
// Complete events as they reach it through the library's event provider and sink helpers; given only a
// playlist link or a list file (one URL a line), reads it through the playlist engine instead.
// Usage: mono GarreVikExample.exe <url or file> <output file>
//        mono GarreVikExample.exe <playlist url or list file>
using System;
using System.IO;
using AlnoZa.GarreVik;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 1 && args.Length != 2)
        {
            Console.WriteLine("usage: GarreVikExample <url or file> <output file> | <playlist url or list file>");
            return 2;
        }
        string url = File.Exists(args[0]) ? new Uri(Path.GetFullPath(args[0])).AbsoluteUri : args[0];
        if (args.Length == 1)
            return ReadPlaylist(url);
        CVideoDownloader downloader = new VideoDownloaderEngine();
        IGarreVik_Events_ProgressEventHandler progress = percent => Console.WriteLine("Progress " + percent + "%");
        IGarreVik_Events_CompleteEventHandler complete = () => Console.WriteLine("Complete");
        downloader.Progress += progress;
        downloader.Complete += complete;
        downloader.Open(url);
        downloader.Save(args[1], 0);
        downloader.WaitForSaveEnd(-1);
        downloader.Progress -= progress;
        downloader.Complete -= complete;
        uint error = downloader.GetLastErrorCode();
        Console.WriteLine(error == 0 ? "Saved " + args[1] : "Failed: " + downloader.GetLastErrorMessage());
        return error == 0 ? 0 : 1;
    }

    private static int ReadPlaylist(string url)
    {
        VideoPlaylist playlist = new VideoPlaylistEngine();
        _IVideoPlaylistEvents_ProgressEventHandler progress = percent => Console.WriteLine("Playlist Progress " + percent + "%");
        _IVideoPlaylistEvents_CompleteEventHandler complete = () => Console.WriteLine("Playlist Complete");
        playlist.Progress += progress;
        playlist.Complete += complete;
        playlist.Open(url);
        playlist.WaitForOpenComplete();
        playlist.Progress -= progress;
        playlist.Complete -= complete;
        int count = int.Parse(playlist.GetProperty("count"));
        for (uint i = 0; i < count; i++)
            Console.WriteLine(playlist.GetPropertyForPlaylistItem(i, "url"));
        uint error = playlist.GetLastErrorCode();
        Console.WriteLine(error == 0 ? count + " items" : "Failed: " + playlist.GetLastErrorMessage());
        return error == 0 ? 0 : 1;
    }
}
