using System.Drawing;
using System.Windows.Forms;

namespace FreeYouTubeToDVDConverter
{
    /// <summary>What to do with the DVD folder once it is made: burn it, burn it with the burner's other option, or keep the folder only.</summary>
    public class BurnerSelection : Form
    {
        private readonly RadioButton[] choices = new RadioButton[3];

        public BurnerSelection()
        {
            Text = "DVD";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 150);
            string[] texts = { "Burn the DVD", "Burn the DVD (burner's other option)", "Create the DVD folder only" };
            for (int i = 0; i < choices.Length; i++)
            {
                choices[i] = new RadioButton { Text = texts[i], Location = new Point(16, 12 + i * 28), AutoSize = true };
                Controls.Add(choices[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(148, 112) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(232, 112) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Index = 0;
        }

        /// <summary>0: burn, 1: burn with the other option, 2: the DVD folder only.</summary>
        public int Index
        {
            get { return System.Array.FindIndex(choices, choice => choice.Checked); }
            set { choices[value >= 0 && value < choices.Length ? value : 0].Checked = true; }
        }
    }
}
