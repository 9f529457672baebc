namespace AlnoZa.Utils
{
  /// <summary>A place where settings are stored.</summary>
  public interface IPropsWriter
  {
    void Write(string name, object value);
  }
}
