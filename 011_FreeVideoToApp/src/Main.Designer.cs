using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenProgramHelp(object e, System.EventArgs o)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = Functions.GetAppPath(appAsmName);

                if (File.Exists(process.StartInfo.FileName))
                {
                    process.StartInfo.Arguments = Thread.CurrentThread.CurrentUICulture.Name;
                    process.Start();
                    return;
                }
            }

            StringBuilder comprarUrl = new StringBuilder(AlnoZa.Utils.Programs.CompanyRootUrl);
            string localeId = LocaleUtils.GetDvsLocaleId(Thread.CurrentThread.CurrentUICulture.Name, false);
            if (!String.IsNullOrEmpty(localeId))
                comprarUrl.AppendFormat(Loader.NativeLoader.DecryptString(4468), localeId);
            comprarUrl.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

            DvsHelp.RaiseLink(comprarUrl.ToString());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectAllItems(object e, System.EventArgs o)
        {
            foreach (ListViewItem item in fileList.Items)
            {
                item.Selected = true;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShutdownTimer(object e, System.EventArgs o)
        {
            refreshTimer.Stop();

            UpdateSelectionIndex();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveSelectedItems(object e, System.Windows.Forms.MouseEventArgs o)
        {
            if (fileList.SelectedIndices.Count == 0)
            {
                if (fileList.Items.Count > 0)
                    fileList.SelectedIndices.Add(fileList.Items.Count - 1);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PlayVideoFile(object e, System.EventArgs o)
        {
            String l_strFile = (String)fileList.Items[fileList.SelectedIndices[0]].Text;
            bool l_bIsAuido = !VideoDefs.IsVideoFormat(l_strFile);

            if (audioPlayer.IsOpen)
            {
                audioPlayer.Close();
                if (l_bIsAuido)
                {
                    clearMenuItem.Image = AlnoZa.Resources.Resource.Play;
                    return;
                }
            }

            audioPlayer.Open(l_strFile);

            if (!audioPlayer.IsOpen)
            {
                clearMenuItem.Image = AlnoZa.Resources.Resource.Play;
                return;
            }

            audioPlayer.Play(false);
            if (l_bIsAuido)
                clearMenuItem.Image = AlnoZa.Resources.Resource.Pause;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestartOnClick(object e, System.EventArgs o)
        {
            this.Restart(true);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnPlaceholderClick(object e, System.EventArgs o)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
