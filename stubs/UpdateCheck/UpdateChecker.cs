// Stand-in for the framework's update check and its update server (nothing is fetched): it always
// answers that no update exists. Compiled into AlnoZa.
using System.Windows.Forms;

namespace AlnoZa.Utils
{
  /// <summary>The update check. Its server is a stand-in that always answers "no update", so nothing is
  /// fetched; a check the user asked for says so.</summary>
  public class UpdateChecker
  {
    public UpdateChecker(Form owner, int programId, Regedit registry, string languageCode, bool manual)
    {
      if (manual)
        MessageBox.Show(owner, AlnoZa.Resources.CommonData.NoUpdates, owner == null ? string.Empty : owner.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static string GetLanguageCode(string cultureName)
    {
      return string.IsNullOrEmpty(cultureName) ? "en" : cultureName.Split('-')[0];
    }
  }
}
