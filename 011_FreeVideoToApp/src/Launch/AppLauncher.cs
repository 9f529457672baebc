/*
 * Starts the Windows Forms application: it sets visual styles and text rendering, runs a core
 * initializer, shows a splash screen captioned with the assembly name, then builds the main form
 * and hands it the splash. If creating or setting up the main form throws, the splash is closed. A
 * CaughtAndHandledException ends startup silently, while any other exception is shown in a modal
 * error report. The remaining methods are one-line wrappers over framework calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using FreeVideoToApp.Properties;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Launch
{
    internal static class AppLauncher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunStartup()
        {
            ApplyVisualStyles();
            // This has to run before the process creates its first window, or the framework
            // throws; false makes GDI-based text drawing the default for controls.
            SetCompatibleTextRendering(false);
            InitializeCore();
            // The simple assembly name is both the splash caption and the key used to look up the
            // readable name and program page for the error report.
            string programName = GetAssemblyNameText(GetAssemblyName(GetExecutingAssembly()));
            FreeVideoToApp.Main mainForm = null;
            AlnoZa.Utils.Splash splash = null;

            // If the splash fails for any reason, startup goes on without it: splash stays null,
            // and the later null checks skip closing it.
            try
            {
                // GetManifestResourceStream returns null for an unknown resource name, and the
                // Bitmap constructor then throws into the empty catch.
                splash = Splash.ShowSplash(programName, new Bitmap(OpenManifestResource(GetTypeFromHandle(typeof(FreeVideoToApp.Main).TypeHandle).Assembly, Loader.NativeLoader.DecryptString(7706))));
            }
            catch
            {
            }

            try
            {
                mainForm = new FreeVideoToApp.Main();
                mainForm.SetSplash(splash);
            }
            catch (AlnoZa.AppFxApi.CaughtAndHandledException)
            {
                // Casting to object forces a reference comparison, which skips any overloaded ==
                // operator.
                if ((object)splash != null)
                {
                    CloseForm(splash);
                }
                // This matters when the constructor succeeded but SetSplash threw, because
                // otherwise that form would still be run below.
                mainForm = null;
            }
            catch (Exception e)
            {
                if ((object)splash != null)
                {
                    CloseForm(splash);
                }
                var errorForm = new ErrorReportForm(Programs.GetHumanName(programName), GetExceptionMessage(e));
                errorForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(programName);
                SetFormIcon(errorForm, Resources.FormIcon);
                // Shows the report with no owner and blocks until the user closes it.
                errorForm.ShowModal(null);
            }

            if ((object)mainForm != null)
            {
                // Application.Run starts the message loop and returns only when this form closes,
                // so RunStartup ends with the application.
                RunMainForm(mainForm);
            }
            else if ((object)splash != null)
            {
                CloseForm(splash);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyVisualStyles()
        {
            Application.EnableVisualStyles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCompatibleTextRendering(bool value)
        {
            Application.SetCompatibleTextRenderingDefault(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeCore()
        {
            a.AppInitializer.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Assembly GetExecutingAssembly()
        {
            // This reports the assembly holding this method's code, which is the launcher's own
            // assembly.
            return Assembly.GetExecutingAssembly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static AssemblyName GetAssemblyName(Assembly assembly)
        {
            return assembly.GetName();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetAssemblyNameText(AssemblyName assemblyName)
        {
            return assemblyName.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Stream OpenManifestResource(Assembly assembly, string name)
        {
            return assembly.GetManifestResourceStream(name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(Form form)
        {
            form.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetExceptionMessage(Exception exception)
        {
            return exception.Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormIcon(Form form, Icon value)
        {
            form.Icon = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunMainForm(Form form)
        {
            Application.Run(form);
        }
    }
}
