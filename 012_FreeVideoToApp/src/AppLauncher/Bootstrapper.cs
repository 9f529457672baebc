/*
 * Starts the desktop application. It sets the WinForms visual-style and text-rendering defaults
 * and runs a dependency initialiser, then tries to show a splash image taken from an embedded
 * resource before it builds the main form. The splash is handed to the main form. If building the
 * main form fails, the splash is closed and the method either returns quietly or first shows a
 * modal error report. Each helper below wraps one framework call through object-typed parameters
 * and is marked not to be inlined.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AppLauncher {
    internal static class Bootstrapper {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartApplication() {
            String e;
            FreeVideoToApp.Main o;
            AlnoZa.Utils.Splash @as;
            
            ApplyVisualStyles();
            // This must run before any window exists, because WinForms throws
            // InvalidOperationException once one has been created, so it comes ahead of the
            // splash.
            SetCompatibleTextRendering(false);
            InitializeDependencies();
            // The short assembly name is passed to the splash, and later used to look up the
            // display name and page for the error dialog.
            e = (String)GetAssemblyShortName(GetAssemblyName(GetCurrentAssembly()));
            o = null;
            @as = null;
            
            // Any failure here is swallowed: a missing resource yields a null stream and the
            // Bitmap constructor throws. The splash variable then stays null, and the later null
            // checks skip closing it.
            try {
                @as = AlnoZa.Utils.Splash.ShowSplash(e,
                        new System.Drawing.Bitmap((System.IO.Stream)OpenManifestResource(ResolveType(typeof(FreeVideoToApp.Main).TypeHandle).Assembly, ResourceStrings.ResourceKeys.q2HPv9tfm(7706))));
            } catch {
            }
            
            try {
                o = new FreeVideoToApp.Main();
                o.SetSplash(@as);
            } catch (AlnoZa.AppFxApi.CaughtAndHandledException) {
                // This exception type marks a failure as already dealt with, so only the splash is
                // closed and no dialog appears.
                if (@as != null) {
                    CloseForm(@as);
                }
                o = null;
            } catch (System.Exception by) {
                if (@as != null) {
                    CloseForm(@as);
                }
                // The error dialog has no owner. If the constructor threw, the main form variable
                // is still null and the method returns after the dialog closes, but a failure in
                // SetSplash leaves it set.
                AlnoZa.DialogForms.ErrorReportForm @do = new AlnoZa.DialogForms.ErrorReportForm(AlnoZa.Utils.Programs.GetHumanName(e), (String)GetExceptionMessage(by));
                @do.ProgramPageUrlSubstring = AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(e);
                SetFormIcon(@do, FreeVideoToApp.Properties.Resources.FormIcon);
                @do.ShowModal((IWin32Window)null);
            }
            
            // With no main form there is nothing to run, so the message loop is never started.
            if (o == null) {
                if (@as != null) {
                    CloseForm(@as);
                }
                return;
            }
            
            // This blocks until the main form closes. The splash is not closed here; the main form
            // received it through SetSplash.
            RunMainForm(o);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyVisualStyles() {
            Application.EnableVisualStyles();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCompatibleTextRendering(Boolean e) {
            Application.SetCompatibleTextRenderingDefault(e);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeDependencies() {
            ComponentInitializer.UdrJCU7z6PTyK();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetCurrentAssembly() {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetAssemblyName(System.Object e) {
            return ((System.Reflection.Assembly)e).GetName();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetAssemblyShortName(System.Object e) {
            return ((System.Reflection.AssemblyName)e).Name;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Type ResolveType(System.RuntimeTypeHandle e) {
            return System.Type.GetTypeFromHandle(e);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object OpenManifestResource(System.Object e, System.Object o) {
            return ((System.Reflection.Assembly)e).GetManifestResourceStream((String)o);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(System.Object e) {
            ((Form)e).Close();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetExceptionMessage(System.Object e) {
            return ((System.Exception)e).Message;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormIcon(System.Object e, System.Object o) {
            ((Form)e).Icon = (System.Drawing.Icon)o;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunMainForm(System.Object e) {
            System.Windows.Forms.Application.Run((Form)e);
        }
    }
}
