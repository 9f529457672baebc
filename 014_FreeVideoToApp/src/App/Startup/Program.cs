/*
 * Shows a splash image if it can, builds the main form and hands it the splash, then runs the
 * message loop on that form. If building the form throws, the splash is closed and the app ends;
 * an error report dialog appears unless the exception is a CaughtAndHandledException.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using FreeVideoToApp;
using FreeVideoToApp.Properties;

namespace App.Startup
{
	internal static class StartupLauncher
	{
		internal static void StartApplication()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string PRODUCTNAME = Assembly.GetExecutingAssembly().GetName().Name;
			Main main = null;
			AlnoZa.Utils.Splash splash = null;

			try
			{
				// Any failure loading the embedded bitmap or showing the splash is swallowed,
				// leaving splash null so startup continues without it.
				splash = AlnoZa.Utils.Splash.ShowSplash(PRODUCTNAME, new Bitmap(typeof(Main).Assembly.GetManifestResourceStream("FreeVideoToApp.Main.bmp")));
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
					splash.Close();
				// No dialog here, and a null main makes the final check skip Application.Run.
				main = null;
			}
			catch (Exception ex)
			{
				if (splash != null)
					splash.Close();
				ErrorReportForm formToShow = new ErrorReportForm(Programs.GetHumanName(PRODUCTNAME), ex.Message);
				formToShow.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(PRODUCTNAME);
				formToShow.Icon = FreeVideoToApp.Properties.Resources.FormIcon;
				formToShow.ShowModal(null);
			}


			// main is null after either catch, so the method returns without starting a message
			// loop.
			if (main != null)
			{
				Application.Run(main);
			}
			else if (splash != null)
			{
				splash.Close();
			}
		}
	}
}
