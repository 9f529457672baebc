using System.Collections.Generic;

namespace AlnoZa.Utils
{
  public static class GuiLib
  {
    /// <summary>Two-line list entries for presets: the name, then the description.</summary>
    public static List<CustomListItem<CustomListItemRow>> CreateCustomItemsList(IEnumerable<Preset> presets)
    {
      List<CustomListItem<CustomListItemRow>> items = new List<CustomListItem<CustomListItemRow>>();
      foreach (Preset preset in presets)
        items.Add(new CustomListItem<CustomListItemRow>(new CustomListItemRow(preset.Name, preset.Description), preset));
      return items;
    }
  }
}
