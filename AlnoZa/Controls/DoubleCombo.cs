using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.Controls
{
  /// <summary>A drop-down list whose entries show two lines: a title and, smaller, a description.</summary>
  public class DoubleCombo : ComboBox
  {
    public bool DynamicItemHeight { get; set; }
    public Font Line1Font { get; set; }
    public Font Line2Font { get; set; }
    /// <summary>The height of one entry (and of the closed box's text) in pixels.</summary>
    public int PreciseHeight
    {
      get { return ItemHeight; }
      set { ItemHeight = value; }
    }

    public DoubleCombo()
    {
      DrawMode = DrawMode.OwnerDrawVariable;
      DropDownStyle = ComboBoxStyle.DropDownList;
      PreciseHeight = 30;
    }

    public void SetItems(IEnumerable<CustomListItem<CustomListItemRow>> items)
    {
      BeginUpdate();
      Items.Clear();
      foreach (CustomListItem<CustomListItemRow> item in items)
        Items.Add(item);
      EndUpdate();
    }

    /// <summary>The index of the entry standing for the object, or -1.</summary>
    public int IndexOf(object obj)
    {
      for (int i = 0; i < Items.Count; i++)
      {
        CustomListItem<CustomListItemRow> item = Items[i] as CustomListItem<CustomListItemRow>;
        if (item != null && Equals(item.Object, obj))
          return i;
      }
      return -1;
    }

    public void AdjustTheme()
    {
      Invalidate();
    }

    public void OnSystemThemeChanged(bool visualStylesEnabled)
    {
      Invalidate();
    }

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
      e.ItemHeight = PreciseHeight;
      base.OnMeasureItem(e);
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      e.DrawBackground();
      if (e.Index >= 0 && e.Index < Items.Count)
      {
        CustomListItem<CustomListItemRow> item = Items[e.Index] as CustomListItem<CustomListItemRow>;
        Font font1 = Line1Font ?? Font, font2 = Line2Font ?? Font;
        string line1 = item != null ? item.Row.Line1 : Items[e.Index].ToString();
        string line2 = item != null ? item.Row.Line2 : null;
        Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
        using (Brush brush = new SolidBrush(color))
        {
          e.Graphics.DrawString(line1, font1, brush, e.Bounds.Left + 2, e.Bounds.Top + 1);
          // The closed box is one line high: the description shows in the open list only.
          if (!string.IsNullOrEmpty(line2) && e.Bounds.Height >= font1.Height + font2.Height)
            e.Graphics.DrawString(line2, font2, brush, e.Bounds.Left + 2, e.Bounds.Top + 2 + font1.Height);
        }
      }
      e.DrawFocusRectangle();
      base.OnDrawItem(e);
    }
  }
}
