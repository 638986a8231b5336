/*
 * Holds the application menu's state as bindable properties and turns the host's calls into
 * changes of them. The host addresses entries by RibbonCmdId: SetLabel, SetTooltipDescription,
 * SetEnabled, SetChecked and HideControl each look the id up in a switch and change the matching
 * property, and ids a switch does not list are ignored. A property raises its change notification
 * only when the new value differs from the stored one. Gallery items are built by the owning
 * RibbonViewModel and kept here per GalleryId. Clicks go the other way through the one shared
 * AppMenuCommand.
 */
using System.Collections.ObjectModel;
using System.Windows;
using DraneRel.Command;
using DraneRel.Properties;
using DraneRel.Utils;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the application menu: new, open, save, the share and email entries and
    /// their galleries. The host pushes state in by command id, and every entry sends its id back
    /// through RibbonManager.Instance.Callback.AppMenuCommand.
    /// </summary>
    internal class RibbonAppMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// The owning ribbon view model, used here only to build gallery items, so the menu's
        /// galleries are built the same way as the ribbon's other galleries.
        /// </summary>
        private readonly RibbonViewModel _ribbonViewModel;

        /// <summary>
        /// The starting texts are the resource strings for Resources.Culture at construction time;
        /// they stay until the host sends replacements for RIB_SAVE_AS1.
        /// </summary>
        private string _saveAsLabel = Resources.RIB_SAVE_AS1_LabelTitle_RESID;
        private string _saveAsTooltipDesc = Resources.RIB_SAVE_AS1_TooltipDescription_RESID;

        /// <summary>
        /// The three share entries start enabled and stay so until the host calls SetEnabled with
        /// false for their id.
        /// </summary>
        private bool _emailEnabled = true;
        private bool _socialMediaEnabled = true;
        private bool _instantMessagingEnabled = true;
        /// <summary>
        /// The recent list starts usable and the zip pane starts without highlight.
        /// </summary>
        private bool _recentItemsEnabled = true;
        private bool _zipPaneHighlight;

        /// <summary>
        /// Both check marks start cleared until the host calls SetChecked.
        /// </summary>
        private bool _expireFilesChecked;
        private bool _emailSettingsChecked;

        /// <summary>
        /// Nothing assigns these fields before HideControl, so each starts at default(Visibility),
        /// which is Visibility.Visible: every entry is shown until the host hides it.
        /// </summary>
        private Visibility _newFileAsPdfVisibility;
        private Visibility _openFileAsPdfVisibility;
        private Visibility _openImageVisibility;
        private Visibility _emailVisibility;
        private Visibility _socialMediaVisibility;
        private Visibility _instantMessagingVisibility;
        private Visibility _shareCopyLinkVisibility;
        private Visibility _expireFilesVisibility;
        private Visibility _expirationPeriodVisibility;
        private Visibility _deletionScheduleVisibility;
        private Visibility _cloudSettingsVisibility;
        private Visibility _socialMediaOptionsVisibility;
        private Visibility _configInstantMessagingVisibility;
        private Visibility _manageContactsVisibility;
        private Visibility _emailMenuVisibility;
        private Visibility _endRecipientDropdownVisibility;
        private Visibility _addContactVisibility;
        private Visibility _transferManageContactsVisibility;

        /// <summary>
        /// Created on the first read of AppMenuCommand and then reused, so every entry bound to it
        /// shares one instance.
        /// </summary>
        private ModelCommand _appMenuCommand;

        /// <summary>
        /// The caller passes the parent view model; this class does not create it and only calls
        /// its InitGalleryItem.
        /// </summary>
        public RibbonAppMenuViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        #region Properties
        /// <summary>
        /// The stored label keeps its ampersand; it is removed when the label is read.
        /// </summary>
        public string SaveAsLabel
        {
            get => StringManager.GetResourceWithoutAmp(_saveAsLabel);
            // The comparison uses the stored text with its ampersand, so a new label that differs
            // only by the ampersand still counts as a change and notifies; bindings always read
            // the stripped form through the getter.
            set { if (_saveAsLabel != value) { _saveAsLabel = value; Notify(nameof(SaveAsLabel)); } }
        }

        public string SaveAsTooltipDesc
        {
            get => _saveAsTooltipDesc;
            // The tooltip description is stored and returned as given, with no ampersand handling.
            set { if (_saveAsTooltipDesc != value) { _saveAsTooltipDesc = value; Notify(nameof(SaveAsTooltipDesc)); } }
        }

        /// <summary>
        /// As with every property here, a value equal to the stored one raises no notification, so
        /// repeated host calls with the same state cause no binding updates.
        /// </summary>
        public bool EmailEnabled { get => _emailEnabled; set { if (_emailEnabled != value) { _emailEnabled = value; Notify(nameof(EmailEnabled)); } } }
        public bool SocialMediaEnabled { get => _socialMediaEnabled; set { if (_socialMediaEnabled != value) { _socialMediaEnabled = value; Notify(nameof(SocialMediaEnabled)); } } }
        public bool InstantMessagingEnabled { get => _instantMessagingEnabled; set { if (_instantMessagingEnabled != value) { _instantMessagingEnabled = value; Notify(nameof(InstantMessagingEnabled)); } } }

        /// <summary>
        /// Whether the recent files list of the menu can be used.
        /// </summary>
        public bool RecentItemsEnabled { get => _recentItemsEnabled; set { if (_recentItemsEnabled != value) { _recentItemsEnabled = value; Notify(nameof(RecentItemsEnabled)); } } }

        /// <summary>
        /// Whether the menu marks the zip pane as the active one.
        /// </summary>
        public bool ZipPaneHighlight { get => _zipPaneHighlight; set { if (_zipPaneHighlight != value) { _zipPaneHighlight = value; Notify(nameof(ZipPaneHighlight)); } } }

        /// <summary>
        /// Read back by GetChecked and written by SetChecked; the view gets the change through the
        /// notification.
        /// </summary>
        public bool ExpireFilesChecked { get => _expireFilesChecked; set { if (_expireFilesChecked != value) { _expireFilesChecked = value; Notify(nameof(ExpireFilesChecked)); } } }
        public bool EmailSettingsChecked { get => _emailSettingsChecked; set { if (_emailSettingsChecked != value) { _emailSettingsChecked = value; Notify(nameof(EmailSettingsChecked)); } } }

        /// <summary>
        /// HideControl sets these to Collapsed, which also removes the entry's space from the menu
        /// layout, unlike Hidden.
        /// </summary>
        public Visibility NewFileAsPdfVisibility { get => _newFileAsPdfVisibility; set { if (_newFileAsPdfVisibility != value) { _newFileAsPdfVisibility = value; Notify(nameof(NewFileAsPdfVisibility)); } } }
        public Visibility OpenFileAsPdfVisibility { get => _openFileAsPdfVisibility; set { if (_openFileAsPdfVisibility != value) { _openFileAsPdfVisibility = value; Notify(nameof(OpenFileAsPdfVisibility)); } } }
        public Visibility OpenImageVisibility { get => _openImageVisibility; set { if (_openImageVisibility != value) { _openImageVisibility = value; Notify(nameof(OpenImageVisibility)); } } }
        public Visibility EmailVisibility { get => _emailVisibility; set { if (_emailVisibility != value) { _emailVisibility = value; Notify(nameof(EmailVisibility)); } } }
        public Visibility SocialMediaVisibility { get => _socialMediaVisibility; set { if (_socialMediaVisibility != value) { _socialMediaVisibility = value; Notify(nameof(SocialMediaVisibility)); } } }
        public Visibility InstantMessagingVisibility { get => _instantMessagingVisibility; set { if (_instantMessagingVisibility != value) { _instantMessagingVisibility = value; Notify(nameof(InstantMessagingVisibility)); } } }
        public Visibility ShareCopyLinkVisibility { get => _shareCopyLinkVisibility; set { if (_shareCopyLinkVisibility != value) { _shareCopyLinkVisibility = value; Notify(nameof(ShareCopyLinkVisibility)); } } }
        public Visibility ExpireFilesVisibility { get => _expireFilesVisibility; set { if (_expireFilesVisibility != value) { _expireFilesVisibility = value; Notify(nameof(ExpireFilesVisibility)); } } }
        public Visibility ExpirationPeriodVisibility { get => _expirationPeriodVisibility; set { if (_expirationPeriodVisibility != value) { _expirationPeriodVisibility = value; Notify(nameof(ExpirationPeriodVisibility)); } } }
        public Visibility DeletionScheduleVisibility { get => _deletionScheduleVisibility; set { if (_deletionScheduleVisibility != value) { _deletionScheduleVisibility = value; Notify(nameof(DeletionScheduleVisibility)); } } }
        public Visibility CloudSettingsVisibility { get => _cloudSettingsVisibility; set { if (_cloudSettingsVisibility != value) { _cloudSettingsVisibility = value; Notify(nameof(CloudSettingsVisibility)); } } }
        public Visibility SocialMediaOptionsVisibility { get => _socialMediaOptionsVisibility; set { if (_socialMediaOptionsVisibility != value) { _socialMediaOptionsVisibility = value; Notify(nameof(SocialMediaOptionsVisibility)); } } }
        public Visibility ConfigInstantMessagingVisibility { get => _configInstantMessagingVisibility; set { if (_configInstantMessagingVisibility != value) { _configInstantMessagingVisibility = value; Notify(nameof(ConfigInstantMessagingVisibility)); } } }
        public Visibility ManageContactsVisibility { get => _manageContactsVisibility; set { if (_manageContactsVisibility != value) { _manageContactsVisibility = value; Notify(nameof(ManageContactsVisibility)); } } }
        public Visibility EmailMenuVisibility { get => _emailMenuVisibility; set { if (_emailMenuVisibility != value) { _emailMenuVisibility = value; Notify(nameof(EmailMenuVisibility)); } } }
        public Visibility EndRecipientDropdownVisibility { get => _endRecipientDropdownVisibility; set { if (_endRecipientDropdownVisibility != value) { _endRecipientDropdownVisibility = value; Notify(nameof(EndRecipientDropdownVisibility)); } } }
        public Visibility AddContactVisibility { get => _addContactVisibility; set { if (_addContactVisibility != value) { _addContactVisibility = value; Notify(nameof(AddContactVisibility)); } } }
        public Visibility TransferManageContactsVisibility { get => _transferManageContactsVisibility; set { if (_transferManageContactsVisibility != value) { _transferManageContactsVisibility = value; Notify(nameof(TransferManageContactsVisibility)); } } }

        /// <summary>
        /// Each stays null until InitGalleryItem receives its gallery definition.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> CloudServicesGalleryItems { get; private set; }
        /// <summary>
        /// Like CloudServicesGalleryItems, these are whole collections swapped by InitGalleryItem,
        /// not filled in place.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> SocialMediaGalleryItems { get; private set; }
        public ObservableCollection<GalleryCmdItem> InstantMessagingGalleryItems { get; private set; }
        public ObservableCollection<GalleryCmdItem> EmailMenuGalleryItems { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Only the save-as entry has a changeable label here; any other id leaves the menu as it
        /// was.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SAVE_AS1:
                    SaveAsLabel = label;
                    break;
            }
        }

        /// <summary>
        /// The same single id as SetLabel; the new description replaces the resource default.
        /// </summary>
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SAVE_AS1:
                    SaveAsTooltipDesc = tooltipDesc;
                    break;
            }
        }

        /// <summary>
        /// Ids this menu does not track report false.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            // Reports the stored flag only; whether the entry is visible does not affect the
            // result.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EMAIL: return EmailEnabled;
                case RibbonCmdId.RIB_SOCIAL_MEDIA: return SocialMediaEnabled;
                case RibbonCmdId.RIB_INSTANT_MESSAGING: return InstantMessagingEnabled;
            }
            return false;
        }

        /// <summary>
        /// Ids other than the three share entries are ignored without an error, so the host can
        /// send any id here.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EMAIL: EmailEnabled = isEnabled; break;
                case RibbonCmdId.RIB_SOCIAL_MEDIA: SocialMediaEnabled = isEnabled; break;
                case RibbonCmdId.RIB_INSTANT_MESSAGING: InstantMessagingEnabled = isEnabled; break;
            }
        }

        /// <summary>
        /// RIB_EXPIRE_FILES and RIB_EMAIL_SETTINGS are the only checkable entries this menu tracks.
        /// </summary>
        public bool GetChecked(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXPIRE_FILES: return ExpireFilesChecked;
                case RibbonCmdId.RIB_EMAIL_SETTINGS: return EmailSettingsChecked;
            }
            return false;
        }

        /// <summary>
        /// Only the same two ids are stored; any other id changes nothing.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXPIRE_FILES: ExpireFilesChecked = isChecked; break;
                case RibbonCmdId.RIB_EMAIL_SETTINGS: EmailSettingsChecked = isChecked; break;
            }
        }

        /// <summary>
        /// Hidden entries stay hidden; nothing shows them again.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            // Visibility and enabled state are kept apart: hiding RIB_EMAIL leaves EmailEnabled as
            // it was, and GetEnabled still returns that value.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_NEW_FILE_AS_PDF: NewFileAsPdfVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_OPEN_FILE_AS_PDF: OpenFileAsPdfVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_OPEN_IMAGE: OpenImageVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_EMAIL: EmailVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_SOCIAL_MEDIA: SocialMediaVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_INSTANT_MESSAGING: InstantMessagingVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_SHARE_COPY_LINK: ShareCopyLinkVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_EXPIRE_FILES: ExpireFilesVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_EXPIRATION_PERIOD: ExpirationPeriodVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_DELETION_SCHEDULE: DeletionScheduleVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_CLOUD_SETTINGS: CloudSettingsVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_SOCIAL_MEDIA_OPTIONS: SocialMediaOptionsVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_CONFIG_INSTANT_MESSAGING: ConfigInstantMessagingVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_MANAGE_CONTACTS: ManageContactsVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_EMAIL_MENU: EmailMenuVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_TRANSFER_CTR_EMAIL_END_RECIPIENT_DROPDOWN: EndRecipientDropdownVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_TRANSFER_CTR_ADD_CONTACT: AddContactVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_TRANSFER_CTR_MANAGE_CONTACTS: TransferManageContactsVisibility = Visibility.Collapsed; break;
            }
        }

        /// <summary>
        /// Keeps the items of the menu's four galleries; the collection is replaced, so it is
        /// notified.
        /// </summary>
        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            // The items are built for any gallery id before the switch runs; a definition for a
            // gallery outside these four, such as Filters or Jobs, produces items this method does
            // not store.
            ObservableCollection<GalleryCmdItem> items = _ribbonViewModel.InitGalleryItem(galleryDef);

            switch (galleryDef.galleryId)
            {
                case GalleryId.CloudServices:
                    CloudServicesGalleryItems = items;
                    Notify(nameof(CloudServicesGalleryItems));
                    break;
                // For example, a definition with galleryId SocialMedia replaces
                // SocialMediaGalleryItems and notifies only that name; the other three collections
                // keep their items.
                case GalleryId.SocialMedia:
                    SocialMediaGalleryItems = items;
                    Notify(nameof(SocialMediaGalleryItems));
                    break;
                case GalleryId.InstantMessaging:
                    InstantMessagingGalleryItems = items;
                    Notify(nameof(InstantMessagingGalleryItems));
                    break;
                case GalleryId.EmailMenu:
                    EmailMenuGalleryItems = items;
                    Notify(nameof(EmailMenuGalleryItems));
                    break;
            }
        }

        /// <summary>
        /// Forwards to RecentItemsEnabled, so a call with the current value raises nothing.
        /// </summary>
        public void SetEnableRecentItems(bool enable)
        {
            RecentItemsEnabled = enable;
        }

        /// <summary>
        /// Forwards to ZipPaneHighlight with the same change-only notification.
        /// </summary>
        public void SetZipPaneHighlight(bool highlight)
        {
            ZipPaneHighlight = highlight;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every menu entry binds this command with its RibbonCmdId as the parameter; other
        /// parameters are ignored.
        /// </summary>
        public ModelCommand AppMenuCommand
        {
            get
            {
                // The can-execute test always returns true, so this command never greys out an
                // entry; whether one can be used is left to properties such as EmailEnabled.
                return _appMenuCommand ?? (_appMenuCommand = new ModelCommand(ExecuteAppMenu, p => true));
            }
        }

        private void ExecuteAppMenu(object obj)
        {
            // A null parameter fails this type test, so nothing is sent to the host.
            if (obj is RibbonCmdId cmdId)
            {
                // The id goes to the host's IRibbonCallback unchanged; what runs for it is decided
                // on the host's side.
                RibbonManager.Instance.Callback.AppMenuCommand(cmdId);
            }
        }
        #endregion
    }
}
