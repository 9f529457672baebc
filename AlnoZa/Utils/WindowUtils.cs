using System.Windows.Forms;

namespace AlnoZa.Utils
{
  public static class WindowUtils
  {
    public static void CenterToParent(Form form, Form parent)
    {
      if (parent == null)
        return;
      form.Left = parent.Left + (parent.Width - form.Width) / 2;
      form.Top = parent.Top + (parent.Height - form.Height) / 2;
    }
  }
}
