/*
 * Two WebView2-hosting controls, each of which gives its WebView2 and the address that
 * CommonOperations.FormWzGateURL returns for "highlights" to WebView2Service when loaded.
 * HighlightsPageView also has a back button that moves its own WebView2 history back. Each control
 * sets a new view model as its DataContext in its constructor.
 */
using HomePage.ViewModel;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for UpdatePageView.xaml
    /// </summary>
    public partial class UpdatePageView : UserControl
    {
        public UpdatePageView()
        {
            InitializeComponent();

            this.DataContext = new ViewModel.UpdatePageViewModel();
        }

        /// <summary>
        /// The handler is async void so Loaded can await the environment setup without blocking the
        /// UI thread.
        /// </summary>
        private async void UpdatePage_Loaded(object sender, RoutedEventArgs e)
        {
            string highlightsURL = HomePage.Util.CommonOperations.FormWzGateURL("highlights");

            await WebView2Service.InitWebView2Environment(UpdateWebView2, highlightsURL);
        }
    }

    public partial class HighlightsPageView : UserControl
    {
        public HighlightsPageView()
        {
            InitializeComponent();

            this.DataContext = new ViewModel.HighlightsPageViewModel();
        }

        private void GoBackButton_Click(object sender, RoutedEventArgs e)
        {
            HighlightsWebView2.GoBack();
        }

        private async void HighlightsNewPage_Loaded(object sender, RoutedEventArgs e)
        {
            string highlightsURL = HomePage.Util.CommonOperations.FormWzGateURL("highlights");

            await WebView2Service.InitWebView2Environment(HighlightsWebView2, highlightsURL);
        }
    }
}
