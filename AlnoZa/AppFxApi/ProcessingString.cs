using System.Drawing;
using AlnoZa.Resources;

namespace AlnoZa.AppFxApi
{
  /// <summary>One line of a progress window: text, colour, an optional icon and indent.</summary>
  public class ProcessingString
  {
    /// <summary>Lines whose text the window supplies: the "working" line and the success line.</summary>
    public enum StringKind
    {
      Text,
      InProgress,
      Success
    }

    public string Text { get; private set; }
    public Color Color { get; private set; }
    public Image Image { get; private set; }
    public string IconKey { get; private set; }
    public int Indent { get; private set; }
    public bool Bold { get; private set; }

    public ProcessingString(StringKind kind)
    {
      Text = kind == StringKind.Success ? CommonData.ProcessCompletedSuccessfully : kind == StringKind.InProgress ? "..." : "";
      Color = kind == StringKind.Success ? Color.Green : SystemColors.GrayText;
    }

    public ProcessingString(string text) : this(text, SystemColors.WindowText)
    {
    }

    public ProcessingString(string text, Color color) : this(text, color, false)
    {
    }

    public ProcessingString(string text, Color color, bool bold)
    {
      Text = text;
      Color = color;
      Bold = bold;
    }

    public ProcessingString(string text, Image image, string iconKey, Color color) : this(text, image, iconKey, color, 0)
    {
    }

    public ProcessingString(string text, Image image, string iconKey, Color color, int indent) : this(text, color, false)
    {
      Image = image;
      IconKey = iconKey;
      Indent = indent;
    }
  }
}
