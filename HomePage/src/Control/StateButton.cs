using System.Windows.Controls;

namespace HomePage.Control
{
    /// <summary>
    /// An app button of the all-apps page; the page shows it only while its app is available.
    /// </summary>
    public class StateButton : Button
    {
    }
}
