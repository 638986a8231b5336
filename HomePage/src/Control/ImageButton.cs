using System.Windows.Controls;

namespace HomePage.Control
{
    /// <summary>
    /// The home page's flat button (title bar, left list, about page). Its look comes from the
    /// theme; it acts as a plain Button.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
