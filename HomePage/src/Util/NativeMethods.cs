using System;
using System.Runtime.InteropServices;
using System.Text;

namespace HomePage.Util
{
    internal static class NativeMethods
    {
        /// <summary>
        /// The native main program that hosts the home page (the App Paths entry RegeditOperation
        /// reads); it exports the licence type checks. Already loaded in its process, it is found
        /// by name; in any other host these calls fail with DllNotFoundException.
        /// </summary>
        private const string ProductDll = "quavotor64.exe";

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport(ProductDll)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsUserEnterprise64();

        [DllImport(ProductDll)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsSubscription64();

        [DllImport(ProductDll)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsMSESubscription64();
    }
}
