using System.Windows;

namespace DormeTix
{
    /// <summary>
    /// The WPF application of the work thread. The dialogs run their own message loops, so it is
    /// never run; it only has to exist before the first window.
    /// </summary>
    internal class App : Application
    {
        public static void InitApp()
        {
            if (Current == null)
            {
                new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
        }
    }
}
