/*
 * Maps Encoding values to file extensions without a dot, and any value other than MP3, FLAC or OGG
 * throws. Extensions returns a new array on each read.
 */
using System;
using System.Text;

namespace manager
{
    internal static class EncodingExtension
    {
        public static string Extension(Encoding type)
        {
            switch (type)
            {
                case Encoding.MP3: return "mp3";
                case Encoding.FLAC: return "flac";
                case Encoding.OGG: return "ogg";
                default:
                    throw new Exception("unimplemented");
            }
        }

        public static string[] Extensions { get { return new string[] { "mp3", "flac", "ogg" }; } }
    }
}
