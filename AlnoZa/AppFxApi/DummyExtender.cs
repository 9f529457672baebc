using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using Microsoft.Win32;

namespace AlnoZa.AppFxApi
{
  /// <summary>The extender used when the program has no plug-in: it takes no action and knows no values.</summary>
  public class DummyExtender : IAppExtender
  {
    public void Init(ILogWriter log, Form mainForm, LocalizationManager locMgr, PropsProvider props, RegistryKey regKey)
    {
    }

    public object DoAction(string action, object sender, object arg1, object arg2)
    {
      return null;
    }

    public object Get(string name)
    {
      return null;
    }
  }
}
