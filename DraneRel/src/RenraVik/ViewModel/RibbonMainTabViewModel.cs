namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the main tab. The tab shows commands of the other tabs, so it binds to
    /// their view models through the parent and keeps no state of its own.
    /// </summary>
    internal class RibbonMainTabViewModel : ViewModelBase
    {
        private readonly RibbonViewModel _ribbonViewModel;

        public RibbonMainTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }
    }
}
