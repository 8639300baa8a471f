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
            var track = new Track("아티스트", "앨범", "노래", Encoding.FLAC,
                                  library.PlaylistRootPath + "아티스트\\앨범\\01 노래.flac",
                                  SynchronizedStatus.NOT_YET, library.Device);

            // As GuessFinalPath: the relative path's parts go through each IRenameAction in order.
            string[] tokens = "아티스트\\앨범\\01 노래.flac".Split('\\');
            foreach (var action in track.Actions.OfType<IRenameAction>())
                action.Rename(track, tokens, out tokens);

            Assert.Equal(new[] { "AelBeom", "01 NoRae.mp3" }, tokens);
        }
    }
}
