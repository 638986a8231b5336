/*
 * Holds the search tab's labels, enabled flags, checked state and filter indices, which callers
 * set and read by RibbonCmdId and the view binds to by property name. Each Get or Set method is a
 * switch from an id to one property, so bindings learn of a change through that property's own
 * notification. The scope is stored as one enum value whose numbers match the two scope ids. The
 * advanced options are stored as a bit set, with each option's bit worked out from its id's
 * distance to RIB_FILE_CONTENTS. Gallery collections come ready-built from the parent and are only
 * stored and announced here, while ExecuteSearch sends clicks to the host unchanged.
 */
using System.Collections.ObjectModel;
using DraneRel.Command;
using DraneRelBase;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// View model behind the contextual search tab: the scope, the filters (date, kind, size), the
    /// advanced options and the recent and search-again galleries. Every button sends its id
    /// through RibbonManager.Instance.Callback.SearchTabCommand; after a filter changes the host
    /// reads its index through RibbonViewModel.GetSelectedItem.
    /// </summary>
    internal class RibbonSearchTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent view model; InitGalleryItem uses it to build the gallery collections.
        /// </summary>
        private readonly RibbonViewModel _ribbonViewModel;

        /// <summary>
        /// Labels stay null until SetLabel supplies text. The setters compare strings by value, so
        /// setting the same text again raises no notification.
        /// </summary>
        private string _recentSearchesLabel;
        private string _searchCurrentFolderLabel;
        private string _searchAllSubFolderLabel;
        private string _searchAgainInLabel;
        private string _systemFilesLabel;

        /// <summary>
        /// Every enabled flag starts true, so each control can be used until SetEnabled turns it
        /// off.
        /// </summary>
        private bool _searchCurrentFolderEnabled = true;
        private bool _searchAllSubFolderEnabled = true;
        private bool _searchAgainInEnabled = true;
        private bool _recentSearchesEnabled = true;
        private bool _openFileLocationEnabled = true;

        /// <summary>
        /// Holds the enum's default value until a scope is checked; if that value matches neither
        /// scope id, GetChecked reports both scope buttons as unchecked.
        /// </summary>
        private SearchScope _searchScope;
        /// <summary>
        /// Starts with no bits set, so GetChecked first reports every advanced option as unchecked.
        /// </summary>
        private SearchAdvancedOption _searchOptions;

        /// <summary>
        /// Filter indices start at 0, and their setters accept any int, with no range check against
        /// the filter's item count.
        /// </summary>
        private int _searchDateIndex;
        private int _searchKindIndex;
        private int _searchSizeIndex;

        /// <summary>
        /// Created on the first read of SearchCommand and shared by every binding after that.
        /// </summary>
        private ModelCommand _searchCommand;

        public RibbonSearchTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        #region Properties
        public string RecentSearchesLabel { get => _recentSearchesLabel; set { if (_recentSearchesLabel != value) { _recentSearchesLabel = value; Notify(nameof(RecentSearchesLabel)); } } }
        public string SearchCurrentFolderLabel { get => _searchCurrentFolderLabel; set { if (_searchCurrentFolderLabel != value) { _searchCurrentFolderLabel = value; Notify(nameof(SearchCurrentFolderLabel)); } } }
        public string SearchAllSubFolderLabel { get => _searchAllSubFolderLabel; set { if (_searchAllSubFolderLabel != value) { _searchAllSubFolderLabel = value; Notify(nameof(SearchAllSubFolderLabel)); } } }
        public string SearchAgainInLabel { get => _searchAgainInLabel; set { if (_searchAgainInLabel != value) { _searchAgainInLabel = value; Notify(nameof(SearchAgainInLabel)); } } }
        public string SystemFilesLabel { get => _systemFilesLabel; set { if (_systemFilesLabel != value) { _systemFilesLabel = value; Notify(nameof(SystemFilesLabel)); } } }

        public bool SearchCurrentFolderEnabled { get => _searchCurrentFolderEnabled; set { if (_searchCurrentFolderEnabled != value) { _searchCurrentFolderEnabled = value; Notify(nameof(SearchCurrentFolderEnabled)); } } }
        public bool SearchAllSubFolderEnabled { get => _searchAllSubFolderEnabled; set { if (_searchAllSubFolderEnabled != value) { _searchAllSubFolderEnabled = value; Notify(nameof(SearchAllSubFolderEnabled)); } } }
        public bool SearchAgainInEnabled { get => _searchAgainInEnabled; set { if (_searchAgainInEnabled != value) { _searchAgainInEnabled = value; Notify(nameof(SearchAgainInEnabled)); } } }
        public bool RecentSearchesEnabled { get => _recentSearchesEnabled; set { if (_recentSearchesEnabled != value) { _recentSearchesEnabled = value; Notify(nameof(RecentSearchesEnabled)); } } }
        public bool OpenFileLocationEnabled { get => _openFileLocationEnabled; set { if (_openFileLocationEnabled != value) { _openFileLocationEnabled = value; Notify(nameof(OpenFileLocationEnabled)); } } }

        /// <summary>
        /// The checked scope; its values equal RIB_SEARCH_CURRENT_FOLDER and
        /// RIB_SEARCH_ALL_SUB_FOLDER.
        /// </summary>
        public SearchScope SearchScope { get => _searchScope; set { if (_searchScope != value) { _searchScope = value; Notify(nameof(SearchScope)); } } }

        /// <summary>
        /// The checked advanced options, one bit each.
        /// </summary>
        public SearchAdvancedOption SearchOptions { get => _searchOptions; set { if (_searchOptions != value) { _searchOptions = value; Notify(nameof(SearchOptions)); } } }

        /// <summary>
        /// Like the other setters, these notify only on a real change, so writing the current index
        /// again does not update the view.
        /// </summary>
        public int SearchDateIndex { get => _searchDateIndex; set { if (_searchDateIndex != value) { _searchDateIndex = value; Notify(nameof(SearchDateIndex)); } } }
        public int SearchKindIndex { get => _searchKindIndex; set { if (_searchKindIndex != value) { _searchKindIndex = value; Notify(nameof(SearchKindIndex)); } } }
        public int SearchSizeIndex { get => _searchSizeIndex; set { if (_searchSizeIndex != value) { _searchSizeIndex = value; Notify(nameof(SearchSizeIndex)); } } }

        /// <summary>
        /// Each stays null until InitGalleryItem receives its gallery definition.
        /// </summary>
        public ObservableCollection<GalleryCmdItem> SearchAgainGalleryItems { get; private set; }
        public ObservableCollection<GalleryCmdItem> RecentSearchesGalleryItems { get; private set; }
        #endregion

        #region Methods
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            // Only the five labelled ids are handled; any other id is ignored and no label
            // changes.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_RECENT_SEARCHES: RecentSearchesLabel = label; break;
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER: SearchCurrentFolderLabel = label; break;
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER: SearchAllSubFolderLabel = label; break;
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN: SearchAgainInLabel = label; break;
                case RibbonCmdId.RIB_SYSTEM_FILES: SystemFilesLabel = label; break;
            }
        }

        /// <summary>
        /// Ids this tab does not track report false.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            // These cases must match SetEnabled's, or the host would read false for a flag it had
            // set.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER: return SearchCurrentFolderEnabled;
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER: return SearchAllSubFolderEnabled;
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN: return SearchAgainInEnabled;
                case RibbonCmdId.RIB_RECENT_SEARCHES: return RecentSearchesEnabled;
                case RibbonCmdId.RIB_OPEN_FILE_LOCATION: return OpenFileLocationEnabled;
            }
            return false;
        }

        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            // Unknown ids are ignored, so the call silently does nothing for them.
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER: SearchCurrentFolderEnabled = isEnabled; break;
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER: SearchAllSubFolderEnabled = isEnabled; break;
                case RibbonCmdId.RIB_SEARCH_AGAIN_IN: SearchAgainInEnabled = isEnabled; break;
                case RibbonCmdId.RIB_RECENT_SEARCHES: RecentSearchesEnabled = isEnabled; break;
                case RibbonCmdId.RIB_OPEN_FILE_LOCATION: OpenFileLocationEnabled = isEnabled; break;
            }
        }

        public bool GetChecked(RibbonCmdId cmdId)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                    // Checked only when the stored scope equals this id's value. For example,
                    // after SetChecked(RIB_SEARCH_ALL_SUB_FOLDER, true), the current-folder id
                    // reports false and the sub-folder id reports true.
                    return SearchScope == (SearchScope)cmdId;

                case RibbonCmdId.RIB_FILE_CONTENTS:
                case RibbonCmdId.RIB_SYSTEM_FILES:
                case RibbonCmdId.RIB_ZIP_FILES_OPTIONS:
                    // The option ids are consecutive from 51204: 2 << 0 = FileContents, 2 << 1 =
                    // SystemFiles, 2 << 2 = ZipFiles.
                    var option = (SearchAdvancedOption)(2 << ((int)cmdId - (int)RibbonCmdId.RIB_FILE_CONTENTS));
                    // Checked when the option's bit is set in the mask, whatever the other bits
                    // hold. For example, a mask of 2 | 8 reports SystemFiles (4) as unchecked.
                    return (SearchOptions & option) != 0;
            }
            // Ids that are neither a scope nor an option report false.
            return false;
        }

        /// <summary>
        /// The scope is a radio group: checking one replaces the other, unchecking is ignored. The
        /// options are independent bits.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER:
                case RibbonCmdId.RIB_SEARCH_ALL_SUB_FOLDER:
                    // Only a true value changes the scope; the other scope button then reads false
                    // through GetChecked without being set itself.
                    if (isChecked)
                    {
                        SearchScope = (SearchScope)cmdId;
                    }
                    break;

                case RibbonCmdId.RIB_FILE_CONTENTS:
                case RibbonCmdId.RIB_SYSTEM_FILES:
                case RibbonCmdId.RIB_ZIP_FILES_OPTIONS:
                    // Uses the same bit as GetChecked, and only this option's bit changes. For
                    // example, unchecking SystemFiles turns a mask of 6 into 6 & ~4 = 2, which
                    // keeps FileContents checked.
                    var option = (SearchAdvancedOption)(2 << ((int)cmdId - (int)RibbonCmdId.RIB_FILE_CONTENTS));
                    SearchOptions = isChecked ? SearchOptions | option : SearchOptions & ~option;
                    break;
            }
        }

        public void InitGalleryItem(CmdGalleryDef galleryDef)
        {
            // The parent builds the collection for every gallery id, even for one this tab does
            // not keep.
            ObservableCollection<GalleryCmdItem> items = _ribbonViewModel.InitGalleryItem(galleryDef);

            switch (galleryDef.galleryId)
            {
                case GalleryId.SearchAgain:
                    SearchAgainGalleryItems = items;
                    // The property's private setter raises no notification, so this call is what
                    // makes the view pick up the new collection.
                    Notify(nameof(SearchAgainGalleryItems));
                    break;
                // Any gallery id other than these two leaves both collections unchanged.
                case GalleryId.RecentSearches:
                    RecentSearchesGalleryItems = items;
                    Notify(nameof(RecentSearchesGalleryItems));
                    break;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every button and filter binds this command with its RibbonCmdId as the parameter; other
        /// parameters are ignored.
        /// </summary>
        public ModelCommand SearchCommand
        {
            get
            {
                // The can-execute test always returns true, so the command itself never reports a
                // control as unavailable.
                return _searchCommand ?? (_searchCommand = new ModelCommand(ExecuteSearch, p => true));
            }
        }

        private void ExecuteSearch(object obj)
        {
            // A null or non-RibbonCmdId parameter sends nothing to the host.
            if (obj is RibbonCmdId cmdId)
            {
                // The id is sent whatever its Enabled flag or checked state holds; the host
                // decides how to respond.
                RibbonManager.Instance.Callback.SearchTabCommand(cmdId);
            }
        }
        #endregion
    }
}
