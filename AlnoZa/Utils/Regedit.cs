using Microsoft.Win32;

namespace AlnoZa.Utils
{
  /// <summary>One registry key (under HKEY_CURRENT_USER unless told); a read-only key that is missing reads as empty.</summary>
  public class Regedit
  {
    public enum HKEY
    {
      HKEY_CURRENT_USER,
      HKEY_LOCAL_MACHINE
    }

    private readonly RegistryKey key;
    private readonly bool writable;

    public Regedit(RegistryKey key)
    {
      this.key = key;
      this.writable = true;
    }

    public Regedit(string keyName, HKEY hive, bool writable)
    {
      RegistryKey root = hive == HKEY.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
      this.key = writable ? root.CreateSubKey(keyName) : root.OpenSubKey(keyName);
      this.writable = writable;
    }

    public object GetValue(string name)
    {
      return key == null ? null : key.GetValue(name);
    }

    public string GetValue(string name, string defaultValue)
    {
      object value = GetValue(name);
      return value == null ? defaultValue : value.ToString();
    }

    public bool IsValueExists(string name)
    {
      return GetValue(name) != null;
    }

    public void SetValue(string name, object value)
    {
      if (writable && key != null)
        key.SetValue(name, value is bool ? ((bool)value ? 1 : 0) : value ?? string.Empty);
    }
  }
}
