using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HomePage.ViewModel
{
    /// <summary>
    /// The grace period banner: its mode, the days left and the banner colour of the mode.
    /// </summary>
    class GracePeriodPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// The theme's banner brush of each GracePeriodMode, in the enum's order.
        /// </summary>
        private static readonly string[] ThemeColorKeys = { "GraceBlueBrush", "GraceOrangeBrush", "GraceRedBrush", "GraceBlueBrush" };

        private List<Brush> _themeColorList;

        public GracePeriodPageViewModel(GracePeriodMode gracePeriod, int graceDaysRemaining)
        {
            GracePeriod = gracePeriod;
            GraceDaysRemaining = graceDaysRemaining;
        }

        public GracePeriodMode GracePeriod { get; private set; }

        public int GraceDaysRemaining { get; private set; }

        /// <summary>
        /// BlueLogin is the state after a successful sign-in: the button then closes the banner.
        /// </summary>
        public bool IsLoginSuccess => GracePeriod == GracePeriodMode.BlueLogin;

        public string LogSignButtonText => IsLoginSuccess ? Properties.Resources.CLOSE : Properties.Resources.SIGN_IN;

        public Brush BannerBrush => _themeColorList?[(int)GracePeriod];

        /// <summary>
        /// Takes the banner brushes from the theme the page has, else from the home page window's.
        /// </summary>
        public void InitThemeColorList(Page page)
        {
            _themeColorList = ThemeColorKeys.Select(key => (page.TryFindResource(key) ?? Application.Current?.MainWindow?.TryFindResource(key)) as Brush).ToList();
            Notify("BannerBrush");
        }

        public void UpdatePeriodAndDays(GracePeriodMode gracePeriod, int graceDaysRemaining)
        {
            GracePeriod = gracePeriod;
            GraceDaysRemaining = graceDaysRemaining;
            Notify("GracePeriod");
            Notify("GraceDaysRemaining");
            Notify("IsLoginSuccess");
            Notify("LogSignButtonText");
            Notify("BannerBrush");
        }
    }
}
