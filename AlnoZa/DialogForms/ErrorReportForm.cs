using System.Windows.Forms;

namespace AlnoZa.DialogForms
{
  /// <summary>Tells the user that the program could not start, with the error. Sending a crash report is
  /// not offered here (no report server): the report is only shown.</summary>
  public class ErrorReportForm : Form
  {
    public string ProgramPageUrlSubstring;

    public ErrorReportForm(string programName, string message)
    {
      Text = programName;
      ClientSize = new System.Drawing.Size(420, 160);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterScreen;
      Controls.Add(new Label { Name = "messageLabel", Text = message, Left = 12, Top = 12, Width = 396, Height = 100 });
      Button ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Left = 333, Top = 125 };
      Controls.Add(ok);
      AcceptButton = ok;
    }

    public DialogResult ShowModal(IWin32Window owner)
    {
      return ShowDialog(owner);
    }
  }
}
