using System;
using HomePage.Util;

namespace HomePage
{
    /// <summary>
    /// Implemented by the native main program that hosts the home page and handed in through
    /// HomePageManager.Init.
    /// </summary>
    public interface IHomePageCallback
    {
        /// <summary>
        /// Runs an about page action in the host, or answers whether it applies (SupportUpdate,
        /// ShowRegister).
        /// </summary>
        bool AboutCommand(About about);

        /// <summary>
        /// Product and licence text only the host knows, such as the version or the licensee.
        /// </summary>
        string GetSpecificString(SpecificString specificString);

        bool IsMultiUser();

        /// <summary>
        /// Starts the account sign-in, owned by the given window.
        /// </summary>
        void RocSignIn(IntPtr owner);
    }
}
