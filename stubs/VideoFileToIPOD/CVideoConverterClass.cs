// Stand-in for the native converter engine AlnoZa.VideoFileToIPOD (class CVideoConverterClass): opens a
// video (its size and duration, read by Debian's ffprobe) and converts it asynchronously with Debian's
// ffmpeg; the caller polls GetTimeProcessed (seconds done, -1 once no conversion is running).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace AlnoZa.VideoFileToIPOD
{
    public class CVideoConverterClass
    {
        // Width flag: keep the source's size where width and height are 0.
        private const int SourceSizeFlag = 0x40000000;

        private string inputFile;
        private int videoFormat, width, height, videoBitrate, audioBitrate, sampleRate, channels;
        private double frameRate;
        private Process process;
        private double timeProcessed;

        public int OriginalVideoWidth { get; private set; }
        public int OriginalVideoHeight { get; private set; }
        /// <summary>Duration of the opened file in seconds.</summary>
        public double Duration { get; private set; }

        /// <summary>Reads the file's video size and duration; throws when it holds no video.</summary>
        public void Open(string fileName)
        {
            string info = AlnoZa.AVConverter.AVConverter.RunTool("ffprobe", "-v error -select_streams v:0 -show_entries stream=width,height:format=duration -of default=nw=1 " + Quote(fileName));
            OriginalVideoWidth = Value(info, "width");
            OriginalVideoHeight = Value(info, "height");
            Match duration = Regex.Match(info, @"duration=([0-9.]+)");
            if (OriginalVideoWidth == 0 || !duration.Success)
                throw new Exception("No video in " + fileName);
            Duration = double.Parse(duration.Groups[1].Value, CultureInfo.InvariantCulture);
            inputFile = fileName;
            videoFormat = 0;
            width = height = videoBitrate = audioBitrate = sampleRate = channels = 0;
            frameRate = 0;
        }

        /// <summary>Format 0: MP4 (AAC); 1: MPEG-2 program stream (MP2). Zero values keep the source's.</summary>
        public void SetOutputAudioFormat(int format, int bitrate, int sampleRate, int channels)
        {
            this.audioBitrate = bitrate;
            this.sampleRate = sampleRate;
            this.channels = channels;
        }

        /// <summary>Format 0: MP4 (H.264); 1: MPEG-2 program stream. Zero values keep the source's.</summary>
        public void SetOutputVideoFormat(int format, int width, int height, double frameRate, int bitrate)
        {
            this.videoFormat = format;
            this.width = width & ~SourceSizeFlag;
            this.height = height;
            this.frameRate = frameRate;
            this.videoBitrate = bitrate;
        }

        /// <summary>Starts converting the opened file to fileName and returns at once.</summary>
        public void Save(string fileName)
        {
            if (inputFile == null || Running)
                throw new InvalidOperationException("No file opened or a conversion is running");
            string args = "-y -nostdin -nostats -progress pipe:1 -i " + Quote(inputFile)
                + (videoFormat == 1 ? " -c:v mpeg2video -c:a mp2 -f mpeg" : " -c:v libx264 -pix_fmt yuv420p -c:a aac -f mp4");
            if (width > 0 && height > 0)
                args += " -s " + width + "x" + height;
            if (frameRate > 0)
                args += " -r " + frameRate.ToString(CultureInfo.InvariantCulture);
            if (videoBitrate > 0)
                args += " -b:v " + videoBitrate;
            if (audioBitrate > 0)
                args += " -b:a " + audioBitrate;
            if (sampleRate > 0)
                args += " -ar " + sampleRate;
            if (channels > 0)
                args += " -ac " + channels;
            timeProcessed = 0;
            File.Create(fileName).Dispose();   // the output exists from the start, even if the conversion is stopped at once
            process = AlnoZa.AVConverter.AVConverter.StartTool("ffmpeg", args + " " + Quote(fileName));
            AlnoZa.AVConverter.AVConverter.FollowTool(process, time => timeProcessed = time);
        }

        /// <summary>Seconds of the source converted so far, or -1 when no conversion is running.</summary>
        public double GetTimeProcessed()
        {
            return Running ? Math.Min(timeProcessed, Duration) : -1.0;
        }

        private bool Running
        {
            get { return process != null && !process.HasExited; }
        }

        /// <summary>Stops a running conversion.</summary>
        public void Close()
        {
            try
            {
                if (Running)
                    process.Kill();
                process?.WaitForExit();
            }
            catch (InvalidOperationException)
            {
            }
        }

        internal static string Quote(string path)
        {
            return "\"" + path.Replace("\"", "\\\"") + "\"";
        }

        private static int Value(string info, string name)
        {
            Match match = Regex.Match(info, "^" + name + @"=(\d+)", RegexOptions.Multiline);
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }
    }
}
