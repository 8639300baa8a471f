/*
 * Converts a FLAC or OGG track to MP3 with the two external commands configured for it, first to
 * WAV and then to MP3, and then rewrites the result's tags. Commands come from Configuration as
 * templates with %input% and %output% placeholders. As a rename step it changes only the file
 * name's extension.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using TagLib.Id3v2;

namespace manager
{
    public class TranscodingAction : RuleAction, IRenameAction
    {
        private Encoding sourceType;

        public TranscodingAction(Encoding sourceType)
            : base()
        {
            this.sourceType = sourceType;
        }

        /// <summary>
        /// Runs the program hidden and blocks until it exits; any non-zero exit code becomes an
        /// exception carrying that code.
        /// </summary>
        private void Execute(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.CreateNoWindow = true;
            info.RedirectStandardInput = false;
            info.RedirectStandardOutput = false;
            info.RedirectStandardError = false;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new Exception("transcoding error " + process.ExitCode);
            }
        }

        /// <summary>
        /// Both placeholders are replaced with quoted paths, and the text is then split at its
        /// first space into program and arguments. For example, "dec.exe -d %input% -o %output%"
        /// runs dec.exe with -d "x.ogg" -o "x.wav". The template therefore needs a space, and the
        /// program path must not contain one.
        /// </summary>
        private void Execute(string template, string input, string output)
        {
            template = template.Replace("%input%", "\"" + input + "\"");
            template = template.Replace("%output%", "\"" + output + "\"");
            string[] command = template.Split(new char[] { ' ' }, 2);
            Execute(command[0], command[1]);
        }

        private string ReplaceExtension(string input, string extension)
        {
            // The search finds the last dot anywhere in the string, so "C:\tmp\encoded.ogg"
            // becomes "C:\tmp\encoded.wav", and a name without a dot just gains the extension.
            int pos = input.LastIndexOf('.');
            if (pos == -1)
                return input + '.' + extension;
            else
                return input.Substring(0, pos) + '.' + extension;
        }

        private void TranscodeOgg(string audiopath, Encoding encoding, out string outputpath)
        {
            // The WAV and output files sit next to the input under the same base name. The output
            // extension follows encoding, while the second command is always WAVE_to_MP3.
            string wavepath = ReplaceExtension(audiopath, "wav");
            outputpath = ReplaceExtension(audiopath, EncodingExtension.Extension(encoding));

            Execute(Configuration.Config.OGG_to_WAVE, audiopath, wavepath);
            Execute(Configuration.Config.WAVE_to_MP3, wavepath, outputpath);
        }

        private void TranscodeFlac(string audiopath, Encoding encoding, out string outputpath)
        {
            string wavepath = ReplaceExtension(audiopath, "wav");
            outputpath = ReplaceExtension(audiopath, EncodingExtension.Extension(encoding));

            Execute(Configuration.Config.FLAC_to_WAVE, audiopath, wavepath);
            Execute(Configuration.Config.WAVE_to_MP3, wavepath, outputpath);
        }

        public void Commit(string audiopath, DeviceInfo device, Track track, out string outputpath)
        {
            outputpath = null;

            // FLAC and OGG are transcoded, MP3 and ETC throw, and any other value leaves
            // outputpath null, so no tags are written. The asserts run only in debug builds.
            switch (sourceType)
            {
                case Encoding.FLAC:
                    Debug.Assert(device.TranscodedType(sourceType) == Encoding.MP3);
                    TranscodeFlac(audiopath, Encoding.MP3, out outputpath);
                    break;

                case Encoding.OGG:
                    Debug.Assert(device.TranscodedType(sourceType) == Encoding.MP3);
                    TranscodeOgg(audiopath, Encoding.MP3, out outputpath);
                    break;

                case Encoding.MP3:
                    throw new Exception("mp3?");
                case Encoding.ETC:
                    throw new Exception("unsupported type");
            }

            if (outputpath != null)
                PutTags(track, outputpath);
        }

        private void PutTags(Track track, string path)
        {
            TagLib.File file = TagLib.File.Create(path);
            TagLib.Id3v2.Tag tag = (TagLib.Id3v2.Tag)file.GetTag(TagLib.TagTypes.Id3v2);

            // Only the album, the title and a one-element performer list are set from Track; other
            // tag fields keep whatever the file has.
            tag.Album = track.Album;
            tag.Performers = new string[] { track.Artist };
            tag.Title = track.TrackName;

            file.Save();
        }

        public override string IconPath
        {
            get { return @"Resources\action_transcode.png"; }
        }

        public void Rename(Track track, string[] input, out string[] output)
        {
            // just change extension.
            output = new string[input.Length];
            for (int i = 0; i < input.Length; ++i)
            {
                // Only the last part, the file name, gets its extension swapped:
                // {"Album","01.flac"} becomes {"Album","01.mp3"}.
                if (i == input.Length - 1)
                    output[i] = ReplaceExtension(input[i], EncodingExtension.Extension(Encoding.MP3));
                else
                    output[i] = input[i];
            }
        }
    }
}
