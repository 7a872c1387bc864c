/*
 * Brings an existing top-level window to the front by looking it up by its exact title through
 * User32.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System;

namespace SharedRalviDor
{
    public static class WinAPI
    {
        [DllImport("User32.dll")]
        private static extern Int32 FindWindow(String ClassName, String WindowName);

        [DllImport("User32.dll")]
        private static extern IntPtr SetForegroundWindow(Int32 hWnd);

        public static void SetForegroundWindow(Window window)
        {
            // The Boolean result is discarded, so a caller can't tell whether a window was found.
            WinAPI.ExistWindow(window.Title);
        }

        public static Boolean ExistWindow(String Title)
        {
            // With a null class name, any window class matches on the title alone; 0 means no
            // window was found.
            Int32 iHandle = FindWindow(null, Title);
            if (iHandle != 0)
                SetForegroundWindow(iHandle);

            return iHandle != 0;
        }
    }
}
