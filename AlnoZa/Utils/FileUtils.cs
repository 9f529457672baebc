using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace AlnoZa.Utils
{
  public static class FileUtils
  {
    /// <summary>The name itself when no such file exists, else the name with the first free index:
    /// "a.jpg" gives "a_1.jpg", "a_1.jpg" gives "a_2.jpg" when that one exists too.</summary>
    public static string AppendIndexToFileName(string fileName)
    {
      if (!File.Exists(fileName))
        return fileName;
      string ext = Path.GetExtension(fileName);
      string stem = Regex.Replace(fileName.Substring(0, fileName.Length - ext.Length), @"_\d+$", "");
      string candidate;
      int index = 1;
      while (File.Exists(candidate = stem + "_" + index + ext))
        index++;
      return candidate;
    }

    /// <summary>A name with the characters that no file name may hold replaced by '_'.</summary>
    public static string MakeSafeName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return string.Empty;
      char[] chars = name.ToCharArray();
      for (int i = 0; i < chars.Length; i++)
        if (Array.IndexOf(Path.GetInvalidFileNameChars(), chars[i]) >= 0 || "\\/:*?\"<>|".IndexOf(chars[i]) >= 0)
          chars[i] = '_';
      return new string(chars).Trim();
    }

    /// <summary>Makes the folder (with its parents); when that fails, makes the alternate one instead and
    /// gives false.</summary>
    public static bool CreateDirectoryWithAlternate(string path, string alternate)
    {
      try
      {
        Directory.CreateDirectory(path);
        return true;
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
      {
        try { Directory.CreateDirectory(alternate); }
        catch (Exception e2) when (e2 is IOException || e2 is UnauthorizedAccessException || e2 is ArgumentException) { }
        return false;
      }
    }

    /// <summary>Opens a folder in the desktop's file manager.</summary>
    public static void OpenDirectory(string path)
    {
      if (!Directory.Exists(path))
        return;
      try
      {
        Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : "explorer.exe", "\"" + path + "\"");
      }
      catch (Exception)
      {
      }
    }

    /// <summary>True when the folder exists or can be made and written to; else the reason in error.</summary>
    public static bool CheckOutputFolder(string path, out string error)
    {
      error = string.Empty;
      try
      {
        if (string.IsNullOrEmpty(path))
          throw new ArgumentException("The output folder is empty.");
        Directory.CreateDirectory(path);
        string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
        File.WriteAllText(probe, string.Empty);
        File.Delete(probe);
        return true;
      }
      catch (Exception e)
      {
        error = e.Message;
        return false;
      }
    }
  }
}
