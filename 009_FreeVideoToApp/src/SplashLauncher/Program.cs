/*
 * Shows a splash image from the main assembly's resources, builds the Main form, hands it the
 * splash and runs it. A failed splash is ignored. If Main cannot be built, the splash is closed
 * and no form runs; an error report is shown unless the exception is CaughtAndHandledException.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using FreeVideoToApp;
using FreeVideoToApp.Properties;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;


namespace SplashLauncher
{
	internal static class Bootstrapper
	{
		[STAThread]
		static void Main()
		{
			StartApplication();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		internal static void StartApplication()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The assembly's short name is the program code passed to the splash and to the
			// Programs lookups.
			String programCode = Assembly.GetExecutingAssembly().GetName().Name;

			Splash splash = null;
            try
            {
                // Any failure here leaves splash null, so every later use checks for null.
                splash = Splash.ShowSplash(programCode, new System.Drawing.Bitmap(typeof(Main).Assembly.
                    GetManifestResourceStream("FreeVideoToApp.Graphics.SplashScreen.gif")));
            }
            catch { }

            Main mainApp = null;
            try
            {
                mainApp = new Main();
                mainApp.SetSplash(splash);
            }
            catch (CaughtAndHandledException)
            {
                if (splash != null)
                    splash.Close();
                
                mainApp = null;
            }
            catch (Exception e)
            {
				if (splash != null)
					splash.Close();

                String humanName = Programs.GetHumanName(programCode);
                ErrorReportForm form = new ErrorReportForm(humanName, e.Message);
                form.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(programCode);
                form.Icon = Resources.FormIcon;
                form.ShowModal(null);

                mainApp = null;
            }

			// The splash is closed here only when no form will run; otherwise Main gets it through
			// SetSplash.
			if (mainApp != null)
				Application.Run(mainApp);
			else if (splash != null)
				splash.Close();
		}
    }
}
