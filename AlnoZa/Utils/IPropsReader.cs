namespace AlnoZa.Utils
{
  /// <summary>A source of stored settings; Read gives null for a name that is not stored.</summary>
  public interface IPropsReader
  {
    object Read(string name);
  }
}
