/*
 * Holds the single main window so that wizard pages can call back into it.
 */
namespace manager
{
    public static class Global
    {
        public static MainWindow MainWindow = null;
    }
}
