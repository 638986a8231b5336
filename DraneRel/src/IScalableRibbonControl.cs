namespace DraneRel
{
    using System;

    /// <summary>
    /// Provides members for ribbon controls that can be resized by user actions, typically the combination of CTL + mouse wheel.
    /// </summary>
    public interface IScalableRibbonControl
    {
        /// <summary>
        /// Resets the scale for this control to the starting value.
        /// </summary>
        void ResetScale();

        /// <summary>
        /// Increases the scale for this control.
        /// </summary>
        void Enlarge();

        /// <summary>
        /// Decreases the scale for this control.
        /// </summary>
        void Reduce();

        /// <summary>
        /// Occurs when the scale has been changed.
        /// </summary>
        event EventHandler Scaled;
    }
}
