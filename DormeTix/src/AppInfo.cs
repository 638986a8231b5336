using System.Collections.Generic;

namespace DormeTix
{
    /// <summary>
    /// The app file on the update server (dipus_app_ctrl): the latest version, how many days a
    /// cached copy stays fresh for the lazy check, and the components that take part in updates.
    /// </summary>
    internal class AppInfo
    {
        public string appVersion = string.Empty;
        public int frequency;
        public List<Component> components = new List<Component>();
    }

    internal class Component
    {
        public string id;
    }
}
