using HomePage.Util;
using HomePage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace HomePage.View
{
    /// <summary>
    /// The trial banner above the pages of an unregistered copy: the days the trial has left and
    /// a button to subscribe.
    /// </summary>
    public partial class SubscribePageView : Page
    {
        private HomePageView _parentView;
        private TrialPeriodMode _trialPeriod;
        private int _trialDaysRemaining;

        public SubscribePageView(HomePageView view)
        {
            InitializeComponent();
            _parentView = view;
        }

        /// <summary>
        /// Must run before the page is loaded, which shows the mode given here.
        /// </summary>
        public void InitDataContext(TrialPeriodMode trialPeriod, int trialDaysRemaining)
        {
            _trialPeriod = trialPeriod;
            _trialDaysRemaining = trialDaysRemaining;
        }

        private void SubscribePage_Loaded(object sender, RoutedEventArgs e)
        {
            SetTrailPeriodMode(_trialPeriod, _trialDaysRemaining);
        }

        /// <summary>
        /// Blue and orange show the days left, red that the trial has ended.
        /// </summary>
        public void SetTrailPeriodMode(TrialPeriodMode trialPeriod, int trialDaysRemaining)
        {
            _trialPeriod = trialPeriod;
            _trialDaysRemaining = trialDaysRemaining;
            TrialPeriodTextBlock.Inlines.Clear();
            if (trialPeriod == TrialPeriodMode.RedTrialPeriod)
            {
                TrialPeriodTextBlock.Inlines.Add(Properties.Resources.TRIAL_EXPIRED_TITLE);
            }
            else
            {
                TrialPeriodTextBlock.Inlines.Add(string.Format("{0} ", Properties.Resources.TRIAL_REMAIN_TITLE));
                TrialPeriodTextBlock.Inlines.Add(new Bold(new Run(string.Format(Properties.Resources.TRIAL_REMAIN_DAYS, trialDaysRemaining))));
            }
        }

        /// <summary>
        /// Subscribing is the host's registration; once the host reports it done, the banner goes.
        /// </summary>
        private void SubscribeButton_Click(object sender, RoutedEventArgs e)
        {
            if (HomePageManager.Instance.Callback?.AboutCommand(About.Register) == true)
            {
                _parentView.HideBannerFrame();
            }
        }
    }
}
