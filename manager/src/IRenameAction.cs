/*
 * Contract for actions that rewrite a track's device path, passed in as path segments.
 */
namespace manager
{
    public interface IRenameAction
    {
        void Rename(Track track, string[] input, out string[] output);
    }
}
