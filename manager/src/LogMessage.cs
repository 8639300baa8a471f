namespace manager
{
    /// <summary>
    /// An entry of the log list, which shows ToString().
    /// </summary>
    public class LogMessage
    {
        public enum Kind
        {
            INFO,
            SUCCESS,
            FAIL
        }

        private Kind kind;
        private string message;

        public LogMessage(Kind kind, string message)
        {
            this.kind = kind;
            this.message = message;
        }

        public override string ToString()
        {
            return "[" + kind + "] " + message;
        }
    }
}
