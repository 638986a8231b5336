/*
 * Holds the bindable state of a ribbon's zip tab and routes commands between the ribbon controls
 * and a host callback. The host reads and writes state by RibbonCmdId through the Get/Set methods,
 * which map each id to a property. Archive types and encrypt-on-add are plain booleans, the
 * compression method is a single stored value, and image and PDF conversion items are bits in
 * masks, where an item's bit comes from its id's offset from its group id. Setters raise change
 * notifications only when a value actually changes. Changes to encrypt-on-add or to the selected
 * conversions also push a share-button enable state to RibbonManager's callback, while the bound
 * commands change no state and only forward their command id to that callback's ZipTabCommand.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using DraneRel.Command;
using DraneRel.Properties;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    class RibbonZipTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent view model, set once in the constructor and used only by InitGalleryItem to build
        /// gallery item collections.
        /// </summary>
        RibbonViewModel _ribbonViewModel;

        /// <summary>
        /// Label and tooltip text start from the resource strings and can be replaced through
        /// SetLabel, SetTooltipTitle and SetTooltipDescription. Each replacement goes through the
        /// property setter, so it raises a notification.
        /// </summary>
        private string _filesAndFoldersLabel = Resources.RIB_ZIP_FILES_LabelTitle_RESID;
        private string _filesAndFoldersTooltipTitle = Resources.RIB_ZIP_FILES_TooltipTitle_RESID;
        private string _filesAndFoldersTooltipDesc = Resources.RIB_ZIP_FILES_TooltipDescription_RESID;

        /// <summary>
        /// Every enable flag starts true, so each control is enabled until the host turns it off
        /// through SetEnabled.
        /// </summary>
        private bool _zipFileEnabled = true;
        private bool _zipxFileEnabled = true;
        private bool _imageConversionsEnabled = true;
        /// <summary>
        /// Bit masks rather than booleans: each image or PDF option command owns one bit, computed
        /// in GetEnabled/SetEnabled from its id, and the option counts as enabled while its bit is
        /// set. Starting at All leaves every item enabled.
        /// </summary>
        private ImageConversionsEnum _imageConvItemsEnabled = ImageConversionsEnum.All;
        private bool _pdfConversionsEnabled = true;
        private PDFConversionsEnum _pdfConvItemsEnabled = PDFConversionsEnum.All;
        private bool _encryptOnAddEnabled = true;

        /// <summary>
        /// Until SetChecked picks one, ZipMethod and ZipxMethod hold their enum defaults, and
        /// GetChecked reports a method item as checked only if its id casts to that stored value.
        /// </summary>
        private bool _zipFileChecked;
        private bool _zipxFileChecked;
        private ZipMethod _zipMethod;
        private ZipxMethod _zipxMethod;
        private bool _encryptOnAddChecked = false;
        /// <summary>
        /// Selected conversions, kept with the same bit layout as ImageConvItemsEnabled and
        /// PDFConvItemsEnabled. The share-button rule tests both masks against None, meaning
        /// nothing selected.
        /// </summary>
        private ImageConversionsEnum _imageConversions;
        private PDFConversionsEnum _pdfConversions;
        /// <summary>
        /// default(Visibility) is Visible, so the encrypt-on-add control shows until HideControl
        /// collapses it.
        /// </summary>
        private Visibility _encryptOnAddVisibility;

        #region Constructor
        /// <summary>
        /// Stores only the parent, and all other state comes from field initializers.
        /// FiltersGalleryItems stays null until InitGalleryItem runs for the Filters gallery.
        /// </summary>
        public RibbonZipTabViewModel(RibbonViewModel viewModel)

        {
            _ribbonViewModel = viewModel;
        }
        #endregion

        #region Properties
        public string FilesAndFoldersLabel
        {
            get { return _filesAndFoldersLabel; }
            set
            {
                // Pattern shared by every setter: compare first, so that writing an unchanged
                // value raises no notification. The string passed to Notify is the property's own
                // name and has to follow any rename.
                if (_filesAndFoldersLabel != value)
                {
                    _filesAndFoldersLabel = value;
                    Notify("FilesAndFoldersLabel");
                }
            }
        }

        public string FilesAndFoldersTooltipTitle
        {
            get { return _filesAndFoldersTooltipTitle; }
            set
            {
                if (_filesAndFoldersTooltipTitle != value)
                {
                    _filesAndFoldersTooltipTitle = value;
                    Notify("FilesAndFoldersTooltipTitle");
                }
            }
        }

        public string FilesAndFoldersTooltipDesc
        {
            get { return _filesAndFoldersTooltipDesc; }
            set
            {
                if (_filesAndFoldersTooltipDesc != value)
                {
                    _filesAndFoldersTooltipDesc = value;
                    Notify("FilesAndFoldersTooltipDesc");
                }
            }
        }

        public ObservableCollection<GalleryCmdItem> FiltersGalleryItems { get; private set; }

        public bool ZipFileEnabled
        {
            get { return _zipFileEnabled; }
            set
            {
                if (_zipFileEnabled != value)
                {
                    _zipFileEnabled = value;
                    Notify("ZipFileEnabled");
                }
            }
        }

        public bool ZipxFileEnabled
        {
            get { return _zipxFileEnabled; }
            set
            {
                if (_zipxFileEnabled != value)
                {
                    _zipxFileEnabled = value;
                    Notify("ZipxFileEnabled");
                }
            }
        }

        public bool ImageConversionsEnabled
        {
            get { return _imageConversionsEnabled; }
            set
            {
                if (_imageConversionsEnabled != value)
                {
                    _imageConversionsEnabled = value;
                    Notify("ImageConversionsEnabled");
                    // ImagePDFConversionsEnabled has no field or setter of its own, so the setters
                    // of both of its inputs raise its notification too. Without this, listeners
                    // would not learn that the derived value changed.
                    Notify("ImagePDFConversionsEnabled");
                }
            }
        }

        public ImageConversionsEnum ImageConvItemsEnabled
        { 
            get { return _imageConvItemsEnabled; }
            set
            {
                if (_imageConvItemsEnabled != value)
                {
                    _imageConvItemsEnabled = value;
                    Notify("ImageConvItemsEnabled");                    
                }
            }
        }

        public bool PDFConversionsEnabled
        {
            get { return _pdfConversionsEnabled; }
            set
            {
                if (_pdfConversionsEnabled != value)
                {
                    _pdfConversionsEnabled = value;
                    Notify("PDFConversionsEnabled");
                    Notify("ImagePDFConversionsEnabled");                    
                }
            }
        }

        public PDFConversionsEnum PDFConvItemsEnabled
        {
            get { return _pdfConvItemsEnabled; }
            set
            {
                if (_pdfConvItemsEnabled != value)
                {
                    _pdfConvItemsEnabled = value;
                    Notify("PDFConvItemsEnabled");
                }
            }
        }

        /// <summary>
        /// Dummy Property for Image/PDF Groups
        /// </summary>
        public bool ImagePDFConversionsEnabled
        {
            // True while either group is enabled. For example, disabling the image group alone
            // leaves it true, and it turns false only once both the image and PDF groups are
            // disabled.
            get { return _imageConversionsEnabled || _pdfConversionsEnabled; }
        }

        public bool EncryptOnAddEnabled
        {
            get { return _encryptOnAddEnabled; }
            set
            {
                if (_encryptOnAddEnabled != value)
                {
                    _encryptOnAddEnabled = value;
                    Notify("EncryptOnAddEnabled");
                }
            }
        }

        public bool ZipFileChecked
        {
            get { return _zipFileChecked; }
            set
            {
                if (_zipFileChecked != value)
                {
                    _zipFileChecked = value;
                    Notify("ZipFileChecked");
                }
            }
        }

        public bool ZipxFileChecked
        {
            get { return _zipxFileChecked; }
            set
            {
                if (_zipxFileChecked != value)
                {
                    _zipxFileChecked = value;
                    Notify("ZipxFileChecked");
                }
            }
        }

        public ZipMethod ZipMethod
        {
            get { return _zipMethod; }
            set
            {
                if (_zipMethod != value)
                {
                    _zipMethod = value;
                    Notify("ZipMethod");
                }
            }
        }

        public ImageConversionsEnum ImageConversions
        {
            get { return _imageConversions; }
            set
            {
                if (_imageConversions != value)
                {
                    _imageConversions = value;

                    // The share button is enabled only when encrypt-on-add is unchecked and no
                    // image or PDF conversion is selected. The rule runs after the field is
                    // assigned, so it tests the new mask. With no callback registered, ?. skips
                    // the call and only the notification is raised. Selecting one image conversion
                    // sends false, and clearing it again with nothing else selected sends true.
                    RibbonManager.Instance.Callback?.SetRibbonShareButtonEnable(!_encryptOnAddChecked &&
                        PdfConversions == PDFConversionsEnum.None &&
                        ImageConversions == ImageConversionsEnum.None
                        );

                    Notify("ImageConversions");
                }
            }
        }

        public PDFConversionsEnum PdfConversions
        {
            get { return _pdfConversions; }
            set
            {
                if (_pdfConversions != value)
                {
                    _pdfConversions = value;

                    // Same share-button rule as in ImageConversions. PdfConversions ==
                    // PDFConversionsEnum.None means no PDF conversion bit is set.
                    RibbonManager.Instance.Callback?.SetRibbonShareButtonEnable(!_encryptOnAddChecked &&
                        PdfConversions == PDFConversionsEnum.None &&
                        ImageConversions == ImageConversionsEnum.None
                        );

                    Notify("PdfConversions");
                }
            }
        }

        public ZipxMethod ZipxMethod
        {
            get { return _zipxMethod; }
            set
            {
                if (_zipxMethod != value)
                {
                    _zipxMethod = value;
                    Notify("ZipxMethod");
                }
            }
        }

        public bool EncryptOnAddChecked
        {
            get { return _encryptOnAddChecked; }
            set
            {
                if (_encryptOnAddChecked != value)
                {
                    _encryptOnAddChecked = value;

                    // Same share-button rule, read after storing the new value: checking
                    // encrypt-on-add sends false whatever conversions are selected.
                    RibbonManager.Instance.Callback?.SetRibbonShareButtonEnable(!_encryptOnAddChecked &&
                        PdfConversions == PDFConversionsEnum.None &&
                        ImageConversions == ImageConversionsEnum.None
                        );

                    Notify("EncryptOnAddChecked");
                }
            }
        }

        public Visibility EncryptOnAddVisibility
        {
            get { return _encryptOnAddVisibility; }
            set
            {
                if (_encryptOnAddVisibility != value)
                {
                    _encryptOnAddVisibility = value;
                    Notify("EncryptOnAddVisibility");
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only the files-and-folders command has a settable label here, and any other id is
        /// ignored; the two tooltip setters below follow the same rule.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ZIP_FILES:
                    FilesAndFoldersLabel = label;
                    break;

                default:
                    break;
            }
        }

        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ZIP_FILES:
                    FilesAndFoldersTooltipTitle = tooltipTitle;
                    break;

                default:
                    break;
            }
        }

        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ZIP_FILES:
                    FilesAndFoldersTooltipDesc = tooltipDesc;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a command id to its enable state. Ids not listed fall through and return false
        /// rather than throwing. SetEnabled accepts the same ids, so a value written there reads
        /// back here.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            bool isEnabled = false;

            switch(cmdId)
            {
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                    isEnabled = ZipFileEnabled;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                    isEnabled = ZipxFileEnabled;
                    break;

                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                    isEnabled = ImageConversionsEnabled;
                    break;

                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                    // Item ids must follow their group id in sequence, because the offset from the
                    // group id picks the bit. An id one past the group gives 2 << 1 = 4, and two
                    // past gives 2 << 2 = 8; that bit is then tested against the enabled mask.
                    int flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS);
                    isEnabled = (ImageConvItemsEnabled & (ImageConversionsEnum)flag) != 0;
                    break;

                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                    isEnabled = PDFConversionsEnabled;
                    break;

                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    // Same offset-to-bit rule, counted from the PDF group id. The flag variable
                    // declared in the image case is reused because all switch sections share one
                    // scope.
                    flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS);
                    isEnabled = (PDFConvItemsEnabled & (PDFConversionsEnum)flag) != 0;
                    break;

                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                    isEnabled = EncryptOnAddEnabled;
                    break;
            }

            return isEnabled;
        }

        /// <summary>
        /// Writing a group id changes only the group flag, and writing an item id changes only that
        /// item's bit, so group and item enable states are stored independently.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                    ZipFileEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                    ZipxFileEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS:
                    ImageConversionsEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                    int flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS);
                    // OR sets the item's bit and AND with the complement clears it, leaving the
                    // other items untouched. For example, mask 12 (bits 4 and 8) with bit 4
                    // cleared becomes 8. The setter then notifies only if the mask really changed.
                    if (isEnabled)
                        ImageConvItemsEnabled = ImageConvItemsEnabled | (ImageConversionsEnum)flag;
                    else
                        ImageConvItemsEnabled = ImageConvItemsEnabled & ~(ImageConversionsEnum)flag;
                    break;

                case RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS:
                    PDFConversionsEnabled = isEnabled;
                    break;

                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS);
                    if (isEnabled)
                        PDFConvItemsEnabled = PDFConvItemsEnabled | (PDFConversionsEnum)flag;
                    else
                        PDFConvItemsEnabled = PDFConvItemsEnabled & ~(PDFConversionsEnum)flag;
                    break;

                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                    EncryptOnAddEnabled = isEnabled;
                    break;
            }
        }

        /// <summary>
        /// Ids not listed return false. Encrypt-on-add and the two archive types are plain
        /// booleans, method ids compare against one stored value, and conversion ids test bits in
        /// the selected masks.
        /// </summary>
        public bool GetChecked(RibbonCmdId cmdId)
        {
            bool isChecked = false;

            switch (cmdId)
            {
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                    isChecked = EncryptOnAddChecked;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                    isChecked = ZipFileChecked;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                    isChecked = ZipxFileChecked;
                    break;

                case RibbonCmdId.RIB_ZIP_MAXIMUN:
                case RibbonCmdId.RIB_ZIP_ENHANCED:
                case RibbonCmdId.RIB_ZIP_SUPERFAST:
                case RibbonCmdId.RIB_ZIP_NOCOMPRESS:
                    // The method values are cast directly from the command ids, so ZipMethod and
                    // RibbonCmdId must share numeric values. Only the stored method reads as
                    // checked.
                    isChecked = ZipMethod == (ZipMethod)cmdId;
                    break;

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
                    // As with ZipMethod above, this cast needs ZipxMethod and RibbonCmdId to share
                    // numeric values, and only the stored method reads as checked.
                    isChecked = ZipxMethod == (ZipxMethod)cmdId;
                    break;

                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                    int flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS);
                    // Same offset-to-bit rule as in GetEnabled, but tested against the selected
                    // mask instead of the enabled mask.
                    isChecked = (ImageConversions & (ImageConversionsEnum)flag) != 0;
                    break;
                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS);
                    isChecked = (PdfConversions & (PDFConversionsEnum)flag) != 0;
                    break;
            }

            return isChecked;
        }

        /// <summary>
        /// Mirror of GetChecked. The conversion bits and the encrypt-on-add flag are written
        /// through their property setters, so these writes can also update the share button.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                    EncryptOnAddChecked = isChecked;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIP:
                    ZipFileChecked = isChecked;
                    break;

                case RibbonCmdId.RIB_ZIPTYPE_ZIPX:
                    ZipxFileChecked = isChecked;
                    break;

                case RibbonCmdId.RIB_ZIP_MAXIMUN:
                case RibbonCmdId.RIB_ZIP_ENHANCED:
                case RibbonCmdId.RIB_ZIP_SUPERFAST:
                case RibbonCmdId.RIB_ZIP_NOCOMPRESS:
                    // Method items behave like a radio group. Checking one replaces the stored
                    // method, while unchecking is ignored, so the last checked method stays
                    // selected and GetChecked reports only that one.
                    if (isChecked)
                        ZipMethod = (ZipMethod)cmdId;
                    break;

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
                    if (isChecked)
                        ZipxMethod = (ZipxMethod)cmdId;
                    break;

                case RibbonCmdId.RIB_RESIZE:
                case RibbonCmdId.RIB_REMOVEPERSDATA:
                case RibbonCmdId.RIB_CONVPHOTOS:
                case RibbonCmdId.RIB_WATERMARK:
                    int flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS);
                    // Each conversion item toggles only its own bit, so several conversions can be
                    // selected at once. Clearing the last set bit leaves both masks at None, and
                    // the setter then sends true to the share button if encrypt-on-add is
                    // unchecked.
                    if (isChecked)
                        ImageConversions = ImageConversions | (ImageConversionsEnum)flag;
                    else
                        ImageConversions = ImageConversions & ~(ImageConversionsEnum)flag;
                    break;

                case RibbonCmdId.RIB_CONVERT_FROM_PDF:
                case RibbonCmdId.RIB_PDF:
                case RibbonCmdId.RIB_COMBINE_PDF:
                case RibbonCmdId.RIB_SIGN_PDF:
                case RibbonCmdId.RIB_PDF_WATERMARK:
                    flag = 2 << ((int)cmdId - (int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS);
                    if (isChecked)
                        PdfConversions = PdfConversions | (PDFConversionsEnum)flag;
                    else
                        PdfConversions = PdfConversions & ~(PDFConversionsEnum)flag;
                    break;
            }
        }

        /// <summary>
        /// Only encrypt-on-add can be hidden, and other ids are ignored. Nothing in this class
        /// shows the control again except a direct write to EncryptOnAddVisibility.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            switch(cmdId)
            {
                case RibbonCmdId.RIB_ENCRYPT_ON_ADD:
                    EncryptOnAddVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// The parent view model builds a collection for any gallery definition, but only the
        /// Filters gallery's result is kept; results for other ids are dropped.
        /// </summary>
        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            ObservableCollection<GalleryCmdItem> comboItems = _ribbonViewModel.InitGalleryItem(galleryDef);

            switch (galleryDef.galleryId)
            {
                case GalleryId.Filters:
                    // The whole collection is replaced rather than refilled, so the notification
                    // is what tells listeners that the property now refers to a new instance.
                    FiltersGalleryItems = comboItems;
                    Notify("FiltersGalleryItems");
                    break;
            }
        }
        #endregion Methods

        #region Commands
        /// <summary>
        /// Each command is created on first read and cached in its field, so every read returns the
        /// same instance. Every CanExecute here returns true, so whether a control is usable comes
        /// from the Enabled properties, not from the command.
        /// </summary>
        private ModelCommand _zipFileCommand = null;
        public ModelCommand ZipFileCommand
        {
            get
            {
                return _zipFileCommand ?? (_zipFileCommand = new ModelCommand(
                    p => this.ExecuteZipFile(p),
                    p => this.CanExecuteZipFile(p)));
            }
        }

        void ExecuteZipFile(object obj)
        {
            // Forwards the archive-type id to the host callback. ZipFileChecked is not touched
            // here and changes only through SetChecked or its setter.
            RibbonManager.Instance.Callback.ZipTabCommand(RibbonCmdId.RIB_ZIPTYPE_ZIP);
        }

        bool CanExecuteZipFile(object obj)
        {
            return true;
        }
        
        private ModelCommand _zipxFileCommand = null;
        public ModelCommand ZipxFileCommand
        {
            get
            {
                return _zipxFileCommand ?? (_zipxFileCommand = new ModelCommand(
                    p => this.ExecuteZipxFile(p),
                    p => this.CanExecuteZipxFile(p)));
            }
        }

        void ExecuteZipxFile(object obj)
        {
            RibbonManager.Instance.Callback.ZipTabCommand(RibbonCmdId.RIB_ZIPTYPE_ZIPX);
        }

        bool CanExecuteZipxFile(object obj)
        {
            return true;
        }

        private ModelCommand _zipMethodCommand = null;
        public ModelCommand ZipMethodCommand
        {
            get
            {
                return _zipMethodCommand ?? (_zipMethodCommand = new ModelCommand(
                    p => this.ExecuteZipMethod(p),
                    p => this.CanExecuteZipMethod(p)));
            }
        }

        /// <summary>
        /// The parameter must be a boxed ZipMethod. It is cast back to a RibbonCmdId by value,
        /// which is the inverse of the cast in GetChecked and SetChecked. Any other parameter,
        /// including null, does nothing.
        /// </summary>
        void ExecuteZipMethod(object obj)
        {
            if (obj is ZipMethod)
            {
                ZipMethod zipMethod = (ZipMethod)obj;
                RibbonManager.Instance.Callback.ZipTabCommand((RibbonCmdId)zipMethod);
            }
        }

        bool CanExecuteZipMethod(object obj)
        {
            return true;
        }

        private ModelCommand _zipxMethodCommand = null;
        public ModelCommand ZipxMethodCommand
        {
            get
            {
                return _zipxMethodCommand ?? (_zipxMethodCommand = new ModelCommand(
                    p => this.ExecuteZipxMethod(p),
                    p => this.CanExecuteZipxMethod(p)));
            }
        }

        void ExecuteZipxMethod(object obj)
        {
            if (obj is ZipxMethod)
            {
                ZipxMethod zipxMethod = (ZipxMethod)obj;
                // Same value-sharing rule: the ZipxMethod value is forwarded as the command id
                // with the same number.
                RibbonManager.Instance.Callback.ZipTabCommand((RibbonCmdId)zipxMethod);
            }
        }

        bool CanExecuteZipxMethod(object obj)
        {
            return true;
        }

        private ModelCommand _selectFilterCommand = null;
        public ModelCommand SelectFilterCommand
        {
            get
            {
                return _selectFilterCommand ?? (_selectFilterCommand = new ModelCommand(
                    p => this.ExecuteSelectFilter(p),
                    p => this.CanExecuteSelectFilter(p)));
            }
        }

        void ExecuteSelectFilter(object obj)
        {
            // The parameter is expected to be a command id and is forwarded unchanged. Anything
            // that is not a RibbonCmdId, including null, does nothing.
            if (obj is RibbonCmdId)
            {
                RibbonCmdId cmdId = (RibbonCmdId)obj;
                RibbonManager.Instance.Callback.ZipTabCommand(cmdId);
            }
        }

        bool CanExecuteSelectFilter(object obj)
        {
            return true;
        }

        private ModelCommand _filterMaintCommand = null;
        public ModelCommand FilterMaintCommand
        {
            get
            {
                return _filterMaintCommand ?? (_filterMaintCommand = new ModelCommand(
                    p => this.ExecuteFilterMaint(p),
                    p => this.CanExecuteFilterMaint(p)));
            }
        }

        void ExecuteFilterMaint(object obj)
        {
            RibbonManager.Instance.Callback.ZipTabCommand(RibbonCmdId.RIB_FILTER_MAINT);
        }

        bool CanExecuteFilterMaint(object obj)
        {
            return true;
        }

        private ModelCommand _encryptOnAddCommand = null;
        public ModelCommand EncryptOnAddCommand
        {
            get
            {
                return _encryptOnAddCommand ?? (_encryptOnAddCommand = new ModelCommand(
                    p => this.ExecuteEncryptOnAdd(p),
                    p => this.CanExecuteEncryptOnAdd(p)));
            }
        }

        /// <summary>
        /// Forwards only the id. The checked state of encrypt-on-add, and with it the share button,
        /// changes only when SetChecked or EncryptOnAddChecked is written.
        /// </summary>
        void ExecuteEncryptOnAdd(object obj)
        {
            RibbonManager.Instance.Callback.ZipTabCommand(RibbonCmdId.RIB_ENCRYPT_ON_ADD);
        }

        bool CanExecuteEncryptOnAdd(object obj)
        {
            return true;
        }

        private ModelCommand _imageConversionsCommand = null;
        public ModelCommand ImageConversionsCommand
        {
            get
            {
                return _imageConversionsCommand ?? (_imageConversionsCommand = new ModelCommand(
                    p => this.ExecuteImageConversions(p),
                    p => this.CanExecuteImageConversions(p)));
            }
        }

        void ExecuteImageConversions(object obj)
        {
            if (obj is ImageConversionsEnum) { 
                ImageConversionsEnum convFlags = (ImageConversionsEnum)obj;

                // Inverse of the offset-to-bit rule: a single-bit flag becomes its command id
                // through log2(flag) - 1 added to the group id. For flag 4, Math.Log gives 2, so
                // the id is one past the group id, which matches 2 << 1 = 4 in GetEnabled. The
                // parameter must hold exactly one bit for the logarithm to be a whole number.
                RibbonManager.Instance.Callback.ZipTabCommand((RibbonCmdId)((int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS + (int)(Math.Log((int)convFlags, 2) - 1)));
            }
        }

        bool CanExecuteImageConversions(object obj)
        {
            return true;
        }

        private ModelCommand _pdfConversionsCommand = null;
        public ModelCommand PDFConversionsCommand
        {
            get
            {
                return _pdfConversionsCommand ?? (_pdfConversionsCommand = new ModelCommand(
                    p => this.ExecutePDFConversions(p),
                    p => this.CanExecutePDFConversions(p)));
            }
        }

        void ExecutePDFConversions(object obj)
        {
            if (obj is PDFConversionsEnum)
            {
                PDFConversionsEnum convFlags = (PDFConversionsEnum)obj;

                // Same inverse mapping, counted from the PDF group id. For example, flag 8 gives
                // log2 8 = 3, so the id is two past the group id.
                RibbonManager.Instance.Callback.ZipTabCommand((RibbonCmdId)((int)RibbonCmdId.RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS + (int)(Math.Log((int)convFlags, 2) - 1)));
            }
        }

        bool CanExecutePDFConversions(object obj)
        {
            return true;
        }

        private ModelCommand _filesAndFoldersCommand = null;
        public ModelCommand FilesAndFoldersCommand
        {
            get
            {
                return _filesAndFoldersCommand ?? (_filesAndFoldersCommand = new ModelCommand(
                    p => this.ExecuteFilesAndFolders(p),
                    p => this.CanExecuteFilesAndFolders(p)));
            }
        }

        void ExecuteFilesAndFolders(object obj)
        {
            // Forwards the files-and-folders id, the same id whose label and tooltip text
            // SetLabel, SetTooltipTitle and SetTooltipDescription replace.
            RibbonManager.Instance.Callback.ZipTabCommand(RibbonCmdId.RIB_ZIP_FILES);
        }

        bool CanExecuteFilesAndFolders(object obj)
        {
            return true;
        }
        #endregion Commands
    }
}
