// Stand-in for foobar2000's COM automation types (namespace Foobar2000), which come with the
// foobar2000 host program and its COM Automation Server. It holds only the members that manager
// calls, so that manager builds and its code runs without foobar2000; it does not talk to
// foobar2000. On Windows, build manager against the interop assembly of the real server instead.
using System.Collections.Generic;

namespace Foobar2000
{
    public class Application07
    {
        private readonly Playlists07 playlists = new Playlists07();

        public Playlists07 Playlists { get { return playlists; } }
    }

    public class Playlists07 : List<Playlist07> { }

    public class Tracks07 : List<Track07> { }

    public class Playlist07
    {
        private readonly Tracks07 tracks = new Tracks07();

        public string Name { get; set; }

        /// <summary>
        /// The tracks in playlist order. The argument is ignored here.
        /// </summary>
        public Tracks07 GetTracks(object reserved)
        {
            return tracks;
        }
    }

    public class Track07
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public string Path { get; set; }

        /// <summary>
        /// Field values by name, without percent signs: "codec", "artist", "album", "title".
        /// </summary>
        public Dictionary<string, string> Fields { get { return fields; } }

        /// <summary>
        /// Replaces each %name% in the format with the track's field of that name.
        /// </summary>
        public string FormatTitle(string format)
        {
            foreach (var field in fields)
                format = format.Replace("%" + field.Key + "%", field.Value);
            return format;
        }
    }
}
