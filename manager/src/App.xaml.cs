using System.Windows;

namespace manager
{
    public partial class App : Application
    {
    }
}
