namespace AlnoZa.Utils
{
  /// <summary>A combo-box entry: the text shown and the value behind it.</summary>
  public class ComboBoxItem<T>
  {
    public ComboBoxItem(string text, T value)
    {
      Text = text;
      Value = value;
    }

    public string Text { get; private set; }
    public T Value { get; private set; }

    public override string ToString()
    {
      return Text;
    }
  }
}
