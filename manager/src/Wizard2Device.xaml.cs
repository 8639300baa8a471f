/*
 * Second wizard page: it clears the main window's list, reads the chosen library's device folder
 * into it and explains the outcome. The read runs on load and again on each Check click, so the
 * user can connect the device and retry. Next is enabled only after a successful read and opens
 * the foobar2000 page, whose result is passed back to this page's caller.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace manager
{
    /// <summary>
    /// Wizard2Device.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Wizard2Device : PageFunction<WizardResult>
    {
        private WizardData data;

        public Wizard2Device(WizardData data)
        {
            InitializeComponent();

            this.data = data;
            
            this.Loaded += new System.Windows.RoutedEventHandler(Wizard2Device_Loaded);
        }

        /// <summary>
        /// A validitems of -1 means the read failed or no library was chosen; otherwise it is the
        /// list's entry count, so 12 gives '12 files were detected.'
        /// </summary>
        private void FillDescription(int validitems)
        {
            if (this.data.LibraryInfo == null)
                return;
            
            var msg = "In the previous step, you chose '" + this.data.LibraryInfo.Name +
                      "'. The device that corresponds to this library is '" + this.data.LibraryInfo.DeviceName + "'.\r\n\r\n";

            if (validitems != -1)
                msg += validitems + " files were detected. You may want to check files from the main window.";
            else
                msg += "Connect '" + this.data.LibraryInfo.DeviceName + "' and make sure that that device is mounted as '"
                    + this.data.LibraryInfo.DeviceRootPath + "'.";

            this.textDescription.Text = msg;
        }

        private void ReadRootPath()
        {
            Global.MainWindow.ResetLibrary();

            int numitems = -1;

            try
            {
                if (this.data.LibraryInfo != null)
                {
                    numitems = Global.MainWindow.ReadDevice(this.data.LibraryInfo);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                FillDescription(numitems);
                // Zero files still enables Next, since only -1 marks failure; any exception from
                // ReadDevice is swallowed above and leaves -1.
                this.buttonNext.IsEnabled = (numitems != -1);
            }
        }

        private void buttonCheck_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ReadRootPath();
        }

        private void Wizard2Device_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ReadRootPath();
        }

        private void buttonNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var nextPage = new Wizard3Foobar2000(data);
            // Forwarding the next page's Return makes this page return the same result.
            nextPage.Return += delegate(object s, ReturnEventArgs<WizardResult> ev)
                                   {
                                       OnReturn(ev);
                                   };
            this.NavigationService.Navigate(nextPage);
        }
    }
}
