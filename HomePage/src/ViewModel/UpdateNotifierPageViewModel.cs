namespace HomePage.ViewModel
{
    class UpdateNotifierPageViewModel : PageViewModelBase
    {
        private bool _isShowTopSplitLine;

        /// <summary>
        /// In high contrast a line separates the banner from the window's title area.
        /// </summary>
        public bool IsShowTopSplitLine
        {
            get { return _isShowTopSplitLine; }
            set { _isShowTopSplitLine = value; Notify("IsShowTopSplitLine"); }
        }
    }
}
