// The preset editor that a converter asks its property manager for (implemented by PresetEditorForm).
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.PresetEditor
{
  public interface IPresetEditor
  {
    string SupportedFormatsKey { get; }
    string SupportedCodecsKey { get; }
    string ConvertersMapKey { get; }
    string VideoExtensionsKey { get; }
    object FormatList_PN { get; }
    object CodecList_PN { get; }
    object AppExtender_PN { get; }
    object VideoExtensioList_PN { get; }
    PresetCollection Presets { get; set; }
    Icon Icon { get; set; }
    void Init(PresetCollection presets);
    PresetCollection GetPresetCollection();
    bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset selected);
  }
}
