using Microsoft.Win32;

namespace AlnoZa.Utils
{
  /// <summary>Reads settings from the values of a registry key.</summary>
  public class RegistryPropsReader : IPropsReader
  {
    private readonly RegistryKey key;

    public RegistryPropsReader(RegistryKey key)
    {
      this.key = key;
    }

    public object Read(string name)
    {
      return key == null ? null : key.GetValue(name);
    }
  }
}
