/*
 * Update page view model; it adds nothing but its OrderType Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class UpdatePageViewModel : SubPageViewModelBase
    {
        public UpdatePageViewModel()
        {
            Order = (int)OrderType.OrderUpdate;
        }
    }
}
