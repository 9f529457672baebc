/*
 * Starts the Windows Forms application. It sets up rendering, calls a shared initializer and reads
 * the executing assembly's short name. It then tries to show a splash screen from an embedded
 * bitmap and to build the main form. If the splash fails, startup goes on without one; if the main
 * form fails, the splash is closed and, except for CaughtAndHandledException, a modal error report
 * is shown. Each helper wraps one framework call behind object-typed parameters and does its cast
 * inside.
 */
namespace Startup
{
    internal static class Bootstrapper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartApplication()
        {
            // Both rendering settings must be applied before any window exists, since
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window has
            // been created; false makes GDI-based TextRenderer drawing the default.
            EnableVisualStyles();
            SetTextRenderingCompatibility(false);
            InitializeSharedComponents();

            // The short name, with no version or culture, is used for the splash title, the error
            // dialog's human-readable name and the program page lookup.
            string programName = (string)GetAssemblyShortName(GetAssemblyName(GetExecutingAssembly()));
            FreeVideoToApp.Main mainForm = null;
            AlnoZa.Utils.Splash splash = null;

            // A missing resource makes GetManifestResourceStream return null, so the Bitmap
            // constructor throws. The empty catch then leaves splash null, and every later use
            // checks for null first.
            try
            {
                splash = AlnoZa.Utils.Splash.ShowSplash(programName, new System.Drawing.Bitmap((System.IO.Stream)GetManifestResourceStream2(GetTypeFromHandle(typeof(FreeVideoToApp.Main).TypeHandle).Assembly,
                                                                                                                                 global::StringTable.xF1HkT8lk(7706))));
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
                if (splash != null)
                {
                    CloseForm(splash);
                }

                // If SetSplash threw, mainForm already holds a form; resetting it keeps the
                // message loop from starting on that partly set-up form.
                mainForm = null;
            }
            catch (System.Exception ex)
            {
                if (splash != null)
                {
                    CloseForm(splash);
                }

                AlnoZa.DialogForms.ErrorReportForm errorForm =
                    new AlnoZa.DialogForms.ErrorReportForm(AlnoZa.Utils.Programs.GetHumanName(programName), (string)GetExceptionMessage(ex));
                errorForm.ProgramPageUrlSubstring = AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(programName);
                SetFormIcon(errorForm, FreeVideoToApp.Properties.Resources.FormIcon);
                // The dialog gets a null owner because no main window exists at this point.
                errorForm.ShowModal((System.Windows.Forms.IWin32Window)null);
            }

            // A non-null mainForm means construction and SetSplash both succeeded. RunApplication
            // blocks until that form closes, and the return skips the splash cleanup below.
            if (mainForm != null)
            {
                RunApplication(mainForm);
                return;
            }

            if (splash != null)
            {
                CloseForm(splash);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnableVisualStyles()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTextRenderingCompatibility(bool useCompatibleRendering)
        {
            // Applies to every control created after this call whose UseCompatibleTextRendering is
            // not set explicitly.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(useCompatibleRendering);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeSharedComponents()
        {
            global::Bootstrapper.rqaf2w58DKaDjycRnT.crpg0Y4zWA2nV();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assembly)
        {
            return ((System.Reflection.Assembly)assembly).GetName();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyShortName(object assemblyName)
        {
            return ((System.Reflection.AssemblyName)assemblyName).Name;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle)
        {
            return System.Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetManifestResourceStream2(object assembly, object resourceName)
        {
            // Returns null rather than throwing when the assembly has no resource with that exact,
            // case-sensitive name.
            return ((System.Reflection.Assembly)assembly).GetManifestResourceStream((string)resourceName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form)
        {
            ((System.Windows.Forms.Form)form).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception)
        {
            return ((System.Exception)exception).Message;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormIcon(object form, object icon)
        {
            ((System.Windows.Forms.Form)form).Icon = (System.Drawing.Icon)icon;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunApplication(object form)
        {
            // Application.Run shows the form and runs the message loop on the calling thread,
            // returning only after that form is closed.
            System.Windows.Forms.Application.Run((System.Windows.Forms.Form)form);
        }
    }
}
