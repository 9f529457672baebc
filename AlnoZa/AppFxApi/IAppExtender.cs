using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using Microsoft.Win32;

namespace AlnoZa.AppFxApi
{
  /// <summary>A plug-in that extends a program: it is told of the program's actions and may answer them.</summary>
  public interface IAppExtender
  {
    void Init(ILogWriter log, Form mainForm, LocalizationManager locMgr, PropsProvider props, RegistryKey regKey);
    object DoAction(string action, object sender, object arg1, object arg2);
    object Get(string name);
  }
}
