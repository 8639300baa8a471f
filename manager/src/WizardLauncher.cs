/*
 * Launches the wizard by creating one WizardData, opening Wizard1Library with it, and raising
 * WizardReturn with the final result and that data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace manager
{
    class WizardLauncher : PageFunction<WizardResult>
    {
        private WizardData data;
        
        public delegate void WizardReturnEventHandler(object sender, WizardReturnEventArgs e);

        public event WizardReturnEventHandler WizardReturn;

        protected override void Start()
        {
            base.Start();
            // This keeps the instance alive while navigated away, so page_Return and data survive
            // until the wizard returns.
            KeepAlive = true;

            data = new WizardData();
            PageFunction<WizardResult> page = new Wizard1Library(data);
            page.Return += new ReturnEventHandler<WizardResult>(page_Return);
            NavigationService.Navigate(page);
        }

        void page_Return(object sender, ReturnEventArgs<WizardResult> e)
        {
            if (WizardReturn != null) {
                WizardReturn(this, new WizardReturnEventArgs(e.Result, data));
            }
            // The caller is returned a null result, since the real result goes through
            // WizardReturn.
            base.OnReturn(null);
        }
    }
}
