/*
 * Romanizes a track's ID3v2 text fields in the file itself and, as a rename step, every part of
 * its output path.
 */
using System;
using System.Text;

namespace manager
{
    public class RomanizationAction : RuleAction, IRenameAction
    {
        public void Commit(string audiopath, Track track)
        {
            // Album and Title are converted only when present. The three artist lists are
            // converted element by element into new arrays, and one Save writes all the changes.
            TagLib.File file = TagLib.File.Create(audiopath);
            TagLib.Id3v2.Tag tag = (TagLib.Id3v2.Tag)file.GetTag(TagLib.TagTypes.Id3v2);
            if (tag.Album != null)
                tag.Album = Romanization.Convert(tag.Album);
            if (tag.Title != null)
                tag.Title = Romanization.Convert(tag.Title);

            tag.AlbumArtists = Convert(tag.AlbumArtists);
            tag.Performers = Convert(tag.Performers);
            tag.Artists = Convert(tag.Artists);
            file.Save();
        }

        private string[] Convert(string[] input)
        {
            string[] output = new string[input.Length];
            for (int i = 0; i < input.Length; ++i)
                output[i] = Romanization.Convert(input[i]);
            return output;
        }

        public override string IconPath { get { return @"Resources\action_romanitization.png"; } }

        /// <summary>
        /// Every part is converted, extension included; ASCII text such as ".mp3" passes through
        /// unchanged.
        /// </summary>
        public void Rename(Track track, string[] input, out string[] output)
        {
            output = new string[input.Length];
            for (int i = 0; i < input.Length; ++i)
                output[i] = Romanization.Convert(input[i]);
        }
    }
}
