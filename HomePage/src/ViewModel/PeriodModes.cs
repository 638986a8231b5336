namespace HomePage.ViewModel
{
    /// <summary>
    /// The grace period banner's states, as the host's nag index.
    /// </summary>
    public enum GracePeriodMode
    {
        BlueGracePeriod,
        OrangeGracePeriod,
        RedGracePeriod,
        BlueLogin
    }

    /// <summary>
    /// The trial (subscribe) banner's states, as the host's nag index.
    /// </summary>
    public enum TrialPeriodMode
    {
        BlueTrialPeriod,
        OrangeTrialPeriod,
        RedTrialPeriod
    }
}
