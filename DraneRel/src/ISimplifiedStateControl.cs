namespace DraneRel
{
    /// <summary>
    /// Defines the method and properties of ribbon element elements which can be in a simplified state.
    /// </summary>
    public interface ISimplifiedStateControl
    {
        /// <summary>
        /// Updates the simplified state.
        /// </summary>
        /// <param name="isSimplified">A value indicating whether the ribbon has to be simplified.</param>
        void UpdateSimplifiedState(bool isSimplified);
    }
}
