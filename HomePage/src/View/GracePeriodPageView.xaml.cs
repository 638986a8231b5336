/*
 * Shows the grace-period banner page inside the home window's banner frame. The home window builds
 * it with itself as parent, and InitDataContext must run before the page loads, because the Loaded
 * handler reads the view model that call creates. On load, and on each later mode change, the text
 * block is rebuilt from the mode and the days remaining. The sign button either hides the parent's
 * banner frame or calls the sign-in callback.
 */
using HomePage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Documents;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for GracePeriodPageView.xaml
    /// </summary>
    public partial class GracePeriodPageView : Page
    {
        /// <summary>
        /// Kept so the sign button can ask the owning window to hide its banner frame.
        /// </summary>
        private HomePageView _parentView;
        /// <summary>
        /// Null until InitDataContext runs, yet Loaded and SetGracePeriodMode both dereference it.
        /// </summary>
        private GracePeriodPageViewModel _viewModel;
        
        public GracePeriodPageView(HomePageView view)
        {
            InitializeComponent();
            _parentView = view;
        }

        /// <summary>
        /// Init data context for binding.
        /// </summary>
        /// <param name="gracePeriod">grace period type</param>
        public void InitDataContext(GracePeriodMode gracePeriod, int graceDaysRemaining)
        {
            _viewModel = new GracePeriodPageViewModel(gracePeriod, graceDaysRemaining);
            this.DataContext = _viewModel;
        }

        #region event
        /// <summary>
        /// Page Loaded event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void GracePeriodPage_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.InitThemeColorList(this);
            SetGracePeriodText(_viewModel.GracePeriod, _viewModel.GraceDaysRemaining);
        }

        /// <summary>
        /// Page Unloaded event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private void GracePeriodPage_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Set grace period type.
        /// </summary>
        /// <param name="gracePeriod">grace period type</param>
        public void SetGracePeriodMode(GracePeriodMode gracePeriod, int graceDaysRemaining)
        {
            // The view model is updated first, so bindings and later reads see the same mode and
            // day count as the text built next.
            _viewModel.UpdatePeriodAndDays(gracePeriod, graceDaysRemaining);
            SetGracePeriodText(gracePeriod, graceDaysRemaining);
        }

        private void SetGracePeriodText(GracePeriodMode gracePeriod, int graceDaysRemaining)
        {
            // Clearing first keeps repeated calls from appending a second message; a mode with no
            // case below leaves the block empty.
            GracePeriodTextBlock.Inlines.Clear();
            switch (gracePeriod)
            {
                case GracePeriodMode.BlueGracePeriod:
                    // Blue and orange show the same text: the title and a space, then the day
                    // count in bold, placed into the resource string's format placeholder.
                    GracePeriodTextBlock.Inlines.Add(string.Format("{0} ", Properties.Resources.GRACE_REMAIN_TITLE));
                    GracePeriodTextBlock.Inlines.Add(new Bold(new Run(string.Format(Properties.Resources.TRIAL_REMAIN_DAYS, graceDaysRemaining))));
                    break;
                case GracePeriodMode.OrangeGracePeriod:
                    GracePeriodTextBlock.Inlines.Add(string.Format("{0} ", Properties.Resources.GRACE_REMAIN_TITLE));
                    GracePeriodTextBlock.Inlines.Add(new Bold(new Run(string.Format(Properties.Resources.TRIAL_REMAIN_DAYS, graceDaysRemaining))));
                    break;
                case GracePeriodMode.RedGracePeriod:
                    GracePeriodTextBlock.Inlines.Add(Properties.Resources.GRACE_EXPRIED_TITLE);
                    break;
                case GracePeriodMode.BlueLogin:
                    GracePeriodTextBlock.Inlines.Add(Properties.Resources.SUBSCRIBE_SUCESS);
                    break;
                default:
                    break;
            }
        }

        private void LogSignButton_Click(object sender, RoutedEventArgs e)
        {
            // A login that already succeeded only needs the banner gone; otherwise the host's
            // sign-in callback runs, and nothing happens when no callback is set.
            if (_viewModel.IsLoginSuccess)
            {
                _parentView.HideBannerFrame();
            }
            else
            {
                HomePageManager.Instance.Callback?.RocSignIn(IntPtr.Zero);
            }
        }
        #endregion
    }
}
