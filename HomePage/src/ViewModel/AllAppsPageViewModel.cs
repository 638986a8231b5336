/*
 * All-apps page view model with its Order, the details page address and a details flag that starts
 * true. Within this class only HideDetailsCommand clears the flag.
 */
using HomePage.Util;
using System;

namespace HomePage.ViewModel
{
    class AllAppsPageViewModel : SubPageViewModelBase
    {
        private bool _isShowDetails = true;

        public AllAppsPageViewModel()
        {
            Order = (int)OrderType.OrderAllApps;
            // If FormWzGateURL returns anything but an absolute URI, the Uri constructor throws
            // here.
            DetailsUri = new Uri(CommonOperations.FormWzGateURL("allapps"));
            HideDetailsCommand = new Command.RelayCommand(p => IsShowDetails = false);
        }

        /// <summary>
        /// The web page that describes the apps, shown below the app buttons.
        /// </summary>
        public Uri DetailsUri { get; private set; }

        public bool IsShowDetails
        {
            get { return _isShowDetails; }
            set { _isShowDetails = value; Notify("IsShowDetails"); }
        }

        public Command.RelayCommand HideDetailsCommand { get; private set; }
    }
}
