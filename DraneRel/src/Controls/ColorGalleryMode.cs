namespace DraneRel.Controls
{
    /// <summary>
    /// Provides the modes supported by the <see cref="ColorGalleryControl"/>.
    /// </summary>
    public enum ColorGalleryMode
    {
        #region Modes

        /// <summary>
        /// Specifies the 8 default highlight colors.
        /// </summary>
        HighlightColors,

        /// <summary>
        /// Specifies the standard colors.
        /// </summary>
        StandardColors,

        /// <summary>
        /// Specified the theme colors.
        /// </summary>
        ThemeColors

        #endregion Modes
    }
}
