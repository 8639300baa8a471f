/*
 * Runs the commit pipeline with real command-line tools and real files in a temporary folder,
 * using Linux transcoder commands. One test encodes a generated tone to FLAC next to a cover
 * image, then runs the track's actions in order, passing the working file path from each action to
 * the next. It checks the MP3 that comes out. The other test expects the transcoder to throw on a
 * file that is not FLAC.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace manager.Tests
{
    public class CommitTests
    {
        /// <summary>
        /// Each key maps to a command line with %input% and %output% slots; Folder.Start replaces
        /// {root} with the new temporary folder, so work files stay inside it.
        /// </summary>
        private const string LinuxConfig =
            "TempDirectory={root}/work\n" +
            "flac_wav=flac -d -f -s -o %output% %input%\n" +
            "ogg_wav=oggdec -Q -o %output% %input%\n" +
            "wav_mp3=lame --quiet %input% %output%\n";

        private static string StartLinux()
        {
            return Folder.Start(LinuxConfig, Folder.Shipped("Devices/Player.xml"), Folder.Shipped("Libraries/Music.xml"));
        }

        /// <summary>
        /// A quarter second of a 440 Hz tone, 16-bit mono PCM.
        /// </summary>
        private static void WriteWave(string path)
        {
            // samples is a quarter of the rate: 44100 / 4 = 11025 frames of 2 bytes each, so the
            // data chunk holds 22050 bytes.
            const int rate = 44100, samples = rate / 4;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size counts everything after its own field: 4 bytes of WAVE, 24 of fmt
                // chunk and 8 of data header make 36, plus 22050 data bytes gives 22086.
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + samples * 2);
                writer.Write("WAVEfmt ".ToCharArray()); writer.Write(16);
                // Format 1 (PCM) and 1 channel, then the sample rate and the byte rate, rate * 2 =
                // 88200, since one 16-bit mono frame is 2 bytes.
                writer.Write((short)1); writer.Write((short)1); writer.Write(rate); writer.Write(rate * 2);
                writer.Write((short)2); writer.Write((short)16);
                writer.Write("data".ToCharArray()); writer.Write(samples * 2);
                for (int i = 0; i < samples; ++i)
                    writer.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / rate)));
            }
        }

        [Fact]
        public void FlacBecomesRomanizedMp3WithResizedCover()
        {
            // Paths built with '\\' are flat names on Linux, as the actions build them.
            string folder = StartLinux() + "/Music\\아티스트\\앨범\\";
            string source = folder + "01 노래.flac";
            WriteWave(folder + "01.wav");
            // The file names contain spaces, hence the quotes; waiting for the encoder to exit
            // makes sure the FLAC file exists before the actions use it.
            Process.Start("flac", "-s -o \"" + source + "\" \"" + folder + "01.wav\"").WaitForExit();
            using (var cover = new Bitmap(600, 400))
                cover.Save(folder + "folder.jpg", ImageFormat.Jpeg);

            var device = Configuration.Libraries[0].Device;
            var track = new Track("아티스트", "앨범", "노래", Encoding.FLAC, source, SynchronizedStatus.NOT_YET, device);

            // The calls that MainWindow.Commit makes for each kind of action.
            new ClearAction().Commit();
            string working = null;
            foreach (var action in track.Actions)
            {
                if (action is CopyAction)
                    ((CopyAction)action).Commit(source, out working);
                else if (action is TranscodingAction)
                    ((TranscodingAction)action).Commit(working, device, track, out working);
                else if (action is ArtworkEmbedAction)
                    ((ArtworkEmbedAction)action).Commit(working, source);
                else if (action is RomanizationAction)
                    ((RomanizationAction)action).Commit(working, track);
            }

            Assert.EndsWith(".mp3", working);
            var file = TagLib.File.Create(working);
            var tag = (TagLib.Id3v2.Tag)file.GetTag(TagLib.TagTypes.Id3v2);
            Assert.Equal("AelBeom", tag.Album);
            Assert.Equal("NoRae", tag.Title);
            Assert.Equal(new[] { "ATiSeuTeu" }, tag.Performers);
            // Assert.Single returns the only picture and fails on zero or on several; the 600x400
            // cover must come back at 300x200, keeping its 3:2 shape.
            var picture = Assert.Single(tag.Pictures);
            Assert.Equal(TagLib.PictureType.FrontCover, picture.Type);
            using (var image = Image.FromStream(new MemoryStream(picture.Data.Data)))
                Assert.Equal(new Size(300, 200), image.Size);
        }

        [Fact]
        public void FailingTranscoderThrows()
        {
            string source = StartLinux() + "/broken.flac";
            File.WriteAllText(source, "not a flac stream");
            var device = Configuration.Libraries[0].Device;
            var track = new Track("a", "b", "c", Encoding.FLAC, source, SynchronizedStatus.NOT_YET, device);

            string output;
            // Assert.Throws matches the exact type, so an exception of a derived type would fail
            // this test.
            var e = Assert.Throws<Exception>(() =>
                new TranscodingAction(Encoding.FLAC).Commit(source, device, track, out output));
            Assert.StartsWith("transcoding error", e.Message);
        }
    }
}
