namespace DraneRel.Extensibility
{
    using Enumerations;

    /// <summary>
    /// Provides member for a control which wants to be informed of a size change.
    /// </summary>
    public interface IRibbonSizeChangedSink
    {
        /// <summary>
        /// Method invoked when the Size for a control changed.
        /// </summary>
        /// <param name="previous">The previous size the component had.</param>
        /// <param name="current">The new size the component has.</param>
        void OnSizePropertyChanged(RibbonControlSize previous, RibbonControlSize current);
    }
}
