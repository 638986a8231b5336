/*
 * Banner page offering three actions: open the highlights address in an external process, start
 * WzUpdater.exe from the install folder with /update, or snooze. Snoozing writes state through
 * RegistryOperation and then asks the owning HomePageView, passed to the constructor, to hide its
 * banner frame.
 */
using HomePage.ViewModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    public partial class UpdateNotifierPageView : Page
    {
        private HomePageView _parentView;

        private UpdateNotifierPageViewModel _viewModel;

        public UpdateNotifierPageView(HomePageView view)
        {
            InitializeComponent();
            _parentView = view;
            _viewModel = new UpdateNotifierPageViewModel();
            DataContext = _viewModel;
        }

#region Event Methods
        private void UpdateNotifierPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The top split line is shown only while Windows high-contrast mode is on, and it is
            // re-read on each load.
            _viewModel.IsShowTopSplitLine = SystemParameters.HighContrast;
        }

        private void UpdateNotifierPage_Unloaded(object sender, RoutedEventArgs e)
        { 
        }

        private void WhatsNewButton_Click(object sender, RoutedEventArgs e)
        {
            var highlightsURL = HomePage.Util.CommonOperations.FormWzGateURL("highlights");
            var startInfo = new ProcessStartInfo(highlightsURL);
            Process.Start(startInfo);
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from finding the install folder or starting the updater is swallowed,
            // and the banner stays as it is.
            try
            {
                var updaterArgs = new ProcessStartInfo();
                updaterArgs.Arguments = "/update";
                updaterArgs.FileName = System.IO.Path.Combine(HomePage.Util.RegistryOperation.GetInstallFolder(),
                    "WzUpdater.exe");

                Process.Start(updaterArgs);
            }
            catch { }
        }
        private void SnoozeButton_Click(object sender, RoutedEventArgs e)
        {
            // Both registry writes finish before the parent hides the banner.
            HomePage.Util.RegistryOperation.UpdateSnoozeInfo();
            HomePage.Util.RegistryOperation.SetLazyUpdateResult(false);
            _parentView.HideBannerFrame();
        }
#endregion // Event Methods 
    }
}
