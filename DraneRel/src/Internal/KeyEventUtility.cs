/*
 * Turns a WPF Key into the text it would type under the current keyboard state.
 */
using System;
using System.Text;
using System.Windows.Input;
using DraneRel.Utils;

namespace DraneRel.Internal
{
    internal static class KeyEventUtility
    {
        // https://stackoverflow.com/questions/10296643/capture-alt-key-with-user32-dll-in-c-sharp
        public static string GetStringFromKey(Key key)
        {
            const int NumberOfKeyboardBytes = 256;

            // keyboard state (output)
            byte[] keyboardBytes = new byte[NumberOfKeyboardBytes];
            // GetKeyboardState fills one byte for each of the 256 virtual keys, so modifiers such
            // as Shift change the result.
            if (!NativeMethods.GetKeyboardState(keyboardBytes))
            {
                // failed to get the keyboard state
                return null;
            }

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);

            // The key is converted from a WPF Key to a Win32 virtual key, and then to a scan code,
            // because ToUnicodeEx needs both.
            uint uiScanCode = NativeMethods.MapVirtualKeyEx((uint)virtualKey, NativeMethods.MapVirtualKeyMapTypes.MAPVK_VK_TO_VSC, IntPtr.Zero);

            // output string
            StringBuilder s = new StringBuilder(NumberOfKeyboardBytes);
            int result = NativeMethods.ToUnicodeEx((uint)virtualKey, uiScanCode, keyboardBytes, s, NumberOfKeyboardBytes, 1, IntPtr.Zero);
            // Only a result of exactly one character returns text. Dead keys (-1), no translation
            // (0) and results of two or more characters all give null.
            if ((result >= -1) && (result <= 1))
            {
                // -1 = dead key
                // 0 = no translation available
                return result == 1 ? s.ToString() : null;
            }

            return null;
        }
    }
}
