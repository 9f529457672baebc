// Stand-in for the obfuscator's string runtime of the video converter (009_FreeVideoToApp): the
// obfuscator hid the program's strings behind ids. Nothing is decoded: each lookup returns a
// placeholder made from the id alone, "s" + id, the same for both lookup names.
namespace FreeVideoToApp.StringResources
{
    internal static class ImageResources
    {
        internal static string WYj6UUacr(int id)
        {
            return "s" + id;
        }

        internal static string GetString(int id)
        {
            return WYj6UUacr(id);
        }
    }
}
