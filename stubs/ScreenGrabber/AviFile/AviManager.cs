// Stand-in for the AviFile library's AviManager (avifil32 on Windows): creates an AVI file with one video
// stream. The file is written by Debian's ffmpeg in the standard RIFF layout (hdrl, avih, then strl/strh
// with dwScale at byte 128 and dwRate at 132, which the grabber patches after Close). No codec dialog:
// a compressed stream without options uses the first codec of the list in VideoStream (MJPG).
using System;
using System.Drawing;
using System.IO;

namespace AviFile
{
    public class AviManager
    {
        private readonly string fileName;
        private VideoStream stream;

        public AviManager(string fileName, bool open)
        {
            if (open)
                throw new NotSupportedException("Only new AVI files can be written: " + fileName);
            this.fileName = Path.GetFullPath(fileName);
        }

        public VideoStream AddVideoStream(bool isCompressed, double frameRate, Bitmap firstFrame)
        {
            return AddStream(isCompressed ? VideoStream.DefaultCodec : 0, frameRate, firstFrame);
        }

        public VideoStream AddVideoStream(Avi.AVICOMPRESSOPTIONS compressOptions, double frameRate, Bitmap firstFrame)
        {
            return AddStream(compressOptions.fccHandler, frameRate, firstFrame);
        }

        // finishes the file: after this it holds every frame added and its final header
        public void Close()
        {
            if (stream != null)
                stream.Close();
            stream = null;
        }

        private VideoStream AddStream(uint fourcc, double frameRate, Bitmap firstFrame)
        {
            if (stream != null)
                throw new InvalidOperationException("The AVI file has a video stream already.");
            stream = new VideoStream(fileName, fourcc, frameRate, firstFrame.Width, firstFrame.Height);
            return stream;
        }
    }
}
