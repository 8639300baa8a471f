/*
 * A wizard page that reads the chosen library's playlist through the main window and reports how
 * many songs were found. Reading runs when the page loads and again on each Check click. The
 * resulting count decides both the description text and whether Next is enabled. Next ends the
 * wizard by returning FINISHED to the page function's caller.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Navigation;

namespace manager
{
    public partial class Wizard3Foobar2000 : PageFunction<WizardResult>
    {
        private WizardData data;

        public Wizard3Foobar2000(WizardData data) : base()
        {
            this.InitializeComponent();
            this.data = data;
            // Reading is hooked to Loaded rather than done in the constructor, so it runs again
            // whenever the page raises Loaded.
            this.Loaded += new RoutedEventHandler(Wizard3Foobar2000_Loaded);
        }

        private void ReadPlaylist()
        {
            // -1 marks failure. It stays -1 when no library is chosen or when the read throws,
            // since any exception is swallowed, and the finally block then shows setup
            // instructions and keeps Next disabled.
            int count = -1;
            try
            {
                if (this.data.LibraryInfo != null)
                {
                    count = Global.MainWindow.ReadFoobar2000(this.data.LibraryInfo);
                }
            }
            catch (Exception) { }
            finally
            {
                FillDescription(count);
                this.buttonNext.IsEnabled = (count != -1);
            }
        }

        private void FillDescription(int count)
        {
            if (this.data.LibraryInfo == null) // 뭔가 초기화가 덜된 상태
                return;

            string desc = "At the first step, you chose '" + this.data.LibraryInfo.Name + "'. The foobar2000 playlist that corresponds to this library is '" + this.data.LibraryInfo.PlaylistName + "'.\r\n\r\n";
            if (count != -1)
            {
                desc += count + " songs were detected. You may want to check songs from the main window.";
            }
            else
            {
                desc +=
                    "Run foobar2000, and make sure there is a playlist named '" + this.data.LibraryInfo.PlaylistName + "'. Also, make sure that foobar2000 has the COM Automation Server.";
            }

            this.textDescription.Text = desc;
        }

        private void buttonCheck_Click(object sender, RoutedEventArgs e)
        {
            ReadPlaylist();
        }

        private void Wizard3Foobar2000_Loaded(object sender, RoutedEventArgs e)
        {
            ReadPlaylist();
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            OnReturn(new ReturnEventArgs<WizardResult>(WizardResult.FINISHED));
        }
    }
}
