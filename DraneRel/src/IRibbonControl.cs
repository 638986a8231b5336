namespace DraneRel
{
    using System.Windows;
    using DraneRel.Data;
    using DraneRel.Enumerations;

    /// <summary>
    /// Defines the interface for a Ribbon control.
    /// </summary>
    /// <remarks>This interface allows any framework element to be used as a ribbon control.</remarks>
    public interface IRibbonControl : IHeaderedControl, IKeyTipedControl, ILogicalChildSupport
    {
        /// <summary>
        /// Gets or sets the size of the control.
        /// </summary>
        RibbonControlSize Size { get; set; }
        /// <summary>
        /// Size definition the control uses in the non-simplified layout; ISimplifiedRibbonControl
        /// keeps a separate one for the simplified layout.
        /// </summary>
        RibbonControlSizeDefinition SizeDefinition { get; set; }
        /// <summary>
        /// Typed as object, so any icon representation can be assigned; the consumer decides how to
        /// render it.
        /// </summary>
        object Icon { get; set; }
    }
}
