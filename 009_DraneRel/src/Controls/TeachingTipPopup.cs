using System.Windows.Controls.Primitives;

namespace DraneRel.Controls
{
    /// <summary>
    /// A popup that points at one ribbon control and shows one teaching tip.
    /// </summary>
    public class TeachingTipPopup : Popup
    {
    }
}
