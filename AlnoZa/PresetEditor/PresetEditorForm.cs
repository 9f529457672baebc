using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;

namespace AlnoZa.PresetEditor
{
  /// <summary>The preset editor: the presets in a list, the chosen one's settings in fields; New copies it, Delete
  /// removes it; OK checks the ffmpeg format and codecs named in Options against those the converter supports.</summary>
  public class PresetEditorForm : LocalizableForm, IPresetEditor
  {
    private static readonly FieldInfo[] Fields = typeof(Preset).GetFields();
    private readonly ListBox presetList = new ListBox();
    private readonly TextBox[] boxes = new TextBox[Fields.Length];
    private List<Preset> working;
    private PropsProvider props;
    private int shown = -1;

    public PresetEditorForm()
    {
      Text = "Presets";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(640, 56 + 26 * Fields.Length);
      presetList.SetBounds(10, 10, 230, ClientSize.Height - 56);
      presetList.SelectedIndexChanged += delegate { ShowPreset(presetList.SelectedIndex); };
      Controls.Add(presetList);
      for (int i = 0; i < Fields.Length; i++)
      {
        Controls.Add(new Label { Text = Fields[i].Name + ":", Bounds = new Rectangle(250, 13 + 26 * i, 120, 20) });
        boxes[i] = new TextBox { Name = Fields[i].Name, Bounds = new Rectangle(370, 10 + 26 * i, 260, 22) };
        Controls.Add(boxes[i]);
      }
      int y = ClientSize.Height - 36;
      Button add = new Button { Text = "New", Bounds = new Rectangle(10, y, 70, 26) };
      add.Click += delegate { AddCopy(); };
      Button delete = new Button { Text = "Delete", Bounds = new Rectangle(86, y, 70, 26) };
      delete.Click += delegate { DeleteShown(); };
      Button ok = new Button { Text = "OK", Bounds = new Rectangle(444, y, 90, 26) };
      ok.Click += OnOkClick;
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(540, y, 90, 26) };
      AcceptButton = ok;
      CancelButton = cancel;
      Controls.AddRange(new Control[] { add, delete, ok, cancel });
    }

    public string SupportedFormatsKey { get { return "SupportedFormats"; } }
    public string SupportedCodecsKey { get { return "SupportedCodecs"; } }
    public string ConvertersMapKey { get { return "ConvertersMap"; } }
    public string VideoExtensionsKey { get { return "VideoExtensions"; } }
    public object FormatList_PN { get { return SupportedFormatsKey; } }
    public object CodecList_PN { get { return SupportedCodecsKey; } }
    public object AppExtender_PN { get { return ConvertersMapKey; } }
    public object VideoExtensioList_PN { get { return VideoExtensionsKey; } }

    public PresetCollection Presets { get; set; }

    public void Init(PresetCollection presets)
    {
      Presets = presets;
    }

    public PresetCollection GetPresetCollection()
    {
      return Presets;
    }

    /// <summary>Edits copies of the presets, the given one shown first. On OK, Presets is a new collection of the
    /// edited presets (same file), selected is the one shown last, and true is returned.</summary>
    public bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset selected)
    {
      this.props = props;
      working = Presets.Presets.ConvertAll(Copy);
      shown = -1;
      FillList(Math.Max(0, Presets.Presets.IndexOf(preset)));
      selected = null;
      if (ShowDialog(owner) != DialogResult.OK)
        return false;
      PresetCollection edited = new PresetCollection { Presets = working, FileName = Presets.FileName, DefaultCategory = Presets.DefaultCategory };
      foreach (Preset p in working)
        if (!edited.Categories.Contains(p.Category))
          edited.Categories.Add(p.Category);
      if (!edited.Categories.Contains(edited.DefaultCategory) && edited.Categories.Count > 0)
        edited.DefaultCategory = edited.Categories[0];
      Presets = edited;
      selected = shown >= 0 ? working[shown] : null;
      return true;
    }

    private static Preset Copy(Preset preset)
    {
      Preset copy = new Preset();
      foreach (FieldInfo field in Fields)
        field.SetValue(copy, field.GetValue(preset));
      return copy;
    }

    private void FillList(int select)
    {
      presetList.Items.Clear();
      foreach (Preset p in working)
        presetList.Items.Add(p.Category + ": " + p.Name);
      shown = -1;
      presetList.SelectedIndex = Math.Min(select, working.Count - 1);
    }

    /// <summary>Keeps the fields of the preset shown (false, with a message, when a number is wrong), then shows another.</summary>
    private bool ShowPreset(int index)
    {
      if (shown >= 0 && shown < working.Count)
      {
        foreach (TextBox box in boxes)
        {
          FieldInfo field = typeof(Preset).GetField(box.Name);
          try
          {
            field.SetValue(working[shown], field.FieldType == typeof(string) ? box.Text : Convert.ChangeType(box.Text.Length == 0 ? "0" : box.Text, field.FieldType, CultureInfo.InvariantCulture));
          }
          catch (FormatException)
          {
            MessageBox.Show(this, field.Name + ": \"" + box.Text + "\" is not a number.", Text);
            presetList.SelectedIndex = shown;
            return false;
          }
        }
        presetList.Items[shown] = working[shown].Category + ": " + working[shown].Name;
      }
      shown = index;
      for (int i = 0; i < boxes.Length; i++)
        boxes[i].Text = index < 0 ? "" : Convert.ToString(Fields[i].GetValue(working[index]), CultureInfo.InvariantCulture);
      return true;
    }

    private void AddCopy()
    {
      if (shown < 0 || !ShowPreset(shown))
        return;
      Preset copy = Copy(working[shown]);
      copy.Name += " (2)";
      working.Insert(shown + 1, copy);
      FillList(shown + 1);
    }

    private void DeleteShown()
    {
      if (shown < 0 || working.Count < 2)
        return;
      int index = shown;
      working.RemoveAt(index);
      shown = -1;
      FillList(Math.Min(index, working.Count - 1));
    }

    private void OnOkClick(object sender, EventArgs e)
    {
      if (!ShowPreset(shown))
        return;
      foreach (Preset p in working)
      {
        string problem = CheckOptions(p.Options);
        if (problem != null)
        {
          MessageBox.Show(this, p.Name + ": " + problem, Text);
          return;
        }
      }
      DialogResult = DialogResult.OK;
    }

    /// <summary>Null when the format (-f) and codecs (-c:v, -c:a) in the options are ones the converter supports.</summary>
    private string CheckOptions(string options)
    {
      string[] t = (options ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i + 1 < t.Length; i++)
      {
        List<string> known = props == null ? null : props[t[i] == "-f" ? SupportedFormatsKey : SupportedCodecsKey] as List<string>;
        bool codec = t[i] == "-c:v" || t[i] == "-c:a";
        if ((t[i] == "-f" || (codec && t[i + 1] != "copy")) && known != null && known.Count > 0 && !known.Contains(t[i + 1]))
          return "the converter does not support \"" + t[i + 1] + "\".";
      }
      return null;
    }
  }
}
