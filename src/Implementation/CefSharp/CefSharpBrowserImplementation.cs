/*
 * Builds the CefSharp WPF browser for a WebBrowserControl. It assigns the browser to m_cefBrowser
 * first, because the shared base setup attaches its handlers through that field. It then adds
 * input handlers, runs the base CreateControl and places the browser in the parent's main panel.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    using Controls;
    using global::CefSharp;
    using global::CefSharp.Wpf;
    using System.Windows.Input;

    class CefSharpBrowserImplementation : CefSharpBrowserImplementationBase
    {
        const int WM_CHAR = 0x0102;

        public override void CreateControl(WebBrowserControl parent)
        {
            ChromiumWebBrowser webBrowser = new ChromiumWebBrowser();
            m_cefBrowser = webBrowser;
            webBrowser.BrowserSettings = new BrowserSettings(false) { TextAreaResize = CefState.Enabled };
            // Each character of the WPF text input is sent to Chromium as its own WM_CHAR key
            // event. Marking the WPF event handled stops WPF from passing the same text on again.
            // For example, "ab" becomes two events, 'a' then 'b'.
            webBrowser.PreviewTextInput += (s, e) => {
                ChromiumWebBrowser browser = (ChromiumWebBrowser)s;
                if (null != browser) {
                    string str = e.Text;
                    for (int i = 0; i < str.Length; i++) {
                        char c = str[i];
                        browser.GetBrowser().GetHost().SendKeyEvent(WM_CHAR, c, 0);
                    }
                    e.Handled = true;
                }
            };

            // Disable zoom control
            if (parent.Settings.DisableMouseWheelZoom)
            {
                // https://stackoverflow.com/a/37419845
                webBrowser.PreviewMouseWheel += (s, e) => {
                    // Only a wheel turn made while either Ctrl key is held is swallowed. This
                    // stops Ctrl+wheel zooming, while plain scrolling still reaches the page.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        e.Handled = true;
                    }
                };
            }

            // The base call sets m_parent, so the panel insertion below has to come after it.
            base.CreateControl(parent);

            m_parent.m_mainPanel.Children.Add(webBrowser);


        }
    }
}
