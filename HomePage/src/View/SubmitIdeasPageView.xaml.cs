using HomePage.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for SubmitIdeasPageView.xaml
    /// </summary>
    public partial class SubmitIdeasPageView : UserControl
    {
        public SubmitIdeasPageView()
        {
            InitializeComponent();
            // Each instance gets its own view model.
            DataContext = new SubmitIdeasPageViewModel();
        }

        /// <summary>
        /// Load event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private async void SubmitIdeasPageView_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, so re-entering the tree starts web view initialization again.
            await WebView2Service.InitWebView2Environment(SubmitIdeasWebView2, "https://www.vendor.example/ideas");
        }

        /// <summary>
        /// Go back button click event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void GoBackButton_Click(object sender, RoutedEventArgs e)
        {
            // Steps back in the embedded web view's navigation history.
            SubmitIdeasWebView2.GoBack();
        }
    }
}
