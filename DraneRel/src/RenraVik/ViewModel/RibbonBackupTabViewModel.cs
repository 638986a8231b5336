using System.Collections.ObjectModel;
using System.Windows;
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the backup tab. The tab shows either its simple commands (secure backup
    /// and the background tools) or its advanced ones (the jobs); the choice is saved with the
    /// ribbon's state. Every button sends its id through
    /// RibbonManager.Instance.Callback.BackupTabCommand.
    /// </summary>
    internal class RibbonBackupTabViewModel : ViewModelBase
    {
        private readonly RibbonViewModel _ribbonViewModel;

        private bool _isAdvancedBackup;
        private Visibility _secureBackupVisibility;
        private Visibility _bgToolNotifVisibility;
        private Visibility _bgToolCleanersVisibility;
        private Visibility _bgToolDuplicateFilesVisibility;
        private Visibility _bgToolOrganizersVisibility;

        private ModelCommand _backupCommand;

        public RibbonBackupTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        #region Properties
        /// <summary>
        /// True while the advanced (jobs) commands are shown instead of the simple ones.
        /// </summary>
        public bool IsAdvancedBackup { get => _isAdvancedBackup; set { if (_isAdvancedBackup != value) { _isAdvancedBackup = value; Notify(nameof(IsAdvancedBackup)); } } }

        /// <summary>
        /// The secure backup (backup folder) applet. Like the tools tab's applets it feeds the
        /// parent's OpenAppletsVisible, which is told on a change.
        /// </summary>
        public Visibility SecureBackupVisibility
        {
            get => _secureBackupVisibility;
            set
            {
                if (_secureBackupVisibility != value)
                {
                    _secureBackupVisibility = value;
                    Notify(nameof(SecureBackupVisibility));
                    _ribbonViewModel.NotifyOpenAppletsVisible();
                }
            }
        }

        /// <summary>
        /// The duplicate files (dedupers) applet; also part of OpenAppletsVisible.
        /// </summary>
        public Visibility BGToolDuplicateFilesVisibility
        {
            get => _bgToolDuplicateFilesVisibility;
            set
            {
                if (_bgToolDuplicateFilesVisibility != value)
                {
                    _bgToolDuplicateFilesVisibility = value;
                    Notify(nameof(BGToolDuplicateFilesVisibility));
                    _ribbonViewModel.NotifyOpenAppletsVisible();
                }
            }
        }

        public Visibility BGToolNotifVisibility { get => _bgToolNotifVisibility; set { if (_bgToolNotifVisibility != value) { _bgToolNotifVisibility = value; Notify(nameof(BGToolNotifVisibility)); } } }
        public Visibility BGToolCleanersVisibility { get => _bgToolCleanersVisibility; set { if (_bgToolCleanersVisibility != value) { _bgToolCleanersVisibility = value; Notify(nameof(BGToolCleanersVisibility)); } } }
        public Visibility BGToolOrganizersVisibility { get => _bgToolOrganizersVisibility; set { if (_bgToolOrganizersVisibility != value) { _bgToolOrganizersVisibility = value; Notify(nameof(BGToolOrganizersVisibility)); } } }

        /// <summary>
        /// Stays null until InitGalleryItem receives the Jobs gallery definition.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> JobsGalleryItems { get; private set; }
        #endregion

        #region Methods
        public void LoadState(Utils.RibbonSettings settings)
        {
            IsAdvancedBackup = settings.IsAdvancedBackup;
        }

        public void SaveStatus(Utils.RibbonSettings settings)
        {
            settings.IsAdvancedBackup = _isAdvancedBackup;
        }

        /// <summary>
        /// Hidden controls stay hidden; other ids are ignored.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_BACKUP_FOLDER: SecureBackupVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_BGTOOL_NOTIF: BGToolNotifVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_BGTOOL_CLEANERS: BGToolCleanersVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_BGTOOL_DEDUPERS: BGToolDuplicateFilesVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_BGTOOL_ORGANIZERS: BGToolOrganizersVisibility = Visibility.Collapsed; break;
            }
        }

        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            ObservableCollection<GalleryCmdItem> items = _ribbonViewModel.InitGalleryItem(galleryDef);

            switch (galleryDef.galleryId)
            {
                case GalleryId.Jobs:
                    JobsGalleryItems = items;
                    Notify(nameof(JobsGalleryItems));
                    break;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every button binds this command with its RibbonCmdId as the parameter; other parameters
        /// are ignored. The two switch buttons also change which commands the tab shows.
        /// </summary>
        public ModelCommand BackupCommand
        {
            get
            {
                return _backupCommand ?? (_backupCommand = new ModelCommand(ExecuteBackup, p => true));
            }
        }

        private void ExecuteBackup(object obj)
        {
            if (obj is RibbonCmdId cmdId)
            {
                if (cmdId == RibbonCmdId.RIB_SWITCH_ADVANCED_BACKUP)
                {
                    IsAdvancedBackup = true;
                }
                else if (cmdId == RibbonCmdId.RIB_SWITCH_SIMPLE_BACKUP)
                {
                    IsAdvancedBackup = false;
                }

                RibbonManager.Instance.Callback.BackupTabCommand(cmdId);
            }
        }
        #endregion
    }
}
