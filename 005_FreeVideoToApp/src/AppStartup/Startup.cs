/*
 * Starts the Windows Forms application. It sets visual styles and the text-rendering default, runs
 * a launcher step, and then uses the executing assembly's short name to show a splash and build
 * the main form. A splash failure is ignored, so startup goes on without one. If building the main
 * form throws, the splash is closed; an error report is shown for any exception except
 * CaughtAndHandledException. The message loop runs only when the main form was built. The small
 * wrapper methods each forward one framework call, mostly through object parameters that they cast
 * back.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using FreeVideoToApp;
using FreeVideoToApp.Properties;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.Resources;
using AlnoZa.VideoUtils;

namespace AppStartup
{
	internal static class Startup
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunApplication()
		{
			string text = null;
			FreeVideoToApp.Main main = null;
			Splash splash = null;
			// Both settings must come before any window is created, because
			// SetCompatibleTextRenderingDefault throws once one exists.
			global::AppStartup.Startup.EnableVisualStyles();
			global::AppStartup.Startup.SetCompatibleTextRendering(false);
			global::AppStartup.Startup.RunLauncher();
			// The short name sets the splash title and picks the human-readable name and page
			// substring for the error report.
			text = (string)global::AppStartup.Startup.GetAssemblyShortName(global::AppStartup.Startup.GetAssemblyName(global::AppStartup.Startup.GetExecutingAssembly()));
			try
			{
				// If the resource is missing, the stream is null and the Bitmap constructor
				// throws. The empty catch then leaves splash null.
				splash = Splash.ShowSplash(text, new Bitmap((Stream)global::AppStartup.Startup.GetManifestResource(global::AppStartup.Startup.GetTypeFromHandle(typeof(FreeVideoToApp.Main).TypeHandle).Assembly, ResourceStrings.SplashImageNames.dx(7706))));
			}
			catch
			{
			}
			try
			{
				main = new FreeVideoToApp.Main();
				// When construction succeeds, this method does not close the splash itself.
				main.SetSplash(splash);
			}
			catch (CaughtAndHandledException)
			{
				// This exception type only closes the splash and clears main; no report is shown.
				if (splash != null)
				{
					global::AppStartup.Startup.CloseForm(splash);
				}
				main = null;
			}
			catch (Exception e)
			{
				if (splash != null)
				{
					global::AppStartup.Startup.CloseForm(splash);
				}
				ErrorReportForm errorForm = new ErrorReportForm(Programs.GetHumanName(text), (string)global::AppStartup.Startup.GetExceptionMessage(e));
				errorForm.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(text);
				global::AppStartup.Startup.SetFormIcon(errorForm, FreeVideoToApp.Properties.Resources.FormIcon);
				errorForm.ShowModal(null);
				// Clearing both references means the final branch neither runs a form nor closes
				// the splash again.
				splash = null;
				main = null;
			}
			if (main != null)
			{
				// Blocks until the main form closes.
				global::AppStartup.Startup.RunForm(main);
			}
			else if (splash != null)
			{
				global::AppStartup.Startup.CloseForm(splash);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnableVisualStyles()
		{
			Application.EnableVisualStyles();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCompatibleTextRendering(bool useCompatible)
		{
			Application.SetCompatibleTextRenderingDefault(useCompatible);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunLauncher()
		{
			AppLauncher.LauncherHost.er();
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
		internal static object GetAssemblyShortName(object assemblyName)
		{
			return ((AssemblyName)assemblyName).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetManifestResource(object assembly, object name)
		{
			return ((Assembly)assembly).GetManifestResourceStream((string)name);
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
		internal static void RunForm(object form)
		{
			// Starts the message loop and returns when this form closes.
			Application.Run((Form)form);
		}
	}
}
