/*
 * Places a CefSharp browser built on WPF's HwndHost into the control. CreateControl stores it in
 * m_cefBrowser before the base setup runs, then adds it to the parent's main panel.
 */
using System.Collections.Concurrent;
using CefSharp;
using CefSharp.Wpf.HwndHost;
using System.Windows.Interop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class HwndHostCefSharpBrowserImplementation : CefSharpBrowserImplementationBase
    {
        public override void CreateControl(WebBrowserControl parent)
        {
            var cefBrowser = new HwndHostChromiumWebBrowser();
            m_cefBrowser = cefBrowser;
            base.CreateControl(parent);
            m_parent.m_mainPanel.Children.Add(cefBrowser);
        }
    }
}
