namespace AlnoZa.Utils
{
  /// <summary>Marks settings as storable (with their defaults) and saves them to a writer.</summary>
  public interface IPropsSaveToHelper
  {
    void AddStorableValue(string name, object defaultValue);
    void SaveTo(IPropsWriter writer);
  }
}
