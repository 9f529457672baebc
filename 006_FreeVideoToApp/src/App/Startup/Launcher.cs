/*
 * Starts the app: shows a splash screen, builds the main form and runs it as the message loop. If
 * building the form throws, the splash is closed; a CaughtAndHandledException then ends quietly,
 * while any other exception shows an error report with its message.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using FreeVideoToApp;

namespace App.Startup
{
    static class Launcher
    {
        /// <summary>
        /// Point d'entr?e principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string programName = Assembly.GetExecutingAssembly().GetName().Name;
            Main mainForm = null;
            Splash splash = null;
            
            Application.EnableVisualStyles();
            // Both settings must come before the first window is created, so they run before the
            // splash.
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Any splash failure is swallowed, so splash stays null and later steps check for
                // that.
                splash = Splash.ShowSplash(programName, new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(Resources.ImageResources.Display1)));
            }
            catch
            { 
            }

            try
            {
                mainForm = new Main();
                mainForm.SetSplash(splash);
            }
            catch (CaughtAndHandledException)
            {
                if (splash != null)
                {
                    splash.Close();
                }

                mainForm = null;
            }
            catch (Exception ex)
            {
                if (splash != null)
                {
                    splash.Close();
                }
                ErrorReportForm form = new ErrorReportForm(Programs.GetHumanName(programName), ex.Message);
                form.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(programName);
                form.Icon = FreeVideoToApp.Properties.Resources.FormIcon;
                // The report is modal, so startup waits here until the user closes it.
                form.ShowModal(null);
            }

            // mainForm is null after either catch path, so no message loop starts.
            if (mainForm != null)
            {
                Application.Run(mainForm);
            }
            else if (splash != null)
            {
                splash.Close();
            }
        }
    }
}
