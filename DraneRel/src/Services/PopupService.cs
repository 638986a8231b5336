namespace DraneRel.Services
{
    using Controls;
    using Tools;
    using System.Windows;

    /// <summary>
    /// Defines the mode used when dismissing a popup.
    /// </summary>
    public enum DismissPopupMode
    {
        /// <summary>
        /// Popup are always dismissed when the defined criteria are met.
        /// </summary>
        Always,

        /// <summary>
        /// Popup are dismissed unless the mouse is over.
        /// </summary>
        MouseNotOver
    }

    /// <summary>
    /// Defines reason used when dismissing a popup.
    /// </summary>
    public enum DismissPopupReason
    {
        /// <summary>
        /// Undefined reason.
        /// </summary>
        Undefined,

        /// <summary>
        /// The application window losted the focus.
        /// </summary>
        ApplicationLostFocus,

        /// <summary>
        /// The user is viewing the keytips.
        /// </summary>
        ShowingKeyTips
    }
}
