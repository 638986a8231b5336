using HomePage.Util;
using HomePage.ViewModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

namespace HomePage.Command
{
    /// <summary>
    /// The command of the home page's left list. An OrderType parameter shows that page; a string
    /// parameter names an add-on app's program in the install folder, which is started.
    /// </summary>
    class HomePageViewModelCommand : ICommand
    {
        private readonly HomePageViewModel _viewModel;

        public HomePageViewModelCommand(HomePageViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Subscribers are dropped, which is harmless because CanExecute never changes from true.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is neither an OrderType nor a string, null included, does nothing.
            if (parameter is OrderType)
            {
                ShowPage((OrderType)parameter);
            }
            else if (parameter is string)
            {
                // Like the update banner's updater start, a program that can't be started is
                // ignored.
                try
                {
                    // Path.Combine returns a rooted parameter unchanged, so such a path ignores
                    // InstallFolder. The first use of Instance also runs every read in the
                    // manager's constructor.
                    Process.Start(Path.Combine(HomePageManager.Instance.InstallFolder, (string)parameter));
                }
                catch { }
            }
        }

        private void ShowPage(OrderType order)
        {
            // An order not listed here leaves CurrentViewModel as it was.
            switch (order)
            {
                case OrderType.OrderUpdate:
                    // The "as" cast gives null when the view's DataContext is of another type, and
                    // the content area is then left with no page.
                    _viewModel.CurrentViewModel = _viewModel.LazyUpdatePageView.DataContext as UpdatePageViewModel;
                    break;
                case OrderType.OrderNew:
                    _viewModel.CurrentViewModel = _viewModel.LazyNewPageView.DataContext as NewPageViewModel;
                    break;
                case OrderType.OrderOpen:
                    _viewModel.CurrentViewModel = _viewModel.LazyOpenPageView.DataContext as OpenPageViewModel;
                    break;
                case OrderType.OrderHighlights:
                    _viewModel.CurrentViewModel = _viewModel.LazyHighlightsPageView.DataContext as HighlightsPageViewModel;
                    break;
                case OrderType.OrderSupport:
                    _viewModel.CurrentViewModel = _viewModel.LazySupportPageView.DataContext as SupportPageViewModel;
                    break;
                case OrderType.OrderKnowledge:
                    // Knowledge uses the shared Instance rather than a view's DataContext, so its
                    // state is the same on every visit.
                    _viewModel.CurrentViewModel = KnowledgePageViewModel.Instance;
                    break;
                case OrderType.OrderSubmitIdeas:
                    _viewModel.CurrentViewModel = _viewModel.LazySubmitIdeasPageView.DataContext as SubmitIdeasPageViewModel;
                    break;
                case OrderType.OrderAboutHome:
                    _viewModel.CurrentViewModel = _viewModel.LazyAboutPageView.DataContext as AboutPageViewModel;
                    break;
                case OrderType.OrderAllApps:
                    _viewModel.CurrentViewModel = _viewModel.LazyAllAppsPageView.DataContext as AllAppsPageViewModel;
                    break;
            }
        }
    }
}
