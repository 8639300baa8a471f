/*
 * First wizard page: it lists the configured libraries, writes the chosen one into the shared
 * WizardData and enables Next. Next opens Wizard2Device with the same data object and relays that
 * page's return, so the final result travels back to the launcher. It also declares an observable
 * collection type for log messages.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace manager
{
    public class LogMessages: System.Collections.ObjectModel.ObservableCollection<LogMessage> {}

    /// <summary>
    /// Wizard1Library.xaml の相互作用ロジック
    /// </summary>
    public partial class Wizard1Library : PageFunction<WizardResult>
    {
        private WizardData data;

        public Wizard1Library(WizardData data)
        {
            InitializeComponent();
            this.data = data;
            FillDescription();
            listBoxLibrary.ItemsSource = Configuration.Libraries;
        }

        private void listBoxLibrary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LibraryInfo info = (LibraryInfo)listBoxLibrary.SelectedItem;
            textLibraryInfo.Text = String.Format(
                "Library '{0}':\r\n  foobar2000 Playlist: {1}\r\n  Playlist's root folder: {2}\r\n  Device: {3}\r\n  Device's folder: {4}",
                info.Name,
                info.PlaylistName,
                info.PlaylistRootPath,
                info.DeviceName,
                info.DeviceRootPath
            );
            // Storing the choice on the shared object is how later pages and the launcher read it.
            data.LibraryInfo = info;
            // Next is enabled only here, once an item has been selected.
            this.buttonNext.IsEnabled = true;
        }

        private void FillDescription()
        {
            textDescription.Text = String.Format("Choose a library you want to synchornize from the below list. If you want to add a library, create an XML file under {0}. That XML file should conform to the XSD file in the same directory.", Configuration.LibraryDirectory);
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            PageFunction<WizardResult> page = new Wizard2Device(data);
            // When Wizard2Device returns, this page returns the same arguments, so the result
            // bubbles up unchanged.
            page.Return += (s, ev) => OnReturn(ev);
            NavigationService.Navigate(page);
        }
    }
}
