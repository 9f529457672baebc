// Stand-in for the GdPicture imaging library's image handles: images are kept as System.Drawing
// bitmaps under integer ids (0 means "no image"), as the viewer and 003's StereoProcessor use them.
using System.Collections.Generic;
using System.Drawing;

namespace GdPicture
{
  public static class GdPictureImaging
  {
    private static readonly Dictionary<int, Bitmap> images = new Dictionary<int, Bitmap>();
    private static int lastId;

    public static int CreateGdPictureImageFromBitmap(Bitmap bmp)
    {
      lock (images)
      {
        images[++lastId] = bmp;
        return lastId;
      }
    }

    public static Bitmap GetBitmapFromGdPictureImage(int id)
    {
      lock (images)
      {
        Bitmap bmp;
        return images.TryGetValue(id, out bmp) ? bmp : null;
      }
    }

    public static void ReleaseGdPictureImage(int id)
    {
      lock (images)
      {
        Bitmap bmp;
        if (images.TryGetValue(id, out bmp))
        {
          images.Remove(id);
          bmp.Dispose();
        }
      }
    }
  }
}
