/*
 * Provides one process-wide knowledge sub-page view model, created lazily on first Instance access
 * with its Order set to the knowledge page.
 */
using HomePage.Util;
using System;

namespace HomePage.ViewModel
{
    class KnowledgePageViewModel : SubPageViewModelBase
    {
        public KnowledgePageViewModel()
        {
            Order = (int)OrderType.OrderKnowledge;
        }

        public static KnowledgePageViewModel Instance { get { return lazy.Value; } }

        private static readonly Lazy<KnowledgePageViewModel> lazy = new Lazy<KnowledgePageViewModel>(() => new KnowledgePageViewModel());
    }
}
