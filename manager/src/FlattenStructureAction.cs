/*
 * A rename step that shortens a track's path parts to the last level+1 entries, with level set to
 * 1 by the constructor.
 */
namespace manager
{
    public class FlattenStructureAction : RuleAction, IRenameAction
    {
        private int level;

        public FlattenStructureAction() : base()
        {
            this.level = 1;
        }

        public override string IconPath { get { return null; } }

        public void Rename(Track track, string[] input, out string[] output)
        {
            // {"A","B","c.mp3"} takes the else branch and yields {"B","c.mp3"}; a two-part input
            // is copied unchanged.
            if (input.Length <= this.level + 1)
            {
                output = new string[this.level + 1];
                for (int i = 0; i < this.level + 1; ++i)
                    output[i] = input[i];
            }
            else
            {
                output = new string[this.level + 1];
                for (int i = 0; i < this.level + 1; ++i)
                    output[i] = input[input.Length - (this.level + 1) + i];
            }
        }
    }
}
