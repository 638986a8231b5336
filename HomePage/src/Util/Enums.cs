namespace HomePage.Util
{
    /// <summary>
    /// The about page actions the host runs or answers through IHomePageCallback.AboutCommand.
    /// </summary>
    public enum About
    {
        Register,
        C4U,
        HomePage,
        OrderInfo,
        SupportUpdate,
        ShowRegister
    }

    /// <summary>
    /// The strings the host supplies through IHomePageCallback.GetSpecificString.
    /// </summary>
    public enum SpecificString
    {
        VersionInfo,
        LicenseStatus,
        AuthName,
        AuthCode,
        RocIsSignedIn,
        RocIsAuthorized,
        LicensedTo,
        BelongsTo,
        SubscriptionEndDate
    }

    /// <summary>
    /// The sub-pages of the home page; each value is the Order of that page's view model.
    /// </summary>
    public enum OrderType
    {
        OrderUpdate = 0,
        OrderNew = 1,
        OrderOpen = 2,
        OrderHighlights = 3,
        OrderSupport = 4,
        OrderKnowledge = 5,
        OrderSubmitIdeas = 6,
        OrderAboutHome = 7,
        OrderAllApps = 8
    }
}
