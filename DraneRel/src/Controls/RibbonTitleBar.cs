using System.Windows.Controls;

namespace DraneRel.Controls
{
    /// <summary>
    /// The title bar of a ribbon window: a header with items beside it.
    /// </summary>
    public class RibbonTitleBar : HeaderedItemsControl
    {
    }
}
