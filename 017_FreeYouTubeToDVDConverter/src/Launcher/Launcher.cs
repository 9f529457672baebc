/*
 * Starts the desktop application by enabling visual styles, setting the text rendering default and
 * running shared initialization, all before any window exists. It then shows an optional splash
 * screen, builds the main form, passes the splash to it and runs the message loop on that form.
 * Each helper is a NoInlining wrapper around a single framework call and mostly passes values as
 * object, so callers cast the results. A second namespace holds DownloadContext, a plain record of
 * arguments for a download job.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Launcher
{
	internal static class AppStartup
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RunApplication()
		{
            ApplyVisualStyles();
            // SetCompatibleTextRenderingDefault throws once the first window has been created, so
            // this call must stay ahead of the splash and the main form; false selects
            // TextRenderer (GDI) drawing.
            SetCompatibleTextRendering(false);
            InitializeSharedComponents();

            // The assembly's simple name is the key for the splash resource name, the
            // human-readable program name and the program page lookup.
            string sAppName = (string)GetAssemblyNameText(GetAssemblyName(GetCurrentAssembly()));
            FreeYouTubeToDVDConverter.Main oMainForm = null;
            AlnoZa.Utils.Splash oSplash = null;

            try
            {
                // The resource name is sAppName followed by the looked-up string. A missing
                // resource gives a null stream and the Bitmap constructor then throws; the empty
                // catch swallows that, so oSplash stays null and startup continues without a
                // splash.
                oSplash = AlnoZa.Utils.Splash.ShowSplash(sAppName, new System.Drawing.Bitmap((System.IO.Stream)OpenManifestResource(GetTypeFromHandle(typeof(FreeYouTubeToDVDConverter.Main).TypeHandle).Assembly, ConcatStrings(sAppName, StringTable.StringLookup.fh(4852)))));
            }
            catch
            {}
            try
            {
                oMainForm = new FreeYouTubeToDVDConverter.Main();
                // SetSplash runs only after the constructor succeeds.
                oMainForm.SetSplash(oSplash);
            }
            catch (AlnoZa.AppFxApi.CaughtAndHandledException)
            {
                // This exception type closes the splash but shows no report here.
                if (oSplash != null)
                {
                    CloseForm(oSplash);
                }
            }
            catch (System.Exception exc)
            {
                // The splash is closed before the modal report so it is not left showing alongside
                // it.
                if (oSplash != null)
                {
                    CloseForm(oSplash);
                }
                // The report shows the program's human name and the exception message;
                // ShowModal(null) opens it with no owner window.
                AlnoZa.DialogForms.ErrorReportForm errRep = new AlnoZa.DialogForms.ErrorReportForm(AlnoZa.Utils.Programs.GetHumanName(sAppName), (string)GetExceptionMessage(exc));
                errRep.ProgramPageUrlSubstring = AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(sAppName);
                SetFormIcon(errRep, FreeYouTubeToDVDConverter.Properties.Resources.FormIcon);
                errRep.ShowModal(null);
                // Setting this to null sends control into the early return below, so
                // Application.Run is never reached.
                oMainForm = null;
            }

            // This is reached with a null form when construction failed, and the splash is closed
            // if it is still open.
            if (oMainForm == null)
            {
                if (oSplash != null)
                {
                    CloseForm(oSplash);
                }
                return;
            }

            // This blocks until the main form closes, and Application.Run also makes the form
            // visible.
            RunMainForm(oMainForm);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ApplyVisualStyles()
		{
			System.Windows.Forms.Application.EnableVisualStyles();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetCompatibleTextRendering(bool useCompatible)
		{
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(useCompatible);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeSharedComponents()
		{
			Shared.AppCore.Initialize();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCurrentAssembly()
		{
            return System.Reflection.Assembly.GetExecutingAssembly();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAssemblyName(object assembly)
		{
            return ((System.Reflection.Assembly)assembly).GetName();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAssemblyNameText(object assemblyName)
		{
            return ((System.Reflection.AssemblyName)assemblyName).Name;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle)
		{
			return System.Type.GetTypeFromHandle(handle);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
            // A null operand concatenates as an empty string, so a null suffix yields just the
            // first string.
            return (string)first + (string)second;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object OpenManifestResource(object assembly, object resourceName)
		{
            // GetManifestResourceStream returns null, not an exception, when no resource has this
            // exact name.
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
		internal static void RunMainForm(object form)
		{
            System.Windows.Forms.Application.Run((System.Windows.Forms.Form)form);
		}
	}
}

namespace ConversionJobs
{
	/// <summary>
	/// Holds job settings as public fields, with no validation and no behaviour of its own.
	/// </summary>
	internal class DownloadContext
	{
		public object Downloader;
		public object Preset;
		/// <summary>
		/// The list is stored by reference, so later changes by the caller are visible through
		/// Infos.
		/// </summary>
		public System.Collections.Generic.List<AlnoZa.Utils.DownloadingInfo> Infos;
		public int StartIndex;
		public int Concurrency;
		public int Attempts;
		public object Label;
		public object TargetPath;
		public object FileName;
		public bool AllowResume;
		public bool AllowOverwrite;
		public bool IsSilent;

		/// <summary>
		/// Each argument is copied into one field in order: bw_i to StartIndex, bw_iVideoTrack to
		/// Concurrency, bw_iAudioTrack to Attempts, the three strings to Label, TargetPath and
		/// FileName, and the three flags to AllowResume, AllowOverwrite and IsSilent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DownloadContext(AlnoZa.HttpVideoDownloader.CHttpVideoDownloadClass downloader, AlnoZa.Utils.Preset preset, System.Collections.Generic.List<AlnoZa.Utils.DownloadingInfo> bw_infos, int bw_i, int bw_iVideoTrack, int bw_iAudioTrack, string bw_sBurnTo, string bw_sCustomBurnTo, string bw_sDVDLabel, bool bw_bCreateVideoDVD, bool bw_bKeepVideoFiles, bool bw_bOpenOutputFile)
		{
            // Runs the same shared initialization as the startup path before any field is set.
            Shared.AppCore.Initialize();
			Downloader = downloader;
			Preset = preset;
			Infos = bw_infos;
			StartIndex = bw_i;
			Concurrency = bw_iVideoTrack;
			Attempts = bw_iAudioTrack;
			Label = bw_sBurnTo;
			TargetPath = bw_sCustomBurnTo;
			FileName = bw_sDVDLabel;
			AllowResume = bw_bCreateVideoDVD;
			AllowOverwrite = bw_bKeepVideoFiles;
			IsSilent = bw_bOpenOutputFile;
		}
	}
}
