using System.Windows.Navigation;

namespace manager
{
    /// <summary>
    /// The dialog that hosts the wizard pages. DialogResult is true only when the wizard finished.
    /// </summary>
    public class Wizard : NavigationWindow
    {
        private WizardData data;

        public WizardData Data { get { return data; } }

        public Wizard()
        {
            var launcher = new WizardLauncher();
            launcher.WizardReturn += launcher_WizardReturn;
            Navigate(launcher);
        }

        void launcher_WizardReturn(object sender, WizardReturnEventArgs e)
        {
            data = e.Data;
            DialogResult = (e.Result == WizardResult.FINISHED);
        }
    }
}
