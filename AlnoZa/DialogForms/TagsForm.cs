using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
  /// <summary>Edits the tags (title, artist, album, year, track, genre, comment) of the listed items; they are
  /// written into the outputs that can hold tags.</summary>
  public class TagsForm : LocalizableForm
  {
    private static readonly string[] Names = { "Title", "Artist", "Album", "Year", "Track", "Genre", "Comment" };
    private readonly ILogWriter log;
    private readonly ListBox itemList = new ListBox();
    private readonly TextBox[] boxes = new TextBox[Names.Length];
    private List<string[]> values;
    private int shown = -1;

    public TagsForm(ILogWriter log)
    {
      this.log = log;
      Text = "Tags";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(520, 260);
      itemList.SetBounds(10, 10, 200, 200);
      itemList.SelectedIndexChanged += delegate { ShowItem(itemList.SelectedIndex); };
      Controls.Add(itemList);
      for (int i = 0; i < Names.Length; i++)
      {
        Controls.Add(new Label { Text = Names[i] + ":", Bounds = new Rectangle(220, 13 + 28 * i, 70, 20) });
        boxes[i] = new TextBox { Name = Names[i], Bounds = new Rectangle(290, 10 + 28 * i, 220, 22) };
        Controls.Add(boxes[i]);
      }
      Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(324, 222, 90, 26) };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(420, 222, 90, 26) };
      AcceptButton = ok;
      CancelButton = cancel;
      Controls.AddRange(new Control[] { ok, cancel });
    }

    /// <summary>Shows the items' tags; on OK they are stored in the items' infos and true is returned.</summary>
    public bool ShowModal(IWin32Window owner, IList<ConversionItem> items)
    {
      values = new List<string[]>();
      itemList.Items.Clear();
      shown = -1;
      foreach (ConversionItem item in items)
      {
        BasicInfo t = item.Info as BasicInfo ?? new BasicInfo();
        values.Add(new[] { t.TagTitle, t.TagArtist, t.TagAlbum, t.TagYear, t.TagTrack, t.TagGenreName, t.TagComment });
        itemList.Items.Add(Path.GetFileName(item.FileName));
      }
      if (items.Count > 0)
        itemList.SelectedIndex = 0;
      if (ShowDialog(owner) != DialogResult.OK)
        return false;
      ShowItem(-1);
      for (int i = 0; i < items.Count; i++)
      {
        BasicInfo t = items[i].Info as BasicInfo;
        if (t == null)
          items[i].Info = t = new ConversionInfo();
        string[] v = values[i];
        t.TagTitle = v[0]; t.TagArtist = v[1]; t.TagAlbum = v[2]; t.TagYear = v[3]; t.TagTrack = v[4]; t.TagGenreName = v[5]; t.TagComment = v[6];
      }
      if (log != null && log.IsTraceEnabled)
        log.Trace("Tags of " + items.Count + " items edited");
      return true;
    }

    /// <summary>Keeps the boxes' values for the item shown, then shows another (-1: none).</summary>
    private void ShowItem(int index)
    {
      if (shown >= 0)
        for (int i = 0; i < boxes.Length; i++)
          values[shown][i] = boxes[i].Text.Length == 0 ? null : boxes[i].Text;
      shown = index;
      for (int i = 0; i < boxes.Length; i++)
        boxes[i].Text = index < 0 ? "" : values[index][i] ?? "";
    }
  }
}
