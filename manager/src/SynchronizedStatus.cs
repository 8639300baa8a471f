/*
 * Sync state of a list entry, which NeedSync and RemoveJunk act on.
 */
namespace manager
{
    public enum SynchronizedStatus
    {
        JUNK,
        NOT_YET,
        UP_TO_DATE
    }
}
