using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Sdk;

// Tests open forms and share the registry and files: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.UnansweredDialogsFail]

namespace Tests
{
  /// <summary>No test waits forever on a modal window: one that is still open a minute after the test started
  /// is closed, and the test fails naming it.</summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class UnansweredDialogsFailAttribute : BeforeAfterTestAttribute
  {
    private System.Threading.Timer timer;
    private readonly List<string> closed = new List<string>();

    public override void Before(MethodInfo test)
    {
      closed.Clear();
      timer = new System.Threading.Timer(delegate { CloseModals(); }, null, 60000, 1000);
    }

    public override void After(MethodInfo test)
    {
      timer.Dispose();
      lock (closed)
        if (closed.Count > 0)
          throw new TimeoutException("Unanswered modal window(s) closed: " + string.Join(", ", closed.Distinct()));
    }

    private void CloseModals()
    {
      Form[] forms;
      try
      {
        forms = Application.OpenForms.Cast<Form>().ToArray();
      }
      catch (InvalidOperationException)
      {
        return;     // the collection changed while it was read: look again at the next tick
      }
      foreach (Form form in forms.Where(f => f.Visible && f.Modal && f.IsHandleCreated))
      {
        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        lock (closed)
          closed.Add(form.GetType().Name + " \"" + (message != null ? message.GetValue(form) : form.Text) + "\"");
        form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = DialogResult.Cancel; });
      }
    }
  }
}
