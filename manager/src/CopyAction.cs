/*
 * Copies the audio file into the temp directory as "encoded" plus its extension, so x.flac gives
 * encoded.flac; File.Copy throws if that file already exists.
 */
using System;
using System.IO;

namespace manager
{
    public class CopyAction : RuleAction
    {
        public void Commit(string audiopath, out string copiedpath)
        {
            copiedpath = TmpDirectory + "encoded";
            int index = audiopath.LastIndexOf('.');
            if (index > -1)
                copiedpath += audiopath.Substring(index);
            File.Copy(audiopath, copiedpath);
        }

        public override string IconPath { get { return @"Resources\action_copy.png"; } }
    }
}
