/*
 * CefSharp keyboard handler that intercepts F5 before the page sees it and reloads the browser,
 * passing every other key on.
 */
using CefSharp;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class KeyboardHandler : IKeyboardHandler
    {
        bool IKeyboardHandler.OnKeyEvent(
            IWebBrowser browserControl,
            IBrowser browser,
            KeyType type,
            int windowsKeyCode,
            int nativeKeyCode,
            CefEventFlags modifiers,
            bool isSystemKey)
        {
            // False lets CEF process the key normally.
            return false;
        }

        /// <summary>
        /// F5 reloads the page on its raw key-down alone, so one key press reloads only once.
        /// </summary>
        bool IKeyboardHandler.OnPreKeyEvent(
            IWebBrowser browserControl,
            IBrowser browser,
            KeyType type,
            int windowsKeyCode,
            int nativeKeyCode,
            CefEventFlags modifiers,
            bool isSystemKey,
            ref bool isKeyboardShortcut)
        {
            // 0x74 is the Windows virtual-key code for F5.
            const int F5 = 0x74;
            if (windowsKeyCode == F5 && type == KeyType.RawKeyDown)
            {
                if (browser != null)
                {
                    browser.Reload(false);
                }
                // True consumes the key even when browser is null, so F5 never reaches the page;
                // Reload(false) keeps using the cache.
                return true;
            }
            return false;
        }
    }
}
