// Stand-in for the AviFile library's VideoStream: frames (24-bit bitmaps of the stream's size) are piped
// raw to an ffmpeg process that encodes them with the codec named by the FOURCC and writes the AVI file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace AviFile
{
    public class VideoStream
    {
        // FOURCC -> ffmpeg encoder arguments; the first entry is the default codec. Cinepak and Microsoft
        // Video 1 take sizes in multiples of 4 only: their frames are padded to that.
        private static readonly string[,] codecs = {
            { "MJPG", "-c:v mjpeg -q:v 3" },
            { "XVID", "-c:v mpeg4 -q:v 3 -vtag XVID" },
            { "DIVX", "-c:v mpeg4 -q:v 3 -vtag DIVX" },
            { "FMP4", "-c:v mpeg4 -q:v 3 -vtag FMP4" },
            { "CVID", "-vf pad=ceil(iw/4)*4:ceil(ih/4)*4 -c:v cinepak" },
            { "MSVC", "-vf pad=ceil(iw/4)*4:ceil(ih/4)*4 -c:v msvideo1" },
            { "H264", "-c:v libx264 -pix_fmt yuv420p -vtag H264" },
            { "DIB ", "-c:v rawvideo -pix_fmt bgr24" } };

        internal static uint DefaultCodec
        {
            get { return FourCC(codecs[0, 0]); }
        }

        private readonly int width, height;
        private readonly Process ffmpeg;
        private readonly Stream input;
        private readonly StringBuilder errors = new StringBuilder();
        private readonly byte[] frame;

        internal VideoStream(string fileName, uint fourcc, double frameRate, int width, int height)
        {
            string name = fourcc == 0 ? "DIB " : Encoding.ASCII.GetString(BitConverter.GetBytes(fourcc)).ToUpperInvariant();
            string codec = null;
            for (int i = 0; i < codecs.GetLength(0) && codec == null; i++)
                if (codecs[i, 0] == name)
                    codec = codecs[i, 1];
            if (codec == null)
                throw new ArgumentException("No codec for FOURCC '" + name + "'.");
            this.width = width;
            this.height = height;
            frame = new byte[width * height * 3];
            ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", string.Format(CultureInfo.InvariantCulture,
                "-y -nostdin -loglevel error -f rawvideo -pix_fmt bgr24 -video_size {0}x{1} -framerate {2} -i pipe:0 {3} -f avi \"{4}\"",
                width, height, frameRate, codec, fileName));
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardError = true;
            ffmpeg = Process.Start(psi);
            ffmpeg.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
            ffmpeg.BeginErrorReadLine();
            input = ffmpeg.StandardInput.BaseStream;
        }

        public void AddFrame(Bitmap bmp)
        {
            if (bmp.Width != width || bmp.Height != height)
                throw new ArgumentException("The frame is " + bmp.Width + "x" + bmp.Height + ", the stream " + width + "x" + height + ".");
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, frame, y * width * 3, width * 3);
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            try
            {
                input.Write(frame, 0, frame.Length);
            }
            catch (IOException e)
            {
                ffmpeg.WaitForExit(); // ffmpeg stopped reading: say why
                throw new IOException("ffmpeg could not write the AVI file: " + errors, e);
            }
        }

        internal void Close()
        {
            input.Close();
            ffmpeg.WaitForExit();
            if (ffmpeg.ExitCode != 0)
                throw new IOException("ffmpeg could not write the AVI file: " + errors);
        }

        private static uint FourCC(string s)
        {
            return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(s), 0);
        }
    }
}
