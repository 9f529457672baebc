using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace AlnoZa.Utils
{
  /// <summary>An output format: the picture and sound settings a video is made with.</summary>
  public class Preset
  {
    public int VideoWidth;
    public int VideoHeight;
    public double VideoFrameRate;
    public int VideoBitrate;
    public int AudioBitrate;
    public int AudioSampleRate;
    public int AudioChannels;
    public int VideoCodec;
    public int AudioCodec;
    public string Name;
    public string Category;
    public string Description;
    public string Extension;
    public string Options;

    /// <summary>An empty preset (no name, every setting 0: left to the converter).</summary>
    public Preset()
    {
    }

    public Preset(int videoWidth, int videoHeight, double videoFrameRate, int videoBitrate, int audioBitrate,
           int audioSampleRate, int audioChannels, int videoCodec, int audioCodec, string name,
           string category, string description, string extension, string options)
    {
      VideoWidth = videoWidth;
      VideoHeight = videoHeight;
      VideoFrameRate = videoFrameRate;
      VideoBitrate = videoBitrate;
      AudioBitrate = audioBitrate;
      AudioSampleRate = audioSampleRate;
      AudioChannels = audioChannels;
      VideoCodec = videoCodec;
      AudioCodec = audioCodec;
      Name = name;
      Category = category;
      Description = description;
      Extension = extension;
      Options = options;
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>Reads a presets file: one preset a line, fields separated by ';' in the constructor's
    /// order; empty lines and lines starting with '#' are skipped. A missing file gives no presets.</summary>
    public static List<Preset> LoadPresets(string path)
    {
      List<Preset> presets = new List<Preset>();
      if (!File.Exists(path))
        return presets;
      CultureInfo inv = CultureInfo.InvariantCulture;
      foreach (string line in File.ReadAllLines(path))
      {
        if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
          continue;
        string[] f = line.Split(';');
        if (f.Length < 14)
          continue;
        presets.Add(new Preset(int.Parse(f[0], inv), int.Parse(f[1], inv), double.Parse(f[2], inv), int.Parse(f[3], inv),
                    int.Parse(f[4], inv), int.Parse(f[5], inv), int.Parse(f[6], inv), int.Parse(f[7], inv),
                    int.Parse(f[8], inv), f[9].Trim(), f[10].Trim(), f[11].Trim(), f[12].Trim(), f[13].Trim()));
      }
      return presets;
    }
  }
}
