/*
 * Acts as the root view model of the ribbon. It builds one child view model for the app menu and
 * one for each tab, and passes this object to every child's constructor. It then routes each
 * per-command request (labels, tooltips, enabled, checked, hidden, selected indices and gallery
 * setup) to the child that owns the command id, using switch statements. Ribbon-wide state lives
 * here and raises change notifications, some of which also refresh derived properties such as
 * ToolsTabVisible and OpenAppletsVisible; that state covers app mode flags, simplified, minimized
 * and above layout, contextual Search and Preview visibility, signed-in user details and the
 * title. Account commands open web pages or dialogs or call RibbonManager.Instance.Callback, and
 * LoadRibbonState and SaveRibbonState copy layout state to and from a RibbonSettings object.
 */
namespace DraneRel.RenraVik.ViewModel
{
    using Command;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using Microsoft.Win32;
    using Utils;
    using View;
    using DraneRelBase;

    /// <summary>
    /// Holds the view passed to its constructor for its whole lifetime and uses it for tab
    /// selection, profile cards, quick access items and teaching tips.
    /// </summary>
    class RibbonViewModel :
        ViewModelBase
    {
        #region Public Methods
        
        /// <summary>
        /// The view is stored before the children are built. The home page visibility is read from
        /// the registry once here and never again, because HomePageVisibility has no setter and
        /// raises no notification.
        /// </summary>
        public RibbonViewModel(RibbonView view)
        {
            _ribbonView = view;
            IsUserLoggedIn = false;
            // A later change to the registry setting has no effect on this instance until a new
            // RibbonViewModel is constructed.
            _homePageVisibility = RegeditOperation.GetIsDisableHomePage()
                ? Visibility.Collapsed
                : Visibility.Visible;

            // The children must exist before any setter that touches them runs. The AppModes
            // setter calls BuyNowTabViewModel, and OpenAppletsVisible reads ToolsTabViewModel and
            // BackupTabViewModel, so those members must not be used earlier in this constructor.
            AppMenuViewModel = new RibbonAppMenuViewModel(this);
            MainTabViewModel = new RibbonMainTabViewModel(this);
            UnzipTabViewModel = new RibbonUnzipTabViewModel(this);
            ZipTabViewModel = new RibbonZipTabViewModel(this);
            ManageTabViewModel = new RibbonManageTabViewModel(this);
            BackupTabViewModel = new RibbonBackupTabViewModel(this);
            ToolsTabViewModel = new RibbonToolsTabViewModel(this);
            ViewTabViewModel = new RibbonViewTabViewModel(this);
            BuyNowTabViewModel = new RibbonBuyNowTabViewModel(this);
            RestoreTabViewModel = new RibbonRestoreTabViewModel(this);
            SearchTabViewModel = new RibbonSearchTabViewModel(this);
            PreviewTabViewModel = new RibbonPreviewTabViewModel(this);
        }

        /// <summary>
        /// Each child property is assigned only in the constructor within this class, so it is
        /// non-null once construction finishes.
        /// </summary>
        public RibbonAppMenuViewModel AppMenuViewModel { get; private set; }
        public RibbonMainTabViewModel MainTabViewModel { get; private set; }
        public RibbonUnzipTabViewModel UnzipTabViewModel { get; private set; }
        public RibbonZipTabViewModel ZipTabViewModel { get; private set; }
        public RibbonManageTabViewModel ManageTabViewModel { get; private set; }
        public RibbonBackupTabViewModel BackupTabViewModel { get; private set; }
        public RibbonToolsTabViewModel ToolsTabViewModel { get; private set; }
        public RibbonViewTabViewModel ViewTabViewModel { get; private set; }
        public RibbonBuyNowTabViewModel BuyNowTabViewModel { get; private set; }
        public RibbonRestoreTabViewModel RestoreTabViewModel { get; private set; }
        public RibbonSearchTabViewModel SearchTabViewModel { get; private set; }
        public RibbonPreviewTabViewModel PreviewTabViewModel { get; private set; }

        #region ManageAccountCommand

        /// <summary>
        /// The command is created on the first read and cached in _manageAccount, so every binding
        /// shares one instance. Its can-execute predicate always returns true, and the other
        /// commands below follow the same pattern.
        /// </summary>
        public ModelCommand ManageAccountCommand
        {
            get
            {
                return _manageAccount ??
                       (_manageAccount = new ModelCommand(ExecuteManageAccountCommand, p => true));
            }
        }

        /// <summary>
        /// Hides the signed-in avatar card first, then reads a registry string from the
        /// current-user hive on every call and opens an account web page chosen by that value.
        /// </summary>
        private void ExecuteManageAccountCommand(object parameter)
        {
            _ribbonView.ForceHideLoggedProfileAvatarCard();

            // Per the Registry.GetValue contract, a missing value returns the string.Empty default
            // and a missing key returns null. Both cases reach the default branch of the switch
            // below.
            string rocServername = (string)Registry.GetValue(
                @"HKEY_CURRENT_USER\Software\QuadaLia\QuavoTor",
                "RocServer",
                string.Empty);

            // The match is exact and case-sensitive. For example "test" picks the first page,
            // while "Test", "", null or any other string opens the default page.
            switch (rocServername)
            {
                case "test":
                    Process.Start("https://account.roc.test.example");
                    break;

                case "dev":
                    Process.Start("https://account.roc.dev.example");
                    break;

                default:
                    Process.Start("https://account.example");
                    break;
            }
        }

        #endregion

        #region LogOutCommand

        public ModelCommand LogOutCommand
        {
            get
            {
                return _logOut ??
                       (_logOut = new ModelCommand(ExecuteLogOutCommand, p => true));
            }
        }

        /// <summary>
        /// Shows a modal confirmation centred on screen and owned by the view's parent window;
        /// ShowDialog blocks until it closes. The dialog receives the host callback, and this
        /// method neither resets IsUserLoggedIn nor clears user details, which ClearUserInfo does
        /// separately.
        /// </summary>
        private void ExecuteLogOutCommand(object parameter)
        {
            var logoutConfirmView = new LogoutConfirmView(_ribbonView.GetParent){WindowStartupLocation = WindowStartupLocation.CenterScreen};
            logoutConfirmView.InitDatacontext(RibbonManager.Instance.Callback);
            logoutConfirmView.ShowDialog();
        }

        #endregion

        #region SigninOrSignupCommand

        public ModelCommand SigninOrSignupCommand
        {
            get
            {
                return _signinOrSignup ??
                       (_signinOrSignup = new ModelCommand(ExecuteSigninOrSignupCommand, p => true));
            }
        }

        /// <summary>
        /// Hides the signed-out avatar card before starting sign-in through the host callback,
        /// passing a zero window handle.
        /// </summary>
        private void ExecuteSigninOrSignupCommand(object parameter)
        {
            _ribbonView.ForceHideLoginProfileAvatarCard();
            RibbonManager.Instance.Callback.RocSignIn(IntPtr.Zero);
        }

        #endregion

        #region HelpAndResourcesCommand

        public ModelCommand HelpAndResourcesCommand
        {
            get
            {
                return _helpAndResources ??
                       (_helpAndResources = new ModelCommand(ExecuteHelpAndResourcesCommand, p => true));
            }
        }

        /// <summary>
        /// Hides the signed-out card first, so the popup does not stay open over the browser page
        /// that is opened next.
        /// </summary>
        private void ExecuteHelpAndResourcesCommand(object parameter)
        {
            _ribbonView.ForceHideLoginProfileAvatarCard();
            Process.Start("https://www.help.example/support");
        }

        #endregion

        #region ShowProfileCardCommand

        public ModelCommand ShowProfileCardCommand
        {
            get
            {
                return _showProfileCard ??
                       (_showProfileCard = new ModelCommand(ExecuteShowProfileCardCommand, p => true));
            }
        }

        /// <summary>
        /// The card variant depends on IsUserLoggedIn at the moment of the click. That property
        /// raises no notification, so whoever signs the user in must set it before this runs.
        /// </summary>
        private void ExecuteShowProfileCardCommand(object parameter)
        {
            _ribbonView.ShowProfileAvatarCard(IsUserLoggedIn);
        }

        #endregion

        #region HomePageCommand

        public ModelCommand HomePageCommand
        {
            get
            {
                return _homePageCommand ??
                       (_homePageCommand = new ModelCommand(ExecuteHomePage, p => true));
            }
        }

        /// <summary>
        /// Any parameter that is not a HomePageMode is ignored. After the page is shown, a set
        /// discover flag is cleared permanently in the registry and replaced by the normal flag.
        /// For example BASE|HOMEPAGE_DISCOVER becomes BASE|HOMEPAGE_DISCOVER|HOMEPAGE_NORMAL and
        /// then BASE|HOMEPAGE_NORMAL, which raises AppModes notifications twice.
        /// </summary>
        private void ExecuteHomePage(object obj)
        {
            if (obj is HomePageMode homePageMode)
            {
                RibbonManager.Instance.Callback.ShowHomePage(homePageMode);
                if (HasAppMode(AppMode.HOMEPAGE_DISCOVER))
                {
                    RegeditOperation.SetEnableHomeDiscover(false);
                    AddAppMode(AppMode.HOMEPAGE_NORMAL);
                    RemoveAppMode(AppMode.HOMEPAGE_DISCOVER);
                }
            }
        }
        #endregion

        #region GalleryCommand

        public ModelCommand GalleryCommand
        {
            get
            {
                return _galleryCommand ??
                       (_galleryCommand = new ModelCommand(ExecuteGallery, p => true));
            }
        }

        /// <summary>
        /// Expects the (gallery id, command id as int) tuple that InitGalleryItem attaches to each
        /// gallery item. Any other parameter is ignored.
        /// </summary>
        private void ExecuteGallery(object obj)
        {
            if (obj is Tuple<GalleryId, int> gallery)
            {
                RibbonManager.Instance.Callback.GalleryCommand(gallery.Item1, gallery.Item2);
            }
        }

        #endregion

        /// <summary>
        /// A plain auto-property that raises no change notification. It is read by
        /// ExecuteShowProfileCardCommand and reset by ClearUserInfo.
        /// </summary>
        public bool IsUserLoggedIn { get; set; }

        /// <summary>
        /// Flag set that several properties depend on. The setter raises notifications even when
        /// the value is unchanged, refreshes ToolsTabVisible because it tests the BASE bits, and
        /// asks the buy-now tab to update its label.
        /// </summary>
        public AppMode AppModes
        {
            get { return _appModes; }
            set
            {
                _appModes = value;
                Notify("AppModes");
                Notify("ToolsTabVisible");
                BuyNowTabViewModel.UpdateTabLabel();
            }
        }

        public bool SimplifiedRibbon
        {
            get
            {
                return _simplifiedRibbon;
            }

            set
            {
                // True only on a false-to-true transition, so the advanced tab is remembered once
                // on entering simplified mode. Setting true again while already simplified does
                // not overwrite it. The non-short-circuit & gives the same result as && for two
                // bools.
                if (!_simplifiedRibbon & value)
                {
                    _ribbonView.SelectedAdvancedTabBeforeToggle = GetCurrentTab();
                }

                _simplifiedRibbon = value;

                // 切换预选项卡的状态
                if (!_ribbonView.TabsInBothMode.Contains(GetCurrentTab()))
                {
                    // Runs only when the current tab, read after the new mode is stored, is not
                    // one shown in both modes. Entering simplified mode selects the default tab;
                    // leaving it reselects the tab remembered above.
                    if (_simplifiedRibbon)
                    {
                        _ribbonView.SelectDefaultTab();
                    }
                    else
                    {
                        _ribbonView.RestoreSelectedAdvancedTabBeforeToggle();
                    }
                }

                // Written to the shared settings singleton at once, so the value persists even if
                // SaveRibbonState is never called.
                RibbonSettings.Instance.SimplifiedRibbon = _simplifiedRibbon;

                Notify("SimplifiedRibbon");
                // OpenAppletsVisible and ToolsTabVisible both depend on SimplifiedRibbon and have
                // no setters, so they are refreshed here.
                NotifyOpenAppletsVisible();
            }
        }

        /// <summary>
        /// Unlike IsRibbonShowAbove, this setter raises a notification even when the value does not
        /// change.
        /// </summary>
        public bool IsRibbonMinimize
        {
            get { return _isRibbonMinimize; }
            set
            {
                _isRibbonMinimize = value;
                Notify("IsRibbonMinimize");
            }
        }

        public bool IsRibbonShowAbove
        {
            get { return _isRibbonShowAbove; }
            set
            {
                if (value != _isRibbonShowAbove)
                {
                    _isRibbonShowAbove = value;
                    Notify("IsRibbonShowAbove");
                }

            }
        }
        
        public bool ZipAndUnZipTabsHidden
        {
            get { return _zipAndUnZipTabsHidden; }
            set
            {
                if (value != _zipAndUnZipTabsHidden)
                {
                    _zipAndUnZipTabsHidden = value;
                    Notify("ZipAndUnZipTabsHidden");
                }
            }
        }
        /// <summary>
        /// Also notifies RibTitleLocation, which is computed from this flag and
        /// PreviewRibbonItemVisible.
        /// </summary>
        public bool SearchRibbonItemVisible
        {
            get { return _searchRibbonItemVisible; }
            set
            {
                _searchRibbonItemVisible = value;
                Notify("SearchRibbonItemVisible");
                Notify("RibTitleLocation");
            }
        }

        /// <summary>
        /// Mirrors SearchRibbonItemVisible for the Preview contextual tab, including the
        /// RibTitleLocation refresh.
        /// </summary>
        public bool PreviewRibbonItemVisible
        {
            get { return _previewRibbonItemVisible; }
            set
            {
                _previewRibbonItemVisible = value;
                Notify("PreviewRibbonItemVisible");
                Notify("RibTitleLocation");
            }
        }

        /// <summary>
        /// Computed with no backing field: it is true when either contextual tab is visible. It
        /// only updates in the UI through the two setters above.
        /// </summary>
        public bool RibTitleLocation
        {
            get { return _searchRibbonItemVisible || _previewRibbonItemVisible; }
        }

        public string LoggedUserName
        {

            get
            {
                return _loggedUserName;
            }
            set
            {
                // The string setters in this block notify only on an actual change, so assigning
                // the same name twice raises nothing.
                if (_loggedUserName != value)
                {
                    _loggedUserName = value;
                    Notify("LoggedUserName");
                }
            }
        }

        public string LoggedUserEmail
        {
            get
            {
                return _loggedUserEmail;
            }
            set
            {
                if (_loggedUserEmail != value)
                {
                    _loggedUserEmail = value;
                    Notify("LoggedUserEmail");
                }
            }
        }

        public string QuavotorSuite
        {
            get
            {
                return _quavotorSuite;
            }
            set
            {
                if (_quavotorSuite != value)
                {
                    _quavotorSuite = value;
                    Notify("QuavotorSuite");
                }
            }
        }

        public string RibbonTitle
        {
            get
            {
                return _ribbontitle;
            }
            set
            {
                if (_ribbontitle != value)
                {
                    _ribbontitle = value;
                    Notify("RibbonTitle");
                }
            }
        }

        /// <summary>
        /// True only in simplified mode and when at least one of the five applet visibilities on
        /// the Tools or Backup child is Visible. Those child values raise no notification here, so
        /// a change to them appears only after NotifyOpenAppletsVisible is called.
        /// </summary>
        public bool OpenAppletsVisible
        {
            get
            {
                return SimplifiedRibbon
                    && (ToolsTabViewModel.PDFFilesVisibility == Visibility.Visible
                    || ToolsTabViewModel.ImageFilesVisibility == Visibility.Visible
                    || ToolsTabViewModel.SafeShareVisibility == Visibility.Visible
                    || BackupTabViewModel.SecureBackupVisibility == Visibility.Visible
                    || BackupTabViewModel.BGToolDuplicateFilesVisibility == Visibility.Visible);
            }
        }

        /// <summary>
        /// Public so that code changing the Tools or Backup applet visibilities can refresh both
        /// derived properties that read them.
        /// </summary>
        public void NotifyOpenAppletsVisible()
        {
            Notify("OpenAppletsVisible");
            Notify("ToolsTabVisible");
        }

        /// <summary>
        /// Requires every BASE bit in AppModes; the rest reduces to "not simplified, or some applet
        /// visible". Example: with BASE set, simplified on and all five applets Collapsed, the
        /// result is false; with simplified off it is true whatever the applets are.
        /// </summary>
        public bool ToolsTabVisible
        {
            get
            {
                return (AppModes & AppMode.BASE) == AppMode.BASE
                    && (SimplifiedRibbon && OpenAppletsVisible
                    || !SimplifiedRibbon);
            }
        }

        public Visibility HomePageVisibility
        {
            get { return _homePageVisibility; }
        }

        /// <summary>
        /// Assigns through the public setters in this order, so the SimplifiedRibbon side effects
        /// run as if the user had toggled it: possible tab change and a write-back to
        /// RibbonSettings.Instance. The children load next, and the resize callback is skipped when
        /// no callback is registered.
        /// </summary>
        public void LoadRibbonState(RibbonSettings settings)
        {
            IsRibbonMinimize = settings.IsRibbonMinimize;
            IsRibbonShowAbove = settings.IsRibbonShowAbove;
            SimplifiedRibbon = settings.SimplifiedRibbon;

            BackupTabViewModel.LoadState(settings);
            ToolsTabViewModel.LoadState(settings);

            RibbonManager.Instance.Callback?.OnResized();
        }

        /// <summary>
        /// The view stores its quick access items first. The fields are read directly rather than
        /// through the properties, and then each child writes its own part.
        /// </summary>
        public void SaveRibbonState(RibbonSettings settings)
        {
            _ribbonView.SaveQuickAccessToolItems(settings);

            settings.IsRibbonMinimize = _isRibbonMinimize;
            settings.IsRibbonShowAbove = _isRibbonShowAbove;
            settings.SimplifiedRibbon = _simplifiedRibbon;

            BackupTabViewModel.SaveStatus(settings);
            ToolsTabViewModel.SaveStatus(settings);
        }

        /// <summary>
        /// Passes a gallery definition to the child that hosts that gallery. Ids not listed are
        /// ignored without error. The item list itself is built by InitGalleryItem at the end of
        /// this class.
        /// </summary>
        public void InitGallery(CmdGalleryDef galleryDef)
        {
            switch (galleryDef.galleryId)
            {
                case GalleryId.CloudServices:
                case GalleryId.SocialMedia:
                case GalleryId.InstantMessaging:
                case GalleryId.EmailMenu:
                    AppMenuViewModel.InitGalleryItem(galleryDef);
                    break;
                case GalleryId.Filters:
                    ZipTabViewModel.InitGalleryItem(galleryDef);
                    break;
                case GalleryId.Jobs:
                    BackupTabViewModel.InitGalleryItem(galleryDef);
                    break;
                case GalleryId.OpenWith:
                    ManageTabViewModel.InitGalleryItem(galleryDef);
                    break;
                case GalleryId.SwitchWindows:
                    ViewTabViewModel.InitGalleryItem(galleryDef);
                    break;
                case GalleryId.SearchAgain:
                case GalleryId.RecentSearches:
                    SearchTabViewModel.InitGalleryItem(galleryDef);
                    break;
            }
        }

        /// <summary>
        /// Removes every ampersand before routing, so for example "&amp;Save As..." becomes "Save
        /// As...". The label must be non-null because Replace is called on it. Unlisted command ids
        /// are dropped silently.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            label = label.Replace("&", "");
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                    UnzipTabViewModel.SetLabel(cmdId, label);
                    break;
                case RibbonCmdId.RIB_ZIP_FILES:
                    ZipTabViewModel.SetLabel(cmdId, label);
                    break;
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_COL_DATE_FM:
                    ViewTabViewModel.SetLabel(cmdId, label);
                    break;
                case RibbonCmdId.RIB_TAB_BUYNOW:
                case RibbonCmdId.RIB_BUY:
                case RibbonCmdId.RIB_REGISTER:
                case RibbonCmdId.RIB_TAB_UPGRADE:
                    BuyNowTabViewModel.SetLabel(cmdId, label);
                    break;
                case RibbonCmdId.RIB_RECENT_SEARCHES:
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN:
                case RibbonCmdId.RIB_SYSTEM_FILES:
                    SearchTabViewModel.SetLabel(cmdId, label);
                    break;
                case RibbonCmdId.RIB_SAVE_AS1:
                    AppMenuViewModel.SetLabel(cmdId, label);
                    break;
            }
        }

        /// <summary>
        /// Strips ampersands the same way as SetLabel but routes a smaller set of ids; any other id
        /// is ignored.
        /// </summary>
        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle)
        {
            tooltipTitle = tooltipTitle.Replace("&", "");
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                    UnzipTabViewModel.SetTooltipTitle(cmdId, tooltipTitle);
                    break;
                case RibbonCmdId.RIB_ZIP_FILES:
                    ZipTabViewModel.SetTooltipTitle(cmdId, tooltipTitle);
                    break;
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                    ViewTabViewModel.SetTooltipTitle(cmdId, tooltipTitle);
                    break;
                case RibbonCmdId.RIB_BUY:
                case RibbonCmdId.RIB_REGISTER:
                    BuyNowTabViewModel.SetTooltipTitle(cmdId, tooltipTitle);
                    break;
            }

        }

        /// <summary>
        /// Unlike the label and tooltip title, the description keeps its ampersands and is passed
        /// through unchanged.
        /// </summary>
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                case RibbonCmdId.RIB_UNZIP_TO_ZIP_FOLDER:
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                    UnzipTabViewModel.SetTooltipDescription(cmdId, tooltipDesc);
                    break;
                case RibbonCmdId.RIB_ZIP_FILES:
                    ZipTabViewModel.SetTooltipDescription(cmdId, tooltipDesc);
                    break;
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                    ViewTabViewModel.SetTooltipDescription(cmdId, tooltipDesc);
                    break;
                case RibbonCmdId.RIB_BUY:
                    BuyNowTabViewModel.SetTooltipDescription(cmdId, tooltipDesc);
                    break;
                case RibbonCmdId.RIB_SAVE_AS1:
                    AppMenuViewModel.SetTooltipDescription(cmdId, tooltipDesc);
                    break;
            }
        }

        /// <summary>
        /// Returns false for any id not listed, so false means either disabled or not owned by any
        /// child. The routing table matches SetEnabled case for case.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            bool enable = false;
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EMAIL:
                case RibbonCmdId.RIB_SOCIAL_MEDIA:
                case RibbonCmdId.RIB_INSTANT_MESSAGING:
                    enable = AppMenuViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                case RibbonCmdId.RIB_INSTALL:
                    enable = UnzipTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    enable = ZipTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_COPY_PATH:
                case RibbonCmdId.RIB_COPY_LINK:
                case RibbonCmdId.RIB_PASTE_SHORTCUT:
                case RibbonCmdId.RIB_MOVE_TO:
                case RibbonCmdId.RIB_COPY_TO:
                case RibbonCmdId.RIB_DELETE:
                case RibbonCmdId.RIB_WIPE:
                case RibbonCmdId.RIB_UNDO:
                case RibbonCmdId.RIB_RENAME:
                case RibbonCmdId.RIB_NEW_FOLDER:
                case RibbonCmdId.RIB_MAP_AS_DRIVE:
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                case RibbonCmdId.RIB_PROPERTIES:
                case RibbonCmdId.RIB_OPEN_WITH:
                case RibbonCmdId.RIB_EDIT:
                    enable = ManageTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_WZE4P:
                case RibbonCmdId.RIB_SCAN_AND_SHARE:
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:
                    enable = ToolsTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_FILESPANE_LAYOUT:
                case RibbonCmdId.RIB_LV_COLUMNS:
                case RibbonCmdId.RIB_FOLDER_TREE:
                case RibbonCmdId.RIB_LV_SORT_FM:
                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    enable = ViewTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN:
                case RibbonCmdId.RIB_RECENT_SEARCHES:
                case RibbonCmdId.RIB_OPEN_FILE_LOCATION:
                    enable = SearchTabViewModel.GetEnabled(cmdId);
                    break;
                case RibbonCmdId.RIB_CTRL_SLIDESHOW:
                case RibbonCmdId.RIB_CTRL_ROTATE_LEFT:
                case RibbonCmdId.RIB_CTRL_ROTATE_RIGHT:
                case RibbonCmdId.RIB_CTRL_RESIZE:
                case RibbonCmdId.RIB_CTRL_DELETE:
                case RibbonCmdId.RIB_CTRL_IMAGE_INFO:
                case RibbonCmdId.RIB_CTRL_SET_AS_BACKGROUND:
                case RibbonCmdId.RIB_CTRL_ADD_TO_BACKGROUND:
                case RibbonCmdId.RIB_CTRL_EMAIL:
                case RibbonCmdId.RIB_CTRL_INSTANT_MESSAGING:
                case RibbonCmdId.RIB_CTRL_SOCIAL_MEDIA:
                case RibbonCmdId.RIB_CTRL_CLIPBOARD:
                    enable = PreviewTabViewModel.GetEnabled(cmdId);
                    break;
            }
            // The default stays false when no case matched.
            return enable;
        }

        /// <summary>
        /// Same routing as GetEnabled. An unlisted id changes nothing.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EMAIL:
                case RibbonCmdId.RIB_SOCIAL_MEDIA:
                case RibbonCmdId.RIB_INSTANT_MESSAGING:
                    AppMenuViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                case RibbonCmdId.RIB_INSTALL:
                    UnzipTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    ZipTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_COPY_PATH:
                case RibbonCmdId.RIB_COPY_LINK:
                case RibbonCmdId.RIB_PASTE_SHORTCUT:
                case RibbonCmdId.RIB_MOVE_TO:
                case RibbonCmdId.RIB_COPY_TO:
                case RibbonCmdId.RIB_DELETE:
                case RibbonCmdId.RIB_WIPE:
                case RibbonCmdId.RIB_UNDO:
                case RibbonCmdId.RIB_RENAME:
                case RibbonCmdId.RIB_NEW_FOLDER:
                case RibbonCmdId.RIB_MAP_AS_DRIVE:
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                case RibbonCmdId.RIB_PROPERTIES:
                case RibbonCmdId.RIB_OPEN_WITH:
                case RibbonCmdId.RIB_EDIT:
                    ManageTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_WZE4P:
                case RibbonCmdId.RIB_SCAN_AND_SHARE:
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:
                    ToolsTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_FILESPANE_LAYOUT:
                case RibbonCmdId.RIB_LV_COLUMNS:
                case RibbonCmdId.RIB_FOLDER_TREE:
                case RibbonCmdId.RIB_LV_SORT_FM:
                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    ViewTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN:
                case RibbonCmdId.RIB_RECENT_SEARCHES:
                case RibbonCmdId.RIB_OPEN_FILE_LOCATION:
                    SearchTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
                case RibbonCmdId.RIB_CTRL_SLIDESHOW:
                case RibbonCmdId.RIB_CTRL_ROTATE_LEFT:
                case RibbonCmdId.RIB_CTRL_ROTATE_RIGHT:
                case RibbonCmdId.RIB_CTRL_RESIZE:
                case RibbonCmdId.RIB_CTRL_DELETE:
                case RibbonCmdId.RIB_CTRL_IMAGE_INFO:
                case RibbonCmdId.RIB_CTRL_SET_AS_BACKGROUND:
                case RibbonCmdId.RIB_CTRL_ADD_TO_BACKGROUND:
                case RibbonCmdId.RIB_CTRL_EMAIL:
                case RibbonCmdId.RIB_CTRL_INSTANT_MESSAGING:
                case RibbonCmdId.RIB_CTRL_SOCIAL_MEDIA:
                case RibbonCmdId.RIB_CTRL_CLIPBOARD:
                    PreviewTabViewModel.SetEnabled(cmdId, isEnabled);
                    break;
            }
        }

        /// <summary>
        /// Returns false for unlisted ids. RIB_SPLIT_SIZE is the only id served by the Tools tab
        /// here, and RIB_USE_FOLDER_NAMES can be set but is not read back through this method.
        /// </summary>
        public bool GetChecked(RibbonCmdId cmdId)
        {
            bool check = false;
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXPIRE_FILES:
                case RibbonCmdId.RIB_EMAIL_SETTINGS:
                    check = AppMenuViewModel.GetChecked(cmdId);
                    break;
                case RibbonCmdId.RIB_EXTRACTALL:
                case RibbonCmdId.RIB_EXTRACT_SELECTED:
                case RibbonCmdId.RIB_PROMPT_REPLACE_FILES:
                case RibbonCmdId.RIB_NO_OVERWRITE_OLDER:
                case RibbonCmdId.RIB_OPENEXPLORER:
                    check = UnzipTabViewModel.GetChecked(cmdId);
                    break;
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                case RibbonCmdId.RIB_ZIP_MAXIMUN:
                case RibbonCmdId.RIB_ZIP_ENHANCED:
                case RibbonCmdId.RIB_ZIP_SUPERFAST:
                case RibbonCmdId.RIB_ZIP_NOCOMPRESS:
                case RibbonCmdId.RIB_ZIPX_BEST:
                case RibbonCmdId.RIB_ZIPX_BZIP:
                case RibbonCmdId.RIB_ZIPX_LZMA:
                case RibbonCmdId.RIB_ZIPX_PPMD:
                case RibbonCmdId.RIB_ZIPX_XZ:
                case RibbonCmdId.RIB_ZIPX_ZSTD:
                case RibbonCmdId.RIB_ZIPX_MAXIMUM:
                case RibbonCmdId.RIB_ZIPX_ENHANCED:
                case RibbonCmdId.RIB_ZIPX_SUPERFAST:
                case RibbonCmdId.RIB_ZIPX_NOCOMPRESS:
                case RibbonCmdId.RIB_FILTER_DEFAULT:
                case RibbonCmdId.RIB_FILTER_MRU0:
                case RibbonCmdId.RIB_FILTER_MRU1:
                case RibbonCmdId.RIB_FILTER_MRU2:
                case RibbonCmdId.RIB_FILTER_MRU3:
                case RibbonCmdId.RIB_FILTER_MRU4:
                case RibbonCmdId.RIB_FILTER_MRU5:
                case RibbonCmdId.RIB_FILTER_MRU6:
                case RibbonCmdId.RIB_FILTER_MRU7:
                case RibbonCmdId.RIB_FILTER_MRU8:
                case RibbonCmdId.RIB_FILTER_MRU9:
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    check = ZipTabViewModel.GetChecked(cmdId);
                    break;
                case RibbonCmdId.RIB_SPLIT_SIZE:
                    check = ToolsTabViewModel.GetChecked(cmdId);
                    break;
                case RibbonCmdId.RIB_FILES:
                case RibbonCmdId.RIB_ACTIONS:
                case RibbonCmdId.RIB_STYLE_TALLROWS_FM:
                case RibbonCmdId.RIB_STYLE_TABLE_FM:
                case RibbonCmdId.RIB_STYLE_ICON_FM:
                case RibbonCmdId.RIB_STYLE_TALLROWS:
                case RibbonCmdId.RIB_STYLE_TABLE:
                case RibbonCmdId.RIB_STYLE_ICON:
                case RibbonCmdId.RIB_SHOW_BUTTON_LABELS:
                case RibbonCmdId.RIB_HIDE_BUTTON_LABELS:
                case RibbonCmdId.RIB_SORT_NAME:
                case RibbonCmdId.RIB_SORT_TYPE:
                case RibbonCmdId.RIB_SORT_DATE:
                case RibbonCmdId.RIB_SORT_SIZE:
                case RibbonCmdId.RIB_SORT_COMP_RATIO:
                case RibbonCmdId.RIB_SORT_PACKED_SIZE:
                case RibbonCmdId.RIB_SORT_CRC:
                case RibbonCmdId.RIB_SORT_ATTRIB:
                case RibbonCmdId.RIB_SORT_PATH:
                case RibbonCmdId.RIB_SORT_ENCRYPT:
                case RibbonCmdId.RIB_SORT_ORIGINAL:
                case RibbonCmdId.RIB_COL_TYPE:
                case RibbonCmdId.RIB_COL_MODIFIED:
                case RibbonCmdId.RIB_COL_SIZE:
                case RibbonCmdId.RIB_COL_RATIO:
                case RibbonCmdId.RIB_COL_PACKED:
                case RibbonCmdId.RIB_COL_CRC:
                case RibbonCmdId.RIB_COL_ATTRIB:
                case RibbonCmdId.RIB_COL_PATH:
                case RibbonCmdId.RIB_COL_ENCRYPTED:
                case RibbonCmdId.RIB_FOLDER_TREE:
                case RibbonCmdId.RIB_SINGLE_FOLDER:
                case RibbonCmdId.RIB_ALL_FILES_IN_ZIP:
                case RibbonCmdId.RIB_SORT_NAME_FM:
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_SORT_TYPE_FM:
                case RibbonCmdId.RIB_SORT_SIZE_FM:
                case RibbonCmdId.RIB_SORT_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_SORT_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_SORT_ASCENDING_FM:
                case RibbonCmdId.RIB_SORT_DESCENDING_FM:
                case RibbonCmdId.RIB_COL_TYPE_FM:
                case RibbonCmdId.RIB_COL_SIZE_FM:
                case RibbonCmdId.RIB_COL_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_COL_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_COL_DATE_FM:
                case RibbonCmdId.RIB_COL_DATE_NONE_FM:
                case RibbonCmdId.RIB_COL_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_COL_DATE_CREATED_FM:
                case RibbonCmdId.RIB_COL_DATE_TAKEN_FM:
                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    check = ViewTabViewModel.GetChecked(cmdId);
                    break;

                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                case RibbonCmdId.RIB_FILE_CONTENTS:
                case RibbonCmdId.RIB_SYSTEM_FILES:
                case RibbonCmdId.RIB_ZIP_FILES_OPTIONS:
                    check = SearchTabViewModel.GetChecked(cmdId);
                    break;
            }
            return check;
        }

        /// <summary>
        /// The get and set lists differ: for example RIB_USE_FOLDER_NAMES is only settable here.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            // Routes to the same owners as GetChecked, plus the extra ids documented above.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXPIRE_FILES:
                case RibbonCmdId.RIB_EMAIL_SETTINGS:
                    AppMenuViewModel.SetChecked(cmdId, isChecked);
                    break;
                case RibbonCmdId.RIB_EXTRACTALL:
                case RibbonCmdId.RIB_EXTRACT_SELECTED:
                case RibbonCmdId.RIB_PROMPT_REPLACE_FILES:
                case RibbonCmdId.RIB_NO_OVERWRITE_OLDER:
                case RibbonCmdId.RIB_USE_FOLDER_NAMES:
                case RibbonCmdId.RIB_OPENEXPLORER:
                    UnzipTabViewModel.SetChecked(cmdId, isChecked);
                    break;
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                case RibbonCmdId.RIB_ZIP_MAXIMUN:
                case RibbonCmdId.RIB_ZIP_ENHANCED:
                case RibbonCmdId.RIB_ZIP_SUPERFAST:
                case RibbonCmdId.RIB_ZIP_NOCOMPRESS:
                case RibbonCmdId.RIB_ZIPX_BEST:
                case RibbonCmdId.RIB_ZIPX_BZIP:
                case RibbonCmdId.RIB_ZIPX_LZMA:
                case RibbonCmdId.RIB_ZIPX_PPMD:
                case RibbonCmdId.RIB_ZIPX_XZ:
                case RibbonCmdId.RIB_ZIPX_ZSTD:
                case RibbonCmdId.RIB_ZIPX_MAXIMUM:
                case RibbonCmdId.RIB_ZIPX_ENHANCED:
                case RibbonCmdId.RIB_ZIPX_SUPERFAST:
                case RibbonCmdId.RIB_ZIPX_NOCOMPRESS:
                case RibbonCmdId.RIB_FILTER_DEFAULT:
                case RibbonCmdId.RIB_FILTER_MRU0:
                case RibbonCmdId.RIB_FILTER_MRU1:
                case RibbonCmdId.RIB_FILTER_MRU2:
                case RibbonCmdId.RIB_FILTER_MRU3:
                case RibbonCmdId.RIB_FILTER_MRU4:
                case RibbonCmdId.RIB_FILTER_MRU5:
                case RibbonCmdId.RIB_FILTER_MRU6:
                case RibbonCmdId.RIB_FILTER_MRU7:
                case RibbonCmdId.RIB_FILTER_MRU8:
                case RibbonCmdId.RIB_FILTER_MRU9:
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    ZipTabViewModel.SetChecked(cmdId, isChecked);
                    break;
                case RibbonCmdId.RIB_SPLIT_SIZE:
                    ToolsTabViewModel.SetChecked(cmdId, isChecked);
                    break;
                case RibbonCmdId.RIB_FILES:
                case RibbonCmdId.RIB_ACTIONS:
                case RibbonCmdId.RIB_STYLE_TALLROWS_FM:
                case RibbonCmdId.RIB_STYLE_TABLE_FM:
                case RibbonCmdId.RIB_STYLE_ICON_FM:
                case RibbonCmdId.RIB_STYLE_TALLROWS:
                case RibbonCmdId.RIB_STYLE_TABLE:
                case RibbonCmdId.RIB_STYLE_ICON:
                case RibbonCmdId.RIB_SHOW_BUTTON_LABELS:
                case RibbonCmdId.RIB_HIDE_BUTTON_LABELS:
                case RibbonCmdId.RIB_SORT_NAME:
                case RibbonCmdId.RIB_SORT_TYPE:
                case RibbonCmdId.RIB_SORT_DATE:
                case RibbonCmdId.RIB_SORT_SIZE:
                case RibbonCmdId.RIB_SORT_COMP_RATIO:
                case RibbonCmdId.RIB_SORT_PACKED_SIZE:
                case RibbonCmdId.RIB_SORT_CRC:
                case RibbonCmdId.RIB_SORT_ATTRIB:
                case RibbonCmdId.RIB_SORT_PATH:
                case RibbonCmdId.RIB_SORT_ENCRYPT:
                case RibbonCmdId.RIB_SORT_ORIGINAL:
                case RibbonCmdId.RIB_COL_TYPE:
                case RibbonCmdId.RIB_COL_MODIFIED:
                case RibbonCmdId.RIB_COL_SIZE:
                case RibbonCmdId.RIB_COL_RATIO:
                case RibbonCmdId.RIB_COL_PACKED:
                case RibbonCmdId.RIB_COL_CRC:
                case RibbonCmdId.RIB_COL_ATTRIB:
                case RibbonCmdId.RIB_COL_PATH:
                case RibbonCmdId.RIB_COL_ENCRYPTED:
                case RibbonCmdId.RIB_FOLDER_TREE:
                case RibbonCmdId.RIB_SINGLE_FOLDER:
                case RibbonCmdId.RIB_ALL_FILES_IN_ZIP:
                case RibbonCmdId.RIB_SORT_NAME_FM:
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_SORT_TYPE_FM:
                case RibbonCmdId.RIB_SORT_SIZE_FM:
                case RibbonCmdId.RIB_SORT_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_SORT_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_SORT_ASCENDING_FM:
                case RibbonCmdId.RIB_SORT_DESCENDING_FM:
                case RibbonCmdId.RIB_COL_TYPE_FM:
                case RibbonCmdId.RIB_COL_SIZE_FM:
                case RibbonCmdId.RIB_COL_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_COL_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_COL_DATE_FM:
                case RibbonCmdId.RIB_COL_DATE_NONE_FM:
                case RibbonCmdId.RIB_COL_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_COL_DATE_CREATED_FM:
                case RibbonCmdId.RIB_COL_DATE_TAKEN_FM:
                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    ViewTabViewModel.SetChecked(cmdId, isChecked);
                    break;
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                case RibbonCmdId.RIB_FILE_CONTENTS:
                case RibbonCmdId.RIB_SYSTEM_FILES:
                case RibbonCmdId.RIB_ZIP_FILES_OPTIONS:
                    SearchTabViewModel.SetChecked(cmdId, isChecked);
                    break;
                // These four ids are matched only to land in an empty branch, so setting their
                // checked state has no effect, the same as for any unlisted id.
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                case RibbonCmdId.RIB_ZIPPANE_LAYOUT:
                case RibbonCmdId.RIB_ACTIONSPANE_LAYOUT:

                    break;
            }
        }

        /// <summary>
        /// Only hides; no method in this class shows a control again. An unlisted id is ignored.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                    ZipTabViewModel.HideControl(cmdId);
                    break;
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                    ManageTabViewModel.HideControl(cmdId);
                    break;
                case RibbonCmdId.RIB_BACKUP_FOLDER:
                case RibbonCmdId.RIB_BGTOOL_NOTIF:
                case RibbonCmdId.RIB_BGTOOL_CLEANERS:
                case RibbonCmdId.RIB_BGTOOL_DEDUPERS:
                case RibbonCmdId.RIB_BGTOOL_ORGANIZERS:
                    BackupTabViewModel.HideControl(cmdId);
                    break;
                case RibbonCmdId.RIB_WZE4P:
                case RibbonCmdId.RIB_SCAN_AND_SHARE:
                case RibbonCmdId.RIB_PDF_FILES_BTN:
                case RibbonCmdId.RIB_IMAGE_FILES_BTN:
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:
                    ToolsTabViewModel.HideControl(cmdId);
                    break;
                // Routes to the same Tools child as the group above, through a separate case.
                case RibbonCmdId.RIB_OPT_SHARE:
                    ToolsTabViewModel.HideControl(cmdId);
                    break;
                case RibbonCmdId.RIB_NEW_FILE_AS_PDF:
                case RibbonCmdId.RIB_OPEN_FILE_AS_PDF:
                case RibbonCmdId.RIB_OPEN_IMAGE:
                case RibbonCmdId.RIB_EMAIL:
                case RibbonCmdId.RIB_SOCIAL_MEDIA:
                case RibbonCmdId.RIB_INSTANT_MESSAGING:
                case RibbonCmdId.RIB_SHARE_COPY_LINK:
                case RibbonCmdId.RIB_EXPIRE_FILES:
                case RibbonCmdId.RIB_EXPIRATION_PERIOD:
                case RibbonCmdId.RIB_DELETION_SCHEDULE:
                case RibbonCmdId.RIB_CLOUD_SETTINGS:
                case RibbonCmdId.RIB_SOCIAL_MEDIA_OPTIONS:
                case RibbonCmdId.RIB_CONFIG_INSTANT_MESSAGING:
                case RibbonCmdId.RIB_MANAGE_CONTACTS:
                case RibbonCmdId.RIB_EMAIL_MENU:
                case RibbonCmdId.RIB_TRANSFER_CTR_EMAIL_END_RECIPIENT_DROPDOWN:
                case RibbonCmdId.RIB_TRANSFER_CTR_ADD_CONTACT:
                case RibbonCmdId.RIB_TRANSFER_CTR_MANAGE_CONTACTS:
                    AppMenuViewModel.HideControl(cmdId);
                    break;
            }

        }

        /// <summary>
        /// Returns the selected index of one of the three search filter dropdowns. Any other id
        /// returns 0, which cannot be told apart from the first item of a dropdown.
        /// </summary>
        public int GetSelectedItem(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_FILE_DATE_MODIFIED:
                    return SearchTabViewModel.SearchDateIndex;
                case RibbonCmdId.RIB_FILE_KIND:
                    return SearchTabViewModel.SearchKindIndex;
                case RibbonCmdId.RIB_FILE_SIZE:
                    return SearchTabViewModel.SearchSizeIndex;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes the index straight to the Search child with no range check here. Other ids are
        /// ignored.
        /// </summary>
        public void SetSelectedItem(RibbonCmdId cmdId, int ix)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_FILE_DATE_MODIFIED:
                    SearchTabViewModel.SearchDateIndex = ix;
                    break;
                case RibbonCmdId.RIB_FILE_KIND:
                    SearchTabViewModel.SearchKindIndex = ix;
                    break;
                case RibbonCmdId.RIB_FILE_SIZE:
                    SearchTabViewModel.SearchSizeIndex = ix;
                    break;
            }
        }

        /// <summary>
        /// Active shows the Search tab and also selects it; Available only shows it; any other
        /// value hides it. The visibility flag is raised before the tab is selected.
        /// </summary>
        public void ChangeSearchToolsAvailability(ContextAvailability ability)
        {
            if (ability == ContextAvailability.Active)
            {
                SearchRibbonItemVisible = true;
                SetCurrentTab(RibbonTabId.Search);
                return;
            }
            else if (ability == ContextAvailability.Available)
            {
                SearchRibbonItemVisible = true;
            }
            else
            {
                SearchRibbonItemVisible = false;
            }
        }

        /// <summary>
        /// Same three-way handling as ChangeSearchToolsAvailability, applied to the Preview
        /// contextual tab.
        /// </summary>
        public void ChangePreviewerToolsAvailability(ContextAvailability ability)
        {
            if (ability == ContextAvailability.Active)
            {
                PreviewRibbonItemVisible = true;
                SetCurrentTab(RibbonTabId.Preview);
                return;
            }
            else if (ability == ContextAvailability.Available)
            {
                PreviewRibbonItemVisible = true;
            }
            else
            {
                PreviewRibbonItemVisible = false;
            }
        }

        /// <summary>
        /// Hidden yields NotAvailable whatever tab is current; visible and current yields Active;
        /// visible but not current yields Available. After ChangeSearchToolsAvailability(Active)
        /// this returns Active, because that call selects the Search tab.
        /// </summary>
        public ContextAvailability GetSearchToolsAvailability()
        {
            var currentTab = GetCurrentTab();
            if (!SearchRibbonItemVisible) {
                return ContextAvailability.NotAvailable;
            }
            else if (currentTab == RibbonTabId.Search && SearchRibbonItemVisible)
            {
                return ContextAvailability.Active;
            }
            else
            {
                return ContextAvailability.Available;
            }
        }

        /// <summary>
        /// Sets bits through the AppModes setter, so notifications fire even if the bits were
        /// already set. Example: BASE plus HOMEPAGE_NORMAL gives BASE|HOMEPAGE_NORMAL.
        /// </summary>
        public void AddAppMode(AppMode appMode)
        {
            AppModes |= appMode;
        }

        /// <summary>
        /// Clears only the given bits and leaves all the others. Example: BASE|HOMEPAGE_DISCOVER
        /// minus HOMEPAGE_DISCOVER gives BASE.
        /// </summary>
        public void RemoveAppMode(AppMode appMode)
        {
            AppModes &= ~appMode;
        }

        /// <summary>
        /// True only when every bit of the argument is set, so a combined argument needs all its
        /// bits present, and a zero argument always returns true.
        /// </summary>
        public bool HasAppMode(AppMode appMode)
        {
            return ((AppModes & appMode) == appMode);
        }

        /// <summary>
        /// Does nothing when no view was supplied, so callers such as ChangeSearchToolsAvailability
        /// still work then.
        /// </summary>
        public void SetCurrentTab(RibbonTabId tabId)
        {
            if (_ribbonView != null)
            {
                _ribbonView.SetCurrentTab(tabId);
            }
        }

        /// <summary>
        /// Returns RibbonTabId.Unknown when there is no view. That value is then compared by
        /// SimplifiedRibbon and GetSearchToolsAvailability.
        /// </summary>
        public RibbonTabId GetCurrentTab()
        {
            if (_ribbonView != null)
            {
                return _ribbonView.GetCurrentTab();
            }

            return RibbonTabId.Unknown;
        }

        /// <summary>
        /// Forwards to the app menu, which owns the recent items list.
        /// </summary>
        public void SetEnableRecentItems(bool enable)
        {
            AppMenuViewModel.SetEnableRecentItems(enable);
        }

        /// <summary>
        /// Forwards to the app menu, which owns the zip pane highlight.
        /// </summary>
        public void SetZipPaneHighlight(bool highlight)
        {
            AppMenuViewModel.SetZipPaneHighlight(highlight);
        }

        /// <summary>
        /// Queries the host for email, name and suite in that order and copies each one only when
        /// it is non-empty. A null or empty answer keeps the previous value, which stays until
        /// ClearUserInfo. This method does not set IsUserLoggedIn.
        /// </summary>
        public void UpdateUserInfo()
        {
            RibbonManager.Instance.Callback.RocGetUserEmail(out var email);
            if (!string.IsNullOrEmpty(email))
            {
                LoggedUserEmail = email;
            }

            RibbonManager.Instance.Callback.RocGetUserName(out var name);
            if (!string.IsNullOrEmpty(name))
            {
                LoggedUserName = name;
            }

            RibbonManager.Instance.Callback.GetQuavoTorSuite(out var suite);
            if (!string.IsNullOrEmpty(suite))
            {
                QuavotorSuite = suite;
            }
        }

        /// <summary>
        /// Resets all three strings and the login flag. The string setters notify only for values
        /// that were not already empty.
        /// </summary>
        public void ClearUserInfo()
        {
            LoggedUserName = string.Empty;
            LoggedUserEmail = string.Empty;
            QuavotorSuite = string.Empty;
            IsUserLoggedIn = false;
        }

        /// <summary>
        /// The RibbonTitle setter raises a notification only when the text differs from the current
        /// title.
        /// </summary>
        public void UpdateRibbonTitle(string str)
        {
            RibbonTitle = str;
        }

        /// <summary>
        /// Builds a new list, one item per command in definition order. Each item's category label
        /// comes from the first category with a matching id, or null when none matches. Every item
        /// is bound to the shared GalleryCommand with a tuple; for example command id 7 in the
        /// Filters gallery gets (Filters, 7), which ExecuteGallery unpacks.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> InitGalleryItem(CmdGalleryDef galleryDef)
        {
            var res = new ObservableCollection<GalleryCmdItem>();
            var galleryId = galleryDef.galleryId;
            foreach (var galleryCmd in galleryDef.commands)
            {
                var categoryLabel = galleryDef.categories
                    .FirstOrDefault(x => x.categoryId == galleryCmd.categoryId)?.label;
                var item = new GalleryCmdItem(galleryCmd, categoryLabel);
                item.SetCommand(GalleryCommand, Tuple.Create(galleryId, (int)galleryCmd.cmdId));
                res.Add(item);
            }

            return res;
        }

        /// <summary>
        /// The teaching tip methods below forward directly to the view, which owns the popups.
        /// </summary>
        public void ShowTeachingTip()
        {
            _ribbonView.LoadTeachingTips();
        }
        public void UpdateTeachingTip()
        {
            _ribbonView.UpdateTeachingTip();
        }
        public void DismissAllTeachingTip()
        {
            _ribbonView.DismissAllTeachingTip();
        }
        public void RemoveTeachingTip(Controls.TeachingTipPopup teachingPopup)
        {
            _ribbonView.RemoveTeachingTip(teachingPopup);
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Caches for the lazily created commands above; each stays null until its property is
        /// first read.
        /// </summary>
        ModelCommand _manageAccount;
        ModelCommand _logOut;
        ModelCommand _signinOrSignup;
        ModelCommand _helpAndResources;
        ModelCommand _showProfileCard;
        ModelCommand _homePageCommand;
        ModelCommand _galleryCommand;
        /// <summary>
        /// Assigned once in the constructor; the two tab helpers check it for null.
        /// </summary>
        RibbonView _ribbonView;
        /// <summary>
        /// Starts at the enum's zero value, so ToolsTabVisible is false until the BASE bits are
        /// added.
        /// </summary>
        AppMode _appModes;
        bool _simplifiedRibbon;
        bool _isRibbonMinimize;
        bool _isRibbonShowAbove;
        bool _searchRibbonItemVisible;
        bool _previewRibbonItemVisible;
        bool _zipAndUnZipTabsHidden;
        /// <summary>
        /// These start as empty strings rather than null, so bindings show blank text and
        /// ClearUserInfo causes no notification on a fresh instance.
        /// </summary>
        string _loggedUserName = String.Empty;
        string _loggedUserEmail = String.Empty;
        string _quavotorSuite = String.Empty;
        string _ribbontitle = String.Empty;
        /// <summary>
        /// Set only in the constructor from the registry and exposed read-only through
        /// HomePageVisibility.
        /// </summary>
        Visibility _homePageVisibility;

        #endregion
    }
}
