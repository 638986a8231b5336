/*
 * Provides a single lazily created manager through which a host shows the home page dialog and
 * reads product data. The first read of Instance runs the constructor. It switches the thread's UI
 * culture to the installed language ID, reads the enterprise flag, subscription flag and install
 * folder from the registry, and then loads SoftwareVersion, VID and XAT from an INI-style data
 * file, with fallbacks. Init must run before ShowHomePage so that a WPF Application exists. The
 * banner methods act on the view that ShowHomePage last created.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Interop;
using HomePage.View;
using HomePage.Util;
using System.Windows;
using HomePage.Properties;
using System.Threading;
using System.Globalization;

namespace HomePage
{
    public sealed class HomePageManager
    {
        /// <summary>
        /// Set on the first read of Instance and kept for the life of the process; nothing here
        /// resets it.
        /// </summary>
        private static HomePageManager _instance;
        private IHomePageCallback _callback;
        private HomePageView _homePageView;
        /// <summary>
        /// Starts at 1 and is only changed through LastOrder; this class never writes it itself.
        /// </summary>
        private int _lastOrder = 1;
        public string InstallFolder { get; private set; } = string.Empty;
        public string VID { get; private set; } = string.Empty;
        public string XAT { get; private set; } = string.Empty;
        public string SoftwareVersion { get; private set; } = string.Empty;

        private HomePageManager()
        {
            int languageID = RegistryOperation.GetQuavoTorInstalledUILangID();
            // The culture changes only when the installed ID differs, so resource strings loaded
            // later on this thread follow the installed language; CultureInfo throws for an ID it
            // does not recognise.
            if (languageID != Thread.CurrentThread.CurrentUICulture.LCID)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageID);
            }
            // Enterprise needs both checks to be true, and && skips the native call when the
            // registry flag is false.
            IsEnterprise = RegistryOperation.GetIsEnterprise() && NativeMethods.IsUserEnterprise64();
            IsSubscriptionVersion = RegistryOperation.GetIsSubscriptionVersion();
            InstallFolder = RegistryOperation.GetInstallFolder();
            // Fills SoftwareVersion, VID and XAT before Instance hands the object out.
            GetWzProdInfo();
        }

        public bool IsSubscriptionVersion { get; private set; }
        public bool IsEnterprise { get; private set; }

        public int LastOrder
        {
            get { return _lastOrder; }
            set { _lastOrder = value; }
        }

        public IHomePageCallback Callback
        {
            // Null until Init is called; callers such as the About page test for null before using
            // it.
            get { return this._callback; }
        }

        public void Init(IHomePageCallback callback)
        {
            this._callback = callback;
            // A native host runs no WPF application of its own; the home page window needs one
            // (Application.Current) on the host's UI thread, kept until the host process ends.
            if (Application.Current == null)
            {
                // The new object becomes Application.Current. OnExplicitShutdown stops WPF from
                // shutting down when a home page window closes, so later ShowHomePage calls still
                // have an application.
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
        }

        public bool  ShowHomePage(IntPtr parent, int pageOrder, int periodIndex, int daysRemaining, bool isAlreadyRegistered,bool isGracePeriod)
        {
            // Each call builds a new view and replaces the field, so the banner methods act on the
            // most recent view.
            _homePageView = new HomePageView(parent, pageOrder, periodIndex, daysRemaining, isAlreadyRegistered, isGracePeriod);
            // ShowDialog blocks until the window closes; a null DialogResult is mapped to false,
            // so only an explicit true returns true.
            bool ? done = _homePageView.ShowDialog();
            return done??false;
        }

        public void RefreshUXNagBanner(int nagIndex, int trialDaysRemaining)
        {
            // Requires ShowHomePage to have run at least once; before that the field is null.
            _homePageView.RefreshNagBanner(nagIndex, trialDaysRemaining);
        }

        public void HideUXNagBannerFrame()
        {
            _homePageView.HideBannerFrame();
        }

        public IntPtr HomePageHandle
        {
            get
            {
                // IntPtr.Zero tells the caller that WPF has no main window yet.
                if (Application.Current.MainWindow == null)
                {
                    return IntPtr.Zero;
                }

                // WindowInteropHelper exposes the Win32 handle of the WPF window to the native
                // host.
                return (new WindowInteropHelper(Application.Current.MainWindow)).Handle;
            }
        }

        public static HomePageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HomePageManager();
                }
				
                return _instance;
            }
        }

        /// <summary>
        /// Example: version "7.2.1" reads section "QuavoTor72" of
        /// CommonApplicationData\QuavoTor\WzProdInfo.dat. A version with fewer than two parts
        /// throws on indexing and lands in the catch.
        /// </summary>
        private void GetWzProdInfo()
        {
            // Read outside the try so the fallback after the catch can still use it.
            string wzVersion = RegistryOperation.GetQuavoTorVersion();
            try
            {
                string wzProdInfoDatPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuavoTor\WzProdInfo.dat");
                string[] versionArray = wzVersion.Split('.');
                //The section name form as: "QuavoTor" + Major version + Minor version
                string section = "QuavoTor" + versionArray[0] + versionArray[1];

                // GetPrivateProfileString counts the terminator in the 250, so values longer than
                // 249 characters are cut off.
                StringBuilder returnValue = new StringBuilder(250);
                // A missing file, section or key yields the empty default, which the checks after
                // the try replace.
                NativeMethods.GetPrivateProfileString(section, "SoftwareVersion", "", returnValue, 250, wzProdInfoDatPath);
                SoftwareVersion = returnValue.ToString();
                // Clearing between reads stops one value from carrying over into the next.
                returnValue.Clear();
                NativeMethods.GetPrivateProfileString(section, "VID", "", returnValue, 250, wzProdInfoDatPath);
                VID = returnValue.ToString();
                returnValue.Clear();
                NativeMethods.GetPrivateProfileString(section, "XAT", "", returnValue, 250, wzProdInfoDatPath);
                XAT = returnValue.ToString();
            }
            catch (Exception)
            {
                //read failure cases, fall back to the defaults below
                SoftwareVersion = string.Empty;
            }

            //Use default value if null or empty
            if (string.IsNullOrEmpty(SoftwareVersion))
            {
                // For example, an empty read leaves SoftwareVersion as the registry string
                // "7.2.1".
                SoftwareVersion = wzVersion;
            }
            if (string.IsNullOrEmpty(VID))
            {
                // The fallback VID depends only on the native subscription check.
                if(NativeMethods.IsSubscription64())
                {
                    VID = "subs";
                }
                else
                {
                    VID = "nkln";
                }
            }
            if (string.IsNullOrEmpty(XAT))
            {
                // XAT falls back to the validation value stored in the registry.
                XAT = RegistryOperation.GetIsXATValidated();
            }
        }
    }
}
