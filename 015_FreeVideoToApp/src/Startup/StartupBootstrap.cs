/*
 * Starts the Windows Forms application. It sets visual styles and the text rendering default,
 * makes a runtime preparation call, and reads the executing assembly's simple name. It then shows
 * a splash from an embedded image, builds the main form and runs the message loop on it. If
 * building the main form fails, the splash is closed and startup ends, showing an error report
 * first unless the exception is a CaughtAndHandledException. The helper methods below wrap single
 * framework calls, take and return object, and are marked NoInlining.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using FreeVideoToApp;
using FreeVideoToApp.Properties;
using StringTables;

namespace Startup
{
    internal static class StartupBootstrap
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartApplication()
        {
            string appName = null;
            Main main = null;
            Splash splash = null;

            // These two calls must come before any window is created, because
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once the
            // application has created a window.
            ApplyVisualStyles();
            SetTextRenderingCompatibility(false);
            PrepareRuntime();
            // The simple assembly name is the splash title and the key for the Programs lookups in
            // the error path.
            appName = (string)GetAssemblyNameText(GetAssemblyName(GetCurrentAssembly()));

            // Any failure while building the splash is swallowed, so splash stays null and startup
            // goes on without it.
            try
            {
                splash = Splash.ShowSplash(appName, new Bitmap((Stream)OpenManifestResource(GetTypeFromHandle(typeof(Main).TypeHandle).Assembly, ResourceKeys.du(7706))));
            }
            catch
            {
            }
            try
            {
                main = new Main();
                main.SetSplash(splash);
            }
            catch (CaughtAndHandledException)
            {
                // This exception type gets no report here; the splash is closed and main nulled so
                // the method returns without entering the message loop.
                if (splash != null)
                {
                    CloseForm(splash);
                }
                main = null;
            }
            catch (Exception ex)
            {
                if (splash != null)
                {
                    CloseForm(splash);
                }
                // Any other exception is shown modally with the program's human name and the
                // exception message; main stays null, so the method returns afterwards.
                ErrorReportForm errorReportForm = new ErrorReportForm(Programs.GetHumanName(appName), (string)GetExceptionMessage(ex));
                errorReportForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(appName);
                SetFormIcon(errorReportForm, Resources.FormIcon);
                errorReportForm.ShowModal(null);
            }
            // Reached with main null after either catch path, so the splash is closed here as
            // well.
            if (main == null)
            {
                if (splash != null)
                {
                    CloseForm(splash);
                }
                return;
            }
            // Application.Run blocks until the main form closes.
            RunMainForm(main);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyVisualStyles()
        {
            Application.EnableVisualStyles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextRenderingCompatibility(bool value)
        {
            Application.SetCompatibleTextRenderingDefault(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PrepareRuntime()
        {
            b.PFy7HxtCap3JKbeM2o.ofvZWcyzwvmDX();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object asm)
        {
            return ((Assembly)asm).GetName();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyNameText(object name)
        {
            return ((AssemblyName)name).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenManifestResource(object asm, object name)
        {
            return ((Assembly)asm).GetManifestResourceStream((string)name);
        }

        /// <summary>
        /// A parameter that is not a Form makes the cast throw InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object splash)
        {
            ((Form)splash).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object ex)
        {
            return ((Exception)ex).Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormIcon(object form, object value)
        {
            ((Form)form).Icon = (Icon)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunMainForm(object main)
        {
            Application.Run((Form)main);
        }
    }
}
