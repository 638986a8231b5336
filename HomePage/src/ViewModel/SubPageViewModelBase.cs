using HomePage.Command;
using HomePage.Interface;
using System.Diagnostics;

namespace HomePage.ViewModel
{
    /// <summary>
    /// Base of the pages shown in the content area. Pages with a web view show it while the
    /// WebView2 runtime is installed, and an install button otherwise.
    /// </summary>
    class SubPageViewModelBase : PageViewModelBase, ISubPageViewModel
    {
        /// <summary>
        /// The runtime's installer, downloaded and started by the browser.
        /// </summary>
        private const string WebView2RuntimeInstallerURL = "https://go.microsoft.com/fwlink/p/?LinkId=2124703";

        private bool _isWebViewInstall = true;

        public int Order { get; protected set; }

        public bool IsWebViewInstall
        {
            get { return _isWebViewInstall; }
            set { _isWebViewInstall = value; Notify("IsWebViewInstall"); Notify("IsWebViewNotInstall"); }
        }

        public bool IsWebViewNotInstall => !IsWebViewInstall;

        public RelayCommand InstallWebViewCommand { get; } = new RelayCommand(p => Process.Start(new ProcessStartInfo(WebView2RuntimeInstallerURL)));
    }
}
