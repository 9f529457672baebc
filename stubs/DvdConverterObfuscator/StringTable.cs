// Stand-in for the obfuscator's runtime in 017: the hidden-string lookup returns a placeholder made from
// the id alone (no decoding), and the init call does nothing. Ids that the code shows must name one thing
// (a setting one place writes and another reads; a control's name and its resource key) give the
// placeholder of the first id of their group.
using System.Collections.Generic;

namespace StringTable
{
    internal static class StringLookup
    {
        private static readonly Dictionary<int, int> SameAs = new Dictionary<int, int>
        {
            // settings: OptionsForm writes / Main reads what OptionsForm reads
            { 6724, 6426 }, { 6794, 6466 }, { 2298, 6466 }, { 6764, 6492 }, { 2390, 6492 },
            { 6820, 6522 }, { 2206, 6522 }, { 2242, 6522 }, { 2324, 6522 }, { 2466, 6522 },
            { 6904, 6558 }, { 6856, 6558 }, { 2146, 6558 }, { 2186, 6558 }, { 6924, 6578 }, { 6876, 6578 },
            { 6952, 6606 }, { 6974, 6628 }, { 7004, 6658 }, { 7034, 6688 }, { 2360, 6688 },
            // settings within Main
            { 1846, 1460 }, { 1882, 1460 }, { 2006, 1926 }, { 2046, 1966 }, { 2086, 1966 },
            { 1692, 1608 }, { 1718, 1634 }, { 1776, 1634 }, { 2410, 2446 },
            // YouTubePlaylistForm: resource key of a control = its name
            { 9398, 9368 }, { 9458, 9428 }, { 9514, 9488 }, { 9566, 9540 }, { 9616, 9592 }, { 9670, 9640 },
            { 9734, 9700 }, { 9768, 9794 }, { 9820, 9842 }, { 9864, 9882 }, { 9900, 9922 }, { 9944, 9958 },
            { 9972, 9998 }, { 10024, 10110 },
        };

        internal static string fh(int id)
        {
            int first;
            return "s" + (SameAs.TryGetValue(id, out first) ? first : id);
        }
    }
}

namespace Shared
{
    internal static class AppCore
    {
        internal static void Initialize()
        {
        }
    }
}
