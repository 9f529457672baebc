/*
 * Assigns, once before Main is first used, the names for the last category, preset, output folder
 * and playlist setting.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using Microsoft.Win32;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.Utils.Parser;
using AlnoZa.VideoUtils;
using AlnoZa.AppFx;
using AlnoZa.AVConverter;

namespace FreeVideoToApp
{
    #region Main class

    public sealed partial class Main : DvsMain
    {
        static Main()
        {
            LastCategoryIndex_PN = "LastCategoryIndex";
            LastPresetIndex_PN = "LastPresetIndex";
            LastOutputFolder_PN = "LastOutputFolder";

            // Unlike the three names above, this one is built by prefixing Controller.UI_EN.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + "iTunesPlaylistEnabled";
        }
    }

    #endregion
}
