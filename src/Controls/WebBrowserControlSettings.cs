/*
 * Creation options; UseHwndHostCefSharp is read when the control picks its CefSharp host.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class WebBrowserControlSettings
    {
	    public bool DisableMouseWheelZoom { get; set; } = true;
        public bool UseHwndHostCefSharp { get; set; }
	}
}
