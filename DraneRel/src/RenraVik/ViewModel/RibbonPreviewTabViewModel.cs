/*
 * Tracks which image preview buttons may be used and passes each click to the host. The host sets
 * a flag with SetEnabled and reads it back with GetEnabled; both map a RibbonCmdId onto one bool
 * property, so bindings learn of a change through that property's notification rather than through
 * these methods. A click carries its id as the command parameter, and ExecutePreview passes it on
 * unchanged. The command does not check the enabled flags before sending.
 */
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the contextual image preview tab. The host enables its buttons by id, and
    /// every button sends its id through RibbonManager.Instance.Callback.PreviewTabCommand.
    /// </summary>
    internal class RibbonPreviewTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent ribbon view model, given by the constructor and kept for the object's lifetime.
        /// </summary>
        private readonly RibbonViewModel _ribbonViewModel;

        /// <summary>
        /// Every flag starts true, so each button is enabled from creation until the host turns it
        /// off through SetEnabled.
        /// </summary>
        private bool _slideshowEnabled = true;
        private bool _rotateLeftEnabled = true;
        private bool _rotateRightEnabled = true;
        private bool _resizeEnabled = true;
        private bool _deleteEnabled = true;
        private bool _imageInfoEnabled = true;
        private bool _setAsBackgroundEnabled = true;
        private bool _addToBackgroundEnabled = true;
        private bool _emailEnabled = true;
        private bool _instantMessagingEnabled = true;
        private bool _socialMediaEnabled = true;
        private bool _clipboardEnabled = true;

        /// <summary>
        /// Created on the first read of PreviewCommand and then reused, so every binding shares one
        /// instance.
        /// </summary>
        private ModelCommand _previewCommand;

        public RibbonPreviewTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        #region Properties
        /// <summary>
        /// Each setter raises PropertyChanged only when the value really changes, so a host that
        /// repeats SetEnabled with the same value causes no binding update.
        /// </summary>
        public bool SlideshowEnabled { get => _slideshowEnabled; set { if (_slideshowEnabled != value) { _slideshowEnabled = value; Notify(nameof(SlideshowEnabled)); } } }
        public bool RotateLeftEnabled { get => _rotateLeftEnabled; set { if (_rotateLeftEnabled != value) { _rotateLeftEnabled = value; Notify(nameof(RotateLeftEnabled)); } } }
        public bool RotateRightEnabled { get => _rotateRightEnabled; set { if (_rotateRightEnabled != value) { _rotateRightEnabled = value; Notify(nameof(RotateRightEnabled)); } } }
        public bool ResizeEnabled { get => _resizeEnabled; set { if (_resizeEnabled != value) { _resizeEnabled = value; Notify(nameof(ResizeEnabled)); } } }
        public bool DeleteEnabled { get => _deleteEnabled; set { if (_deleteEnabled != value) { _deleteEnabled = value; Notify(nameof(DeleteEnabled)); } } }
        public bool ImageInfoEnabled { get => _imageInfoEnabled; set { if (_imageInfoEnabled != value) { _imageInfoEnabled = value; Notify(nameof(ImageInfoEnabled)); } } }
        public bool SetAsBackgroundEnabled { get => _setAsBackgroundEnabled; set { if (_setAsBackgroundEnabled != value) { _setAsBackgroundEnabled = value; Notify(nameof(SetAsBackgroundEnabled)); } } }
        public bool AddToBackgroundEnabled { get => _addToBackgroundEnabled; set { if (_addToBackgroundEnabled != value) { _addToBackgroundEnabled = value; Notify(nameof(AddToBackgroundEnabled)); } } }
        public bool EmailEnabled { get => _emailEnabled; set { if (_emailEnabled != value) { _emailEnabled = value; Notify(nameof(EmailEnabled)); } } }
        public bool InstantMessagingEnabled { get => _instantMessagingEnabled; set { if (_instantMessagingEnabled != value) { _instantMessagingEnabled = value; Notify(nameof(InstantMessagingEnabled)); } } }
        public bool SocialMediaEnabled { get => _socialMediaEnabled; set { if (_socialMediaEnabled != value) { _socialMediaEnabled = value; Notify(nameof(SocialMediaEnabled)); } } }
        public bool ClipboardEnabled { get => _clipboardEnabled; set { if (_clipboardEnabled != value) { _clipboardEnabled = value; Notify(nameof(ClipboardEnabled)); } } }
        #endregion

        #region Methods
        /// <summary>
        /// Ids this tab does not track report false.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            // Maps an id onto its flag. These cases must match SetEnabled's, or the host would
            // read back a value other than the one it set.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_CTRL_SLIDESHOW: return SlideshowEnabled;
                case RibbonCmdId.RIB_CTRL_ROTATE_LEFT: return RotateLeftEnabled;
                case RibbonCmdId.RIB_CTRL_ROTATE_RIGHT: return RotateRightEnabled;
                case RibbonCmdId.RIB_CTRL_RESIZE: return ResizeEnabled;
                case RibbonCmdId.RIB_CTRL_DELETE: return DeleteEnabled;
                case RibbonCmdId.RIB_CTRL_IMAGE_INFO: return ImageInfoEnabled;
                case RibbonCmdId.RIB_CTRL_SET_AS_BACKGROUND: return SetAsBackgroundEnabled;
                case RibbonCmdId.RIB_CTRL_ADD_TO_BACKGROUND: return AddToBackgroundEnabled;
                case RibbonCmdId.RIB_CTRL_EMAIL: return EmailEnabled;
                case RibbonCmdId.RIB_CTRL_INSTANT_MESSAGING: return InstantMessagingEnabled;
                case RibbonCmdId.RIB_CTRL_SOCIAL_MEDIA: return SocialMediaEnabled;
                case RibbonCmdId.RIB_CTRL_CLIPBOARD: return ClipboardEnabled;
            }
            // Reached only for ids outside the twelve cases above.
            return false;
        }

        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            // Unknown ids fall through with no effect and no error. For example,
            // SetEnabled(RIB_CTRL_PREVIOUS, false) changes nothing, and GetEnabled for that id
            // still reports false.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_CTRL_SLIDESHOW: SlideshowEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_ROTATE_LEFT: RotateLeftEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_ROTATE_RIGHT: RotateRightEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_RESIZE: ResizeEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_DELETE: DeleteEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_IMAGE_INFO: ImageInfoEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_SET_AS_BACKGROUND: SetAsBackgroundEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_ADD_TO_BACKGROUND: AddToBackgroundEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_EMAIL: EmailEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_INSTANT_MESSAGING: InstantMessagingEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_SOCIAL_MEDIA: SocialMediaEnabled = isEnabled; break;
                case RibbonCmdId.RIB_CTRL_CLIPBOARD: ClipboardEnabled = isEnabled; break;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every button binds this command with its RibbonCmdId as the parameter (the ids above,
        /// plus RIB_CTRL_PREVIOUS and RIB_CTRL_NEXT); other parameters are ignored.
        /// </summary>
        public ModelCommand PreviewCommand
        {
            get
            {
                // The executor is ExecutePreview and the can-execute test always returns true, so
                // the command itself never reports a button as unavailable.
                return _previewCommand ?? (_previewCommand = new ModelCommand(ExecutePreview, p => true));
            }
        }

        private void ExecutePreview(object obj)
        {
            // A null or non-RibbonCmdId parameter fails the pattern test, and nothing reaches the
            // host.
            if (obj is RibbonCmdId cmdId)
            {
                // The id is sent as received, whatever its Enabled flag holds; the host decides
                // what it does.
                RibbonManager.Instance.Callback.PreviewTabCommand(cmdId);
            }
        }
        #endregion
    }
}
