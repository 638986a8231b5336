namespace DraneRelBase
{
    /// <summary>
    /// What the host runs as; several modes are set at once.
    /// </summary>
    [System.Flags]
    public enum AppMode
    {
        BASE = 0x01,
        UNREG = 0x02,
        NONPRO = 0x04,
        HOMEPAGE_DISCOVER = 0x08,
        HOMEPAGE_NORMAL = 0x10
    }

    /// <summary>
    /// The galleries whose items the host fills through RibbonManager.InitGallery.
    /// </summary>
    public enum GalleryId
    {
        CloudServices,
        SocialMedia,
        InstantMessaging,
        EmailMenu,
        Filters,
        Jobs,
        OpenWith,
        SwitchWindows,
        SearchAgain,
        RecentSearches
    }

    /// <summary>
    /// The page the home page button asks the host to show. The values equal
    /// RibbonCmdId.RIB_GOTO_HOMEPAGE and RIB_GOTO_HOMEPAGE_UPDATE.
    /// </summary>
    public enum HomePageMode
    {
        Normal = 47641,
        Update = 47642
    }

    /// <summary>
    /// State of a contextual tab: hidden, shown, or shown and selected.
    /// </summary>
    public enum ContextAvailability
    {
        NotAvailable = 0,
        Available = 1,
        Active = 2
    }
}
