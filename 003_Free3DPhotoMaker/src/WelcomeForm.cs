using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace Free3DPhotoMaker
{
  /// <summary>Shown at start until the user ticks "Don't show again".</summary>
  public class WelcomeForm : Form
  {
    private readonly CheckBox dontShowCheckBox;

    public WelcomeForm()
    {
      Label text = new Label
      {
        Location = new Point(12, 12), Size = new Size(376, 80),
        Text = "Welcome! Load a left and a right photo (or one photo in single-image mode), align them, "
          + "choose an algorithm and press the button to make your 3D anaglyph."
      };
      dontShowCheckBox = new CheckBox { Location = new Point(12, 100), Size = new Size(250, 24), Text = "Don't show again" };
      Button ok = new Button { Location = new Point(313, 100), Size = new Size(75, 24), Text = "OK", DialogResult = DialogResult.OK };
      Controls.AddRange(new Control[] { text, dontShowCheckBox, ok });
      AcceptButton = ok;
      ClientSize = new Size(400, 136);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
    }

    public void ShowModal(IWin32Window owner, PropsProvider config)
    {
      Text = config.GetString(Configuration.MainFormName);
      ShowDialog(owner);
      config.Set(Configuration.DoNotShowWelcomeScreen, dontShowCheckBox.Checked);
      Dispose();
    }
  }
}
