/*
 * Starts the Windows Forms application by setting rendering defaults, running dependency setup,
 * showing a splash image from an embedded resource, and then building and running the main form. A
 * splash failure is swallowed, so startup goes on without one. If the main form cannot be built,
 * the splash is closed and no message loop starts. A CaughtAndHandledException ends startup
 * quietly, and any other exception shows a modal error report. The helpers each wrap one framework
 * call and pass values as object, so callers cast the results.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using FreeVideoToApp;
using FreeVideoToApp.Properties;

namespace Startup {
  internal static class AppLauncher {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    StartApplication() {
      ApplyVisualStyles();
      // The text rendering default must be set before any window is created, so this runs before
      // the splash and Main exist; false selects GDI-based TextRenderer drawing.
      SetCompatibleTextRendering(false);
      InitializeDependencies();
      // The short assembly name has no version or culture, and it keys the splash title and the
      // program lookups in the error path.
      string appName = (string)
      GetAssemblyShortName(
      GetAssemblyName(
      ExecutingAssembly()
      ));
      Main mainForm = null;
      Splash splash = null;
      try {
        // A missing resource gives a null stream, which makes the Bitmap constructor throw; that
        // and any other failure here are caught, leaving splash null.
        splash = Splash.
        ShowSplash(appName, new Bitmap((Stream)
        GetResourceStream(ToType(typeof(Main).TypeHandle).Assembly,
        Images.Messages.
        GetString(7706))));
      } catch {}
      try {
        mainForm = new Main();
        // On success the splash goes to Main, and this method does not close it itself.
        mainForm.SetSplash(splash);
      } catch (CaughtAndHandledException) {
        // This exception type shows no report; mainForm becomes null, so the method returns
        // without starting the message loop.
        if (splash != null) {
          CloseForm(splash);
        }
        mainForm = null;
      } catch (Exception e) {
        if (splash != null) {
          CloseForm(splash);
        }
        // The report gets the human-readable program name and only the exception's message, not
        // its stack trace.
        ErrorReportForm errorForm = new ErrorReportForm(Programs.GetHumanName(appName), (string)
        GetExceptionMessage(e));
        errorForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(appName);
        SetFormIcon(errorForm,
        Resources.FormIcon);
        errorForm.ShowModal(null);
      }
      // Run blocks until the main form closes, and the return skips the final splash close.
      if (mainForm != null) {
        RunForm(mainForm);
        return;
      }
      // This is reached only when mainForm is null after a failure.
      if (splash != null) {
        CloseForm(splash);
      }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    ApplyVisualStyles() {
      Application.EnableVisualStyles();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    SetCompatibleTextRendering(bool value) {
      Application.SetCompatibleTextRenderingDefault(value);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    InitializeDependencies() {
      Initializer.Initialize();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object
    ExecutingAssembly() {
      return Assembly.GetExecutingAssembly();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object
    GetAssemblyName(object assembly) {
      return ((Assembly)assembly).GetName();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object
    GetAssemblyShortName(object assemblyName) {
      return ((AssemblyName)assemblyName).Name;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Type
    ToType(RuntimeTypeHandle handle) {
      return Type.GetTypeFromHandle(handle);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object
    GetResourceStream(object assembly, object resourceName) {
      // GetManifestResourceStream returns null when no resource has this name.
      return ((Assembly)assembly).
      GetManifestResourceStream((string)resourceName);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    CloseForm(object form) {
      ((Form)form).Close();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object
    GetExceptionMessage(object exception) {
      return ((Exception)exception).Message;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    SetFormIcon(object form, object icon) {
      ((Form)form).Icon = (Icon)icon;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void
    RunForm(object form) {
      // This starts the message loop on this thread and blocks until the form closes.
      Application.Run((Form)form);
    }
  }
}
