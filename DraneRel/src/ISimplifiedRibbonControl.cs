namespace DraneRel
{
    using DraneRel.Data;

    /// <summary>
    /// Defines the method and properties of ribbon element elements which can be in a simplified state.
    /// </summary>
    public interface ISimplifiedRibbonControl : ISimplifiedStateControl
    {
        /// <summary>
        /// Gets or sets the Ribbon control size for display while simplified.
        /// </summary>
        RibbonControlSizeDefinition SimplifiedSizeDefinition { get; set; }

        /// <summary>
        /// Gets a value indicating whether the ribbon has been simplified.
        /// </summary>
        bool IsSimplified { get; }
    }
}
