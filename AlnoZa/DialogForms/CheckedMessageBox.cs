using System.Windows.Forms;

namespace AlnoZa.DialogForms
{
  /// <summary>A Yes/No question with a check box (such as "don't ask again").</summary>
  public class CheckedMessageBox : Form
  {
    private readonly IWin32Window owner;
    private readonly Label textLabel = new Label { Name = "textLabel", Left = 12, Top = 12, Width = 396, Height = 60 };
    private readonly CheckBox checkBox = new CheckBox { Name = "checkBox", Left = 12, Top = 80, Width = 396 };

    public CheckedMessageBox(IWin32Window owner)
    {
      this.owner = owner;
      ClientSize = new System.Drawing.Size(420, 150);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = MaximizeBox = ShowInTaskbar = false;
      Button yes = new Button { Name = "yesButton", Text = "Yes", DialogResult = DialogResult.Yes, Left = 252, Top = 115 };
      Button no = new Button { Name = "noButton", Text = "No", DialogResult = DialogResult.No, Left = 333, Top = 115 };
      Controls.AddRange(new Control[] { textLabel, checkBox, yes, no });
      AcceptButton = yes;
      CancelButton = no;
    }

    public DialogResult Show(string caption, string text, string checkText, out bool isChecked)
    {
      Text = caption;
      textLabel.Text = text;
      checkBox.Text = checkText;
      DialogResult result = ShowDialog(owner);
      isChecked = checkBox.Checked;
      return result == DialogResult.Yes ? DialogResult.Yes : DialogResult.No;
    }
  }
}
