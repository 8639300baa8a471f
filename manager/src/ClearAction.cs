/*
 * Empties the shared temp directory by deleting it recursively, then recreates it empty.
 */
using System.IO;

namespace manager
{
    public class ClearAction : RuleAction
    {
        public void Commit()
        {
            if (Directory.Exists(TmpDirectory))
                Directory.Delete(TmpDirectory, true);
            Directory.CreateDirectory(TmpDirectory);
        }

        public override string IconPath { get { return null; } }
    }
}
