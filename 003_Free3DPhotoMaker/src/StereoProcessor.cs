using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using AlnoZa.Utils;
using GdPicture;

namespace Free3DPhotoMaker
{
  /// <summary>Holds the left and right photos (as image ids), aligns them and merges them into an
  /// anaglyph with the native engine (C3danaglyph) on a worker thread.</summary>
  public class StereoProcessor
  {
    public enum ImageSide { Left, Right }

    /// <summary>The value is the engine's algorithm option.</summary>
    public enum StereoAlgorithm { Optimized, Colored, Gray, Dark, Yellow }

    /// <summary>The first six are the engine's return codes.</summary>
    public enum ProcessStatus { Merged, InvalidParams, LoadError, MemoryError, ProcessError, CreateResultError, Cancelled, None, Merging }

    public delegate void MergeProgressChangedDelegate(int mergedParts, int total);

    public class ImageSettings
    {
      public Point LeftOffset { get; set; }
      public Point RightOffset { get; set; }
      public int LeftAngle { get; set; }
      public int RightAngle { get; set; }
    }

    private readonly int[] images = new int[2];
    /// <summary>The run started last and the run stopped last (each run is its own token).</summary>
    private volatile object run, stoppedRun;

    public event MergeProgressChangedDelegate MergeProgressChanged;

    public StereoProcessor()
    {
      ImageSetts = new ImageSettings();
      Status = ProcessStatus.None;
    }

    public ImageSettings ImageSetts { get; private set; }
    public StereoAlgorithm Algorithm { get; set; }
    public bool UseSingle { get; set; }
    public ProcessStatus Status { get; private set; }
    public int LeftImage { get { return images[0]; } }
    public int RightImage { get { return images[1]; } }
    public int ResImage { get; private set; }
    public int TransparentMergedImage { get; private set; }
    public int Width { get { Bitmap b = Reference(); return b == null ? 0 : b.Width; } }
    public int Height { get { Bitmap b = Reference(); return b == null ? 0 : b.Height; } }

    private Bitmap Reference()
    {
      return GdPictureImaging.GetBitmapFromGdPictureImage(images[0] != 0 ? images[0] : images[1]);
    }

    /// <summary>Returns the new image id, or 0 (status LoadError) when the file cannot be read.</summary>
    public int OpenImage(string fileName, ImageSide side)
    {
      Bitmap bmp;
      try
      {
        using (Image img = Image.FromFile(fileName))
          bmp = new Bitmap(img);
      }
      catch (Exception)
      {
        Status = ProcessStatus.LoadError;
        return 0;
      }
      return SetImage(bmp, side);
    }

    public int OpenImage(Bitmap image, ImageSide side)
    {
      return SetImage(new Bitmap(image), side);
    }

    private int SetImage(Bitmap bmp, ImageSide side)
    {
      GdPictureImaging.ReleaseGdPictureImage(images[(int)side]);
      images[(int)side] = GdPictureImaging.CreateGdPictureImageFromBitmap(bmp);
      return images[(int)side];
    }

    public bool Ready()
    {
      return images[0] != 0 && (UseSingle || images[1] != 0);
    }

    public void Swap()
    {
      int left = images[0];
      images[0] = images[1];
      images[1] = left;
    }

    public void SetAvailableAlgorithms(PropsProvider holder)
    {
      holder.Set(Configuration.AvailableAlgorithms, new List<ComboBoxItem<StereoAlgorithm>>
      {
        new ComboBoxItem<StereoAlgorithm>(Properties.Resources.OptimizedAlg, StereoAlgorithm.Optimized),
        new ComboBoxItem<StereoAlgorithm>(Properties.Resources.ColoredAlg, StereoAlgorithm.Colored),
        new ComboBoxItem<StereoAlgorithm>(Properties.Resources.GrayAlg, StereoAlgorithm.Gray),
        new ComboBoxItem<StereoAlgorithm>(Properties.Resources.DarkAlg, StereoAlgorithm.Dark),
        new ComboBoxItem<StereoAlgorithm>(Properties.Resources.YellowAlg, StereoAlgorithm.Yellow),
      });
    }

    /// <summary>Both photos aligned by the settings, the right one half transparent over the left,
    /// fitted into width x height.</summary>
    public int MergeTransparentPreview(ImageSettings settings, int width, int height)
    {
      Bitmap canvas = new Bitmap(Math.Max(1, width), Math.Max(1, height));
      if (Width > 0)
      {
        float scale = Math.Min((float)canvas.Width / Width, (float)canvas.Height / Height);
        using (Graphics g = Graphics.FromImage(canvas))
        using (ImageAttributes half = new ImageAttributes())
        {
          half.SetColorMatrix(new ColorMatrix { Matrix33 = 0.5f });
          g.InterpolationMode = InterpolationMode.Bilinear;
          DrawAligned(g, images[0], settings.LeftOffset, settings.LeftAngle, scale, canvas.Width / 2, canvas.Height / 2, null);
          if (!UseSingle)
            DrawAligned(g, images[1], settings.RightOffset, settings.RightAngle, scale, canvas.Width / 2, canvas.Height / 2, half);
        }
      }
      GdPictureImaging.ReleaseGdPictureImage(TransparentMergedImage);
      TransparentMergedImage = GdPictureImaging.CreateGdPictureImageFromBitmap(canvas);
      return TransparentMergedImage;
    }

    private static void DrawAligned(Graphics g, int image, Point offset, int angle, float scale, int cx, int cy, ImageAttributes attr)
    {
      Bitmap img = GdPictureImaging.GetBitmapFromGdPictureImage(image);
      if (img == null)
        return;
      GraphicsState state = g.Save();
      g.TranslateTransform(cx + offset.X * scale, cy + offset.Y * scale);
      g.RotateTransform(angle);
      g.ScaleTransform(scale, scale);
      g.DrawImage(img, new Rectangle(-(img.Width / 2), -(img.Height / 2), img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
      g.Restore(state);
    }

    /// <summary>Starts merging; MergeProgressChanged reports progress and always ends with (100, 100).</summary>
    public void Merge()
    {
      object token = run = new object();
      Status = ProcessStatus.Merging;
      ImageSettings s = new ImageSettings { LeftOffset = ImageSetts.LeftOffset, RightOffset = ImageSetts.RightOffset, LeftAngle = ImageSetts.LeftAngle, RightAngle = ImageSetts.RightAngle };
      new Thread(() => RunMerge(token, s, Algorithm, UseSingle)) { IsBackground = true }.Start();
    }

    private void RunMerge(object token, ImageSettings s, StereoAlgorithm algorithm, bool single)
    {
      ProcessStatus status;
      string dir = Path.Combine(Path.GetTempPath(), "3dphoto-" + Guid.NewGuid().ToString("N"));
      try
      {
        Directory.CreateDirectory(dir);
        string left = Path.Combine(dir, "left.png"), right = Path.Combine(dir, "right.png"), result = Path.Combine(dir, "result.png");
        SaveAligned(images[0], s.LeftOffset, s.LeftAngle, left);
        C3danaglyph.progressHandler handler = progress => { if (!Stopped(token)) OnProgress(Math.Min(progress, 99), 100); };
        C3danaglyph.ProcessCallback callback = new C3danaglyph.ProcessCallback();
        callback.progress_EventHandler += handler;
        int rc;
        if (single)
          rc = C3danaglyph.Make3DAnaglyph(left, result, callback, (int)algorithm);
        else
        {
          SaveAligned(images[1], s.RightOffset, s.RightAngle, right);
          rc = C3danaglyph.Make3DAnaglyphPair(left, right, result, callback, (int)algorithm);
        }
        GC.KeepAlive(handler);
        status = Stopped(token) ? ProcessStatus.Cancelled : (ProcessStatus)rc;
        if (status == ProcessStatus.Merged)
        {
          using (Image img = Image.FromFile(result))
          {
            GdPictureImaging.ReleaseGdPictureImage(ResImage);
            ResImage = GdPictureImaging.CreateGdPictureImageFromBitmap(new Bitmap(img));
          }
        }
      }
      catch (Exception)
      {
        status = Stopped(token) ? ProcessStatus.Cancelled : ProcessStatus.ProcessError;
      }
      try { Directory.Delete(dir, true); } catch (IOException) { }
      if (run != token)
        return; // a newer run owns the status, the result and the progress
      Status = status;
      OnProgress(100, 100);
    }

    /// <summary>Writes the photo moved and turned by its settings on a canvas of the left photo's size.</summary>
    private void SaveAligned(int image, Point offset, int angle, string fileName)
    {
      using (Bitmap canvas = new Bitmap(Width, Height))
      {
        using (Graphics g = Graphics.FromImage(canvas))
        {
          g.Clear(Color.Black);
          g.InterpolationMode = angle == 0 ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBicubic;
          DrawAligned(g, image, offset, angle, 1f, Width / 2, Height / 2, null);
        }
        canvas.Save(fileName, ImageFormat.Png);
      }
    }

    private bool Stopped(object token)
    {
      return stoppedRun == token || run != token;
    }

    private void OnProgress(int mergedParts, int total)
    {
      MergeProgressChangedDelegate handler = MergeProgressChanged;
      if (handler != null)
        handler(mergedParts, total);
    }

    public void Stop()
    {
      stoppedRun = run;
    }

    public string GetStatusMsg()
    {
      switch (Status)
      {
        case ProcessStatus.Merged: return Properties.Resources.ErrOk;
        case ProcessStatus.InvalidParams: return Properties.Resources.ErrInvalidParams;
        case ProcessStatus.LoadError: return Properties.Resources.ErrLoadSource;
        case ProcessStatus.MemoryError: return Properties.Resources.ErrMemory;
        case ProcessStatus.CreateResultError: return Properties.Resources.ErrCreateResult;
        case ProcessStatus.Cancelled: return Properties.Resources.ErrCancel;
        default: return Properties.Resources.ErrProcess;
      }
    }

    /// <summary>Saves the merged image in the format its extension names (png when unknown); false and
    /// the status CreateResultError when the file cannot be written.</summary>
    public bool SaveToFile(string fileName)
    {
      Bitmap res = GdPictureImaging.GetBitmapFromGdPictureImage(ResImage);
      try
      {
        string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
        Directory.CreateDirectory(dir);
        string ext = Path.GetExtension(fileName).ToLowerInvariant();
        ImageFormat format = ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".bmp" ? ImageFormat.Bmp
          : ext == ".gif" ? ImageFormat.Gif : ext == ".tif" || ext == ".tiff" ? ImageFormat.Tiff : ImageFormat.Png;
        res.Save(fileName, format);
        return true;
      }
      catch (Exception)
      {
        Status = ProcessStatus.CreateResultError;
        return false;
      }
    }

    public void Clear()
    {
      Stop();
      foreach (int id in new[] { images[0], images[1], ResImage, TransparentMergedImage })
        GdPictureImaging.ReleaseGdPictureImage(id);
      images[0] = images[1] = ResImage = TransparentMergedImage = 0;
    }
  }
}
