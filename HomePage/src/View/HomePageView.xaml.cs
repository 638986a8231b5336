/*
 * Hosts the home window: it places itself over a native parent window, restores a size saved per
 * screen orientation, shows one banner page in a frame, and switches themes with high contrast.
 * The constructor decides which banner page exists (update notice, grace period or subscription),
 * and Loaded navigates the frame to it; HideBannerFrame drops those pages, after which refresh
 * calls have nothing to update. Up and Down keys walk a fixed list of visible left-hand controls.
 * Closing disposes web view pages, records the current page order, detaches from the shared about
 * page view model and, when a dialog result was already set, saves the window rectangle.
 */
using HomePage.Util;
using HomePage.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for HomePageView.xaml
    /// </summary>
    public partial class HomePageView : Window
    {
        /// <summary>
        /// At most one banner page is built per window, chosen in the constructor; the others stay
        /// null.
        /// </summary>
        private SubscribePageView _subscribePage;
        private GracePeriodPageView _gracePeriodPage;
        private UpdateNotifierPageView _updateNotifierPage;
        /// <summary>
        /// Fixed at construction; it decides whether Loaded shows the grace page and whether
        /// RefreshNagBanner hides the banner.
        /// </summary>
        private bool _isGracePeriod;
        private bool _isShowUpdateBanner;
        /// <summary>
        /// Filled from the saved location in InitWindows and applied in Loaded as the starting
        /// window state.
        /// </summary>
        private bool _isMax;
        /// <summary>
        /// Key under which the window location is read and saved: "1" when the parent's screen is
        /// taller than wide, otherwise "2".
        /// </summary>
        private string _orientation;

        public HomePageView()
        {
            InitializeComponent();
            // Parameterless form: it uses page order -1 and skips parent placement and banner
            // setup.
            DataContext = new HomePageViewModel(-1);
        }

        public HomePageView(IntPtr parentHandle, int pageOrder, int nagIndex, int daysRemaining, bool isAlreadyRegistered, bool isGracePeriod)
        {
            _isGracePeriod = isGracePeriod;
            InitializeComponent();
            InitWindows(parentHandle);

            DataContext = new HomePageViewModel(pageOrder);
            // Registered users see only an update notice, and only when a lazy update is
            // available; otherwise the banner frame is hidden at once. Unregistered users get the
            // grace or subscription page, with nagIndex cast to the matching enum.
            if (isAlreadyRegistered)
            {
                if (RegistryOperation.GetIsLazyUpdateAvailable())
                {
                    _isShowUpdateBanner = true;
                    _updateNotifierPage = new UpdateNotifierPageView(this);
                }
                else
                {
                    HideBannerFrame();
                }
            }
            else
            {
                if (isGracePeriod)
                {
                    _gracePeriodPage = new GracePeriodPageView(this);
                    _gracePeriodPage.InitDataContext((GracePeriodMode)nagIndex, daysRemaining);
                }
                else
                {
                    _subscribePage = new SubscribePageView(this);
                    _subscribePage.InitDataContext((TrialPeriodMode)nagIndex, daysRemaining);
                }
            }
        }

        /// <summary>
        /// Init windows size and position.
        /// </summary>
        private void InitWindows(IntPtr parentHandle)
        {
            Application.Current.MainWindow = this;
            // With a native handle as owner, this window stays above that parent window; a zero
            // handle leaves it unowned.
            if (parentHandle != IntPtr.Zero)
            {
                var interopHelper = new WindowInteropHelper(this)
                {
                    Owner = parentHandle
                };
            }

            Rect origRect = new Rect();
            NativeMethods.RECT rect;
            NativeMethods.GetWindowRect(parentHandle, out rect);
            // The centre of the parent rectangle decides which screen, and so which orientation,
            // applies; for example, a parent at (0,0)-(1920,1080) gives (960,540).
            Point pt = new Point((rect.left + (rect.right - rect.left) * 0.5f), (rect.top + (rect.bottom - rect.top) * 0.5f));
            _orientation = DetectOrientation(pt);
            // A saved rectangle for this orientation wins; without one, the window covers the
            // parent window's rectangle exactly.
            if (RegistryOperation.GetWindowLocation(ref origRect, ref _isMax, _orientation))
            {
                this.Left = origRect.X;
                this.Top = origRect.Y;
                this.Width = origRect.Width;
                this.Height = origRect.Height;
            }
            else
            {
                Top = rect.top;
                Left = rect.left;
                Width = rect.right - rect.left;
                Height = rect.bottom - rect.top;
            }
        }
        #region ControlHelper
        /// <summary>
        /// Depth-first search of the logical tree in child order, returning the first UIElement
        /// with the uid at any depth, or null when none matches.
        /// </summary>
        private UIElement GetByUid(DependencyObject rootElement, string uid)
        {
            foreach (UIElement element in LogicalTreeHelper.GetChildren(rootElement).OfType<UIElement>())
            {
                if (element.Uid == uid)
                    return element;

                var recursionResult = GetByUid(element, uid);
                if (recursionResult != null)
                {
                    return recursionResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the control from uid and return it when it is visible.
        /// </summary>
        /// <param name="rootElement">the root parent control</param>
        /// <param name="uid">the control's uid</param>
        private T GetChildListButton<T>(DependencyObject rootElement, string uid)
        {
            // Returns default for a missing uid, for a control of another type, or for a control
            // that is not Visible (Hidden and Collapsed both count as not visible).
            var retControl = GetByUid(rootElement, uid);
            if (retControl == null)
            {
                return default(T);
            }

            try
            {

                // A control that is not a T throws InvalidCastException here, and the catch below
                // turns that into default.
                T button = (T)(object)(retControl);
                if (button == null)
                    return default(T);

                T retButton = (retControl.Visibility == Visibility.Visible) ? button : default(T);
                return retButton;
            }
            catch 
            {
                //no need to handle, just go to return default
            }

            return default(T);
        }

        /// <summary>
        /// The result keeps the order of the uid list and drops any control that is not found, is
        /// of the wrong type or is not visible.
        /// </summary>
        private List<T> GetButtonsList<T>(List<string> lst, string parent)
        {
            var stackPanel = this.GetByUid(this.HomePageWindow, parent);
            return lst.Select(d => GetChildListButton<T>(stackPanel, d))
                .Where(button => button != null).ToList<T>();
        }
        #endregion

        #region event
        /// <summary>
        /// Loaded event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void HomePageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the maximized state read from the registry; size and position were already
            // applied in InitWindows.
            WindowState = (_isMax ? WindowState.Maximized : WindowState.Normal); // and change window to last state.

            // A static event holds this handler, so Unloaded removes it again. The theme is also
            // applied now, because no change event fires for a mode that is already on.
            SystemParameters.StaticPropertyChanged += SystemParameters_StaticPropertyChanged;
            if (SystemParameters.HighContrast)
            {
                this.SetHighContrastTheme();
            }

            if (_isShowUpdateBanner)
            {
                NagBannerFrame.Navigate(_updateNotifierPage);
            }
            else
            {
                if (_isGracePeriod)
                {
                    NagBannerFrame.Navigate(_gracePeriodPage);
                }
                else
                {
                    NagBannerFrame.Navigate(_subscribePage);
                }
            }

            // Initial keyboard focus goes to the second left-hand radio button when it exists.
            var controlForFocus = GetByUid(this.HomePageWindow, "RadioButton_2");
            if (controlForFocus != null)
                controlForFocus.Focus();

        }

        /// <summary>
        /// Unloaded event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void HomePageWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            SystemParameters.StaticPropertyChanged -= SystemParameters_StaticPropertyChanged;
        }

        /// <summary>
        /// Click Minimize button event.
        /// </summary>
        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Restore and dismiss
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void MaxResButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        /// <summary>
        /// Close window
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Close reports true and Exit reports false; Closing saves the window location only
            // when a result was already set here.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Change High Contrast mode.
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void SystemParameters_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HighContrast")
            {
                SetHighContrastTheme();
            }
        }

        /// <summary>
        /// Switch to High Contrast theme
        /// </summary>
        private void SetHighContrastTheme()
        {
            // Only the first merged dictionary's nested dictionaries are swapped, so exactly one
            // theme dictionary sits at index 0 afterwards, which the banner frame handler reads.
            this.Resources.MergedDictionaries[0].MergedDictionaries.Clear();
            if (SystemParameters.HighContrast)
            {
                this.Resources.MergedDictionaries[0].MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/HomePage;component/Theme/HighContrastTheme.xaml", UriKind.RelativeOrAbsolute) });
            }
            else
            {
                this.Resources.MergedDictionaries[0].MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/HomePage;component/Theme/QuavoTorColorTheme.xaml", UriKind.RelativeOrAbsolute) });
            }
        }

        /// <summary>
        /// A page's host leaves the window (another page is chosen, or the window closes): it
        /// releases the shared page view so that the next host can show it.
        /// </summary>
        private void PageHost_Unloaded(object sender, RoutedEventArgs e)
        {
            ((ContentControl)sender).Content = null;
        }

        private void NagBannerFrame_ContentRendered(object sender, EventArgs e)
        {
            // Adds the window's current theme dictionary to the banner page, so the page resolves
            // the same theme resources.
            ResourceDictionary theme = this.Resources.MergedDictionaries[0].MergedDictionaries[0];
            (NagBannerFrame.Content as Page)?.Resources.MergedDictionaries.Add(theme);
        }

        /// <summary>
        /// Exit home page
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Close OpenPage
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void HomePageWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WebView2Service.DisposeWebViewPages();
            // Records the page order shown at close in the shared manager.
            HomePageManager.Instance.LastOrder = (DataContext as HomePageViewModel).CurrentViewModel.Order;
            // The about page view model is shared and outlives this window, so this window's view
            // model stops listening to it.
            ((DataContext as HomePageViewModel).LazyAboutPageView.DataContext as AboutPageViewModel).NotifyChanged -= (DataContext as HomePageViewModel).AboutPageListener;

            // A null result means the window closed without Close or Exit setting one; it is then
            // set to true, and the location is not saved.
            if (DialogResult == null)
            {
                DialogResult = true;
            }
            else
            {
                if (WindowState != WindowState.Maximized)
                {
                    // Rounds to the nearest whole pixel by adding 0.5 and truncating, so a Left of
                    // 100.6 becomes 101; the flag records whether the window was maximized.
                    RegistryOperation.SetWindowLocation(new Rect((int)(Left + 0.5), (int)(Top + 0.5), (int)(Width + 0.5), (int)(Height + 0.5)), false, _orientation);
                }
                else
                {
                    RegistryOperation.SetWindowLocation(new Rect((int)(Left + 0.5), (int)(Top + 0.5), (int)(Width + 0.5), (int)(Height + 0.5)), true, _orientation);
                }
            }
        }

        private string DetectOrientation(Point pt)
        {
            // Defaults to "2" when no screen's working area contains the point; only the first
            // screen that contains it is checked.
            string orientation = "2";
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains((int)pt.X, (int)pt.Y))
                {
                    if (screen.Bounds.Height > screen.Bounds.Width)
                    {
                        orientation = "1";
                    }
                    break;
                }
            }

            return orientation;
        }
        #endregion
        #region button key events

        /// <summary>
        /// Get the controls for Arrow key event.
        /// </summary>
        /// <returns>control list</returns>
        private List<UIElement> GetLeftListControls()
        {
            // This order is the Up/Down navigation order: the radio buttons, then the image
            // buttons, then the RadioButton_8 setting button last.
            List<string> RDBtnUids = new List<string>{
                "RadioButton_1",
                "RadioButton_2",
                "RadioButton_3",
                "RadioButton_4",
                "RadioButton_5",
                "RadioButton_7",
                "RadioButton_9"
            };

            List<string> BtnUids = new List<string>{
                "control:ImageButton_11",
                "control:ImageButton_4",
                "control:ImageButton_3",
                "control:ImageButton_6",
                "control:ImageButton_2",
                "control:ImageButton_5",
                "control:ImageButton_10"
            };

            var retLst = GetButtonsList<UIElement>(RDBtnUids, "StackPanel_2");
            retLst.AddRange(GetButtonsList<Control.ImageButton>(BtnUids, "StackPanel_3"));
            var settingControl = GetByUid(this.HomePageWindow, "StackPanel_3");
            if (settingControl != null)
            {
                var settingButton = this.GetChildListButton<RadioButton>(settingControl, "RadioButton_8");

                if (settingButton != null)
                    retLst.Add(settingButton);
            }

            retLst.RemoveAll(item => item == null);
            return retLst;
        }

        private void ScrollToElement(ScrollViewer scrollViewer, FrameworkElement elementToScrollTo)
        {
            // Offsets of the element's top-left corner relative to the scroll viewer, used as
            // scroll targets.
            double verticalOffset = elementToScrollTo.TranslatePoint(new Point(0, 0), scrollViewer).Y;
            double horizontalOffset = elementToScrollTo.TranslatePoint(new Point(0, 0), scrollViewer).X;

            scrollViewer.ScrollToVerticalOffset(verticalOffset);
            scrollViewer.ScrollToHorizontalOffset(horizontalOffset);
        }

        /// <summary>
        /// Returns false only when the scroll viewer exists, is not focused, and no control in the
        /// list has focus; a missing scroll viewer counts as focused.
        /// </summary>
        private bool IsLeftListFocused(IEnumerable<UIElement> lst)
        {
            if (lst == null)
                return false;

            var leftList = (ScrollViewer)this.GetByUid(this.HomePageWindow, "ScrollViewer_1");
            if (leftList != null && !leftList.IsFocused)
            {
                if (!lst.Any(control => control?.IsFocused == true))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Arrow key event.
        /// </summary>
        /// <param name="lst">control list</param>
        private void ChangeLeftListSelection(IEnumerable<UIElement> lst)
        {
            if (lst == null || !lst.Any())
                return;

            if (!IsLeftListFocused(lst))
                return;

            var leftList = (ScrollViewer)this.GetByUid(this.HomePageWindow, "ScrollViewer_1");

            // Picks a starting control (the focused one, else the first checked radio button, else
            // the first item) and then focuses the next non-null item after it. For example, with
            // [R1,R2,R3] and R2 focused, Down focuses R3, and Up, on the reversed list, focuses
            // R1; from the last item nothing moves, because there is no wrap.
            bool isFocused = false;
            var iter = lst.GetEnumerator();

            //find if any of control is focused, if so, continue from this one.
            while (iter.MoveNext())
            {
                if (iter.Current == null)
                    continue;

                if (iter.Current.IsFocused)
                {
                    isFocused = true;
                    break;
                }
            }

            // if not, following order, find the first checked one
            if (!isFocused)
            {
                // Reset is needed because the first loop ran to the end when nothing was focused.
                iter.Reset();

                while (iter.MoveNext())
                {
                    if (iter.Current == null)
                        continue;

                    try
                    {
                        if ((iter.Current as RadioButton)?.IsChecked == true)
                        {
                            isFocused = true;
                            break;
                        }
                    }
                    catch
                    {
                        //no need to do anything
                    }
                }

            }

            //if no one is checked, just choose the first one.
            if (!isFocused)
            {
                iter.Reset();
                iter.MoveNext();
            }

            // Current is null here when the fallback start, the first item, is itself null.
            if (iter.Current == null)
                return;

            UIElement nextSelected = null;
            while (iter.MoveNext())
            {
                if (iter.Current == null)
                    continue;

                nextSelected = iter.Current;
                break;
            }




            if (nextSelected != null)
            {
                nextSelected.Focus();
                if (leftList != null)
                    ScrollToElement(leftList, nextSelected as FrameworkElement);
            }


        }
        #endregion
        #region key event
        /// <summary>
        /// Preview key down event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void HomePageWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape key pressed, exit.
            if (e.Key == Key.Escape)
            {
                // Escape acts as Exit, so the dialog result is false.
                ExitButton_Click(null, null);
                return;
            }

            // Alt+F4 pressed, close.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // Alt+F4 arrives as Key.System with F4 in SystemKey; it closes with a true result,
                // like the close button.
                CloseButton_Click(null, null);
                return;
            }

            // Up/Down pressed, change navbar value.
            if ((e.Key == Key.Down) || (e.Key == Key.Up))
            {
                var buttonLst = this.GetLeftListControls();
                if (e.Key == Key.Up)
                {
                    // Reversing makes "next" in ChangeLeftListSelection mean the previous control.
                    buttonLst.Reverse();
                }

                ChangeLeftListSelection(buttonLst);
                return;
            }
        }
        #endregion key event

        /// <summary>
        /// Refresh the trail nag banner message according to current dialog.
        /// </summary>
        /// <param name="periodIndex">current dialog index</param>
        /// <param name="daysRemaining">days of the trial remaining</param>
        public void RefreshNagBanner(int periodIndex, int daysRemaining)
        {
            // In grace period the banner is hidden outright; otherwise the subscription page, if
            // still present, is updated with the new mode and days.
            if (_isGracePeriod)
            {
                HideBannerFrame();
            }
            else
            {
                _subscribePage?.SetTrailPeriodMode((TrialPeriodMode)periodIndex, daysRemaining);
            }
        }

        /// <summary>
        /// Hide trail nag page frame.
        /// </summary>
        public void HideBannerFrame()
        {
            // Hidden keeps the frame's layout space; clearing the pages makes later
            // RefreshNagBanner calls do nothing.
            NagBannerFrame.Visibility = Visibility.Hidden;
            _subscribePage = null;
            _gracePeriodPage = null; // remove grace period view
        }
    }
}
