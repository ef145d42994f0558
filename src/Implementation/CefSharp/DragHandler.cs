/*
 * CefSharp drag handler that passes the dragged file data to the host control, which decides
 * whether the drag may go on.
 */
using System.Collections.Generic;
using CefSharp;
using CefSharp.Enums;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    public delegate void DragFilesStart(IList<string> files);

    public class DragHandler : IDragHandler
    {
        private WebBrowserControl m_control;

        public DragHandler(WebBrowserControl control)
        {
            m_control = control;
        }

        public bool OnDragEnter(IWebBrowser chromiumWebBrowser, IBrowser browser, IDragData dragData, DragOperationsMask mask)
        {
            // Cancel starts true, so drags are refused unless a handler clears it; CEF cancels the
            // drag when the returned value is true.
            var e = new DragEnterEventArgs()
            {
                FileNames = dragData.FileNames,
                IsFile = dragData.IsFile,
                Cancel = true
            };
            m_control.RaiseOnDragEnter(e);

            return e.Cancel;
        }

        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions)
        {
        }
    }
}
