using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.YoutubeUtils;

namespace FreeYouTubeToDVDConverter
{
    public partial class Main
    {
        private const Programs.ID legacyBrareniaProgId = Programs.ID.FreeYouTubeToDVDConverter;
        private readonly PropsProvider propsProvider;
        private readonly RegistryPropsWriter RegistryWriter;
        private readonly ILogWriter log = new TraceLogWriter();
        private readonly List<string> urlList = new List<string> { "\r\n", "\n", "\r", " ", "\t" };
        private readonly CYoutubePlayListClass youTubePlaylist = new CYoutubePlayListClass();
        private readonly YouTubePlaylistForm playlistForm = new YouTubePlaylistForm();
        private readonly OptionsForm optionsForm;
        private readonly BurnerSelection BurnerSelection = new BurnerSelection();
        private readonly ProgressView ProgressView = new ProgressView();
        private readonly ConversionJobs.VideoToDvdJob Converter;
        private IntPtr hostHandle = IntPtr.Zero;
        private bool isBusy;
        private bool isCancelRequested;
        private bool autoPasteDone;
        private bool hasPendingUrls;
        private bool KeepExistingOutput;
        private string currentUrl;
        private string DefaultOutputFolder;

        public Main()
        {
            InitializeComponent();
            RegistryWriter = new RegistryPropsWriter(appRegKey);
            propsProvider = new PropsProvider(new RegistryPropsReader(appRegKey));
            string videos = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Videos");
            object[] storable =
            {
                StringTable.StringLookup.fh(1422), 0, StringTable.StringLookup.fh(1460), videos,
                StringTable.StringLookup.fh(1496), 0, StringTable.StringLookup.fh(1926), true,
                StringTable.StringLookup.fh(1966), false, StringTable.StringLookup.fh(1608), false,
                StringTable.StringLookup.fh(1634), false, StringTable.StringLookup.fh(2446), false,
                Defs.PN.AutoPasteUrl.ToString(), false, Defs.PN.ShutDown.ToString(), false,
                Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture, Programs.RVN.ShowInBrowserContextMenu.ToString(), false,
                StringTable.StringLookup.fh(6426), false, StringTable.StringLookup.fh(6466), 3,
                StringTable.StringLookup.fh(6492), false, StringTable.StringLookup.fh(6522), Path.Combine(Path.GetTempPath(), ProgramCode),
                StringTable.StringLookup.fh(6558), false, StringTable.StringLookup.fh(6578), string.Empty,
                StringTable.StringLookup.fh(6606), string.Empty, StringTable.StringLookup.fh(6628), string.Empty,
                StringTable.StringLookup.fh(6658), string.Empty, StringTable.StringLookup.fh(6688), false,
            };
            for (int i = 0; i < storable.Length; i += 2)
                ((IPropsSaveToHelper)propsProvider).AddStorableValue((string)storable[i], storable[i + 1]);
            Text = VersionCommon.WindowCaption;
            Icon = Properties.Resources.FormIcon;

            List<Preset> presets = Preset.LoadPresets(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DvdPresets.txt"));
            if (presets.Count == 0)
            {
                MessageBox.Show(CommonData.FailedToLoadPresets, CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Dispose();
                throw new CaughtAndHandledException(CommonData.FailedToLoadPresets);
            }
            foreach (Preset preset in presets)
                presetComboBox.Items.Add(new ComboBoxItem<Preset>(preset.Name, preset));
            presetComboBox.SelectedIndex = Math.Min(Math.Max(propsProvider.GetInt(StringTable.StringLookup.fh(1496)), 0), presets.Count - 1);
            OutputFolderBox.Text = propsProvider.GetString(StringTable.StringLookup.fh(1460));
            BurnerSelection.Index = propsProvider.GetInt(StringTable.StringLookup.fh(1422));
            DefaultOutputFolder = propsProvider.GetString(StringTable.StringLookup.fh(2206));

            optionsForm = new OptionsForm(this);
            optionsForm.CheckUpdatesClicked += (sender, e) => new UpdateChecker(this, (int)legacyBrareniaProgId, registry, UpdateChecker.GetLanguageCode(locMgr.CurrentCulture), true);
            locMgr.Add(optionsForm);
            locMgr.Add(playlistForm);
            ApplyProxy(youTubePlaylist);
            youTubePlaylist.Progress += OnPlaylistProgress;
            YouTubeFunctions.InitYoutubeFunctions(OnPlaylistProgress);
            Converter = new ConversionJobs.VideoToDvdJob(log);
            Converter.Finished += e => ProgressView.DisplayMode = ProgressDisplayMode.Completed;
            ProgressView.StopRequested += (sender, e) => Converter.CancelDownload();
            FormClosed += (sender, e) => DisposeDownloader();
            UpdatePasteButtons();
            UpdateSizeLabels();
        }

        private Preset ActivePreset
        {
            get { return ((ComboBoxItem<Preset>)presetComboBox.SelectedItem).Value; }
        }

        /// <summary>While a playlist loads: keeps the window alive and stops the load when Stop was pressed.</summary>
        private void OnPlaylistProgress(int linksFound)
        {
            Application.DoEvents();
            if (isCancelRequested && isBusy)
                youTubePlaylist.CancelProcess();
        }

        /// <summary>Refresh of the button states: pasting needs text on the clipboard.</summary>
        private void UpdatePasteButtons()
        {
            try
            {
                pasteButton.Enabled = Clipboard.ContainsText();
            }
            catch (Exception)
            {
            }
            pasteMenuItem.Enabled = pasteButton.Enabled;
            pasteAndConvertMenuItem.Enabled = pasteButton.Enabled;
        }

        /// <summary>The proxy setter: the proxy of the options when it is on, else none.</summary>
        private void ApplyProxy(CHttpVideoDownloadClass downloader)
        {
            string address = ProxyAddress();
            downloader.SetProxy(address, address.Length == 0 ? null : propsProvider.GetString(StringTable.StringLookup.fh(6628)), propsProvider.GetString(StringTable.StringLookup.fh(6658)));
        }

        private void ApplyProxy(CYoutubePlayListClass playList)
        {
            string address = ProxyAddress();
            playList.SetProxy(address, address.Length == 0 ? null : propsProvider.GetString(StringTable.StringLookup.fh(6628)), propsProvider.GetString(StringTable.StringLookup.fh(6658)));
        }

        private string ProxyAddress()
        {
            if (!propsProvider.GetBool(StringTable.StringLookup.fh(6558)))
                return string.Empty;
            string address = propsProvider.GetString(StringTable.StringLookup.fh(6578)) ?? string.Empty;
            string port = propsProvider.GetString(StringTable.StringLookup.fh(6606));
            return address.Length == 0 || string.IsNullOrEmpty(port) ? address : address + ":" + port;
        }

        /// <summary>The downloader set-up before links are read or downloaded.</summary>
        private void InitializeDownloader(CHttpVideoDownloadClass downloader)
        {
            ApplyProxy(downloader);
        }

        /// <summary>The start of conversion: the output folder of the box, then the conversion of the list.</summary>
        private void RunConversion()
        {
            if (isBusy)
                return;
            OutputFolderBox.Tag = OutputFolderBox.Text;
            StartConversion();
            UpdatePasteButtons();
        }
    }
}
