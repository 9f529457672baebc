using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using Microsoft.Win32;

namespace AlnoZa.DialogForms
{
  /// <summary>The output-name mask: &lt;name&gt; (the source file's name), &lt;date&gt; and &lt;time&gt; (of the making), around
  /// any text; kept in the program's settings key under the given value name.</summary>
  public class NameFormatForm : LocalizableForm
  {
    public const string DefaultMask = "<name>";
    private readonly string valueName;
    private readonly RegistryKey key;
    private readonly TextBox maskBox = new TextBox();
    private readonly Label exampleLabel = new Label();

    public NameFormatForm(string valueName, RegistryKey key, bool readOnly)
    {
      this.valueName = valueName;
      this.key = key;
      Mask = key == null ? DefaultMask : key.GetValue(valueName) as string ?? DefaultMask;
      Text = "Output file name";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(420, 150);
      Label help = new Label { Text = "Mask (<name> = source file name, <date>, <time>):", AutoSize = true, Location = new Point(10, 12) };
      maskBox.SetBounds(10, 34, 400, 22);
      maskBox.ReadOnly = readOnly;
      maskBox.TextChanged += delegate { exampleLabel.Text = "Example: " + Apply(maskBox.Text, "video", true); };
      exampleLabel.SetBounds(10, 64, 400, 20);
      Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(224, 112, 90, 26) };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(320, 112, 90, 26) };
      ok.Click += OnOkClick;
      AcceptButton = ok;
      CancelButton = cancel;
      Controls.AddRange(new Control[] { help, maskBox, exampleLabel, ok, cancel });
    }

    /// <summary>The extension (with its dot) that MakeName appends.</summary>
    public string Extension { get; set; }

    public string Mask { get; private set; }

    /// <summary>The output name of a file by the mask; an empty result falls back to the file's name.</summary>
    public string MakeName(string name, bool withExtension)
    {
      return Apply(Mask, name, withExtension);
    }

    private string Apply(string mask, string name, bool withExtension)
    {
      DateTime now = DateTime.Now;
      string result = mask.Replace("<name>", name).Replace("<date>", now.ToString("yyyy-MM-dd")).Replace("<time>", now.ToString("HH-mm-ss")).Trim();
      return (result.Length == 0 ? name : result) + (withExtension ? Extension : "");
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      if (Visible)
        maskBox.Text = Mask;
    }

    /// <summary>OK keeps the typed mask (an empty one gives the default) in the settings.</summary>
    private void OnOkClick(object sender, EventArgs e)
    {
      if (maskBox.ReadOnly)
        return;
      Mask = maskBox.Text.Trim().Length == 0 ? DefaultMask : maskBox.Text;
      if (key != null)
        key.SetValue(valueName, Mask);
    }
  }
}
