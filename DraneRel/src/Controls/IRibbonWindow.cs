namespace DraneRel.Controls
{
    /// <summary>
    /// Defines members for a component that is or contains a <see cref="RibbonWindow"/>.
    /// </summary>
    public interface IRibbonWindow
    {
        #region Properties

        /// <summary>
        /// Gets the title bar of this object.
        /// </summary>
        RibbonTitleBar TitleBar { get; }

        #endregion Properties
    }
}
