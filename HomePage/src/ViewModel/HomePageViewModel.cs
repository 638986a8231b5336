/*
 * Drives the home window: it picks which sub-page view model is current, exposes flags read
 * through RegistryOperation that decide which buttons and applets appear, and keeps the update
 * button in step with the About page. Each sub-page view is built once per process by static Lazy
 * fields and reached through the Lazy* properties, so every HomePageViewModel shares the same
 * views and the view models in their DataContext. The constructor picks the current page first,
 * then reads the flags. The subscription and enterprise answers come from the HomePageManager
 * singleton.
 */
using HomePage.Command;
using HomePage.Interface;
using HomePage.Util;
using HomePage.View;
using System;

namespace HomePage.ViewModel
{
    class HomePageViewModel : PageViewModelBase
    {
        /// <summary>
        /// A pageOrder of -1 means fall back to the order remembered by HomePageManager; see
        /// InitCurrentViewModel.
        /// </summary>
        public HomePageViewModel(int pageOrder)
        {
            // Picking the page reads only the Lazy property for that page, so only that view is
            // constructed here, apart from the About view used by the next steps.
            InitCurrentViewModel(pageOrder);
            // For subscription builds the button follows the stored update-available flag;
            // otherwise it shows unless update checking is switched off. The following statement
            // hooks the shared About view model so later About events can refresh this value.
            IsUpdateButtonVisible = IsSubscriptionVersion ? RegistryOperation.GetIsUpdateAvailableForSubscriptionVersion() : !RegistryOperation.GetIsNoUpdateChecking();
            (LazyAboutPageView.DataContext as AboutPageViewModel).NotifyChanged += new System.EventHandler<AboutPageEventArgs>(AboutPageListener);
            ViewModelCommand = new HomePageViewModelCommand(this);
            // Each applet flag is read once here; later changes go only through the setters, which
            // call Notify.
            IsShowSafeShareApplet = RegistryOperation.IsSafeShareEnabled();
            IsShowPDFUtilApplet = RegistryOperation.IsPDFUtilEnabled();
            IsShowBGDDApplet = RegistryOperation.IsBGDDEnabled();
            IsShowImageUtilApplet = RegistryOperation.IsImageUtilEnabled();
            IsShowSbkupUtilApplet = RegistryOperation.IsSbkupUtilEnabled();
            // The getter still returns false whenever _isMSESubscription64 is true, whatever is
            // stored here.
            IsShowCourier = RegistryOperation.IsCourierInstalled();
        }

        /// <summary>
        /// Each Lazy* property creates its view on first read; because the backing Lazy fields are
        /// static, every HomePageViewModel gets the same view instance.
        /// </summary>
        public AboutPageView LazyAboutPageView { get => _lazyAboutPageView.Value; }
        public AllAppsPageView LazyAllAppsPageView { get => _lazyAllAppsPageView.Value; }
        public HighlightsPageView LazyHighlightsPageView { get => _lazyHighlightsPageView.Value; }
        public NewPageView LazyNewPageView { get => _lazyNewPageView.Value; }
        public OpenPageView LazyOpenPageView { get => _lazyOpenPageView.Value; }
        public SubmitIdeasPageView LazySubmitIdeasPageView { get => _lazySubmitIdeasPageView.Value; }
        public SupportPageView LazySupportPageView { get => _lazySupportPageView.Value; }
        public UpdatePageView LazyUpdatePageView { get => _lazyUpdatePageView.Value; }

        public HomePageViewModelCommand ViewModelCommand { get; set; }

        private bool _isUpdateButtonVisible;
        private ISubPageViewModel _currentViewModel;
        private bool _isShowSafeShareApplet;
        private bool _isShowPDFUtilApplet;
        private bool _isShowBGDDApplet;
        private bool _isShowImageUtilApplet;
        private bool _isShowSbkupUtilApplet;
        /// <summary>
        /// Set by the field initializer before the constructor body runs, so the
        /// IsUpdateButtonVisible and IsShowCourier getters can rely on it from the start.
        /// </summary>
        private bool _isMSESubscription64 = NativeMethods.IsMSESubscription64();

        /// <summary>
        /// The page shown in the content area; setting it passes the property name to Notify.
        /// </summary>
        public ISubPageViewModel CurrentViewModel
        {
            get { return _currentViewModel; }
            set { _currentViewModel = value; Notify("CurrentViewModel"); }
        }

        public bool IsUpdateButtonVisible
        {
            get
            {
                // This check wins over the stored value: even after setting true, the property
                // reads false here.
                if (_isMSESubscription64)
                    return false;
                return _isUpdateButtonVisible;
            }
            private set
            {
                _isUpdateButtonVisible = value;
                Notify("IsUpdateButtonVisible");
            }
        }

        public bool IsShowSafeShareApplet
        {
            get { return _isShowSafeShareApplet; }
            set { _isShowSafeShareApplet = value; Notify("IsShowSafeShareApplet"); }
        }

        public bool IsShowPDFUtilApplet
        {
            get { return _isShowPDFUtilApplet; }
            set { _isShowPDFUtilApplet = value; Notify("IsShowPDFUtilApplet"); }
        }

        public bool IsShowBGDDApplet
        {
            get { return _isShowBGDDApplet; }
            set { _isShowBGDDApplet = value; Notify("IsShowBGDDApplet"); }
        }

        public bool IsShowImageUtilApplet
        {
            get { return _isShowImageUtilApplet; }
            set { _isShowImageUtilApplet = value; Notify("IsShowImageUtilApplet"); }
        }

        public bool IsShowSbkupUtilApplet
        {
            get { return _isShowSbkupUtilApplet; }
            set { _isShowSbkupUtilApplet = value; Notify("IsShowSbkupUtilApplet"); }
        }

        /// <summary>
        /// Both flags are read from the HomePageManager singleton on every access rather than
        /// cached.
        /// </summary>
        public bool IsSubscriptionVersion => HomePageManager.Instance.IsSubscriptionVersion;
        public bool IsEnterprise => HomePageManager.Instance.IsEnterprise;

        /// <summary>
        /// Enterprise builds always hide it; subscription builds show it; other builds show it only
        /// when the installed UI language ID equals 1033, so an ID of 1031 hides it.
        /// </summary>
        public bool SubmitIdeasIsHidden => IsEnterprise || (!IsSubscriptionVersion && 1033 != HomePage.Util.RegistryOperation.GetQuavoTorInstalledUILangID());

        /// <summary>
        /// Subscribed in the constructor to the About view model's NotifyChanged event. Events on
        /// non-subscription builds, or with any AboutId other than About.C4U, are ignored.
        /// </summary>
        public void AboutPageListener(object sender, AboutPageEventArgs e)
        {
            if (IsSubscriptionVersion && About.C4U == e.AboutId)
            {
                IsUpdateButtonVisible = RegistryOperation.GetIsUpdateAvailableForSubscriptionVersion();
            }
        }

        /// <summary>
        /// Precedence: enterprise builds always open the New page; otherwise a pageOrder other than
        /// -1 wins; otherwise LastOrder is used. For example, a non-enterprise build with pageOrder
        /// -1 and LastOrder equal to OrderOpen shows the Open page.
        /// </summary>
        private void InitCurrentViewModel(int pageOrder)
        {
            int showOrder = HomePageManager.Instance.LastOrder;
            if (IsEnterprise)
                pageOrder = (int)OrderType.OrderNew;
            if (pageOrder != -1)
                showOrder = pageOrder;
            switch ((OrderType)showOrder)
            {
                case OrderType.OrderUpdate:
                    // Each as-cast yields null if the view's DataContext is not the expected type,
                    // which would leave CurrentViewModel null.
                    CurrentViewModel = LazyUpdatePageView.DataContext as UpdatePageViewModel;
                    break;
                case OrderType.OrderNew:
                    CurrentViewModel = LazyNewPageView.DataContext as NewPageViewModel;
                    break;
                case OrderType.OrderOpen:
                    CurrentViewModel = LazyOpenPageView.DataContext as OpenPageViewModel;
                    break;
                case OrderType.OrderHighlights:
                    CurrentViewModel = LazyHighlightsPageView.DataContext as HighlightsPageViewModel;
                    break;
                case OrderType.OrderSupport:
                    CurrentViewModel = LazySupportPageView.DataContext as SupportPageViewModel;
                    break;
                case OrderType.OrderSubmitIdeas:
                    CurrentViewModel = LazySubmitIdeasPageView.DataContext as SubmitIdeasPageViewModel;
                    break;
                case OrderType.OrderAboutHome:
                    CurrentViewModel = LazyAboutPageView.DataContext as AboutPageViewModel;
                    break;
                case OrderType.OrderAllApps:
                    CurrentViewModel = LazyAllAppsPageView.DataContext as AllAppsPageViewModel;
                    break;
                // Any value without a case, such as OrderKnowledge or an out-of-range number,
                // falls back to the New page.
                default:
                    CurrentViewModel = LazyNewPageView.DataContext as NewPageViewModel;
                    break;
            }
        }

        /// <summary>
        /// Lazy in its default thread-safe mode constructs each view at most once per process, on
        /// first read.
        /// </summary>
        private static readonly Lazy<AboutPageView> _lazyAboutPageView = new Lazy<AboutPageView>(() => new AboutPageView());
        private static readonly Lazy<AllAppsPageView> _lazyAllAppsPageView = new Lazy<AllAppsPageView>(() => new AllAppsPageView());
        private static readonly Lazy<HighlightsPageView> _lazyHighlightsPageView = new Lazy<HighlightsPageView>(() => new HighlightsPageView());
        private static readonly Lazy<NewPageView> _lazyNewPageView = new Lazy<NewPageView>(() => new NewPageView());
        private static readonly Lazy<OpenPageView> _lazyOpenPageView = new Lazy<OpenPageView>(() => new OpenPageView());
        private static readonly Lazy<SubmitIdeasPageView> _lazySubmitIdeasPageView = new Lazy<SubmitIdeasPageView>(() => new SubmitIdeasPageView());
        private static readonly Lazy<SupportPageView> _lazySupportPageView = new Lazy<SupportPageView>(() => new SupportPageView());
        private static readonly Lazy<UpdatePageView> _lazyUpdatePageView = new Lazy<UpdatePageView>(() => new UpdatePageView());

        public bool IsShowCourier
        {
            get
            {
                if (_isMSESubscription64)
                    return false;
                return _isShowCourier;
            }
            private set
            {
                _isShowCourier = value;
                Notify("IsShowCourier");
            }
        }
        private bool _isShowCourier;

        /// <summary>
        /// Pushes one flag to five sub-page view models and the knowledge singleton; reading each
        /// Lazy property here creates any of those views not yet built. The New, Open and About
        /// page models are left unchanged.
        /// </summary>
        public void ResetIsWebViewInstall(bool value)
        {
            (LazyAllAppsPageView.DataContext as AllAppsPageViewModel).IsWebViewInstall = value;
            (LazyHighlightsPageView.DataContext as HighlightsPageViewModel).IsWebViewInstall = value;
            (LazySupportPageView.DataContext as SupportPageViewModel).IsWebViewInstall = value;
            (LazyUpdatePageView.DataContext as UpdatePageViewModel).IsWebViewInstall = value;
            (LazySubmitIdeasPageView.DataContext as SubmitIdeasPageViewModel).IsWebViewInstall = value;
            // The knowledge page model is not among the Lazy views, so it is reached through its
            // own singleton.
            KnowledgePageViewModel.Instance.IsWebViewInstall = value;
        }
    }
}
