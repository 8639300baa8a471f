/*
 * Checks the device path that a FLAC playlist track in the shipped library gets. The artist folder
 * drops out, the album and file names are romanized, and the extension becomes mp3.
 */
using System.Linq;
using Xunit;

namespace manager.Tests
{
    public class PlaylistTests
    {
        [Fact]
        public void FinalPathIsFlattenedRomanizedAndMp3()
        {
            Folder.StartShipped();
            var library = Configuration.Libraries[0];
            string relativepath = "아티스트\\앨범\\01 노래.flac";
            var track = new Track("아티스트", "앨범", "노래", Encoding.FLAC,
                                  library.PlaylistRootPath + relativepath,
                                  SynchronizedStatus.NOT_YET, library.Device);

            // As GuessFinalPath: the relative path's parts go through each IRenameAction in order.
            string[] tokens = relativepath.Split('\\');
            // Each rename action takes the current tokens and returns a new array, which the next
            // action receives.
            foreach (var action in track.Actions.OfType<IRenameAction>())
                action.Rename(track, tokens, out tokens);

            Assert.Equal(new[] { "AelBeom", "01 NoRae.mp3" }, tokens);
        }
    }
}
