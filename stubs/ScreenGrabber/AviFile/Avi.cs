// Stand-in for the AviFile library's Avi declarations (avifil32): the compress options the grabber fills.
namespace AviFile
{
    public class Avi
    {
        public struct AVICOMPRESSOPTIONS
        {
            public uint fccType;     // stream type
            public uint fccHandler;  // codec FOURCC, 0 for uncompressed
        }
    }
}
