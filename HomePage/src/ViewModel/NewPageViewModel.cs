/*
 * New page view model; it adds nothing but its OrderType Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class NewPageViewModel : SubPageViewModelBase
    {
        public NewPageViewModel()
        {
            Order = (int)OrderType.OrderNew;
        }
    }
}
