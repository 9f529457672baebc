/*
 * Starts the WinForms application: RunApplication sets visual styles and text rendering, runs core
 * setup, shows a splash built from an embedded bitmap, constructs Main and hands it the splash,
 * then runs Main's message loop. Most helpers wrap one framework call and pass values as object,
 * so RunApplication casts their results. If Main fails to construct, the splash is closed. An
 * unexpected failure also shows a modal error report before the method returns without running the
 * loop.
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
using Services;

namespace AppLauncher
{
	internal static class StartupHelpers
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunApplication()
		{
			// SetCompatibleTextRenderingDefault throws once a window has been created, so these
			// settings come before the splash or any other form.
			StartupHelpers.ApplyVisualStyles();
			StartupHelpers.SetCompatibleTextRendering(false);
			StartupHelpers.InitializeCore();
			// The assembly's simple name is the key used for the splash title, the human-readable
			// program name and the program page substring below.
			string applicationNameInvariant = (string)StartupHelpers.GetSimpleName(StartupHelpers.GetAssemblyName(StartupHelpers.GetExecutingAssembly()));
            Main main = null;
            Splash splash = null;
            try
            {
                // The splash is optional: any failure while loading the bitmap or showing it is
                // swallowed and leaves splash null, which is why later steps check for null.
                splash = Splash.ShowSplash(applicationNameInvariant, new Bitmap((Stream)StartupHelpers.GetResourceStream(StartupHelpers.GetTypeFromHandle(typeof(Main).TypeHandle).Assembly, ResourceLookup.ResourceTable.EHQYSZSo2(7706))));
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
                if (splash != null)
                {
                    StartupHelpers.CloseForm(splash);
                }
                main = null;
            }
            catch (Exception ex)
            {
                if (splash != null)
                {
					StartupHelpers.CloseForm(splash);
                }
                // Any other exception is reported with the program's human name and the exception
                // message; execution continues only after the modal form is dismissed.
                ErrorReportForm errorReportForm = new ErrorReportForm(Programs.GetHumanName(applicationNameInvariant), (string)StartupHelpers.GetExceptionMessage(ex));
                errorReportForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(applicationNameInvariant);
                StartupHelpers.SetFormIcon(errorReportForm, Resources.FormIcon);
                errorReportForm.ShowModal(null);
                main = null;
            }
            // A null main means construction failed, so the method returns without starting a
            // message loop.
            if (main == null)
            {
                if (splash != null)
                {
                    StartupHelpers.CloseForm(splash);
                }
                return;
            }
			// IsSplashDisabled returns false, so this branch always runs.
			if (!StartupHelpers.IsSplashDisabled())
            {
				StartupHelpers.RunMainForm(main);
            }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyVisualStyles()
		{
			Application.EnableVisualStyles();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCompatibleTextRendering(bool useCompatibleTextRendering)
		{
			Application.SetCompatibleTextRenderingDefault(useCompatibleTextRendering);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeCore()
		{
			Bootstrap.fviHiDVzP9a5O();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExecutingAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAssemblyName(object assembly)
		{
			return ((Assembly)assembly).GetName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSimpleName(object assemblyName)
		{
			return ((AssemblyName)assemblyName).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceStream(object assembly, object resourceName)
		{
			return ((Assembly)assembly).GetManifestResourceStream((string)resourceName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseForm(object form)
		{
			((Form)form).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormIcon(object form, object icon)
		{
			((Form)form).Icon = (Icon)icon;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunMainForm(object form)
		{
			// Application.Run shows the form and blocks the calling thread until that form closes.
			Application.Run((Form)form);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			// Returns true unconditionally; RunApplication does not call it.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSplashDisabled()
		{
			return false;
		}
	}
}
