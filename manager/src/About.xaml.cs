/*
 * Fills the About window's name and version text from the running assembly's name once the XAML
 * components have loaded.
 */
using System.Reflection;
using System.Windows;

namespace manager
{
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();

            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            textName.Text = name.Name;
            textVersion.Text = "Version " + name.Version;
        }
    }
}
