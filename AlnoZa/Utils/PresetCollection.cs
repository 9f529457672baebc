using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace AlnoZa.Utils
{
  /// <summary>The converter's presets and their categories, kept in an XML file: a &lt;Presets DefaultCategory=".."&gt;
  /// root holding one &lt;Preset&gt; element a preset, its attributes named like Preset's fields (a missing one is 0 or
  /// empty). The categories are the presets' categories in the order they first appear.</summary>
  public class PresetCollection
  {
    public List<string> Categories = new List<string>();
    public List<Preset> Presets = new List<Preset>();
    public string DefaultCategory;
    public string FileName;

    /// <summary>Reads the file; throws when it is missing or is not a presets file.</summary>
    public void Load(string fileName)
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(fileName);
      if (doc.DocumentElement.Name != "Presets")
        throw new XmlException("Not a presets file: " + fileName);
      List<Preset> presets = new List<Preset>();
      foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("Preset"))
      {
        Preset preset = new Preset();
        foreach (FieldInfo field in typeof(Preset).GetFields())
        {
          string text = element.GetAttribute(field.Name);
          if (field.FieldType == typeof(string))
            field.SetValue(preset, text);
          else if (text.Length > 0)
            field.SetValue(preset, System.Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
        }
        presets.Add(preset);
      }
      Presets = presets;
      Categories = new List<string>();
      foreach (Preset preset in Presets)
        if (!Categories.Contains(preset.Category))
          Categories.Add(preset.Category);
      DefaultCategory = doc.DocumentElement.GetAttribute("DefaultCategory");
      FileName = fileName;
    }

    public void Save()
    {
      Save(FileName);
    }

    public void Save(string fileName)
    {
      XmlDocument doc = new XmlDocument();
      XmlElement root = doc.CreateElement("Presets");
      root.SetAttribute("DefaultCategory", DefaultCategory ?? "");
      doc.AppendChild(root);
      foreach (Preset preset in Presets)
      {
        XmlElement element = doc.CreateElement("Preset");
        foreach (FieldInfo field in typeof(Preset).GetFields())
          element.SetAttribute(field.Name, System.Convert.ToString(field.GetValue(preset), CultureInfo.InvariantCulture));
        root.AppendChild(element);
      }
      doc.Save(fileName);
      FileName = fileName;
    }
  }
}
