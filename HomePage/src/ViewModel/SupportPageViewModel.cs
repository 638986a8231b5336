/*
 * Support page view model; it adds nothing but its OrderType Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class SupportPageViewModel : SubPageViewModelBase
    {
        public SupportPageViewModel()
        {
            Order = (int)OrderType.OrderSupport;
        }
    }
}
