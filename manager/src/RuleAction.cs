/*
 * Base for all actions: an icon path plus the configured temp directory.
 */
namespace manager
{
    public abstract class RuleAction
    {
        public abstract string IconPath { get; }

        protected string TmpDirectory { get { return Configuration.Config.TempDirectory; } }
    }
}
