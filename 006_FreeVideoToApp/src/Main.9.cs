/*
 * Sets the static preference key names used by the main form, copying three from PreferencesTable
 * and building the playlist key from two parts.
 */
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.Controls;
using AlnoZa.Resources;
using AlnoZa.AVConverter;
using AlnoZa.PresetEditor;
using AlnoZa.Classes;
using AlnoZa.PresetNS;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        #region Preferences names
        /// <summary>
        /// Runs once, before Main's static members are first used, so the key names are set before
        /// anything reads them.
        /// </summary>
        static Main()
        {
            // The playlist key is the string form of Controller.UI_EN followed by
            // PreferencesTable.iTunesPlaylist, so it differs from the plain table entry.
            iTunesPlaylistEnabled_PN = (string)Controller.UI_EN + PreferencesTable.iTunesPlaylist;
            LastOutputFolder_PN = PreferencesTable.LastOutputFolder;
            LastPresetIndex_PN = PreferencesTable.LastPresetIndex;
            LastCategoryIndex_PN = PreferencesTable.LastCategoryIndex;
        }
        #endregion
    }
}
