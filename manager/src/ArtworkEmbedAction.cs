/*
 * Embeds a cover picture into an audio file's ID3v2 tag when a folder.jpg sits next to the source
 * file. Commit finds the source's directory and passes the picture to EmbedArtwork. EmbedArtwork
 * first calls ResizeImage, which may shrink the picture into the shared temp directory. It then
 * replaces all pictures in the tag with that one front cover and saves the file. Paths are split
 * on backslashes only.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using TagLib.Id3v2;

namespace manager
{
    public class ArtworkEmbedAction : RuleAction
    {
        public void Commit(string audiopath, string sourcepath)
        {
            // A source path without a backslash has no directory part, so nothing is embedded.
            int pos = sourcepath.LastIndexOf('\\');
            if (pos == -1)
                return;

            // The trailing backslash is kept, so "C:\music\a.flac" gives "C:\music\" and then
            // "C:\music\folder.jpg".
            string directory = sourcepath.Substring(0, pos + 1);
            string artworkpath = directory + "folder.jpg";
            if (File.Exists(artworkpath)) // as default
                EmbedArtwork(audiopath, artworkpath);
        }

        private void EmbedArtwork(string audiopath, string picturepath)
        {
            picturepath = ResizeImage(picturepath);

            TagLib.Picture picture = new TagLib.Picture(picturepath);
            picture.Type = TagLib.PictureType.FrontCover;
            picture.Description = "";

            TagLib.File file = TagLib.File.Create(audiopath);
            TagLib.Id3v2.Tag tag = (TagLib.Id3v2.Tag)file.GetTag(TagLib.TagTypes.Id3v2);
            AttachedPictureFrame frame = new AttachedPictureFrame(picture);
            frame.TextEncoding = TagLib.StringType.Latin1;
            tag.Pictures = new AttachedPictureFrame[] { frame };
            file.Save();
        }

        private string ResizeImage(string picturepath)
        {
            const int MAX_SIZE = 300;
            // Disposing the image at the end of this block releases the file, which Image.FromFile
            // keeps open while the image lives.
            using (Image input = Image.FromFile(picturepath))
            {
                // A picture with both sides at most 300 is returned under its own path, untouched.
                if (input.Width > MAX_SIZE || input.Height > MAX_SIZE)
                {
                    int width, height;
                    // The longer side becomes 300 and the other side scales by integer division:
                    // 1200x800 gives 300x200, 600x900 gives 200x300, and a square takes the else
                    // branch as 300x300.
                    if (input.Width < input.Height)
                    {
                        height = MAX_SIZE;
                        width = input.Width * MAX_SIZE / input.Height;
                    }
                    else
                    {
                        width = MAX_SIZE;
                        height = input.Height * MAX_SIZE / input.Width;
                    }

                    // The file name is fixed, so every resize writes the same temp file, and the
                    // returned path holds only until the next resize or until the temp directory
                    // is cleared.
                    picturepath = TmpDirectory + "resized.jpg";
                    using (Bitmap b = new Bitmap(width, height))
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.DrawImage(input, 0, 0, width, height);

                        ImageCodecInfo encoder = null;
                        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
                        foreach (ImageCodecInfo encoderinfo in encoders)
                        {
                            if (encoderinfo.MimeType == "image/jpeg")
                            {
                                encoder = encoderinfo;
                                break;
                            }
                        }
                        if (encoder == null)
                            throw new Exception("image/jpeg encoder does not exit");

                        EncoderParameters ep = new EncoderParameters(1);
                        ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                        b.Save(picturepath, encoder, ep);
                    }
                }
            }

            return picturepath;
        }

        public override string IconPath { get { return "Resources\\action_embed_artwork.png"; } }
    }
}
