using System;
using System.Windows;
using System.Windows.Input;
using DraneRel.Utils;

namespace DraneRel.Internal
{
    /// <summary>
    /// Remembers what held focus so it can be given back later. Holds a WPF element or, when WPF
    /// has no keyboard focus, a Win32 handle; never both.
    /// </summary>
    internal class FocusWrapper
    {
        private readonly IInputElement inputElement;
        private readonly IntPtr handle;

        private FocusWrapper(IInputElement inputElement)
        {
            this.inputElement = inputElement;
        }

        private FocusWrapper(IntPtr handle)
        {
            this.handle = handle;
        }

        public void Focus()
        {
            if (inputElement != null)
            {
                inputElement.Focus();
                return;
            }

            if (handle != IntPtr.Zero)
            {
                NativeMethods.SetFocus(handle);
            }
        }

        /// <summary>
        /// Returns null when neither WPF nor Win32 reports focus, so callers must check before
        /// calling Focus.
        /// </summary>
        public static FocusWrapper GetWrapperForCurrentFocus()
        {
            if (Keyboard.FocusedElement != null)
            {
                // First try to see if we have WPF focus set.
                return new FocusWrapper(Keyboard.FocusedElement);
            }

            // No keyboard focus set, see if we can at least get a win32 handle.
            var handle = NativeMethods.GetFocus();
            if (handle != IntPtr.Zero)
            {
                return new FocusWrapper(handle);
            }

            // Failed to get either win32 handle or WPF focus.
            return null;
        }
    }
}
