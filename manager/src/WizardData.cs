/*
 * Holds the library chosen in the wizard, shared by reference between pages.
 */
namespace manager
{
    public class WizardData
    {
        private LibraryInfo libraryinfo;
        public LibraryInfo LibraryInfo { get { return libraryinfo; } set { libraryinfo = value; } }
    }
}
