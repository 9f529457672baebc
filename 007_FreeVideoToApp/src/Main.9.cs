/*
 * Declares the names under which the main window's settings are stored, and fixes them once in a
 * static constructor so every part of the partial Main class reads the same keys.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AlnoZa.AppFx.DialogFormsLib.PresetManager;
using AlnoZa.AppFx.UIControlsLib.Presets;
using AlnoZa.AVConverterDrv;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.DialogForms.PresetEditor;
using AlnoZa.DialogForms.Settings;
using AlnoZa.DVDMetaDataLib;
using AlnoZa.Resources;
using AlnoZa.MEncoder;
using AlnoZa.PlatformSpec.Win;
using AlnoZa.Utils;
using AlnoZa.AppFx.LicenseLib;
using AlnoZa.VideoUtils;
using AlnoZa.VideoUtils.Converter;
using AlnoZa.VideoUtils.Converter.CommandExecutor;
using AlnoZa.VideoUtils.Conversion.Options;
using AlnoZa.AppFx;
using AlnoZa.AppFx.UIControlsLib.Presets.PresetPicker;
using AlnoZa.DialogForms.Main;
using AlnoZa.PresetEditor;
using AlnoZa.VideoUtils.Conversion;
using AlnoZa.VideoUtils.Conversion.Presets;
using AlnoZa.VideoUtils.Conversion.VideoTrack;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Unlike the other keys, this one is built at type initialization by prefixing
        /// Controller.UI_EN, so its full text depends on that value.
        /// </summary>
        public static readonly string iTunesPlaylistEnabled_PN;
        public static readonly string LastOutputFolder_PN;
        public static readonly string LastPresetIndex_PN;
        public static readonly string LastCategoryIndex_PN;
        
        /// <summary>
        /// The runtime runs this once, before the first access to a static member of Main, so the
        /// keys are assigned before other code reads them.
        /// </summary>
        static Main()
        {
            LastOutputFolder_PN = "LastOutputFolder";
            iTunesPlaylistEnabled_PN = Controller.UI_EN + "iTunesPlaylistEnabled";
            LastPresetIndex_PN = "LastPresetIndex";
            LastCategoryIndex_PN = "LastCategoryIndex";
        }
    }
}
