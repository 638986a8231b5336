using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace DraneRel.Utils
{
    /// <summary>
    /// Centers a WPF window on the root window that contains the given native owner handle. It then
    /// keeps the window inside the working area of that owner's screen.
    /// </summary>
    public static class SetWindowStartupCenterExtension
    {
        public static void SetWindowStartupCenter(Window window, IntPtr owner)
        {
            var helper = new WindowInteropHelper(window);
            var ownerRootWindow = NativeMethods.GetAncestor(owner, NativeMethods.GetAncestorFlags.GetRoot);

            helper.Owner = ownerRootWindow;

            // The owner rectangle is read when this method is called, not later when the window is
            // shown.
            NativeMethods.GetWindowRect(ownerRootWindow, out var ownerRect);

            // Placement waits for SourceInitialized, because only then do the window handle and
            // the device-to-DIP transform exist.
            window.SourceInitialized += (s, e) =>
            {
                int ownerLeft = ownerRect.left;
                int ownerWidth = ownerRect.right - ownerRect.left;
                int ownerTop = ownerRect.top;
                int ownerHeight = ownerRect.bottom - ownerRect.top;

                var source = HwndSource.FromHwnd(helper.Handle);
                if (source == null)
                {
                    return;
                }
                // Owner and screen coordinates are in physical pixels. With 144 dpi (scale 1.5),
                // an owner at x = 150 px and 900 px wide becomes x = 100 and width = 600 DIPs, so
                // a 300-wide window gets Left = 100 + (600 - 300) / 2 = 250.
                var deviceMatrix = source.CompositionTarget.TransformFromDevice;
                // Need to account for dpi as we're getting the screen coords in physicals
                var deviceRight = deviceMatrix.Transform(new Point(ownerWidth, ownerHeight));
                var deviceLeft = deviceMatrix.Transform(new Point(ownerLeft, ownerTop));

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // center the window on the center of our owner's window rect
                window.Left = deviceLeft.X + (deviceRight.X - window.ActualWidth) / 2;
                window.Top = deviceLeft.Y + (deviceRight.Y - window.ActualHeight) / 2;

                // apply screen boundaries for small windows
                var rect = System.Windows.Forms.Screen.FromHandle(owner).WorkingArea;
                var deviceRect = deviceMatrix.Transform(new Point(rect.Left, rect.Top));
                var deviceRect2 = deviceMatrix.Transform(new Point(rect.Right, rect.Bottom));
                // The right and bottom edges are clamped first, then the left and top edges. So a
                // window larger than the working area is pinned to the top-left corner.
                if (window.Left + window.ActualWidth > deviceRect2.X)
                {
                    window.Left = deviceRect2.X - window.ActualWidth;
                }
                if (window.Top + window.ActualHeight > deviceRect2.Y)
                {
                    window.Top = deviceRect2.Y - window.ActualHeight;
                }
                if (window.Left < deviceRect.X)
                {
                    window.Left = deviceRect.X;
                }
                if (window.Top < deviceRect.Y)
                {
                    window.Top = deviceRect.Y;
                }
            };
        }
    }
}
