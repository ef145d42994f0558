/*
 * Exposes a COM-visible object whose element-action reports become DomElementEvent routed events
 * on the WebBrowserControl it was built with.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;


namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AutomationHost
    {
        WebBrowserControl m_control;

        public AutomationHost(WebBrowserControl control)
        {
            m_control = control;
        }

        public void reportElementAction(string action, string elementXPath, string data)
        {
            // Invoke is synchronous on the control's dispatcher, so the caller waits while the
            // flag is checked and the event is raised.
            m_control.Dispatcher.Invoke(() =>
            {
                if (m_control.EnableDomElementEvents)
                {
                    m_control.RaiseEvent(new DomElementEventEventArgs(action, elementXPath, data));
                }
            });
        }
    }
}
