/*
 * Sets an AllAppsPageViewModel as the DataContext. On load, it starts the WebView2 control with
 * the view model's DetailsUri, or with an empty string when DetailsUri is null.
 */
using System.Windows.Controls;
using HomePage.ViewModel;
using System.Windows;

namespace HomePage.View
{
    /// <summary>
    /// AllAppsPageView.xaml
    /// </summary>
    public partial class AllAppsPageView : UserControl
    {
        public AllAppsPageView()
        {
            InitializeComponent();
            this.DataContext = new AllAppsPageViewModel();
        }

        private async void AllAppsPage_Loaded(object sender, System.EventArgs e)
        {
            var vm = this.DataContext as AllAppsPageViewModel;
            var detailsUri = vm.DetailsUri;
            var navi = (detailsUri == null ? string.Empty : detailsUri.ToString());
            await WebView2Service.InitWebView2Environment(AllAppsWebView2, navi);
        }
    }
}
