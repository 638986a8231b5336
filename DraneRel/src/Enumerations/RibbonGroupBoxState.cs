namespace DraneRel.Enumerations
{
    /// <summary>
    /// Provides states for the <see cref="RibbonGroupBox"/>.
    /// </summary>
    public enum RibbonGroupBoxState
    {
        /// <summary>
        /// Used when the maximum space is available.
        /// </summary>
        Large,

        /// <summary>
        /// Used when some space is available but not the maximum space available.
        /// </summary>
        Middle,

        /// <summary>
        /// Used when there is not enough space.
        /// </summary>
        Small,

        /// <summary>
        /// The group is collapsed.
        /// </summary>
        Collapsed,

        /// <summary>
        /// The group is shown in the quick access toolbar.
        /// </summary>
        QuickAccess
    }
}
