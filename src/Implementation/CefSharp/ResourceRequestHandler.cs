/*
 * Rewrites each outgoing request with the headers, method and optional post data taken from the
 * CustomizeRequestEventArgs given at construction. One instance applies the same values to every
 * request it is asked about. Every other hook keeps the default behaviour: no cookie filter,
 * resource handler or response filter, no redirect change, and no restart on response.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using CefSharp;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class ResourceRequestHandler : IResourceRequestHandler
    {
        CustomizeRequestEventArgs m_customizeArgs;

        public ResourceRequestHandler(CustomizeRequestEventArgs args)
        {
            m_customizeArgs = args;
        }

        public void Dispose()
        {
        }

        public ICookieAccessFilter GetCookieAccessFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            return null;
        }
        public IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            return null;
        }
        public IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return null;
        }
        public CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            // A null request is let through unchanged.
            if (request == null)
                return CefReturnValue.Continue;

            // The header collection is replaced as a whole rather than merged, so headers the
            // request already carried are dropped.
            request.Headers = m_customizeArgs.Headers;
            request.Method = m_customizeArgs.Method;
            // New post data is built only when the arguments supply some. Otherwise the request
            // keeps its existing body even though its method may have changed.
            if (m_customizeArgs.PostData != null)
            {
                request.PostData = new PostData();
                request.PostData.AddData(m_customizeArgs.PostData);
            }

            return CefReturnValue.Continue;
        }
        /// <summary>
        /// Returning true lets the operating system try to handle URLs whose scheme Chromium does
        /// not know.
        /// </summary>
        public bool OnProtocolExecution(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            return true;
        }
        public void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
        }
        public void OnResourceRedirect(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
        }
        /// <summary>
        /// Returning false leaves the response as it is and does not restart the request.
        /// </summary>
        public bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return false;
        }
    }
}
