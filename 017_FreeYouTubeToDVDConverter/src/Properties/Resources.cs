using System.Drawing;
using System.Resources;

namespace FreeYouTubeToDVDConverter.Properties
{
    /// <summary>The program's images (blank placeholders: the art is not in the first commit).</summary>
    internal static class Resources
    {
        internal static readonly ResourceManager ResourceManager = new ResourceManager("FreeYouTubeToDVDConverter.Properties.Resources", typeof(Resources).Assembly);

        internal static Icon FormIcon => (Icon)ResourceManager.GetObject("FormIcon");
        internal static Bitmap bar_free => (Bitmap)ResourceManager.GetObject("bar_free");
        internal static Bitmap bar_overvolume => (Bitmap)ResourceManager.GetObject("bar_overvolume");
        internal static Bitmap videoFolder => (Bitmap)ResourceManager.GetObject("videoFolder");
        internal static Bitmap movieCurrent => (Bitmap)ResourceManager.GetObject("movieCurrent");
        internal static Bitmap movieError => (Bitmap)ResourceManager.GetObject("movieError");
        internal static Bitmap movieSuccess => (Bitmap)ResourceManager.GetObject("movieSuccess");
        internal static Bitmap Success => (Bitmap)ResourceManager.GetObject("Success");
        internal static Bitmap Error => (Bitmap)ResourceManager.GetObject("Error");
    }
}
