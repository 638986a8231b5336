namespace DraneRel.Controls
{
    using System.Windows;

    /// <summary>
    /// Defines features of a component providing content for QuickAccessToolBar.
    /// </summary>
    public interface IQuickAccessItemProvider
    {
        #region Methods

        /// <summary>
        /// Creates a new instance of the item that can be added in the QAT.
        /// </summary>
        FrameworkElement CreateQuickAccessItem();

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating if this element can be added in the QAT.
        /// </summary>
        bool CanAddToQuickAccessToolBar { get; set; }

        #endregion Properties
    }
}
