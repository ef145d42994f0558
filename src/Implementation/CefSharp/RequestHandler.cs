/*
 * CefSharp request handler that routes navigations and resource requests through the host
 * control's events. Each browse is offered to NavigationStarting unless its URL starts with an
 * allowed prefix, and each resource request is copied into a CustomizeRequestEventArgs so the host
 * can take it over. The auth, certificate, quota and client-certificate callbacks are disposed
 * unused and return false.
 */
using CefSharp;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class RequestHandler : IRequestHandler
    {
        private WebBrowserControl m_control;
        private List<string> m_allowedResourceUris = new List<string>{ "devtools:", "blob:" };

        public RequestHandler(WebBrowserControl control)
        {
            m_control = control;
        }

        bool IRequestHandler.GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            // Returning false without ever calling the callback cancels the authentication
            // request.
            callback.Dispose();
            return false;
        }

        bool IRequestHandler.OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            if (m_allowedResourceUris.Any(x => request.Url.StartsWith(x, System.StringComparison.OrdinalIgnoreCase)))
                return false;

            var args = new NavigationStartingEventArgs(request.Url);
            m_control.RaiseNavigationStarting(args);

            if (!args.Cancel)
            {
                return false; 
            }

            // Returning true to cancel the navigation request.
            return true; 
        }

        bool IRequestHandler.OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            // False with no Continue call cancels the request that hit the certificate error.
            callback.Dispose();
            return false;
        }

        bool IRequestHandler.OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return false;
        }

        bool IRequestHandler.OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
        {
            // The quota request is cancelled, since false is returned and the callback is never
            // used.
            callback.Dispose();
            return false;
        }

        void IRequestHandler.OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
        }

        void IRequestHandler.OnRenderViewReady(IWebBrowser browserControl, IBrowser browser)
        {
        }

        bool IRequestHandler.OnSelectClientCertificate(IWebBrowser browserControl, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            // No certificate is chosen here; the disposed callback is never called.
            callback.Dispose();
            return false;
        }

        void IRequestHandler.OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            // Returning null leaves CEF's default resource handling in place, as for unhandled
            // requests below.
            if (request == null)
                return null;

            var customizeArgs = new CustomizeRequestEventArgs(request.Url);
            customizeArgs.Method = request.Method;
            // Each key is copied once; a key with several values arrives as the collection's
            // comma-joined string.
            if (request.Headers != null)
            {
                foreach (var key in request.Headers.AllKeys)
                {
                    customizeArgs.Headers.Add(key, request.Headers[key]);
                }
            }
            m_control.RaiseCustomizeRequest(customizeArgs);

            // Honor the "handled" flag.
            if (customizeArgs.Handled)
                return new ResourceRequestHandler(customizeArgs);

            return null;
        }
    }
}
