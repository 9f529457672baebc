/*
 * Declares entry points in the native 3danaglyph.dll that build an anaglyph from one or two source
 * paths into a destination path, reporting progress through a Cdecl delegate carried inside a
 * struct.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Free3DPhotoMaker
{
    public class C3danaglyph
    {
        [DllImport("3danaglyph.dll", EntryPoint = "Make3DAnaglyph", ExactSpelling = true)]
        public static extern int Make3DAnaglyph(string src, string dst, ProcessCallback callback, int opt);
        /// <summary>
        /// Takes two separate source images instead of the single source used above.
        /// </summary>
        [DllImport("3danaglyph.dll", EntryPoint = "Make3DAnaglyphPair", ExactSpelling = true)]
        public static extern int Make3DAnaglyphPair(string src1,string src2, string dst, ProcessCallback callback, int opt);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void progressHandler(int progress);

        public struct ProcessCallback
        {
            public event progressHandler progress_EventHandler;
        }
    }
}
