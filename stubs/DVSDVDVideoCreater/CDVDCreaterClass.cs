// Stand-in for the native DVD creator AlnoZa.DVSDVDVideoCreater (class CDVDCreaterClass): keeps the list of
// movies and writes a DVD-Video folder (VIDEO_TS): each movie becomes one title, encoded to a PAL MPEG-2
// DVD stream by Debian's ffmpeg; the wizard applied decides whether a menu (spumux buttons) leads to the
// titles; Debian's dvdauthor builds the IFO/VOB structure. Progress (percent) goes to the Progress event,
// whose handler sets -1 to stop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.DVSDVDVideoCreater
{
    public delegate void _IDVDCreaterEvents_ProgressEventHandler(ref short progress);

    public class CDVDCreaterClass
    {
        private const int MenuWidth = 720, MenuHeight = 576, MaxButtons = 36;
        private readonly List<string> movies = new List<string>();
        private string tempDirectory = Path.GetTempPath();
        private double done;

        public event _IDVDCreaterEvents_ProgressEventHandler Progress;

        /// <summary>Set by the wizard applied last: a menu with one button per movie leads to the titles.</summary>
        internal bool WithMenu { get; set; }

        public int MovieCount
        {
            get { return movies.Count; }
        }

        /// <summary>Adds a movie; throws when the file holds no video.</summary>
        public void MovieAdd(string fileName)
        {
            new CVideoConverterClass().Open(fileName);
            movies.Add(fileName);
        }

        public void MovieRemoveAt(int index)
        {
            movies.RemoveAt(index);
        }

        public void SetTempDirectory(string folder)
        {
            tempDirectory = folder;
        }

        /// <summary>0: one movie played at once; 1: several movies with a menu.</summary>
        public object GetWizard(int index)
        {
            return index == 0 ? (object)new CWizardOneMovieClass(this) : new CWizardMenuClass(this);
        }

        /// <summary>Writes folder/VIDEO_TS (an existing one is replaced); throws on failure or when stopped.</summary>
        public void Save(string folder)
        {
            if (movies.Count == 0)
                throw new InvalidOperationException("No movies");
            List<string> titles = new List<string>();
            done = 0;
            for (int i = 0; i < movies.Count; i++)
            {
                string title = Path.Combine(tempDirectory, "title" + (i + 1) + ".mpg");
                CVideoConverterClass movie = new CVideoConverterClass();
                movie.Open(movies[i]);
                RunTool("ffmpeg", "-y -nostdin -nostats -progress pipe:1 -i " + CVideoConverterClass.Quote(movies[i]) + " -target pal-dvd -aspect 4:3 " + CVideoConverterClass.Quote(title),
                    seconds => (100.0 * i + 90.0 * Math.Min(seconds / movie.Duration, 1.0)) / movies.Count);
                titles.Add(title);
            }
            StringBuilder xml = new StringBuilder("<dvdauthor dest=" + Attr(folder) + ">\n <vmgm><fpc>");
            xml.Append(WithMenu ? "jump titleset 1 menu;" : "jump title 1;").Append("</fpc><menus><video format=\"pal\"/></menus></vmgm>\n <titleset>\n");
            if (WithMenu)
                xml.Append(MakeMenu());
            xml.Append("  <titles>\n");
            for (int i = 0; i < titles.Count; i++)
            {
                string post = WithMenu ? "call menu;" : i + 1 < titles.Count ? "jump title " + (i + 2) + ";" : "exit;";
                xml.Append("   <pgc><vob file=" + Attr(titles[i]) + "/><post>" + post + "</post></pgc>\n");
            }
            xml.Append("  </titles>\n </titleset>\n</dvdauthor>\n");
            string xmlFile = Path.Combine(tempDirectory, "dvdauthor.xml");
            File.WriteAllText(xmlFile, xml.ToString());
            foreach (string name in new[] { "VIDEO_TS", "AUDIO_TS" })
                if (Directory.Exists(Path.Combine(folder, name)))
                    Directory.Delete(Path.Combine(folder, name), true);
            RunTool("dvdauthor", "-x " + CVideoConverterClass.Quote(xmlFile), null);
            foreach (string title in titles)
                File.Delete(title);
            Report(100);
        }

        /// <summary>The titleset's root menu: the movies' names on a still background, one button each.</summary>
        private string MakeMenu()
        {
            string background = Path.Combine(tempDirectory, "menu.png"), highlight = Path.Combine(tempDirectory, "highlight.png");
            string menu = Path.Combine(tempDirectory, "menu.mpg"), spuXml = Path.Combine(tempDirectory, "menu.xml");
            int count = Math.Min(movies.Count, MaxButtons), width = (MenuWidth - 120) / ((count + 11) / 12);
            StringBuilder buttons = new StringBuilder();
            using (Bitmap back = new Bitmap(MenuWidth, MenuHeight))
            using (Bitmap high = new Bitmap(MenuWidth, MenuHeight, PixelFormat.Format32bppArgb))
            using (Graphics gb = Graphics.FromImage(back))
            using (Graphics gh = Graphics.FromImage(high))
            using (Font font = new Font(FontFamily.GenericSansSerif, 16f, GraphicsUnit.Pixel))
            {
                gb.Clear(Color.FromArgb(32, 48, 96));
                gh.Clear(Color.Transparent);
                for (int i = 0; i < count; i++)
                {
                    Rectangle r = new Rectangle(60 + i / 12 * width, 60 + i % 12 * 38, width - 20, 30);
                    gb.FillRectangle(Brushes.SteelBlue, r);
                    gb.DrawString(Path.GetFileNameWithoutExtension(movies[i]), font, Brushes.White, r);
                    gh.FillRectangle(Brushes.Yellow, new Rectangle(r.X, r.Bottom - 4, r.Width, 4));
                    buttons.Append("<button>jump title " + (i + 1) + ";</button>");
                }
                back.Save(background, ImageFormat.Png);
                high.Save(highlight, ImageFormat.Png);
            }
            RunTool("ffmpeg", "-y -nostdin -loop 1 -i " + CVideoConverterClass.Quote(background) + " -f lavfi -i anullsrc=r=48000:cl=stereo -t 1 -target pal-dvd -aspect 4:3 " + CVideoConverterClass.Quote(menu + ".tmp.mpg"), null);
            File.WriteAllText(spuXml, "<subpictures><stream><spu force=\"yes\" start=\"00:00:00.00\" highlight=" + Attr(highlight) + " autooutline=\"infer\" autoorder=\"rows\"/></stream></subpictures>");
            RunTool("sh", "-c " + CVideoConverterClass.Quote("spumux -s0 \"$0\" < \"$1\" > \"$2\"") + " " + CVideoConverterClass.Quote(spuXml) + " " + CVideoConverterClass.Quote(menu + ".tmp.mpg") + " " + CVideoConverterClass.Quote(menu), null);
            return "  <menus><pgc entry=\"root\">" + buttons + "<vob file=" + Attr(menu) + " pause=\"inf\"/></pgc></menus>\n";
        }

        /// <summary>Runs a tool to its end; percent (from ffmpeg's processed seconds) goes to Progress.</summary>
        private void RunTool(string program, string arguments, Func<double, double> percent)
        {
            double seconds = 0;
            using (Process process = AlnoZa.AVConverter.AVConverter.StartTool(program, arguments))
            {
                Queue<string> errors = AlnoZa.AVConverter.AVConverter.FollowTool(process, time => seconds = time);
                while (!process.WaitForExit(200))
                {
                    if (!Report(percent == null ? done : percent(seconds)))
                    {
                        process.Kill();
                        process.WaitForExit();
                        throw new OperationCanceledException();
                    }
                }
                process.WaitForExit();
                if (process.ExitCode != 0)
                    lock (errors)
                        throw new Exception(program + " failed: " + string.Join("\n", errors.ToArray()));
            }
        }

        /// <summary>Raises Progress; false when the handler stops the work.</summary>
        private bool Report(double percent)
        {
            done = percent;
            short progress = (short)percent;
            if (Progress != null)
                Progress(ref progress);
            return progress != -1;
        }

        private static string Attr(string value)
        {
            return "\"" + SecurityElement.Escape(value) + "\"";
        }
    }
}
