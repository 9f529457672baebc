using System;
using System.Collections.Generic;

namespace AlnoZa.AppFx
{
  /// <summary>The program's properties by name (title, paths, switches) and its code objects: parts that are
  /// created on request by a factory registered under a name (null when none is registered).</summary>
  public class PropertyManager
  {
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();
    private readonly Dictionary<string, Func<object>> codeObjects = new Dictionary<string, Func<object>>();

    public string this[string name]
    {
      get { string value; return values.TryGetValue(name, out value) ? value : null; }
      set { values[name] = value; }
    }

    public void SetCodeObject(string name, Func<object> factory)
    {
      codeObjects[name] = factory;
    }

    public object GetCodeObject(string name)
    {
      Func<object> factory;
      return codeObjects.TryGetValue(name, out factory) ? factory() : null;
    }
  }
}
