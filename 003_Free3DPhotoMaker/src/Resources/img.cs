using System.Drawing;
using System.Resources;

namespace Free3DPhotoMaker.Resources
{
  /// <summary>The sample photo pair that the first start loads (img.resx).</summary>
  internal static class img
  {
    private static readonly ResourceManager manager = new ResourceManager(typeof(img));

    internal static Bitmap LeftImg { get { return (Bitmap)manager.GetObject("LeftImg"); } }
    internal static Bitmap RightImg { get { return (Bitmap)manager.GetObject("RightImg"); } }
  }
}
