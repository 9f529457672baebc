/*
 * Sets, once before Main is first used, the stored setting names for the playlist option, last
 * output folder, preset and category.
 */
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.VideoUtils;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;

using AlnoZa.Resources;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        static Main()
        {
            // Only this key carries the Controller.UI_EN prefix; the other three are fixed names.
            iTunesPlaylistEnabled_PN = (string)Controller.UI_EN + "iTunesPlaylistEnabled";
            LastOutputFolder_PN = "LastOutputFolder";
            LastPresetIndex_PN = "LastPresetIndex";
            LastCategoryIndex_PN = "LastCategoryIndex";
        }
    }
}
