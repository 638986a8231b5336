using System;

namespace HomePage.Util
{
    /// <summary>
    /// Raised by the about page view model after an about action ran.
    /// </summary>
    public class AboutPageEventArgs : EventArgs
    {
        public AboutPageEventArgs(About aboutId)
        {
            AboutId = aboutId;
        }

        public About AboutId { get; private set; }
    }
}
