/*
 * Hosts the support page in a WebView2 control. On load it hands SupportWebView2 and the address
 * that CommonOperations.FormWzGateURL returns for "inappsupport" to WebView2Service, and the back
 * button moves that control back in its own history.
 */
using HomePage.Util;
using HomePage.ViewModel;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    public partial class SupportPageView : UserControl
    {
        public SupportPageView()
        {
            InitializeComponent();

            this.DataContext = new ViewModel.SupportPageViewModel();            
        }

        private void GoBackButton_Click(object sender, RoutedEventArgs e)
        {
            SupportWebView2.GoBack();
        }

        private async void SupportPage_Loaded(object sender, EventArgs e)
        {
            string inappSupportURL = CommonOperations.FormWzGateURL("inappsupport");

            await WebView2Service.InitWebView2Environment(SupportWebView2, inappSupportURL);

        }
    }
}
