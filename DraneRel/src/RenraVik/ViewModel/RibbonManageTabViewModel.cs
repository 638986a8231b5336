/*
 * Holds the enabled flags, one visibility value, the "Open with" gallery items and the commands
 * for the ribbon's management tab. Each flag is a property that raises change notification through
 * Notify only when its value actually changes. GetEnabled and SetEnabled let callers reach those
 * flags by RibbonCmdId instead of by property name. Each command, when executed, forwards its
 * RibbonCmdId to RibbonManager.Instance.Callback.ManageTabCommand. Gallery items are built by the
 * parent RibbonViewModel passed to the constructor, which InitGalleryItem calls into.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// Discover 상단 메뉴의 관리 탭 Model
    /// </summary>
    internal class RibbonManageTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent view model that builds gallery items for InitGalleryItem; it stays null until the
        /// constructor assigns it.
        /// </summary>
        private RibbonViewModel                 _ribbonViewModel                        = null;

        /// <summary>
        /// Only InitGalleryItem replaces this collection, and it raises the notification by hand.
        /// Until that runs with an OpenWith definition, the value is null.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> OpenWithGalleryItems
        { get; private set; }

        #region ============================================ [내부멤버] =============================================
        /// <summary>
        /// Every command flag starts as true, so each command is available until SetEnabled or the
        /// matching property turns it off.
        /// </summary>
        private bool _copyPathEnabled = true;
        private bool _copyLinkEnabled = true;
        private bool _pasteShortcutEnabled = true;
        private bool _moveToEnabled = true;
        private bool _copyToEnabled = true;
        private bool _deleteEnabled = true;
        private bool _wipeEnabled = true;
        private bool _undoEnabled = true;
        private bool _renameEnabled = true;
        private bool _newFolderEnabled = true;
        private bool _mapAsDriveEnabled = true;
        private bool _addNetworkLocationEnabled = true;
        private bool _propertiesEnabled = true;
        private bool _openWithEnabled = true;
        private bool _editEnabled = true;
        /// <summary>
        /// No initializer, so this starts at default(Visibility), which is Visible in WPF; only
        /// HideControl changes it here, to Collapsed.
        /// </summary>
        private Visibility _addNetworkLocationVisibility;
        #endregion

        /// <summary>
        /// The passed RibbonViewModel is stored without a null check; InitGalleryItem dereferences
        /// it later.
        /// </summary>
        public RibbonManageTabViewModel(RibbonViewModel viewModel)
            :base ()
        {
            _ribbonViewModel = viewModel;
        }

        #region ============================================ [속성] ============================================
        /// <summary>
        /// 파일 경로 복사 가능여부
        /// </summary>
        public bool CopyPathEnabled 
        {
            get => _copyPathEnabled;
            set
            {
                // The setter compares first so that setting the same value again raises no
                // notification. Every flag setter below follows this pattern, and the string
                // passed to Notify has to match the property name exactly.
                if (_copyPathEnabled != value)
                {
                    _copyPathEnabled = value;
                    Notify("CopyPathEnabled");
                }
            }
        }

        /// <summary>
        /// 파일 링크 복사 가능여부
        /// </summary>
        public bool CopyLinkEnabled
        {
            get => _copyLinkEnabled;
            set
            {
                if (_copyLinkEnabled != value)
                {
                    _copyLinkEnabled = value;
                    Notify("CopyLinkEnabled");
                }
            }
        }

        /// <summary>
        /// 파일 바로가기 붙이기 가능여부
        /// </summary>
        public bool PasteShortcutEnabled
        {
            get => _pasteShortcutEnabled;
            set
            {
                if (_pasteShortcutEnabled != value)
                {
                    _pasteShortcutEnabled = value;
                    Notify("PasteShortcutEnabled");
                }
            }
        }

        /// <summary>
        /// 이동 가능여부
        /// </summary>
        public bool MoveToEnabled
        {
            get => _moveToEnabled;
            set
            {
                if (_moveToEnabled != value)
                {
                    _moveToEnabled = value;
                    Notify("MoveToEnabled");
                }
            }
        }

        /// <summary>
        /// 복사 가능여부
        /// </summary>
        public bool CopyToEnabled
        {
            get => _copyToEnabled;
            set
            {
                if (_copyToEnabled != value)
                {
                    _copyToEnabled = value;
                    Notify("CopyToEnabled");
                }
            }
        }

        /// <summary>
        /// 삭제 가능여부
        /// </summary>
        public bool DeleteEnabled
        {
            get => _deleteEnabled;
            set
            {
                if (_deleteEnabled != value)
                {
                    _deleteEnabled = value;
                    Notify("DeleteEnabled");
                }
            }
        }

        /// <summary>
        /// 파일 감추기 가능여부
        /// </summary>
        public bool WipeEnabled
        {
            get => _wipeEnabled;
            set
            {
                if (_wipeEnabled != value)
                {
                    _wipeEnabled = value;
                    Notify("WipeEnabled");
                }
            }
        }

        /// <summary>
        /// 원래대로 가능여부
        /// </summary>
        public bool UndoEnabled
        {
            get => _undoEnabled;
            set
            {
                if (_undoEnabled != value)
                {
                    _undoEnabled = value;
                    Notify("UndoEnabled");
                }
            }
        }

        /// <summary>
        /// 이름 바꾸기 가능여부
        /// </summary>
        public bool RenameEnabled
        {
            get => _renameEnabled;
            set
            {
                if (_renameEnabled != value)
                {
                    _renameEnabled = value;
                    Notify("RenameEnabled");
                }
            }
        }

        /// <summary>
        /// 새 폴더 가능여부
        /// </summary>
        public bool NewFolderEnabled
        {
            get => _newFolderEnabled;
            set
            {
                if (_newFolderEnabled != value)
                {
                    _newFolderEnabled = value;
                    Notify("NewFolderEnabled");
                }
            }
        }

        /// <summary>
        /// 드라이브로 연결 가능여부
        /// </summary>
        public bool MapAsDriveEnabled
        {
            get => _mapAsDriveEnabled;
            set
            {
                if (_mapAsDriveEnabled != value)
                {
                    _mapAsDriveEnabled = value;
                    Notify("MapAsDriveEnabled");
                }
            }
        }

        /// <summary>
        /// 네트워크 주소 추가 가능여부
        /// </summary>
        public bool AddNetworkLocationEnabled
        {
            get => _addNetworkLocationEnabled;
            set
            {
                if (_addNetworkLocationEnabled != value)
                {
                    _addNetworkLocationEnabled = value;
                    Notify("AddNetworkLocationEnabled");
                }
            }
        }

        /// <summary>
        /// 등록 정보 가능여부
        /// </summary>
        public bool PropertiesEnabled
        {
            get => _propertiesEnabled;
            set
            {
                if (_propertiesEnabled != value)
                {
                    _propertiesEnabled = value;
                    Notify("PropertiesEnabled");
                }
            }
        }

        /// <summary>
        /// 연결 프로그램 가능여부
        /// </summary>
        public bool OpenWithEnabled
        {
            get => _openWithEnabled;
            set
            {
                if (_openWithEnabled != value)
                {
                    _openWithEnabled = value;
                    Notify("OpenWithEnabled");
                }
            }
        }

        /// <summary>
        /// 편집 가능여부
        /// </summary>
        public bool EditEnabled
        {
            get => _editEnabled;
            set
            {
                if (_editEnabled != value)
                {
                    _editEnabled = value;
                    Notify("EditEnabled");
                }
            }
        }

        /// <summary>
        /// Unlike the Enabled flags, this value hides the network location control rather than
        /// disabling it.
        /// </summary>
        public Visibility AddNetworkLocationVisibility
        {
            get { return _addNetworkLocationVisibility; }
            set
            {
                // As with the flags, Notify runs only on a real change, so repeated HideControl
                // calls raise a single notification.
                if (_addNetworkLocationVisibility != value)
                {
                    _addNetworkLocationVisibility = value;
                    Notify("AddNetworkLocationVisibility");
                }
            }
        }
        #endregion

        #region ============================================ [Method] ============================================

        /// <summary>
        /// CommandId 별 Enabled로 반환
        /// </summary>
        /// <param name="cmdId"></param>
        /// <returns></returns>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            // RibbonCmdId values without a case fall through with this default, so
            // GetEnabled(RibbonCmdId.RIB_SELECT) returns false. The same holds for
            // RIB_UNMAP_AS_DRIVE, RIB_SELECTALL and RIB_INVERTSELECTION, even though this class
            // has commands for them.
            bool ret = false;
            switch (cmdId)
            {
                // Each case reads the public property rather than the field, so the result matches
                // what the bound properties report.
                case RibbonCmdId.RIB_COPY_PATH:
                    ret = CopyPathEnabled;
                    break;
                case RibbonCmdId.RIB_COPY_LINK:
                    ret = CopyLinkEnabled;
                    break;
                case RibbonCmdId.RIB_PASTE_SHORTCUT:
                    ret = PasteShortcutEnabled;
                    break;
                case RibbonCmdId.RIB_MOVE_TO:
                    ret = MoveToEnabled;
                    break;
                case RibbonCmdId.RIB_COPY_TO:
                    ret = CopyToEnabled;
                    break;
                case RibbonCmdId.RIB_DELETE:
                    ret = DeleteEnabled;
                    break;
                case RibbonCmdId.RIB_WIPE:
                    ret = WipeEnabled;
                    break;
                case RibbonCmdId.RIB_UNDO:
                    ret = UndoEnabled;
                    break;
                case RibbonCmdId.RIB_RENAME:
                    ret = RenameEnabled;
                    break;
                case RibbonCmdId.RIB_NEW_FOLDER:
                    ret = NewFolderEnabled;
                    break;
                case RibbonCmdId.RIB_MAP_AS_DRIVE:
                    ret = MapAsDriveEnabled;
                    break;
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                    ret = AddNetworkLocationEnabled;
                    break;
                case RibbonCmdId.RIB_PROPERTIES:
                    ret = PropertiesEnabled;
                    break;
                case RibbonCmdId.RIB_OPEN_WITH:
                    ret = OpenWithEnabled;
                    break;
                case RibbonCmdId.RIB_EDIT:
                    ret = EditEnabled;
                    break;
            }

            // Example: with the initial state, GetEnabled(RibbonCmdId.RIB_DELETE) returns true,
            // and after SetEnabled(RibbonCmdId.RIB_DELETE, false) it returns false.
            return ret;
        }

        /// <summary>
        /// CommandId 별 Enabled로 설정
        /// </summary>
        /// <param name="cmdId"></param>
        /// <param name="isEnabled"></param>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            // Each case assigns through the property setter, so change notification fires.
            // Example: SetEnabled(RIB_DELETE, false) on a fresh instance changes _deleteEnabled
            // from true to false and notifies "DeleteEnabled". A second identical call changes
            // nothing and raises nothing. Ids without a case are ignored silently.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_COPY_PATH:
                    CopyPathEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_COPY_LINK:
                    CopyLinkEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_PASTE_SHORTCUT:
                    PasteShortcutEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_MOVE_TO:
                    MoveToEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_COPY_TO:
                    CopyToEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_DELETE:
                    DeleteEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_WIPE:
                    WipeEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_UNDO:
                    UndoEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_RENAME:
                    RenameEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_NEW_FOLDER:
                    NewFolderEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_MAP_AS_DRIVE:
                    MapAsDriveEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                    AddNetworkLocationEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_PROPERTIES:
                    PropertiesEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_OPEN_WITH:
                    OpenWithEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_EDIT:
                    EditEnabled = isEnabled;
                    break;
            }
        }
        
        /// <summary>
        /// Only RIB_ADD_NETWORK_LOCATION has a visibility property here, so every other id leaves
        /// the tab unchanged. Nothing in this class sets the visibility back to Visible.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                // Collapsed, unlike Hidden, also gives up the control's layout space; the matching
                // Enabled flag is left as it was.
                case RibbonCmdId.RIB_ADD_NETWORK_LOCATION:
                    AddNetworkLocationVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// The gallery is built for every definition passed in, but only one with galleryId
        /// OpenWith is kept. Items built for any other gallery id are discarded.
        /// </summary>
        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            // The parent RibbonViewModel builds the collection, which is why the constructor
            // argument has to be set before this is called.
            ObservableCollection<GalleryCmdItem> galleryItems = _ribbonViewModel.InitGalleryItem(galleryDef);

            if(galleryDef.galleryId == GalleryId.OpenWith)
            {
                OpenWithGalleryItems = galleryItems;
                // The property setter is private and raises nothing itself, so this call is what
                // tells bindings that the collection object was replaced.
                Notify("OpenWithGalleryItems");
            }
        }
        #endregion
        #region ------------------------------------------ [Method : Command] ------------------------------------------
        /// <summary>
        /// Each command is created on the first get and cached in its backing field, so later reads
        /// return the same instance. The second argument, p =&gt; true, makes CanExecute always
        /// report true, so the Enabled flags above do not gate these commands.
        /// </summary>
        public ModelCommand CopyPathCommand
        {
            get
            {
                return _copyPathCommand ?? (_copyPathCommand = new ModelCommand(new Action<object>(ExecuteCopyPath), p => true));
            }
        }
        private ModelCommand _copyPathCommand = null;
        /// <summary>
        /// The command parameter is ignored; only the fixed RibbonCmdId reaches the manager's
        /// callback, which performs the actual operation. Every Execute method below follows the
        /// same pattern with its own id.
        /// </summary>
        private void ExecuteCopyPath(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_COPY_PATH);

        public ModelCommand CopyLinkCommand
        {
            get
            {
                return _copyLinkCommand ?? (_copyLinkCommand = new ModelCommand(new Action<object>(ExecuteCopyLink), p => true));
            }
        }
        private ModelCommand _copyLinkCommand = null;
        private void ExecuteCopyLink(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_COPY_LINK);

        public ModelCommand PasteShortcutCommand
        {
            get
            {
                return _pasteShortcutCommand ?? (_pasteShortcutCommand = new ModelCommand(new Action<object>(ExecutePasteShortcut), p => true));
            }
        }
        private ModelCommand _pasteShortcutCommand = null;
        private void ExecutePasteShortcut(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_PASTE_SHORTCUT);

        /// <summary>
        /// RIB_SELECT has no Enabled flag or case in GetEnabled or SetEnabled, so this command can
        /// be executed but its availability cannot be switched by id.
        /// </summary>
        public ModelCommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = new ModelCommand(new Action<object>(ExecuteSelect), p => true));
            }
        }
        private ModelCommand _selectCommand = null;
        private void ExecuteSelect(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_SELECT);

        public ModelCommand MoveToCommand
        {
            get
            {
                return _moveToCommand ?? (_moveToCommand = new ModelCommand(new Action<object>(ExecuteMoveTo), p => true));
            }
        }
        private ModelCommand _moveToCommand = null;
        private void ExecuteMoveTo(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_MOVE_TO);

        public ModelCommand CopyToCommand
        {
            get
            {
                return _copyToCommand ?? (_copyToCommand = new ModelCommand(new Action<object>(ExecuteCopyTo), p => true));
            }
        }
        private ModelCommand _copyToCommand = null;
        private void ExecuteCopyTo(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_COPY_TO);

        public ModelCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new ModelCommand(new Action<object>(ExecuteDelete), p => true));
            }
        }
        private ModelCommand _deleteCommand = null;
        private void ExecuteDelete(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_DELETE);

        public ModelCommand WipeCommand
        {
            get
            {
                return _wipeCommand ?? (_wipeCommand = new ModelCommand(new Action<object>(ExecuteWipe), p => true));
            }
        }
        private ModelCommand _wipeCommand = null;
        private void ExecuteWipe(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_WIPE);

        public ModelCommand UndoCommand
        {
            get
            {
                return _undoCommand ?? (_undoCommand = new ModelCommand(new Action<object>(ExecuteUndo), p => true));
            }
        }
        private ModelCommand _undoCommand = null;
        private void ExecuteUndo(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_UNDO);

        public ModelCommand RenameCommand
        {
            get
            {
                return _renameCommand ?? (_renameCommand = new ModelCommand(new Action<object>(ExecuteRename), p => true));
            }
        }
        private ModelCommand _renameCommand = null;
        private void ExecuteRename(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_RENAME);

        public ModelCommand NewFolderCommand
        {
            get
            {
                return _newFolderCommand ?? (_newFolderCommand = new ModelCommand(new Action<object>(ExecuteNewFolder), p => true));
            }
        }
        private ModelCommand _newFolderCommand = null;
        private void ExecuteNewFolder(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_NEW_FOLDER);

        public ModelCommand MapAsDriveCommand
        {
            get
            {
                return _mapAsDriveCommand ?? (_mapAsDriveCommand = new ModelCommand(new Action<object>(ExecuteMapAsDrive), p => true));
            }
        }
        private ModelCommand _mapAsDriveCommand = null;
        private void ExecuteMapAsDrive(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_MAP_AS_DRIVE);

        /// <summary>
        /// Paired with MapAsDriveCommand but sends RIB_UNMAP_AS_DRIVE, which has no Enabled flag
        /// here; MapAsDriveEnabled does not cover it.
        /// </summary>
        public ModelCommand UnmapAsDriveCommand
        {
            get
            {
                return _unmapAsDriveCommand ?? (_unmapAsDriveCommand = new ModelCommand(new Action<object>(ExecuteUnmapAsDrive), p => true));
            }
        }
        private ModelCommand _unmapAsDriveCommand = null;
        private void ExecuteUnmapAsDrive(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_UNMAP_AS_DRIVE);

        public ModelCommand AddNetworkLocationCommand
        {
            get
            {
                return _addNetworkLocationCommand ?? (_addNetworkLocationCommand = new ModelCommand(new Action<object>(ExecuteAddNetworkLocation), p => true));
            }
        }
        private ModelCommand _addNetworkLocationCommand = null;
        private void ExecuteAddNetworkLocation(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_ADD_NETWORK_LOCATION);

        public ModelCommand PropertiesCommand
        {
            get
            {
                return _propertiesCommand ?? (_propertiesCommand = new ModelCommand(new Action<object>(ExecuteProperties), p => true));
            }
        }
        private ModelCommand _propertiesCommand = null;
        private void ExecuteProperties(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_PROPERTIES);

        public ModelCommand OpenWithCommand
        {
            get
            {
                return _openWithCommand ?? (_openWithCommand = new ModelCommand(new Action<object>(ExecuteOpenWith), p => true));
            }
        }
        private ModelCommand _openWithCommand = null;
        private void ExecuteOpenWith(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_OPEN_WITH);

        public ModelCommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new ModelCommand(new Action<object>(ExecuteEdit), p => true));
            }
        }
        private ModelCommand _editCommand = null;
        private void ExecuteEdit(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_EDIT);

        /// <summary>
        /// The select-all and invert-selection commands send their own ids through the same
        /// callback. Neither has an Enabled flag, so GetEnabled returns false for both.
        /// </summary>
        public ModelCommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand ?? (_selectAllCommand = new ModelCommand(new Action<object>(ExecuteSelectAll), p => true));
            }
        }
        private ModelCommand _selectAllCommand = null;
        private void ExecuteSelectAll(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_SELECTALL);

        public ModelCommand InvertSelectionCommand
        {
            get
            {
                return _invertSelectionCommand ?? (_invertSelectionCommand = new ModelCommand(new Action<object>(ExecuteInvertSelection), p => true));
            }
        }
        private ModelCommand _invertSelectionCommand = null;
        /// <summary>
        /// RIB_INVERTSELECTION, like RIB_SELECTALL, is spelled without the underscore between words
        /// that the other ids use, so the exact enum name matters when matching it in the callback.
        /// </summary>
        private void ExecuteInvertSelection(object obj) => RibbonManager.Instance.Callback.ManageTabCommand(RibbonCmdId.RIB_INVERTSELECTION);
        #endregion
    }
}
