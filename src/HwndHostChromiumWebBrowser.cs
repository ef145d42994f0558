/*
 * Subclasses the CefSharp HwndHost browser so that a native child window can be supplied before
 * the base class builds its window. When the base class's private "hwndHost" field is still empty,
 * it creates a visible "static" child window under the given parent and writes that handle into
 * the field by reflection. It then hands over to the base BuildWindowCore, which sees a non-zero
 * handle in that field.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.UI.Windows.WebOnDesktop
{
    class HwndHostChromiumWebBrowser : CefSharp.Wpf.HwndHost.ChromiumWebBrowser
    {
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;
        const int WS_CLIPCHILDREN = 0x02000000;
        /// <summary>
        /// Passed as the hMenu argument, which for a WS_CHILD window is taken as the child control
        /// identifier, not a menu.
        /// </summary>
        const int HOST_ID = 0x00000002;
        const int WM_ERASEBKGND = 20;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr CreateWindowEx(int dwExStyle,
              string lpszClassName,
              string lpszWindowName,
              int style,
              int x, int y,
              int width, int height,
              IntPtr hwndParent,
              IntPtr hMenu,
              IntPtr hInst,
              [MarshalAsAttribute(UnmanagedType.AsAny)] object pvParam);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hwnd, out RECT lpRect);

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // we cannot modify window handle in CefSharp HwndHost,
            // because after that you got an exception.
            // so we use reflection.
            var childWindowHandleField = typeof(HwndHostChromiumWebBrowser).BaseType.GetField("hwndHost",
                       BindingFlags.NonPublic |
                       BindingFlags.Instance);


            IntPtr childWindowHandle = (IntPtr)childWindowHandleField.GetValue(this);
            // A handle is created only on the first build while the field is zero. A later build
            // that finds a handle already stored reuses it.
            if (childWindowHandle == IntPtr.Zero)
            {
                // The predefined Win32 "static" class needs no class registration. The window is
                // given a fixed large size at the parent's origin, and WS_CLIPCHILDREN keeps it
                // from painting over its own children.
                IntPtr raw_window = CreateWindowEx(0, "static", "",
                                WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN,
                                0, 0, 7680, 4320, hwndParent.Handle, (IntPtr)HOST_ID, IntPtr.Zero, 0);

                childWindowHandleField.SetValue(this, raw_window);
            }

            return base.BuildWindowCore(hwndParent);
        }
    }
}
