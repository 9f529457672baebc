namespace AlnoZa.Utils
{
  /// <summary>A list entry: what it shows (Row) and the object it stands for.</summary>
  public class CustomListItem<T>
  {
    public CustomListItem(T row, object obj)
    {
      Row = row;
      Object = obj;
    }

    public T Row { get; private set; }
    public object Object { get; private set; }

    public override string ToString()
    {
      return Row.ToString();
    }
  }
}
