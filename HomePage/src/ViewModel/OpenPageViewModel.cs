/*
 * Open page view model; it adds nothing but its OrderType Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class OpenPageViewModel : SubPageViewModelBase
    {
        public OpenPageViewModel()
        {
            Order = (int)OrderType.OrderOpen;
        }
    }
}
