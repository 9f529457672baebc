using Microsoft.Win32;

namespace AlnoZa.Utils
{
  /// <summary>Writes settings as values of a registry key (bool as 1/0, int as DWORD, the rest as text).</summary>
  public class RegistryPropsWriter : IPropsWriter
  {
    private readonly RegistryKey key;

    public RegistryPropsWriter(RegistryKey key)
    {
      this.key = key;
    }

    public void Write(string name, object value)
    {
      if (value is bool)
        key.SetValue(name, (bool)value ? 1 : 0, RegistryValueKind.DWord);
      else if (value is int)
        key.SetValue(name, value, RegistryValueKind.DWord);
      else if (value != null)
        key.SetValue(name, value.ToString());
    }
  }
}
