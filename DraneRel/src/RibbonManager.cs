using System;
using System.Windows;
using System.Windows.Interop;
using DraneRel.Data;
using DraneRel.RenraVik.View;
using DraneRel.RenraVik.ViewModel;
using DraneRel.Utils;
using DraneRelBase;

namespace DraneRel
{
    /// <summary>
    /// The native host's entry to the ribbon: Init hands in the host's callback, CreateRibbon puts
    /// the ribbon into the host window, and the other members pass the host's calls to the
    /// ribbon's view model.
    /// </summary>
    public sealed class RibbonManager
    {
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_CLIPCHILDREN = 0x02000000;

        private static RibbonManager _instance;
        private IRibbonCallback _callback;
        private HwndSource _source;
        private RibbonView _ribbonView;
        private RibbonViewModel _viewModel;

        private RibbonManager()
        {
        }

        public static RibbonManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RibbonManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The host window the ribbon lives in (zero until CreateRibbon).
        /// </summary>
        public static IntPtr Parent { get; private set; }

        public IRibbonCallback Callback
        {
            get { return _callback; }
        }

        public void Init(IRibbonCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Builds the ribbon as a child window of <paramref name="parent"/>, <paramref name="width"/>
        /// device pixels wide, and returns the child window's handle. The height follows the
        /// ribbon's content; the host is told through IRibbonCallback.OnResized.
        /// </summary>
        public IntPtr CreateRibbon(IntPtr parent, int width)
        {
            Parent = parent;
            if (Application.Current == null)
            {
                // The native host runs the message loop; the application only carries the
                // resources and must not end when a window closes.
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }

            _ribbonView = new RibbonView();
            _viewModel = new RibbonViewModel(_ribbonView);
            _ribbonView.DataContext = _viewModel;

            var parameters = new HwndSourceParameters("DraneRel")
            {
                ParentWindow = parent,
                WindowStyle = WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN,
            };
            _source = new HwndSource(parameters)
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                RootVisual = _ribbonView
            };
            SetRibbonWidth(width);
            _ribbonView.SizeChanged += (s, e) => _callback?.OnResized();
            _ribbonView.Loaded += RibbonViewLoaded;
            return _source.Handle;
        }

        /// <summary>
        /// The ribbon's height in device pixels.
        /// </summary>
        public int RibbonHeight
        {
            get
            {
                if (_source == null || _source.CompositionTarget == null)
                {
                    return 0;
                }

                return (int)Math.Ceiling(_ribbonView.ActualHeight * _source.CompositionTarget.TransformToDevice.M22);
            }
        }

        public void SetRibbonWidth(int width)
        {
            double scale = _source.CompositionTarget == null ? 1.0 : _source.CompositionTarget.TransformFromDevice.M11;
            _ribbonView.Width = width * scale;
        }

        private void RibbonViewLoaded(object sender, RoutedEventArgs e)
        {
            _ribbonView.Loaded -= RibbonViewLoaded;
            StartTeachingTips();
        }

        /// <summary>
        /// Loads the teaching tips in the background once the ribbon is shown. Nothing thrown while
        /// loading reaches the host: the ribbon just shows no tips.
        /// </summary>
        private async void StartTeachingTips()
        {
            try
            {
                TeachingTipXmlHelper.TeachingTipPrepared -= OnTeachingTipPrepared;
                TeachingTipXmlHelper.TeachingTipPrepared += OnTeachingTipPrepared;
                await TeachingTipXmlHelper.StartLoadTeachingTipXmlFromServer();
            }
            catch (Exception)
            {
                // the tips are optional; see the summary
            }
        }

        private void OnTeachingTipPrepared(object sender, TeachingTipLoadOperation teachingTipLoadOperation)
        {
            _ribbonView.TeachingTipLoadOperation = teachingTipLoadOperation;
            _viewModel.ShowTeachingTip();
        }

        #region The view model's calls

        public bool GetEnabled(RibbonCmdId cmdId) => _viewModel.GetEnabled(cmdId);
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled) => _viewModel.SetEnabled(cmdId, isEnabled);
        public bool GetChecked(RibbonCmdId cmdId) => _viewModel.GetChecked(cmdId);
        public void SetChecked(RibbonCmdId cmdId, bool isChecked) => _viewModel.SetChecked(cmdId, isChecked);
        public void HideControl(RibbonCmdId cmdId) => _viewModel.HideControl(cmdId);
        public void SetLabel(RibbonCmdId cmdId, string label) => _viewModel.SetLabel(cmdId, label);
        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle) => _viewModel.SetTooltipTitle(cmdId, tooltipTitle);
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc) => _viewModel.SetTooltipDescription(cmdId, tooltipDesc);
        public void InitGallery(CmdGalleryDef galleryDef) => _viewModel.InitGallery(galleryDef);
        public int GetSelectedItem(RibbonCmdId cmdId) => _viewModel.GetSelectedItem(cmdId);
        public void SetSelectedItem(RibbonCmdId cmdId, int ix) => _viewModel.SetSelectedItem(cmdId, ix);
        public void ChangeSearchToolsAvailability(ContextAvailability ability) => _viewModel.ChangeSearchToolsAvailability(ability);
        public void ChangePreviewerToolsAvailability(ContextAvailability ability) => _viewModel.ChangePreviewerToolsAvailability(ability);
        public ContextAvailability GetSearchToolsAvailability() => _viewModel.GetSearchToolsAvailability();
        public void SetCurrentTab(RibbonTabId tabId) => _viewModel.SetCurrentTab(tabId);
        public RibbonTabId GetCurrentTab() => _viewModel.GetCurrentTab();
        public void AddAppMode(AppMode appMode) => _viewModel.AddAppMode(appMode);
        public void RemoveAppMode(AppMode appMode) => _viewModel.RemoveAppMode(appMode);
        public bool HasAppMode(AppMode appMode) => _viewModel.HasAppMode(appMode);
        public void SetEnableRecentItems(bool enable) => _viewModel.SetEnableRecentItems(enable);
        public void SetZipPaneHighlight(bool highlight) => _viewModel.SetZipPaneHighlight(highlight);
        public void UpdateRibbonTitle(string title) => _viewModel.UpdateRibbonTitle(title);
        public void ShowTeachingTip() => _viewModel.ShowTeachingTip();
        public void UpdateTeachingTip() => _viewModel.UpdateTeachingTip();
        public void DismissAllTeachingTip() => _viewModel.DismissAllTeachingTip();

        public bool SimplifiedRibbon
        {
            get { return _viewModel.SimplifiedRibbon; }
            set { _viewModel.SimplifiedRibbon = value; }
        }

        public bool IsRibbonMinimize
        {
            get { return _viewModel.IsRibbonMinimize; }
            set { _viewModel.IsRibbonMinimize = value; }
        }

        public bool IsRibbonShowAbove
        {
            get { return _viewModel.IsRibbonShowAbove; }
            set { _viewModel.IsRibbonShowAbove = value; }
        }

        public bool ZipAndUnZipTabsHidden
        {
            get { return _viewModel.ZipAndUnZipTabsHidden; }
            set { _viewModel.ZipAndUnZipTabsHidden = value; }
        }

        /// <summary>
        /// Signed in: marks the user logged in and reads the name, email and suite from the
        /// callback. Signed out: clears them.
        /// </summary>
        public void SetUserLoggedIn(bool isLoggedIn)
        {
            if (isLoggedIn)
            {
                _viewModel.IsUserLoggedIn = true;
                _viewModel.UpdateUserInfo();
            }
            else
            {
                _viewModel.ClearUserInfo();
            }
        }

        /// <summary>
        /// Applies the saved ribbon state (RibbonSettings.Instance) to the ribbon.
        /// </summary>
        public void LoadRibbonState() => _viewModel.LoadRibbonState(RibbonSettings.Instance);

        /// <summary>
        /// Writes the ribbon's state into RibbonSettings.Instance and saves it.
        /// </summary>
        public void SaveRibbonState()
        {
            _viewModel.SaveRibbonState(RibbonSettings.Instance);
        }

        #endregion
    }
}
