namespace DraneRel.Extensibility
{
    using System.Collections.Generic;
    using Data;

    /// <summary>
    /// Provides member for a control that needs to send <see cref="KeyTipInformation"/> to the <see cref="RibbonKeyManager"/>.
    /// </summary>
    public interface IKeyTipInformationProvider
    {
        /// <summary>
        /// Gets the informations about each keyTip available for a control.
        /// </summary>
        /// <param name="hide">
        /// True if the informations are used to hide the keytips.
        /// This property must be the same as the one used in IsVisibilityManagedCallback.
        /// </param>
        /// <returns>The collection of keytips informations.</returns>
        IEnumerable<KeyTipInformation> GetKeyTipInformations(bool hide);
    }
}
