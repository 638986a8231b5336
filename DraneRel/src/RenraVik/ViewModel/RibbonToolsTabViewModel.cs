/*
 * Backs a ribbon Tools tab: it holds per-button enabled and visibility flags plus the chosen split
 * size, and exposes commands that forward each press to
 * RibbonManager.Instance.Callback.ToolsTabCommand as a RibbonCmdId. Outside code drives the state
 * by id through GetEnabled, SetEnabled and HideControl, and moves the split size to and from a
 * Utils.RibbonSettings with LoadState and SaveStatus. Property setters call Notify only when the
 * value really changes. The PDF, image and safe-share visibility setters also report to the
 * RibbonViewModel passed in the constructor. Commands are built on first access and always report
 * that they can execute.
 */
using System.Windows;
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    internal class RibbonToolsTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Owning ribbon view model. It is used only by the PDF, image and safe-share visibility
        /// setters, so it must be non-null before any of those values change.
        /// </summary>
        private RibbonViewModel _ribbonViewModel;

        public RibbonToolsTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        /// <summary>
        /// Like every Visibility backing field here, it starts at the enum's default value,
        /// Visibility.Visible. A button therefore shows until HideControl collapses it.
        /// </summary>
        private Visibility _convertVisibility;

        /// <summary>
        /// Each Enabled backing field is initialised to true at the bottom of the class, so all
        /// four buttons start enabled. Assigning the same value again raises no notification.
        /// </summary>
        public bool SnapEnabled { get => _snapEnabled; set { if (_snapEnabled != value) { _snapEnabled = value; Notify(nameof(SnapEnabled)); } } }
        public bool ScanEnabled { get => _scanEnabled; set { if (_scanEnabled != value) { _scanEnabled = value; Notify(nameof(ScanEnabled)); } } }
        public bool EncryptEnabled { get => _encryptEnabled; set { if (_encryptEnabled != value) { _encryptEnabled = value; Notify(nameof(EncryptEnabled)); } } }
        public bool ConvertEnabled { get => _convertEnabled; set { if (_convertEnabled != value) { _convertEnabled = value; Notify(nameof(ConvertEnabled)); } } }

        public Visibility ConvertVisibility
        {
            get => _convertVisibility;
            set
            {
                if (_convertVisibility != value)
                {
                   _convertVisibility = value;
                    Notify(nameof(ConvertVisibility));
                }
            }
        }

        private Visibility _encryptVisibility;

        public Visibility EncryptVisibility
        {
            get => _encryptVisibility;
            set
            {
                if (_encryptVisibility != value)
                {
                     _encryptVisibility = value;
                    Notify(nameof(EncryptVisibility));
                }
            }
        }

        private Visibility _pdfFilesVisibility;

        /// <summary>
        /// Unlike the Convert, Encrypt, Snap and Scan visibilities, this one and the image and
        /// safe-share visibilities also notify the owning ribbon after changing.
        /// </summary>
        public Visibility PDFFilesVisibility
        {
            get => _pdfFilesVisibility;
            set
            {
                if (_pdfFilesVisibility != value)
                {
                   _pdfFilesVisibility = value;
                    Notify(nameof(PDFFilesVisibility));
                    // Runs after this property's own Notify, and only on a real change, so the
                    // ribbon is told once per transition and never for a repeated assignment.
                    _ribbonViewModel.NotifyOpenAppletsVisible();
                }
            }
        }

        private Visibility _imageFilesVisibility;

        public Visibility ImageFilesVisibility
        {
            get => _imageFilesVisibility;
            set
            {
                if (_imageFilesVisibility != value)
                {
                    _imageFilesVisibility = value;
                    Notify(nameof(ImageFilesVisibility));
                    _ribbonViewModel.NotifyOpenAppletsVisible();
                }
            }
        }

        private Visibility _safeShareVisibility;

        public Visibility SafeShareVisibility
        {
            get => _safeShareVisibility;
            set
            {
                if (_safeShareVisibility != value)
                {
                    _safeShareVisibility = value;
                    Notify(nameof(SafeShareVisibility));
                    _ribbonViewModel.NotifyOpenAppletsVisible();
                }
            }
        }

        private Visibility _snapVisibility;

        public Visibility SnapVisibility
        {
            get => _snapVisibility;
            set
            {
                if (_snapVisibility != value)
                {
                   _snapVisibility = value;
                    Notify(nameof(SnapVisibility));
                }
            }
        }

        private Visibility _scanVisibility;

        public Visibility ScanVisibility
        {
            get => _scanVisibility;
            set
            {
                if (_scanVisibility != value)
                {
                    _scanVisibility = value;
                    Notify(nameof(ScanVisibility));
                }
            }
        }

        /// <summary>
        /// Starts at SplitSizeId's zero value until LoadState or ExecuteSplitSize sets it.
        /// </summary>
        private SplitSizeId _splitSize;

        public SplitSizeId SplitSize
        {
            get => _splitSize;
            set
            {
                if (value != _splitSize)
                {
                    _splitSize = value;
                    Notify(nameof(SplitSize));
                }
            }
        }

        /// <summary>
        /// Writes the backing field directly, so loading raises no SplitSize notification, unlike
        /// assignment through the property.
        /// </summary>
        public void LoadState(Utils.RibbonSettings settings)
        {
            _splitSize = settings.SplitSize;
        }

        /// <summary>
        /// Copies the current split size into the given settings object. Only SplitSize is
        /// transferred; the enabled and visibility flags are not saved or loaded here.
        /// </summary>
        public void SaveStatus(Utils.RibbonSettings settings)
        {
            settings.SplitSize = _splitSize;
        }

        /// <summary>
        /// Maps a command id to one of the four enabled flags. Any other id, for example RIB_SPLIT,
        /// falls through the switch and reports false.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            bool result = false;

            switch (cmdId)
            {
                case RibbonCmdId.RIB_WZE4P:              result = SnapEnabled;    break;
                case RibbonCmdId.RIB_SCAN_AND_SHARE:     result = ScanEnabled;    break;
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:     result = EncryptEnabled; break;
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:     result = ConvertEnabled; break;
            }

            return result;
        }

        /// <summary>
        /// Routes through the properties, so a real change raises Notify. Ids other than the four
        /// listed are silently ignored.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_WZE4P:              SnapEnabled = isEnabled;    break;
                case RibbonCmdId.RIB_SCAN_AND_SHARE:     ScanEnabled = isEnabled;    break;
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:     EncryptEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:     ConvertEnabled = isEnabled; break;
            }
        }

        public bool GetChecked(RibbonCmdId cmdId)
        {
            return false;
        }

        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// Only collapses and never restores. Collapsing an already hidden control is a no-op
        /// because the setters compare first. Ids without a case are ignored.
        /// </summary>
        public void HideControl(RibbonCmdId cmdId)
        {
            switch(cmdId)
            {
                case RibbonCmdId.RIB_WZE4P:              SnapVisibility     = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_SCAN_AND_SHARE:     ScanVisibility     = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_CONVERT_SELECTED_FILES:     ConvertVisibility  = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES:     EncryptVisibility  = Visibility.Collapsed; break;
                // This case and the next two also trigger
                // _ribbonViewModel.NotifyOpenAppletsVisible through their setters.
                case RibbonCmdId.RIB_PDF_FILES_BTN:      PDFFilesVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_IMAGE_FILES_BTN:    ImageFilesVisibility = Visibility.Collapsed; break;
                case RibbonCmdId.RIB_OPT_SHARE:    SafeShareVisibility = Visibility.Collapsed; break;
            }
        }

        private ModelCommand _snapCommand;
        /// <summary>
        /// Created lazily on first read and cached, so bindings get the same instance each time.
        /// The can-execute lambda always returns true, so the command itself never blocks a press.
        /// </summary>
        public ModelCommand SnapCommand
        {
            get
            {
                return _snapCommand ?? (_snapCommand = new ModelCommand(ExecuteSnap, (p) => { return true; }));
            }
        }

        /// <summary>
        /// The command parameter is ignored. Each Execute method simply forwards its fixed
        /// RibbonCmdId to the shared callback.
        /// </summary>
        private void ExecuteSnap(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_WZE4P);
        }

        private ModelCommand _scanCommand;
        public ModelCommand ScanCommand
        {
            get
            {
                return _scanCommand ?? (_scanCommand = new ModelCommand(ExecuteScan, (p) => { return true; }));
            }
        }

        private void ExecuteScan(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_SCAN_AND_SHARE);
        }

        private ModelCommand _pdfFilesCommand;
        public ModelCommand PDFFilesCommand
        {
            get
            {
                return _pdfFilesCommand ?? (_pdfFilesCommand = new ModelCommand(ExecutePDFFiles, (p) => { return true; }));
            }
        }
        private void ExecutePDFFiles(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_PDF_FILES_BTN);
        }

        private ModelCommand _imageFilesCommand;
        public ModelCommand ImageFilesCommand
        {
            get
            {
                return _imageFilesCommand ?? (_imageFilesCommand = new ModelCommand(ExecuteImageFiles, (p) => { return true; }));
            }
        }
        private void ExecuteImageFiles(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_IMAGE_FILES_BTN);
        }

        private ModelCommand _newZipFromCommand;
        /// <summary>
        /// Like SplitZipFile, UUEncodedFile, PDFExpress and ImageManager, this command has no
        /// matching Enabled or Visibility property in this class.
        /// </summary>
        public ModelCommand NewZipFromCommand
        {
            get
            {
                return _newZipFromCommand ?? (_newZipFromCommand = new ModelCommand(ExecuteNewZipFrom, (p) => { return true; }));
            }
        }
        private void ExecuteNewZipFrom(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_NEW_ZIP_FROM_BTN);
        }
        private ModelCommand _encryptCommand;
        public ModelCommand EncryptCommand
        {
            get
            {
                return _encryptCommand ?? (_encryptCommand = new ModelCommand(ExecuteEncrypt, (p) => { return true; }));
            }
        }
        private void ExecuteEncrypt(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_ENCRYPT_SELECTED_FILES);
        }

        private ModelCommand _convertCommand;
        public ModelCommand ConvertCommand
        {
            get
            {
                return _convertCommand ?? (_convertCommand = new ModelCommand(ExecuteConvert, (p) => { return true; }));
            }
        }
        private void ExecuteConvert(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_CONVERT_SELECTED_FILES);
        }

        private ModelCommand _splitZipFileCommand;
        public ModelCommand SplitZipFileCommand
        {
            get
            {
                return _splitZipFileCommand ?? (_splitZipFileCommand = new ModelCommand(ExecuteSplitZipFile, (p) => { return true; }));
            }
        }
        private void ExecuteSplitZipFile(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_SPLIT);
        }

        private ModelCommand _splitSizeCommand;
        public ModelCommand SplitSizeCommand
        {
            get
            {
                return _splitSizeCommand ?? (_splitSizeCommand = new ModelCommand(ExecuteSplitSize, (p) => { return true; }));
            }
        }
        /// <summary>
        /// The only command that uses its parameter: it must carry the split size the user picked.
        /// </summary>
        private void ExecuteSplitSize(object obj)
        {
            // A null parameter or one of any other type makes the press do nothing: the size is
            // not stored and the callback is not called.
            if (obj is SplitSizeId splitSizeId)
            {
                // The chosen size is the checked one, and SaveStatus keeps it.
                SplitSize = splitSizeId;
                // The cast keeps the underlying number, so each SplitSizeId value reaches the
                // callback as the RibbonCmdId with the same numeric value. Because SplitSize is
                // set first, the callback already sees the new size if it reads this property.
                RibbonManager.Instance.Callback.ToolsTabCommand((RibbonCmdId)splitSizeId);
            }
        }

        private ModelCommand _uuEncodedFileCommand;
        public ModelCommand UUEncodedFileCommand
        {
            get
            {
                return _uuEncodedFileCommand ?? (_uuEncodedFileCommand = new ModelCommand(ExecuteUUEncodedFile, (p) => { return true; }));
            }
        }
        private void ExecuteUUEncodedFile(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_UUENCODE);
        }

        private ModelCommand _pdfExpressCommand;
        public ModelCommand PDFExpressCommand
        {
            get
            {
                return _pdfExpressCommand ?? (_pdfExpressCommand = new ModelCommand(ExecutePDFExpress, (p) => { return true; }));
            }
        }
        private void ExecutePDFExpress(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_PDF_EXPRESS_BTN);
        }

        private ModelCommand _imageManagerCommand;
        public ModelCommand ImageManagerCommand
        {
            get
            {
                return _imageManagerCommand ?? (_imageManagerCommand = new ModelCommand(ExecuteImageManager, (p) => { return true; }));
            }
        }
        private void ExecuteImageManager(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_IMAGE_MANAGER_BTN);
        }

        private ModelCommand _safeShareCommand;
        public ModelCommand SafeShareCommand
        {
            get
            {
                return _safeShareCommand ?? (_safeShareCommand = new ModelCommand(ExecuteSafeShare, (p) => { return true; }));
            }
        }
        private void ExecuteSafeShare(object obj)
        {
            RibbonManager.Instance.Callback.ToolsTabCommand(RibbonCmdId.RIB_OPT_SHARE);
        }

        /// <summary>
        /// These true initialisers define the starting enabled state used by GetEnabled before any
        /// SetEnabled call.
        /// </summary>
        private bool _snapEnabled = true;
        private bool _scanEnabled = true;
        private bool _encryptEnabled = true;
        private bool _convertEnabled = true;
    }
}
