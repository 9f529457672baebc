/*
 * Sets the fixed key names under which saved settings are stored, once, before the first instance
 * of Main is created or any of its static members is used.
 */
using System.Resources;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
    public sealed partial class Main : AlnoZa.AppFx.DvsMain
    {

        // properities names
        #region properities names

        static Main()
        {
            // Only this key gets the Controller.UI_EN prefix; the other three are plain strings.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + "iTunesPlaylist_Enabled";
            LastPresetIndex_PN = "LastUsedTargetIndex";
            LastOutputFolder_PN = "LastOutputFolder";
            // The stored text differs from the field name here and for the preset key, so keep it
            // as is.
            LastCategoryIndex_PN = "LastEditedCategoryIndex";
        }

        #endregion
    }
}
