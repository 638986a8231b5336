using HomePage.ViewModel;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace HomePage.View
{
    /// <summary>
    /// Sets up the web views of the home page's pages on one shared browser environment. The page
    /// views are shared by every home page window, so a control is set up once and later calls
    /// only navigate it.
    /// </summary>
    internal static class WebView2Service
    {
        private static readonly List<WebView2> _webViews = new List<WebView2>();
        private static Task<CoreWebView2Environment> _environment;

        /// <summary>
        /// The browser profile lives in the user's local application data, since the install
        /// folder beside the host program is not writable.
        /// </summary>
        private static string UserDataFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"QuavoTor\HomePage\WebView2");

        /// <summary>
        /// Tells the pages whether the WebView2 runtime is installed (they show their install
        /// button when it is not), then makes the control ready and navigates it to url.
        /// </summary>
        public static async Task InitWebView2Environment(WebView2 webView, string url)
        {
            bool isInstalled = IsWebView2RuntimeInstalled();
            (Application.Current?.MainWindow?.DataContext as HomePageViewModel)?.ResetIsWebViewInstall(isInstalled);
            if (!isInstalled)
                return;

            if (webView.CoreWebView2 == null)
            {
                if (_environment == null)
                {
                    _environment = CoreWebView2Environment.CreateAsync(null, UserDataFolder);
                }
                await webView.EnsureCoreWebView2Async(await _environment);
                if (!_webViews.Contains(webView))
                {
                    _webViews.Add(webView);
                }
            }
            webView.CoreWebView2.Navigate(url);
        }

        /// <summary>
        /// Unloads the pages shown in the web views when the home page closes. The controls stay
        /// set up, because the next home page window shows the same page views.
        /// </summary>
        public static void DisposeWebViewPages()
        {
            foreach (var webView in _webViews)
            {
                webView.CoreWebView2?.Navigate("about:blank");
            }
        }

        private static bool IsWebView2RuntimeInstalled()
        {
            try
            {
                return !string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (WebView2RuntimeNotFoundException)
            {
                return false;
            }
        }
    }
}
