using HomePage.Command;
using HomePage.Util;
using System;

namespace HomePage.ViewModel
{
    class AboutPageViewModel : SubPageViewModelBase
    {
        public AboutPageViewModel()
        {
            Order = (int)OrderType.OrderAboutHome;
            AboutCommand = new RelayCommand(p => RunAboutCommand((About)p));
        }

        /// <summary>
        /// Raised after the host has run an about action, so the page and the home page can
        /// refresh what it changed.
        /// </summary>
        public event EventHandler<AboutPageEventArgs> NotifyChanged;

        public RelayCommand AboutCommand { get; private set; }

        private void RunAboutCommand(About about)
        {
            HomePageManager.Instance.Callback?.AboutCommand(about);
            NotifyChanged?.Invoke(this, new AboutPageEventArgs(about));
        }
    }
}
