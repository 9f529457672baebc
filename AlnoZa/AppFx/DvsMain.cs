using System.Windows.Forms;

namespace AlnoZa.AppFx
{
  /// <summary>The main-window base of every program in the suite (also named BrareniaMain by some parts).</summary>
  public class DvsMain : Form
  {
  }
}
