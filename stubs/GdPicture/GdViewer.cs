// Stand-in for the GdPicture viewer control (GdPicture.GdViewer) that 003 uses: it shows an image
// handle from GdPictureImaging with System.Drawing, scaled to fit and centred. Only the members 003
// sets are here; the display options it does not need are kept as plain properties.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GdPicture
{
  public enum DisplayQuality { DisplayQualityLow, DisplayQualityBicubic }
  public enum ViewerDocumentAlignment { DocumentAlignmentMiddleCenter }
  public enum ViewerDocumentPosition { DocumentPositionMiddleCenter }
  public enum MouseButton { MouseButtonLeft }
  public enum ViewerMouseMode { MouseModeDefault }
  public enum ViewerMouseWheelMode { MouseWheelModeZoom }
  public enum ViewerZoomMode { ZoomModeBestFit, ZoomModeFitToViewer }

  public class GdViewer : Control
  {
    private Bitmap image;

    public GdViewer()
    {
      SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
        | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
    }

    public bool AnimateGIF { get; set; }
    public bool ContinuousViewMode { get; set; }
    public DisplayQuality DisplayQuality { get; set; }
    public bool DisplayQualityAuto { get; set; }
    public ViewerDocumentAlignment DocumentAlignment { get; set; }
    public ViewerDocumentPosition DocumentPosition { get; set; }
    public bool EnableMenu { get; set; }
    public bool EnableMouseWheel { get; set; }
    public bool ForceScrollBars { get; set; }
    public bool ForceTemporaryModeForImage { get; set; }
    public bool ForceTemporaryModeForPDF { get; set; }
    public float Gamma { get; set; }
    public bool IgnoreDocumentResolution { get; set; }
    public bool KeepDocumentPosition { get; set; }
    public bool LockViewer { get; set; }
    public MouseButton MouseButtonForMouseMode { get; set; }
    public ViewerMouseMode MouseMode { get; set; }
    public ViewerMouseWheelMode MouseWheelMode { get; set; }
    public bool OptimizeDrawingSpeed { get; set; }
    public bool PdfDisplayFormField { get; set; }
    public bool PDFShowDialogForPassword { get; set; }
    public Color RectBorderColor { get; set; }
    public int RectBorderSize { get; set; }
    public bool RectIsEditable { get; set; }
    public bool RegionsAreEditable { get; set; }
    public bool ScrollBars { get; set; }
    public int ScrollLargeChange { get; set; }
    public int ScrollSmallChange { get; set; }
    public bool SilentMode { get; set; }
    public double Zoom { get; set; }
    public bool ZoomCenterAtMousePosition { get; set; }
    public ViewerZoomMode ZoomMode { get; set; }
    public int ZoomStep { get; set; }

    /// <summary>Shows a copy of the image behind the handle (an unknown handle clears the view).</summary>
    public void DisplayFromGdPictureImage(int imageId)
    {
      Bitmap src = GdPictureImaging.GetBitmapFromGdPictureImage(imageId);
      if (image != null)
        image.Dispose();
      image = src == null ? null : new Bitmap(src);
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (image == null || Width <= 0 || Height <= 0)
        return;
      float scale = Math.Min((float)ClientSize.Width / image.Width, (float)ClientSize.Height / image.Height);
      int w = Math.Max(1, (int)(image.Width * scale)), h = Math.Max(1, (int)(image.Height * scale));
      e.Graphics.InterpolationMode = DisplayQuality == DisplayQuality.DisplayQualityBicubic
        ? InterpolationMode.HighQualityBicubic : InterpolationMode.Bilinear;
      e.Graphics.DrawImage(image, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && image != null)
        image.Dispose();
      base.Dispose(disposing);
    }
  }
}
