/*
 * Passes the restore tab's single button to the host, always with the same command id, whatever
 * parameter the binding supplies.
 */
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the restore tab: its one button sends
    /// RIB_TAB_RESTORE_GRP_UTILITIES_RESTORE through RibbonManager.Instance.Callback.RestoreTabCommand.
    /// </summary>
    internal class RibbonRestoreTabViewModel : ViewModelBase
    {
        private readonly RibbonViewModel _ribbonViewModel;

        private ModelCommand _restoreCommand;

        public RibbonRestoreTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        public ModelCommand RestoreCommand
        {
            get
            {
                // Built once on the first read; its can-execute test always returns true.
                return _restoreCommand ?? (_restoreCommand = new ModelCommand(ExecuteRestore, p => true));
            }
        }

        /// <summary>
        /// The parameter is ignored, so the binding needs no CommandParameter.
        /// </summary>
        private void ExecuteRestore(object obj)
        {
            RibbonManager.Instance.Callback.RestoreTabCommand(RibbonCmdId.RIB_TAB_RESTORE_GRP_UTILITIES_RESTORE);
        }
    }
}
