/*
 * Highlights page view model, whose only state of its own is its Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class HighlightsPageViewModel : SubPageViewModelBase
    {
        public HighlightsPageViewModel()
        {
            Order = (int)OrderType.OrderHighlights;
        }
    }
}
