namespace DraneRel.Controls
{
    /// <summary>
    /// Provides values about the resize mode of a <see cref="ContextMenu"/>.
    /// </summary>
    public enum ContextMenuResizeMode
    {
        /// <summary>
        /// Specifies that the <see cref="ContextMenu"/> can not be resized.
        /// </summary>
        None,

        /// <summary>
        /// Specifies that the <see cref="ContextMenu"/> can only be resized vertically.
        /// </summary>
        Vertical,

        /// <summary>
        /// Specifies that the <see cref="ContextMenu"/> can be resized vertically and horizontally.
        /// </summary>
        Both
    }
}
