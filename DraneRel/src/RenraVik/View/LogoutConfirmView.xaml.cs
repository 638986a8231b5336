using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using DraneRel.RenraVik.ViewModel;

namespace DraneRel.RenraVik.View
{
    /// <summary>
    /// Logic of LogoutConfirmView.xaml
    /// </summary>
    public partial class LogoutConfirmView : Window
    {
        private IntPtr _parent;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent</param>
        public LogoutConfirmView(IntPtr parent)
        {
            this._parent = parent;
            if (this._parent != IntPtr.Zero)
            {
                // Setting the native owner keeps the dialog above the host window. With a zero
                // handle the window has no owner.
                var helper = new WindowInteropHelper(this)
                {
                    Owner = parent
                };
            }

            InitializeComponent();
        }

        /// <summary>
        /// Drag window On MouseLeftButtonDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutConfirmView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which this handler guarantees.
            this.DragMove();
        }

        /// <summary>
        /// 窗口按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutConfirmView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Esc leaves the user signed in, as "continue to use" does: false closes a window
                // opened with ShowDialog and tells the caller nothing was signed out.
                this.DialogResult = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets the color resources when the window is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutConfirmView_Loaded(object sender, RoutedEventArgs e)
        {
            // Support theme switching
            Microsoft.Win32.SystemEvents.UserPreferenceChanging +=
                        new Microsoft.Win32.UserPreferenceChangingEventHandler(UserPreferenceChanging);

            // The XAML already merges ColorTheme, so only high contrast needs a swap at load.
            if (SystemParameters.HighContrast)
            {
                SetHighContrastTheme(SystemParameters.HighContrast);
            }
        }

        /// <summary>
        /// 高对比颜色主题设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserPreferenceChanging(object sender, Microsoft.Win32.UserPreferenceChangingEventArgs e)
        {
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Accessibility)
            {
                // Only accessibility changes trigger a theme swap; other preference changes are
                // ignored.
                SetHighContrastTheme(SystemParameters.HighContrast);
            }
        }

        /// <summary>
        /// High contrast color theme
        /// </summary>
        /// <param name="highContrast"></param>
        private void SetHighContrastTheme(bool highContrast)
        {
            // Index 0 is the wrapper dictionary declared in the XAML. Clearing its nested list
            // before adding keeps exactly one theme merged, so keys from the other theme never
            // stay behind.
            this.Resources.MergedDictionaries[0].MergedDictionaries.Clear();

            if (highContrast)
            {
                this.Resources.MergedDictionaries[0].MergedDictionaries.Add(
                new ResourceDictionary() { Source = new Uri("pack://application:,,,/DraneRel;component/Themes/ColorThemes/HighContrastTheme.xaml", UriKind.Absolute) }
                );
            }
            else
            {
                this.Resources.MergedDictionaries[0].MergedDictionaries.Add(
                new ResourceDictionary() { Source = new Uri("pack://application:,,,/DraneRel;component/Themes/ColorThemes/ColorTheme.xaml", UriKind.Absolute) }
                );
            }
        }

        #region Loaded and Unloaded events
        /// <summary>
        /// Window Unload events handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutConfirmView_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler added on load. SystemEvents is static and would otherwise keep this window
            // alive.
            Microsoft.Win32.SystemEvents.UserPreferenceChanging -=
                        new Microsoft.Win32.UserPreferenceChangingEventHandler(UserPreferenceChanging);
        }
        #endregion

        /// <summary>
        /// Initialize the DataContext of the current window
        /// </summary>
        /// <param name="callback">callback method</param>
        public void InitDatacontext(IRibbonCallback callback)
        {
            this.DataContext = new LogoutConfirmViewModel(this, callback);
        }
    }
}
