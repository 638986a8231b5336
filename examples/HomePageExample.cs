using System;
using System.Runtime.InteropServices;
using System.Threading;
using HomePage;
using HomePage.Util;

namespace Examples
{
    /// <summary>
    /// `examples homepage [trial|grace]`: does the native host's part for the home page
    /// (Windows only: WPF and the product's native module). On an STA thread it hands in a callback
    /// that prints what it is asked, then shows the home page over this console window with the
    /// trial banner (default) or the grace period banner of an unregistered copy, and prints the
    /// dialog result.
    /// </summary>
    internal static class HomePageExample
    {
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        public static int Run(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "trial";
            Exception error = null;
            var hostThread = new Thread(() =>
            {
                try
                {
                    ShowHomePage(mode);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            hostThread.SetApartmentState(ApartmentState.STA);
            hostThread.Start();
            hostThread.Join();
            if (error != null)
            {
                Console.Error.WriteLine("home page failed: " + error.Message);
                return 1;
            }
            return 0;
        }

        private static void ShowHomePage(string mode)
        {
            HomePageManager.Instance.Init(new PrintingCallback());
            bool grace = (mode == "grace");
            // nag index 0: the blue banner; 14 days left of the trial or grace period
            bool done = HomePageManager.Instance.ShowHomePage(GetConsoleWindow(), -1, 0, 14, false, grace);
            Console.WriteLine("ShowHomePage returned " + done + "; the page to open next time is " + (OrderType)HomePageManager.Instance.LastOrder);
        }

        /// <summary>
        /// The host's side: answers as an unregistered copy that no registration or sign-in changes,
        /// and prints each request.
        /// </summary>
        private sealed class PrintingCallback : IHomePageCallback
        {
            public bool AboutCommand(About about)
            {
                Console.WriteLine("host: about command " + about);
                // this host can't register the copy, so the trial banner stays
                return about == About.ShowRegister;
            }

            public string GetSpecificString(SpecificString specificString)
            {
                Console.WriteLine("host: string " + specificString);
                switch (specificString)
                {
                    case SpecificString.VersionInfo:
                        return "QuavoTor (example host)";
                    case SpecificString.LicenseStatus:
                        return "2";
                    default:
                        return string.Empty;
                }
            }

            public bool IsMultiUser()
            {
                Console.WriteLine("host: multi-user?");
                return false;
            }

            public void RocSignIn(IntPtr owner)
            {
                Console.WriteLine("host: sign in");
            }
        }
    }
}
