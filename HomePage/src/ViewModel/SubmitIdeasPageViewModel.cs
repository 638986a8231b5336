/*
 * Submit-ideas page view model, whose only state of its own is its Order.
 */
using HomePage.Util;

namespace HomePage.ViewModel
{
    class SubmitIdeasPageViewModel : SubPageViewModelBase
    {
        public SubmitIdeasPageViewModel()
        {
            Order = (int)OrderType.OrderSubmitIdeas;
        }
    }
}
