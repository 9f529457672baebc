using System;
using System.Collections.Generic;

namespace AlnoZa.Utils
{
  /// <summary>Settings by name: values set in this run, else the stored value from the reader, else the
  /// storable default. Only the storable names are saved.</summary>
  public class PropsProvider : IPropsSaveToHelper
  {
    private readonly IPropsReader reader;
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();
    private readonly Dictionary<string, object> storable = new Dictionary<string, object>();

    public PropsProvider(IPropsReader reader)
    {
      this.reader = reader;
    }

    public object this[string name]
    {
      get
      {
        object value;
        if (values.TryGetValue(name, out value))
          return value;
        value = reader == null ? null : reader.Read(name);
        if (value == null)
          storable.TryGetValue(name, out value);
        return value;
      }
      set { values[name] = value; }
    }

    /// <summary>Whether the setting has a value (set in this run, stored, or a storable default).</summary>
    public bool ContainsKey(string name)
    {
      return this[name] != null;
    }

    public void Set(string name, object value)
    {
      values[name] = value;
    }

    public string GetString(string name)
    {
      object value = this[name];
      return value == null ? null : value.ToString();
    }

    public bool GetBool(string name)
    {
      return Get(name, false);
    }

    public int GetInt(string name)
    {
      return Get(name, 0);
    }

    /// <summary>The value converted to T (registry text and numbers included), or defaultValue.</summary>
    public T Get<T>(string name, T defaultValue)
    {
      object value = this[name];
      if (value == null)
        return defaultValue;
      if (value is T)
        return (T)value;
      try
      {
        if (typeof(T) == typeof(bool))
        {
          string s = value.ToString();
          bool b;
          return (T)(object)(bool.TryParse(s, out b) ? b : Convert.ToInt64(s) != 0);
        }
        if (value is bool)
          value = (bool)value ? 1 : 0;
        return (T)Convert.ChangeType(value, typeof(T));
      }
      catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
      {
        return defaultValue;
      }
    }

    public void AddStorableValue(string name, object defaultValue)
    {
      storable[name] = defaultValue;
    }

    public void SaveTo(IPropsWriter writer)
    {
      foreach (string name in storable.Keys)
        writer.Write(name, this[name]);
    }
  }
}
