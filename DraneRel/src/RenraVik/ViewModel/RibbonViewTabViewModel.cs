/*
 * Holds the state shown on the ribbon's View tab and forwards that tab's button presses to the
 * application. Labels, tooltips, enabled flags, checked states and view modes live in fields
 * behind properties that call Notify only when a value actually changes. Outside code reads and
 * writes these through the RibbonCmdId-keyed Get/Set methods. Those methods map each id to one
 * property, casting radio-group ids to their enum by number and turning column ids into single
 * bits of a flags value. The ModelCommand properties are built lazily and never touch this state
 * themselves: each sends a RibbonCmdId to RibbonManager.Instance.Callback.ViewTabCommand, turning
 * enum command parameters back into ids with the same numeric mapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DraneRel.Command;
using DraneRel.Properties;
using DraneRel.Utils;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// Every setter below passes its own property name as a string to Notify from ViewModelBase, so
    /// renaming a property means changing that string too.
    /// </summary>
    class RibbonViewTabViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Parent view model, used only to build gallery items in InitGalleryItem. It is stored as
        /// given, so a null here surfaces only when InitGalleryItem dereferences it.
        /// </summary>
        RibbonViewModel _ribbonViewModel;
        /// <summary>
        /// Starts as a resource string and is returned by its getter unchanged, unlike
        /// _columnsDateFMLabel.
        /// </summary>
        string _sortFMDateModifiedLabel    = Resources.S_RIB_SORT_DATE_MODIFIED_LABEL_TITLE;
        /// <summary>
        /// Both tooltip strings stay null until SetTooltipTitle or SetTooltipDescription supplies a
        /// value.
        /// </summary>
        string _sortFMDateModifiedTooltipTitle;
        string _sortFMDateModifiedTooltipDesc;

        /// <summary>
        /// Holds the raw label; the ColumnsDateFMLabel getter transforms it on every read instead
        /// of storing the transformed form.
        /// </summary>
        string _columnsDateFMLabel = Resources.RIB_COL_DATE_FM_LabelTitle_RESID;
        /// <summary>
        /// All enabled flags start true, so GetEnabled reports these commands as enabled before any
        /// SetEnabled call.
        /// </summary>
        bool _columnsFMEnabled = true;

        bool _sortFMEnabled = true;
        bool _filesPaneStyleEnabled = true;
        bool _folderTreeEnabled = true;
        bool _folderTreeFMEnabled = true;

        // state of checkbox for FILES.
        bool _isFilePaneVisible;

        // state of checkbox for ACTIONS.
        bool _isActionPaneVisible;

        // zip panel viewing mode.
        FilesPaneStyle _filesPaneViewMode;
        /// <summary>
        /// Like the other enum-typed state fields, these hold the enum's zero value until the
        /// matching property is first set.
        /// </summary>
        ZipPaneStyle _zipPaneViewMode;
        ButtonLabelsVisibility _actionPaneViewMode;

        // sorting type of zip panel.
        SortType _zipPaneSortType;

        // show mode of zip panel.
        ShowMode _zipPaneShowMode;

        // columns of zip panel.
        ColumnId _zipPaneColumnType;

        // visibility of folder tree.
        bool _zipPaneShowFolderTree;

        /* for list view. */
        // sorting type of file view.
        SortTypeFM _filePaneSortType;

        // order of sorting.
        SortOrder _filePaneSortOrder;

        // columns of file view.
        ColumnIdFM _filePaneColumnType;

        // visibility of folder tree.
        bool _filePaneShowFolderTree;

        // command
        ModelCommand _defaultCommand;
        /// <summary>
        /// Each command field stays null until its property is first read, which builds the
        /// ModelCommand once and reuses it afterwards.
        /// </summary>
        ModelCommand _classicCommand;
        ModelCommand _filesCommand;
        ModelCommand _actionsCommand;

        ModelCommand _filesPaneStyleCommand;
        ModelCommand _zipPaneStyleCommand;
        ModelCommand _actionsPaneButtonLabelsCommand;

        ModelCommand _sortCommand;
        ModelCommand _showCommand;
        ModelCommand _columnsCommand;
        ModelCommand _folderTreeCommand;

        /* for list view */
        ModelCommand _sortFMCommand;
        ModelCommand _sortOrderFMCommand;
        ModelCommand _columnsFMCommand;
        ModelCommand _folderTreeFMCommand;

        ModelCommand _newWindowCommand;
        ModelCommand _closeAllCommand;
        ModelCommand _switchWindowsCommand;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Only stores the parent; no state is initialised here beyond the field initialisers
        /// above.
        /// </summary>
        public RibbonViewTabViewModel(RibbonViewModel viewModel)
        {
            this._ribbonViewModel = viewModel;
        }
        #endregion Constructor


        #region Properties
        /// <summary>
        /// Written through SetLabel for RIB_SORT_DATE_MODIFIED_FM; setting the current value again
        /// sends no notification.
        /// </summary>
        public string SortFMDateModifiedLabel
        {
            get
            {
                return _sortFMDateModifiedLabel;
            }

            set
            {
                if (this._sortFMDateModifiedLabel != value)
                {
                    _sortFMDateModifiedLabel = value;
                    Notify("SortFMDateModifiedLabel");
                }
            }
        }
        /// <summary>
        /// Written through SetLabel for RIB_COL_DATE_FM. The setter compares against the raw stored
        /// string, while the getter returns a processed one, so the value read back need not equal
        /// the value set.
        /// </summary>
        public string ColumnsDateFMLabel
        {
            get
            {
                // Processed on each read, so a new raw value takes effect as soon as Notify
                // prompts a re-read.
                return StringManager.GetResourceWithoutAmp(_columnsDateFMLabel);
            }

            set
            {
                if (this._columnsDateFMLabel != value)
                {
                    _columnsDateFMLabel = value;
                    Notify("ColumnsDateFMLabel");
                }
            }
        }

        /// <summary>
        /// Written only by SetTooltipTitle for RIB_SORT_DATE_MODIFIED_FM; null until then.
        /// </summary>
        public string SortFMDateModifiedTooltipTitle
        {
            get
            {
                return _sortFMDateModifiedTooltipTitle;
            }

            set
            {
                if (this._sortFMDateModifiedTooltipTitle != value)
                {
                    _sortFMDateModifiedTooltipTitle = value;
                    Notify("SortFMDateModifiedTooltipTitle");
                }
            }
        }

        /// <summary>
        /// Written only by SetTooltipDescription for RIB_SORT_DATE_MODIFIED_FM; null until then.
        /// </summary>
        public string SortFMDateModifiedTooltipDesc
        {
            get
            {
                return _sortFMDateModifiedTooltipDesc;
            }

            set
            {
                if (this._sortFMDateModifiedTooltipDesc != value)
                {
                    _sortFMDateModifiedTooltipDesc = value;
                    Notify("SortFMDateModifiedTooltipDesc");
                }
            }
        }

        /// <summary>
        /// Null until InitGalleryItem handles the SwitchWindows gallery. As an auto-property its
        /// setter sends no notification, which is why InitGalleryItem calls Notify itself.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> SwitchWindowGalleryItems { get; private set; }
        /// <summary>
        /// Enabled state for RIB_LV_COLUMNS in GetEnabled and SetEnabled.
        /// </summary>
        public bool ColumnsFMEnabled
        {
            get
            {
                return _columnsFMEnabled;
            }

            set
            {
                if (this._columnsFMEnabled != value)
                {
                    _columnsFMEnabled = value;
                    Notify("ColumnsFMEnabled");
                }
            }
        }
        /// <summary>
        /// Enabled state for RIB_LV_SORT_FM.
        /// </summary>
        public bool SortFMEnabled
        {
            get
            {
                return _sortFMEnabled;
            }

            set
            {
                if (this._sortFMEnabled != value)
                {
                    _sortFMEnabled = value;
                    Notify("SortFMEnabled");
                }
            }
        }

        /// <summary>
        /// Enabled state for RIB_FILESPANE_LAYOUT.
        /// </summary>
        public bool FilesPaneStyleEnabled
        {
            get
            {
                return _filesPaneStyleEnabled;
            }

            set
            {
                if (this._filesPaneStyleEnabled != value)
                {
                    _filesPaneStyleEnabled = value;
                    Notify("FilesPaneStyleEnabled");
                }
            }
        }

        /// <summary>
        /// Enabled state for RIB_FOLDER_TREE. The same id's checked state is kept separately in
        /// ZipPaneShowFolderTree, so one id carries two independent flags.
        /// </summary>
        public bool FolderTreeEnabled
        {
            get
            {
                return _folderTreeEnabled;
            }

            set
            {
                if (this._folderTreeEnabled != value)
                {
                    _folderTreeEnabled = value;
                    Notify("FolderTreeEnabled");
                }
            }
        }

        /// <summary>
        /// Enabled state for RIB_FOLDER_TREE_FM; its checked state is FilePaneShowFolderTree.
        /// </summary>
        public bool FolderTreeFMEnabled
        {
            get
            {
                return _folderTreeFMEnabled;
            }

            set
            {
                if (this._folderTreeFMEnabled != value)
                {
                    _folderTreeFMEnabled = value;
                    Notify("FolderTreeFMEnabled");
                }
            }
        }

        /// <summary>
        /// Checked state for RIB_FILES; a repeated assignment of the same value sends no
        /// notification.
        /// </summary>
        public bool IsFilePaneVisible
        {
            get
            {
                return _isFilePaneVisible;
            }

            set
            {
                if (value != _isFilePaneVisible)
                {
                    _isFilePaneVisible = value;
                    Notify("IsFilePaneVisible");
                }
            }
        }

        /// <summary>
        /// Checked state for RIB_ACTIONS.
        /// </summary>
        public bool IsActionPaneVisible
        {
            get
            {
                return _isActionPaneVisible;
            }

            set
            {
                if (value != _isActionPaneVisible)
                {
                    _isActionPaneVisible = value;
                    Notify("IsActionPaneVisible");
                }
            }
        }

        /// <summary>
        /// Holds a single style value, so among RIB_STYLE_TALLROWS_FM, RIB_STYLE_TABLE_FM and
        /// RIB_STYLE_ICON_FM at most one reads as checked, namely the one whose number equals this
        /// value.
        /// </summary>
        public FilesPaneStyle FilesPaneViewMode
        {
            get
            {
                return _filesPaneViewMode;
            }

            set
            {
                if (value != _filesPaneViewMode)
                {
                    _filesPaneViewMode = value;
                    Notify("FilesPaneViewMode");
                }
            }
        }

        /// <summary>
        /// Same single-choice scheme for the three non-FM style ids.
        /// </summary>
        public ZipPaneStyle ZipPaneViewMode
        {
            get
            {
                return _zipPaneViewMode;
            }

            set
            {
                if (value != _zipPaneViewMode)
                {
                    _zipPaneViewMode = value;
                    Notify("ZipPaneViewMode");
                }
            }
        }

        /// <summary>
        /// Set by plain assignment in SetChecked but read with a bit mask in GetChecked.
        /// </summary>
        public ButtonLabelsVisibility ActionPaneViewMode
        {
            get
            {
                return _actionPaneViewMode;
            }

            set
            {
                if (value != _actionPaneViewMode)
                {
                    _actionPaneViewMode = value;
                    Notify("ActionPaneViewMode");
                }
            }
        }

        /// <summary>
        /// Single-choice value behind the eleven RIB_SORT_* ids of the zip pane.
        /// </summary>
        public SortType ZipPaneSortType
        {
            get
            {
                return _zipPaneSortType;
            }

            set
            {
                if (value != _zipPaneSortType)
                {
                    _zipPaneSortType = value;
                    Notify("ZipPaneSortType");
                }
            }
        }

        /// <summary>
        /// Single-choice value behind RIB_SINGLE_FOLDER and RIB_ALL_FILES_IN_ZIP.
        /// </summary>
        public ShowMode ZipPaneShowMode
        {
            get
            {
                return _zipPaneShowMode;
            }

            set
            {
                if (value != _zipPaneShowMode)
                {
                    _zipPaneShowMode = value;
                    Notify("ZipPaneShowMode");
                }
            }
        }

        /// <summary>
        /// Flags value with one bit per zip-pane column; the bit for an id is 1 shifted left by (id
        /// minus RIB_LV_COLUMNS plus one).
        /// </summary>
        public ColumnId ZipPaneColumnType
        {
            get
            {
                return _zipPaneColumnType;
            }

            set
            {
                if (value != _zipPaneColumnType)
                {
                    _zipPaneColumnType = value;
                    Notify("ZipPaneColumnType");
                }
            }
        }

        /// <summary>
        /// Checked state for RIB_FOLDER_TREE.
        /// </summary>
        public bool ZipPaneShowFolderTree
        {
            get
            {
                return _zipPaneShowFolderTree;
            }

            set
            {
                if (value != _zipPaneShowFolderTree)
                {
                    _zipPaneShowFolderTree = value;
                    Notify("ZipPaneShowFolderTree");
                }
            }
        }

        /* for list view */
        public SortTypeFM FilePaneSortType
        {
            // Single-choice value behind the six RIB_SORT_*_FM ids.
            get
            {
                return _filePaneSortType;
            }

            set
            {
                if (value != _filePaneSortType)
                {
                    _filePaneSortType = value;
                    Notify("FilePaneSortType");
                }
            }
        }

        public SortOrder FilePaneSortOrder
        {
            // Tested with a bit mask in GetChecked but replaced whole in SetChecked.
            get
            {
                return _filePaneSortOrder;
            }

            set
            {
                if (value != _filePaneSortOrder)
                {
                    _filePaneSortOrder = value;
                    Notify("FilePaneSortOrder");
                }
            }
        }

        public ColumnIdFM FilePaneColumnType
        {
            // Flags value for file-pane columns; bits are counted from RIB_COL_TYPE_FM, not from
            // RIB_LV_COLUMNS as in ZipPaneColumnType.
            get
            {
                return _filePaneColumnType;
            }

            set
            {
                if (value != _filePaneColumnType)
                {
                    _filePaneColumnType = value;
                    Notify("FilePaneColumnType");
                }
            }
        }

        public bool FilePaneShowFolderTree
        {
            // Checked state for RIB_FOLDER_TREE_FM.
            get
            {
                return _filePaneShowFolderTree;
            }

            set
            {
                if (value != _filePaneShowFolderTree)
                {
                    _filePaneShowFolderTree = value;
                    Notify("FilePaneShowFolderTree");
                }
            }
        }
        #endregion Properties


        #region Public Methods
        /// <summary>
        /// Only the two ids below have labels held here; any other id is silently ignored.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                    SortFMDateModifiedLabel = label;
                    break;
                case RibbonCmdId.RIB_COL_DATE_FM:
                    ColumnsDateFMLabel = label;
                    break;
            }
        }

        /// <summary>
        /// Only RIB_SORT_DATE_MODIFIED_FM has a tooltip title here; other ids change nothing.
        /// </summary>
        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                    SortFMDateModifiedTooltipTitle = tooltipTitle;
                    break;
            }
        }

        /// <summary>
        /// Only RIB_SORT_DATE_MODIFIED_FM has a tooltip description here; other ids change nothing.
        /// </summary>
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                    SortFMDateModifiedTooltipDesc = tooltipDesc;
                    break;
            }
        }

        /// <summary>
        /// Returns false for every id not listed, even though the listed flags all default to true.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            bool isEnabled = false;

            switch (cmdId)
            {
                case RibbonCmdId.RIB_LV_COLUMNS:
                    isEnabled = ColumnsFMEnabled;
                    break;

                case RibbonCmdId.RIB_LV_SORT_FM:
                    isEnabled = SortFMEnabled;
                    break;

                case RibbonCmdId.RIB_FILESPANE_LAYOUT:
                    isEnabled = FilesPaneStyleEnabled;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE:
                    isEnabled = FolderTreeEnabled;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    isEnabled = FolderTreeFMEnabled;
                    break;
            }

            return isEnabled;
        }

        /// <summary>
        /// Ids not listed are ignored, so setting them has no effect and GetEnabled still returns
        /// false for them.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_LV_COLUMNS:
                    ColumnsFMEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_LV_SORT_FM:
                    SortFMEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_FILESPANE_LAYOUT:
                    FilesPaneStyleEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE:
                    FolderTreeEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    FolderTreeFMEnabled = isEnabled;
                    break;
            }
        }

        /// <summary>
        /// Answers for every checkable View-tab id; any other id returns false. Radio groups
        /// compare for equality, flag groups test one bit, and pane and folder-tree toggles return
        /// their bool.
        /// </summary>
        public bool GetChecked(RibbonCmdId cmdId)
        {
            bool isChecked = false;

            switch (cmdId)
            {
                case RibbonCmdId.RIB_FILES:
                    isChecked = IsFilePaneVisible;
                    break;

                case RibbonCmdId.RIB_ACTIONS:
                    isChecked = IsActionPaneVisible;
                    break;

                // For these three ids the result is true only for the one whose number equals
                // FilesPaneViewMode.
                case RibbonCmdId.RIB_STYLE_TALLROWS_FM:
                case RibbonCmdId.RIB_STYLE_TABLE_FM:
                case RibbonCmdId.RIB_STYLE_ICON_FM:
                    // Style, sort, show-mode and label values share their numeric values with the
                    // matching RibbonCmdId members. The cast therefore works only while both enums
                    // keep the same numbers.
                    isChecked = FilesPaneViewMode == (FilesPaneStyle)cmdId;
                    break;

                case RibbonCmdId.RIB_STYLE_TALLROWS:
                case RibbonCmdId.RIB_STYLE_TABLE:
                case RibbonCmdId.RIB_STYLE_ICON:
                    // Equality test, so at most one of the three zip-pane style ids reads checked.
                    isChecked = ZipPaneViewMode == (ZipPaneStyle)cmdId;
                    break;

                case RibbonCmdId.RIB_SHOW_BUTTON_LABELS:
                case RibbonCmdId.RIB_HIDE_BUTTON_LABELS:
                    // Unlike the style groups this is a containment test: the id reads checked
                    // when every bit of its number is set in ActionPaneViewMode, not only when the
                    // two are equal.
                    isChecked = (ActionPaneViewMode & (ButtonLabelsVisibility)cmdId) == (ButtonLabelsVisibility)cmdId;
                    break;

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
                    // Equality test against the current zip sort type, so at most one of the
                    // eleven ids reads checked.
                    isChecked = ZipPaneSortType == (SortType)cmdId;
                    break;

                case RibbonCmdId.RIB_SINGLE_FOLDER:
                case RibbonCmdId.RIB_ALL_FILES_IN_ZIP:
                    // Equality test, so at most one of the two show-mode ids reads checked.
                    isChecked = ZipPaneShowMode == (ShowMode)cmdId;
                    break;

                case RibbonCmdId.RIB_COL_TYPE:
                case RibbonCmdId.RIB_COL_MODIFIED:
                case RibbonCmdId.RIB_COL_SIZE:
                case RibbonCmdId.RIB_COL_RATIO:
                case RibbonCmdId.RIB_COL_PACKED:
                case RibbonCmdId.RIB_COL_CRC:
                case RibbonCmdId.RIB_COL_ATTRIB:
                case RibbonCmdId.RIB_COL_PATH:
                case RibbonCmdId.RIB_COL_ENCRYPTED:
                    // The shift turns the id's distance from RIB_LV_COLUMNS into one bit. For an
                    // id three past RIB_LV_COLUMNS the shift is 4, giving id = 16.
                    int id = 1 << ((int)cmdId - (int)RibbonCmdId.RIB_LV_COLUMNS + 1);
                    // Masking with id isolates that one column bit; the other columns' bits do not
                    // affect the answer.
                    isChecked = ((int)ZipPaneColumnType & id) == id;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE:
                    // Checked state of the zip-pane folder tree, separate from the enabled flag
                    // GetEnabled returns for the same id.
                    isChecked = this.ZipPaneShowFolderTree;
                    break;

                /* for list view */
                case RibbonCmdId.RIB_SORT_NAME_FM:
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_SORT_TYPE_FM:
                case RibbonCmdId.RIB_SORT_SIZE_FM:
                case RibbonCmdId.RIB_SORT_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_SORT_CLOUDSERVICE_FM:
                        // Equality test, so at most one file-pane sort id reads checked.
                        isChecked = FilePaneSortType == (SortTypeFM)cmdId;
                        break;

                case RibbonCmdId.RIB_SORT_ASCENDING_FM:
                case RibbonCmdId.RIB_SORT_DESCENDING_FM:
                    // Containment test as for the button-label ids: the order id reads checked
                    // when all of its bits are present in FilePaneSortOrder.
                    isChecked = (FilePaneSortOrder & (SortOrder)cmdId) == (SortOrder)cmdId;
                    break;

                case RibbonCmdId.RIB_COL_TYPE_FM:
                case RibbonCmdId.RIB_COL_SIZE_FM:
                case RibbonCmdId.RIB_COL_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_COL_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_COL_DATE_FM:
                case RibbonCmdId.RIB_COL_DATE_NONE_FM:
                case RibbonCmdId.RIB_COL_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_COL_DATE_CREATED_FM:
                case RibbonCmdId.RIB_COL_DATE_TAKEN_FM:
                    // Bits are counted from RIB_COL_TYPE_FM: that id itself gives 1 << 1 = 2, and
                    // an id two past it gives 1 << 3 = 8. Bit value 1 is never produced here.
                    int idFM = 1 << ((int)cmdId - (int)RibbonCmdId.RIB_COL_TYPE_FM + 1);
                    isChecked = ((int)FilePaneColumnType & idFM) == idFM;
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    isChecked = this.FilePaneShowFolderTree;
                    break;
            }

            return isChecked;
        }

        /// <summary>
        /// Mirror of GetChecked with the same id-to-property mapping; ids not listed are ignored.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_FILES:
                    IsFilePaneVisible = isChecked;
                    break;

                case RibbonCmdId.RIB_ACTIONS:
                    IsActionPaneVisible = isChecked;
                    break;

                case RibbonCmdId.RIB_STYLE_TALLROWS_FM:
                case RibbonCmdId.RIB_STYLE_TABLE_FM:
                case RibbonCmdId.RIB_STYLE_ICON_FM:
                    // Unchecking a member of a single-choice group is ignored; the value changes
                    // only when another member is checked.
                    if (isChecked)
                    {
                        this.FilesPaneViewMode = (FilesPaneStyle)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_STYLE_TALLROWS:
                case RibbonCmdId.RIB_STYLE_TABLE:
                case RibbonCmdId.RIB_STYLE_ICON:
                    if (isChecked)
                    {
                        this.ZipPaneViewMode = (ZipPaneStyle)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_SHOW_BUTTON_LABELS:
                case RibbonCmdId.RIB_HIDE_BUTTON_LABELS:
                    if (isChecked)
                    {
                        // Assigns the id's number outright, replacing any other bits GetChecked
                        // might have tested.
                        this.ActionPaneViewMode = (ButtonLabelsVisibility)cmdId;
                    }
                    break;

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
                    if (isChecked)
                    {
                        // Only checking changes the sort type; an uncheck call leaves the previous
                        // choice in place.
                        this.ZipPaneSortType = (SortType)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_SINGLE_FOLDER:
                case RibbonCmdId.RIB_ALL_FILES_IN_ZIP:
                    if (isChecked)
                    {
                        // As with sorting, an uncheck call is ignored.
                        this.ZipPaneShowMode = (ShowMode)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_COL_TYPE:
                case RibbonCmdId.RIB_COL_MODIFIED:
                case RibbonCmdId.RIB_COL_SIZE:
                case RibbonCmdId.RIB_COL_RATIO:
                case RibbonCmdId.RIB_COL_PACKED:
                case RibbonCmdId.RIB_COL_CRC:
                case RibbonCmdId.RIB_COL_ATTRIB:
                case RibbonCmdId.RIB_COL_PATH:
                case RibbonCmdId.RIB_COL_ENCRYPTED:
                    // Same bit formula as GetChecked, so a column set here reads back as checked
                    // there.
                    int id = 1 << ((int)cmdId - (int)RibbonCmdId.RIB_LV_COLUMNS + 1);
                    if (isChecked)
                    {
                        // OR adds the bit and keeps the others. For example, a value of 2 with id
                        // 4 becomes 6.
                        this.ZipPaneColumnType = (ColumnId)((int)this.ZipPaneColumnType | id);
                    }
                    else
                    {
                        // AND with the complement clears only this bit. For example, 6 with id 4
                        // becomes 2; clearing a bit that is already clear leaves the value
                        // unchanged, and the setter then sends no notification.
                        this.ZipPaneColumnType = (ColumnId)((int)this.ZipPaneColumnType & ~id);
                    }
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE:
                    // Unlike the radio groups, false is applied here too.
                    this.ZipPaneShowFolderTree = isChecked;
                    break;

                /* for list view */
                case RibbonCmdId.RIB_SORT_NAME_FM:
                case RibbonCmdId.RIB_SORT_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_SORT_TYPE_FM:
                case RibbonCmdId.RIB_SORT_SIZE_FM:
                case RibbonCmdId.RIB_SORT_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_SORT_CLOUDSERVICE_FM:
                    if (isChecked)
                    {
                        // Uncheck calls are ignored; only checking picks a new file-pane sort
                        // type.
                        this.FilePaneSortType = (SortTypeFM)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_SORT_ASCENDING_FM:
                case RibbonCmdId.RIB_SORT_DESCENDING_FM:
                    if (isChecked)
                    {
                        // Replaces the whole order value, whereas GetChecked only tests the id's
                        // bits.
                        this.FilePaneSortOrder = (SortOrder)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_COL_TYPE_FM:
                case RibbonCmdId.RIB_COL_SIZE_FM:
                case RibbonCmdId.RIB_COL_ATTRIBUTES_FM:
                case RibbonCmdId.RIB_COL_CLOUDSERVICE_FM:
                case RibbonCmdId.RIB_COL_DATE_FM:
                case RibbonCmdId.RIB_COL_DATE_NONE_FM:
                case RibbonCmdId.RIB_COL_DATE_MODIFIED_FM:
                case RibbonCmdId.RIB_COL_DATE_CREATED_FM:
                case RibbonCmdId.RIB_COL_DATE_TAKEN_FM:
                    // Uses the RIB_COL_TYPE_FM base, matching the FM branch of GetChecked.
                    int idFM = 1 << ((int)cmdId - (int)RibbonCmdId.RIB_COL_TYPE_FM + 1);
                    if (isChecked)
                    {
                        // Adds this column's bit while keeping the bits of other file-pane
                        // columns.
                        this.FilePaneColumnType = (ColumnIdFM)((int)this.FilePaneColumnType | idFM);
                    }
                    else
                    {
                        // Removes only this column's bit.
                        this.FilePaneColumnType = (ColumnIdFM)((int)this.FilePaneColumnType & ~idFM);
                    }
                    break;

                case RibbonCmdId.RIB_FOLDER_TREE_FM:
                    // Applied for both true and false.
                    this.FilePaneShowFolderTree = isChecked;
                    break;
            }
        }

        /// <summary>
        /// The items are always built by the parent RibbonViewModel, but only the SwitchWindows
        /// gallery's result is kept; for any other galleryId the new collection is discarded.
        /// </summary>
        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            ObservableCollection<GalleryCmdItem> items = _ribbonViewModel.InitGalleryItem(galleryDef);

            switch(galleryDef.galleryId)
            {
                case GalleryId.SwitchWindows:
                    SwitchWindowGalleryItems = items;
                    // Needed because the auto-property setter does not notify on its own; without
                    // it, a consumer that had already read the property would keep the old
                    // (possibly null) collection.
                    Notify("SwitchWindowGalleryItems");
                    break;
            }
        }

        #endregion Public Methods


        #region Private Methods

        #region command definitions

        #region Default
        /// <summary>
        /// Its can-execute lambda always returns true, like every command in this class, so the
        /// command is never disabled through ModelCommand; enabling goes through the *Enabled
        /// properties instead.
        /// </summary>
        public ModelCommand DefaultCommand
        {
            get
            {
                // The ?? builds the command only on the first read; later reads return the same
                // instance.
                _defaultCommand = _defaultCommand ?? new ModelCommand(ExecuteDefault, obj => { return true; });

                return _defaultCommand;
            }
        }

        private void ExecuteDefault(object obj)
        {
            // Ignores the command parameter and sends a fixed id, as do the other commands without
            // a type check.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_DEFAULT);
        }
        #endregion Default


        #region Classic
        public ModelCommand ClassicCommand
        {
            get
            {
                _classicCommand = _classicCommand ?? new ModelCommand(ExecuteClassic, obj => { return true; });

                return _classicCommand;
            }
        }

        private void ExecuteClassic(object obj)
        {
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_CLASSIC);
        }
        #endregion Classic


        #region Files
        public ModelCommand FilesCommand
        {
            get
            {
                _filesCommand = _filesCommand ?? new ModelCommand(ExecuteFiles, obj => { return true; });

                return _filesCommand;
            }
        }

        private void ExecuteFiles(object obj)
        {
            // Focus is captured before the callback so that it can be put back afterwards. If
            // nothing has focus, or the focused element is not a FrameworkElement, focus is not
            // restored.
            FrameworkElement focusedElement = Keyboard.FocusedElement as FrameworkElement;
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_FILES);
            // Refocusing happens after the callback returns, so any focus change made during the
            // callback is undone for that element.
            if (focusedElement != null)
                focusedElement.Focus();
        }
        #endregion Files


        #region Actions
        public ModelCommand ActionsCommand
        {
            get
            {
                _actionsCommand = _actionsCommand ?? new ModelCommand(ExecuteActions, obj => { return true; });

                return _actionsCommand;
            }
        }

        private void ExecuteActions(object obj)
        {
            // Sends a fixed id; the checked state IsActionPaneVisible changes only through
            // SetChecked.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_ACTIONS);
        }
        #endregion Actions


        #region FilesPaneStyle
        public ModelCommand FilesPaneStyleCommand

        {
            get
            {
                _filesPaneStyleCommand = _filesPaneStyleCommand ?? new ModelCommand(ExecuteFilesPaneStyle, obj => { return true; });

                return _filesPaneStyleCommand;
            }
        }

        private void ExecuteFilesPaneStyle(object obj)
        {
            // The parameter must be a boxed FilesPaneStyle; any other type, including a string or
            // null, does nothing.
            if (obj is FilesPaneStyle)
            {
                FilesPaneStyle style = (FilesPaneStyle)obj;
                // Reverses the numeric cast used in GetChecked and SetChecked, so the style value
                // goes out under the RibbonCmdId with the same number.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)style);
            }
        }
        #endregion FilesPaneStyle


        #region ZipPaneStyle
        public ModelCommand ZipPaneStyleCommand
        {
            get
            {
                _zipPaneStyleCommand = _zipPaneStyleCommand ?? new ModelCommand(ExecuteZipPaneStyle, obj => { return true; });

                return _zipPaneStyleCommand;
            }
        }

        private void ExecuteZipPaneStyle(object obj)
        {
            // Parameters that are not a ZipPaneStyle are ignored.
            if (obj is ZipPaneStyle)
            {
                ZipPaneStyle style = (ZipPaneStyle)obj;
                // Same number-preserving cast as for the files-pane style.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)style);
            }
        }
        #endregion ZipPaneStyle


        #region ActionsPaneButtonLabels
        public ModelCommand ActionsPaneButtonLabelsCommand
        {
            get
            {
                _actionsPaneButtonLabelsCommand = _actionsPaneButtonLabelsCommand ?? new ModelCommand(ExecuteActionsPaneButtonLabels, obj => { return true; });

                return _actionsPaneButtonLabelsCommand;
            }
        }

        private void ExecuteActionsPaneButtonLabels(object obj)
        {
            // Parameters that are not a ButtonLabelsVisibility are ignored.
            if (obj is ButtonLabelsVisibility)
            {
                ButtonLabelsVisibility visibility = (ButtonLabelsVisibility)obj;
                // The id sent has the same number as the visibility value, even though GetChecked
                // tests that value as a bit mask.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)visibility);
            }
        }
        #endregion ActionsPaneButtonLabels


        #region Sort
        public ModelCommand SortCommand
        {
            get
            {
                _sortCommand = _sortCommand ?? new ModelCommand(ExecuteSort, obj => { return true; });

                return _sortCommand;
            }
        }

        private void ExecuteSort(object obj)
        {
            // Parameters that are not a SortType are ignored.
            if (obj is SortType)
            {
                SortType sortType = (SortType)obj;
                // Sort type and RibbonCmdId share numbers, so the cast gives the matching
                // RIB_SORT_* id.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)sortType);
            }
        }
        #endregion Sort


        #region Show
        public ModelCommand ShowCommand
        {
            get
            {
                _showCommand = _showCommand ?? new ModelCommand(ExecuteShow, obj => { return true; });

                return _showCommand;
            }
        }

        private void ExecuteShow(object obj)
        {
            if (obj is ShowMode)
            {
                ShowMode showMode = (ShowMode)obj;
                // The show mode goes out as the RibbonCmdId with the same number.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)showMode);
            }
        }
        #endregion Show


        #region Columns
        public ModelCommand ColumnsCommand
        {
            get
            {
                _columnsCommand = _columnsCommand ?? new ModelCommand(ExecuteColumns, obj => { return true; });

                return _columnsCommand;
            }
        }

        private void ExecuteColumns(object obj)
        {
            // Parameters that are not a ColumnId are ignored.
            if (obj is ColumnId)
            {
                ColumnId columnId = (ColumnId)obj;
                // Inverse of the bit formula in GetChecked: log base 2 recovers the bit position,
                // and subtracting one gives the offset from RIB_LV_COLUMNS. For columnId 16 the
                // log is 4, so the id sent is RIB_LV_COLUMNS + 3. A value with several bits set
                // has a fractional log, which the int cast truncates to its highest bit.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)((int)RibbonCmdId.RIB_LV_COLUMNS + (int)Math.Log((int)columnId, 2) - 1));
            }
        }

        public ModelCommand FolderTreeCommand
        {
            get
            {
                _folderTreeCommand = _folderTreeCommand ?? new ModelCommand(ExecuteFolderTree, obj => { return true; });

                return _folderTreeCommand;
            }
        }

        private void ExecuteFolderTree(object obj)
        {
            // Sends only the id; ZipPaneShowFolderTree changes only when SetChecked is called.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_FOLDER_TREE);
        }

        #endregion Columns


        #region SortFM
        public ModelCommand SortFMCommand
        {
            get
            {
                _sortFMCommand = _sortFMCommand ?? new ModelCommand(ExecuteSortFM, obj => { return true; });

                return _sortFMCommand;
            }
        }

        private void ExecuteSortFM(object obj)
        {
            // Parameters that are not a SortTypeFM are ignored.
            if (obj is SortTypeFM)
            {
                SortTypeFM sortType = (SortTypeFM)obj;
                // Number-preserving cast to the matching RIB_SORT_*_FM id.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)sortType);
            }
        }
        #endregion SortFM

        
        public ModelCommand SortOrderFMCommand
        {
            get
            {
                _sortOrderFMCommand = _sortOrderFMCommand ?? new ModelCommand(ExecuteSortOrderFM, obj => { return true; });

                return _sortOrderFMCommand;
            }
        }

        private void ExecuteSortOrderFM(object obj)
        {
            // Parameters that are not a SortOrder are ignored.
            if (obj is SortOrder)
            {
                SortOrder sortOrder = (SortOrder)obj;
                // The sort order value goes out as the RibbonCmdId with the same number.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)sortOrder);
            }
        }
        

        #region Columns
        public ModelCommand ColumnsFMCommand
        {
            get
            {
                _columnsFMCommand = _columnsFMCommand ?? new ModelCommand(ExecuteColumnsFM, obj => { return true; });

                return _columnsFMCommand;
            }
        }

        private void ExecuteColumnsFM(object obj)
        {
            // Parameters that are not a ColumnIdFM are ignored.
            if (obj is ColumnIdFM)
            {
                ColumnIdFM columnId = (ColumnIdFM)obj;
                // Inverse of the FM bit formula in GetChecked: columnId 2 gives log 1, so the id
                // sent is RIB_COL_TYPE_FM itself; columnId 8 gives RIB_COL_TYPE_FM + 2.
                RibbonManager.Instance.Callback.ViewTabCommand((RibbonCmdId)((int)RibbonCmdId.RIB_COL_TYPE_FM + (int)Math.Log((int)columnId, 2) - 1));
            }
        }

        public ModelCommand FolderTreeFMCommand
        {
            get
            {
                _folderTreeFMCommand = _folderTreeFMCommand ?? new ModelCommand(ExecuteFolderTreeFM, obj => { return true; });

                return _folderTreeFMCommand;
            }
        }

        private void ExecuteFolderTreeFM(object obj)
        {
            // Sends only the id; FilePaneShowFolderTree changes only through SetChecked.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_FOLDER_TREE_FM);
        }
        #endregion Columns


        #region NewWindow
        public ModelCommand NewWindowCommand
        {
            get
            {
                _newWindowCommand = _newWindowCommand ?? new ModelCommand(ExecuteNewWindow, obj => { return true; });

                return _newWindowCommand;
            }
        }

        private void ExecuteNewWindow(object obj)
        {
            // Fixed id with the parameter ignored.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_NEW_WINDOW);
        }
        #endregion NewWindow


        #region CloseAll
        public ModelCommand CloseAllCommand
        {
            get
            {
                _closeAllCommand = _closeAllCommand ?? new ModelCommand(ExecuteCloseAll, obj => { return true; });

                return _closeAllCommand;
            }
        }

        private void ExecuteCloseAll(object obj)
        {
            // The id sent is RIB_CLOSE_WINDOWS, whatever parameter arrives.
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_CLOSE_WINDOWS);
        }
        #endregion CloseAll


        #region SwitchWindows
        public ModelCommand SwitchWindows
        {
            get
            {
                // Built once on first read like the other commands; whatever parameter it later
                // receives, the same id is sent.
                _switchWindowsCommand = _switchWindowsCommand ?? new ModelCommand(ExecuteSwitchWindows, obj => { return true; });

                return _switchWindowsCommand;
            }
        }

        /// <summary>
        /// Unlike the other handlers this one is public, so it can also be called directly without
        /// going through the command.
        /// </summary>
        public void ExecuteSwitchWindows(object obj)
        {
            RibbonManager.Instance.Callback.ViewTabCommand(RibbonCmdId.RIB_SWITCH_WINDOWS);
        }
        #endregion SwitchWindows

        #endregion command definitions

        #endregion Private Methods
    }
}
