using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using DraneRel;
using DraneRelBase;

namespace Examples
{
    /// <summary>
    /// `examples ribbon`: the native host's part for DraneRel, played by a small WPF window
    /// (Windows only). It hands RibbonManager a callback that prints every call, puts the ribbon in
    /// the window, pushes a little state (app modes, a label, the filter gallery) and saves the
    /// ribbon's state when the window closes.
    /// </summary>
    internal static class RibbonExample
    {
        public static int Run(string[] args)
        {
            // WPF needs a single-threaded apartment; the WPF types stay inside RibbonHost.
            var thread = new Thread(RibbonHost.Show);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return 0;
        }

        private static class RibbonHost
        {
            public static void Show()
            {
                var log = new TextBlock { Margin = new Thickness(8), Text = "Ribbon commands are printed on the console." };
                var window = new Window { Title = "examples ribbon", Width = 1100, Height = 420, Content = log };
                IntPtr handle = new WindowInteropHelper(window).EnsureHandle();

                RibbonManager manager = RibbonManager.Instance;
                manager.Init(new PrintingCallback(() => log.Margin = new Thickness(8, 8 + manager.RibbonHeight / DpiScale(window), 8, 8)));
                manager.CreateRibbon(handle, (int)(window.Width * DpiScale(window)));
                manager.LoadRibbonState();
                manager.AddAppMode(AppMode.BASE | AppMode.UNREG | AppMode.HOMEPAGE_DISCOVER);
                manager.UpdateRibbonTitle("example.zip");
                manager.SetLabel(RibbonCmdId.RIB_QUICK_UNZIP, "Unzip to example");
                manager.InitGallery(new CmdGalleryDef
                {
                    galleryId = GalleryId.Filters,
                    categories = new List<GalleryCategoryDef> { new GalleryCategoryDef { categoryId = 1, label = "Recent filters" } },
                    commands = new List<GalleryCmdDef>
                    {
                        new GalleryCmdDef { cmdId = RibbonCmdId.RIB_FILTER_MRU0, categoryId = 1, label = "*.txt" },
                        new GalleryCmdDef { cmdId = RibbonCmdId.RIB_FILTER_MRU1, categoryId = 1, label = "*.jpg;*.png" },
                    }
                });

                window.SizeChanged += (s, e) => manager.SetRibbonWidth((int)(window.ActualWidth * DpiScale(window)));
                window.Closing += (s, e) => manager.SaveRibbonState();
                window.Closed += (s, e) => Dispatcher.CurrentDispatcher.InvokeShutdown();
                window.Show();
                // The native host pumps its own messages; here the dispatcher does.
                Dispatcher.Run();
            }

            private static double DpiScale(Window window)
            {
                var source = PresentationSource.FromVisual(window);
                return source == null || source.CompositionTarget == null ? 1.0 : source.CompositionTarget.TransformToDevice.M11;
            }
        }

        /// <summary>
        /// The host's side of IRibbonCallback: prints what it is asked and answers with an example
        /// user once signed in.
        /// </summary>
        private sealed class PrintingCallback : IRibbonCallback
        {
            private readonly Action _resized;
            private bool _signedIn;

            public PrintingCallback(Action resized)
            {
                _resized = resized;
            }

            public void AppMenuCommand(RibbonCmdId cmdId) => Console.WriteLine("AppMenuCommand " + cmdId);
            public void UnzipTabCommand(RibbonCmdId cmdId) => Console.WriteLine("UnzipTabCommand " + cmdId);
            public void ZipTabCommand(RibbonCmdId cmdId) => Console.WriteLine("ZipTabCommand " + cmdId);
            public void ManageTabCommand(RibbonCmdId cmdId) => Console.WriteLine("ManageTabCommand " + cmdId);
            public void BackupTabCommand(RibbonCmdId cmdId) => Console.WriteLine("BackupTabCommand " + cmdId);
            public void ToolsTabCommand(RibbonCmdId cmdId) => Console.WriteLine("ToolsTabCommand " + cmdId);
            public void ViewTabCommand(RibbonCmdId cmdId) => Console.WriteLine("ViewTabCommand " + cmdId);
            public void BuyNowTabCommand(RibbonCmdId cmdId) => Console.WriteLine("BuyNowTabCommand " + cmdId);
            public void RestoreTabCommand(RibbonCmdId cmdId) => Console.WriteLine("RestoreTabCommand " + cmdId);
            public void SearchTabCommand(RibbonCmdId cmdId) => Console.WriteLine("SearchTabCommand " + cmdId);
            public void PreviewTabCommand(RibbonCmdId cmdId) => Console.WriteLine("PreviewTabCommand " + cmdId);
            public void GalleryCommand(GalleryId galleryId, int cmdId) => Console.WriteLine("GalleryCommand " + galleryId + " " + (RibbonCmdId)cmdId);
            public void ShowHomePage(HomePageMode homePageMode) => Console.WriteLine("ShowHomePage " + homePageMode);

            public void RocSignIn(IntPtr parent)
            {
                Console.WriteLine("RocSignIn");
                _signedIn = true;
                RibbonManager.Instance.SetUserLoggedIn(true);
            }

            public void RocSignOut()
            {
                Console.WriteLine("RocSignOut");
                _signedIn = false;
                RibbonManager.Instance.SetUserLoggedIn(false);
            }

            public void RocGetUserEmail(out string email)
            {
                Console.WriteLine("RocGetUserEmail");
                email = _signedIn ? "user@example.com" : string.Empty;
            }

            public void RocGetUserName(out string name)
            {
                Console.WriteLine("RocGetUserName");
                name = _signedIn ? "Example User" : string.Empty;
            }

            public void GetQuavoTorSuite(out string suite)
            {
                Console.WriteLine("GetQuavoTorSuite");
                suite = _signedIn ? "Example suite" : string.Empty;
            }

            public void OnResized()
            {
                Console.WriteLine("OnResized " + RibbonManager.Instance.RibbonHeight);
                _resized();
            }

            public void SetRibbonShareButtonEnable(bool enable) => Console.WriteLine("SetRibbonShareButtonEnable " + enable);
        }
    }
}
