namespace DraneRel.Enumerations
{
    /// <summary>
    /// Provides values indicating the size of an icon.
    /// </summary>
    public enum IconSize
    {
        /// <summary>
        /// Size is 16x16.
        /// </summary>
        Small = 0,

        /// <summary>
        /// Size is 24x24.
        /// </summary>
        Medium = 1,

        /// <summary>
        /// Size is 32x32.
        /// </summary>
        Large = 2,

        /// <summary>
        /// Size is specified by the developer.
        /// </summary>
        Custom = 3
    }
}
