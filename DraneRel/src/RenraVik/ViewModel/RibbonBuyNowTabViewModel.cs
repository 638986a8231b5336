/*
 * Supplies the labels, tooltips and commands for a ribbon tab offering purchase or upgrade. The
 * tab's caption is worked out from the owning RibbonViewModel's app mode each time it is read.
 * Text starts from resource strings and can be replaced per command id through the Set methods,
 * which route to property setters that raise change notifications. Both commands hand the click to
 * RibbonManager.Instance.Callback, passing the matching command id.
 */
using DraneRel.Command;
using DraneRel.Properties;
using DraneRel.Utils;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    internal class RibbonBuyNowTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Owning ribbon model, queried for the app mode each time TabLabel is read.
        /// </summary>
        private readonly RibbonViewModel _ribbonViewModel;

        private ModelCommand _buyNowCommand;
        private ModelCommand _registerCommand;

        /// <summary>
        /// IsSubscription64 is called once per instance, during construction, so a later change in
        /// its result does not swap the default caption.
        /// </summary>
        private string _tabBuyNowLabel = NativeMethods.IsSubscription64() ? Resources.S_SUBSCRIBENOW : Resources.RIB_TAB_BUYNOW_LabelTitle_RESID;
        private string _tabUpgradeLabel = Resources.RIB_TAB_UPGRADE_LabelTitle_RESID;
        private string _buyNowLabel = Resources.RIB_BUY_LabelTitle_RESID;
        private string _buyNowTooltipTitle = Resources.RIB_BUY_TooltipTitle_RESID;
        private string _buyNowTooltipDesc = Resources.RIB_BUY_TooltipDescription_RESID;
        private string _registerLabel = Resources.RIB_REGISTER_LabelTitle_RESID;
        private string _registerTooltipTitle = Resources.RIB_REGISTER_TooltipTitle_RESID;

        public RibbonBuyNowTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        /// <summary>
        /// Raises the notification only, with no stored state, so bindings re-read TabLabel after
        /// the owner's app mode has changed.
        /// </summary>
        public void UpdateTabLabel()
        {
            Notify("TabLabel");
        }

        public string TabLabel
        {
            get
            {
                // UNREG is tested before NONPRO, so a model reporting both modes shows the buy-now
                // caption; a model reporting neither gets an empty string.
                if (_ribbonViewModel.HasAppMode(AppMode.UNREG))
                {
                    return TabBuyNowLabel;
                }
                if (_ribbonViewModel.HasAppMode(AppMode.NONPRO))
                {
                    return TabUpgradeLabel;
                }
                return string.Empty;
            }
        }

        public string TabBuyNowLabel
        {
            // Unlike the other labels, the stored text goes through
            // StringManager.GetResourceWithoutAmp on every read rather than being returned as
            // stored.
            get { return StringManager.GetResourceWithoutAmp(_tabBuyNowLabel); }
            set
            {
                // Skipping equal values avoids redundant notifications.
                if (_tabBuyNowLabel != value)
                {
                    _tabBuyNowLabel = value;
                    // Raises TabLabel rather than this property's name, because the tab caption is
                    // the value that changes on screen.
                    Notify("TabLabel");
                }
            }
        }

        public string TabUpgradeLabel
        {
            get { return _tabUpgradeLabel; }
            set
            {
                if (_tabUpgradeLabel != value)
                {
                    _tabUpgradeLabel = value;
                    // Also notifies TabLabel, since this text is what TabLabel returns in NONPRO
                    // mode.
                    Notify("TabLabel");
                }
            }
        }

        public string BuyNowLabel
        {
            get { return _buyNowLabel; }
            set 
            {
                if (_buyNowLabel != value)
                {
                    _buyNowLabel = value;
                    Notify("BuyNowLabel");
                }
            }
        }

        public string BuyNowTooltipTitle
        {
            get { return _buyNowTooltipTitle; }
            set
            {
                if (_buyNowTooltipTitle != value)
                {
                    _buyNowTooltipTitle = value;
                    Notify("BuyNowTooltipTitle");
                }
            }
        }

        public string BuyNowTooltipDesc
        {
            get { return _buyNowTooltipDesc; }
            set
            {
                if (_buyNowTooltipDesc != value)
                {
                    _buyNowTooltipDesc = value;
                    Notify("BuyNowTooltipDesc");
                }
            }
        }

        public string RegisterLabel
        {
            get { return _registerLabel; }
            set
            {
                if (_registerLabel != value)
                {
                    _registerLabel = value;
                    Notify("RegisterLabel");
                }
            }
        }

        public string RegisterTooltipTitle
        {
            get { return _registerTooltipTitle; }
            set
            {
                if (_registerTooltipTitle != value)
                {
                    _registerTooltipTitle = value;
                    Notify("RegisterTooltipTitle");
                }
            }
        }

        /// <summary>
        /// Routes a label to the property for cmdId; ids other than the four listed are ignored
        /// without error.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_TAB_BUYNOW:
                    TabBuyNowLabel = label;
                    break;
                case RibbonCmdId.RIB_TAB_UPGRADE:
                    TabUpgradeLabel = label;
                    break;
                case RibbonCmdId.RIB_BUY:
                    BuyNowLabel = label;
                    break;
                case RibbonCmdId.RIB_REGISTER:
                    RegisterLabel = label;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only RIB_BUY and RIB_REGISTER have tooltip titles here; any other id is ignored.
        /// </summary>
        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_BUY:
                    BuyNowTooltipTitle = tooltipTitle;
                    break;
                case RibbonCmdId.RIB_REGISTER:
                    RegisterTooltipTitle = tooltipTitle;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only RIB_BUY has a tooltip description, so every other id is ignored.
        /// </summary>
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_BUY:
                    BuyNowTooltipDesc = tooltipDesc;
                    break;
                default:
                    break;
            }
        }

        public ModelCommand BuyNowCommand
        {
            get
            {
                // Built lazily on first read and cached, so bindings always get the same instance;
                // its can-execute test always returns true.
                return _buyNowCommand ?? (_buyNowCommand = new ModelCommand(ExecuteBuyNow, _ => true));
            }
        }

        private void ExecuteBuyNow(object obj)
        {
            // The command parameter is ignored; the click is identified only by RIB_BUY when
            // passed to the ribbon callback.
            RibbonManager.Instance.Callback.BuyNowTabCommand(RibbonCmdId.RIB_BUY);
        }

        public ModelCommand RegisterCommand
        {
            get
            {
                // Lazily cached like BuyNowCommand, and likewise always executable.
                return _registerCommand ?? (_registerCommand = new ModelCommand(ExecuteRegister, _ => true));
            }
        }

        private void ExecuteRegister(object obj)
        {
            // Uses the same callback as buy-now and tells the two apart only by the RIB_REGISTER
            // id.
            RibbonManager.Instance.Callback.BuyNowTabCommand(RibbonCmdId.RIB_REGISTER);
        }
    }
}
