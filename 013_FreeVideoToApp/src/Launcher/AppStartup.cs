/*
 * Starts the desktop application. It sets Windows Forms rendering defaults, calls a bootstrap
 * initializer and reads the executing assembly's simple name. Then it tries to show a splash image
 * from an embedded resource, builds the main form, hands it the splash and runs the message loop
 * on it. If the main form can't be built, the splash is closed. A CaughtAndHandledException then
 * ends startup quietly, and any other exception shows a modal error report. The other members are
 * thin wrappers over framework calls, each marked NoInlining so it stays a separate method.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using Bootstrap;
using AppResources;

using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.AVConverter;

namespace Launcher
{
   internal static class AppStartup
   {
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       internal static void StartApplication()
      {
         // Both rendering settings must come before any window exists, because
         // SetCompatibleTextRenderingDefault throws once a window has been created, so the splash
         // and main form are built only afterwards.
         EnableVisualStyles();
         SetTextRenderingCompatibility(false);
         PrepareEnvironment();
         // The simple name has no version or culture, and it is the key for the human-readable
         // name and program-page lookups in the error path.
         string appName = (string)GetAssemblyShortName(GetAssemblyName(GetExecutingAssembly()));
         FreeVideoToApp.Main mainForm = null;
         Splash splash = null;

         try {
            // The empty catch makes the splash optional: a missing resource yields a null stream,
            // the Bitmap constructor throws, splash stays null and startup goes on.
            splash = Splash.ShowSplash(appName, new System.Drawing.Bitmap((Stream)GetManifestResourceStream2(GetTypeFromHandle(typeof(FreeVideoToApp.Main).TypeHandle).Assembly, KeyLookup.ac9NJx2mh(7706))));
         } catch {}
         try {
            mainForm = new FreeVideoToApp.Main();
            mainForm.SetSplash(splash);
         }
         catch (AlnoZa.AppFxApi.CaughtAndHandledException) {
            // A CaughtAndHandledException ends startup with no error dialog, and the null main
            // form means no message loop is run.
            if (splash != null) {
               CloseForm(splash);
            }
            mainForm = null;
         }
         catch (System.Exception ex) {
            if (splash != null) {
               CloseForm(splash);
            }
            // Any other failure is reported with the program's human-readable name and only the
            // top-level exception message.
            ErrorReportForm errorForm = new ErrorReportForm(Programs.GetHumanName(appName), (string)GetExceptionMessage(ex));
            errorForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(appName);
            SetFormIcon(errorForm, FreeVideoToApp.Properties.Resources.FormIcon);
            // ShowModal(null) blocks until the report is dismissed and uses no owner window.
            errorForm.ShowModal(null);
         }

         if (mainForm != null) {
            RunMainForm(mainForm);
         }
         else if (splash != null) {
            // Reached when there is no main form, so a splash that is still open would otherwise
            // be left behind.
            CloseForm(splash);
         }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void EnableVisualStyles()
      {
         Application.EnableVisualStyles();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetTextRenderingCompatibility(bool useCompatibleRendering)
      {
         Application.SetCompatibleTextRenderingDefault(useCompatibleRendering);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void PrepareEnvironment()
      {
         // Runs before any assembly name or resource is read in StartApplication.
         Initializer.a1MgWcRzNtB6m();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetExecutingAssembly()
      {
         return Assembly.GetExecutingAssembly();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetAssemblyName(object assembly)
      {
         // GetName returns the full assembly identity, and GetAssemblyShortName then takes only
         // its Name part.
         return ((Assembly)assembly).GetName();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetAssemblyShortName(object assemblyName)
      {
         return ((AssemblyName)assemblyName).Name;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
      {
         return Type.GetTypeFromHandle(handle);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetManifestResourceStream2(object assembly, object resourceName)
      {
         // Returns null when no resource has that name, and the caller passes the result to Bitmap
         // without checking.
         return ((Assembly)assembly).GetManifestResourceStream((string)resourceName);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void CloseForm(object form)
      {
         ((Form)form).Close();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetExceptionMessage(object exception)
      {
         return ((Exception)exception).Message;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetFormIcon(object form, object icon)
      {
         ((Form)form).Icon = (Icon)icon;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void RunMainForm(object form)
      {
         // Blocks until the main form closes, and then StartApplication returns.
         Application.Run((Form)form);
      }
   }
}
