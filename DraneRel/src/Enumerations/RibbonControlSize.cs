namespace DraneRel.Enumerations
{
    /// <summary>
    /// Indicates a standard size available for a Ribbon control.
    /// </summary>
    public enum RibbonControlSize
    {
        /// <summary>
        /// The control is displayed with a large size.
        /// </summary>
        Large,

        /// <summary>
        /// The control is displayed with a medium size.
        /// </summary>
        Middle,

        /// <summary>
        /// The control is displayed with a small size.
        /// </summary>
        Small
    }
}
