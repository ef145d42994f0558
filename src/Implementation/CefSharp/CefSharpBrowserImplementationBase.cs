/*
 * Holds the CefSharp logic shared by the browser variants. Callers load pages through Address or
 * SetAdress, which clear the error state before loading. CreateControl needs m_cefBrowser already
 * set by the subclass, then attaches the download, keyboard, menu, request, drag, host-object and
 * navigation handlers. During a load, FrameLoadEnd records any non-200 main-frame status in
 * m_httpStatus. When loading stops, LoadingStateChanged decides success and moves to the parent's
 * dispatcher to raise NavigationCompleted, and on failure it loads the error page once. After
 * that, m_inErrorState silences both load handlers until the next SetAdress.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    using Controls;
    using global::CefSharp;
    using global::CefSharp.Wpf;
    using System;
    using System.Text.Json;
    using System.Threading.Tasks;

    abstract class CefSharpBrowserImplementationBase : IBrowserImplementation
    {
        protected WebBrowserControl m_parent;
        protected IWebBrowser m_cefBrowser;
        /// <summary>
        /// Set on the UI thread after a failed load. While it is true, both load handlers ignore
        /// events, so the error page's own loading is neither reported nor judged as a new failure.
        /// Only SetAdress clears it.
        /// </summary>
        bool m_inErrorState = false;
        /// <summary>
        /// Holds 200 or the last non-200 main-frame status seen since the last SetAdress. A later
        /// 200 never overwrites it.
        /// </summary>
        int m_httpStatus;

        private static readonly int HTTP_OK_CODE = 200;

        public bool IsRuntimeAvailable => true;

        public string Address 
        { 
            get => m_cefBrowser.Address;
            set => SetAdress(value);
        }

        /// <summary>
        /// Both the flag and the status are reset before Load. Otherwise a leftover error state
        /// would silence every event of the new navigation.
        /// </summary>
        public void SetAdress(string adress)
        {
            m_inErrorState = false;
            m_httpStatus = HTTP_OK_CODE;
            m_cefBrowser.Load(adress);
        }

        public string ErrorPageAddress { get; set; }

        public virtual void CreateControl(WebBrowserControl parent)
        {
            m_parent = parent;

            SetupHostObjects();
            m_cefBrowser.DownloadHandler = new DownloadHandler(m_parent);
            // Handler for special app keys
            m_cefBrowser.KeyboardHandler = new KeyboardHandler();

            m_cefBrowser.MenuHandler = new ContextMenuHandler(m_parent, WebBrowserControl.EnableDevTools);
            AddNavigationHandler();
            m_cefBrowser.RequestHandler = new RequestHandler(m_parent);
            m_cefBrowser.DragHandler = new DragHandler(m_parent);
            // The message object is turned into text with ToString, so a null message reaches the
            // parent as a null string.
            m_cefBrowser.JavascriptMessageReceived +=
            (s, e) =>
            {
                this.m_parent?.RaiseWebMessageReceived(
                        new WebMessageReceivedEventArgs(e?.Message?.ToString()));
            };
        }

        /// <summary>
        /// A completed null task is returned when the main frame cannot run script. Otherwise the
        /// result is null on a faulted task, a null response or a script failure, and in all other
        /// cases it is the ToString of the returned value. For example, "1+1" gives "2".
        /// </summary>
        public Task<string> ExecuteJavascript(string script)
        {
            if (!m_cefBrowser.CanExecuteJavascriptInMainFrame)
            {
                return Task.FromResult<string>(null);
            }

            return m_cefBrowser.EvaluateScriptAsync(script).
                ContinueWith(t =>
                {
                    if (t.IsFaulted || t.Result == null || !t.Result.Success)
                    {
                        return null;
                    }

                    return t.Result.Result?.ToString();
                });
        }

        public void PostWebMessage(string message)
        {
            // The message is serialized as a JSON string literal, so quotes and backslashes cannot
            // end the script early, and null is sent as an empty string. The returned task is
            // dropped, so a failure to dispatch is not reported.
            string script = "window.chrome.webview.dispatchEvent(new MessageEvent('message', { data:" + JsonSerializer.Serialize(message ?? string.Empty) + " }));";
            this.ExecuteJavascript(script);
        }

        protected void SetupHostObjects()
        {
            // Who knows! http://cefsharp.github.io/api/71.0.0/html/T_CefSharp_JavascriptBinding_BindingOptions.htm
            m_cefBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // Registration happens only when the page resolves the object name "Legacy". Each
            // time, the parent is asked afresh for its host objects, and these are registered
            // before "__automationClient", which is always added.
            m_cefBrowser.JavascriptObjectRepository.ResolveObject += (s, e) =>
            {
                if (e.ObjectName == "Legacy")
                {
                    RegisterHostObjectsEventArgs registerArgs = new RegisterHostObjectsEventArgs();
                    m_parent.RaiseRegisterHostObjects(registerArgs);

                    if (registerArgs.HostObjects.Count > 0)
                    {
                        foreach (var host in registerArgs.HostObjects)
                        {
                            e.ObjectRepository.Register(host.Key, host.Value, options: null);
                        }
                    }

                    // Register automation host by default
                    e.ObjectRepository.Register(
                        "__automationClient", new AutomationHost(m_parent), options: null);
                }
            };
        }

        protected void AddNavigationHandler()
        {
            // For main-frame loads only, two embedded scripts are read again and evaluated without
            // waiting for their results, in the order automation first, then the WebView2
            // compatibility script.
            m_cefBrowser.FrameLoadStart += (s, e) =>
            {
                if (e.Frame.IsMain)
                {
                    // setup automation client before navigation starts
                    string script = ResourceUtils.LoadEmbededResource(
                        "Autodesk.UI.Windows.WebOnDesktop.Controls.AutomationScript.js");
                    e.Browser.EvaluateScriptAsync(script);

                    string webview2CompatibilityScript = ResourceUtils.LoadEmbededResource(
                        "Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp.WebView2CompatibilityScript.js");
                    e.Browser.EvaluateScriptAsync(webview2CompatibilityScript);
                }
            };

            m_cefBrowser.FrameLoadEnd += (s, e) =>
            {
                // During the loading process FrameLoadEnd can be called twice 
                // and IsLoading set to false both time.
                // For this reason we use a flag to detect first call.
                // Also, keep track of HTTP status for final page.
                if (m_inErrorState)
                {
                    return;
                }

                // Loads of a disposed browser or frame, or of a parent with no dispatcher, are
                // dropped without touching the recorded status.
                if (e.Browser == null || e.Browser.IsDisposed)
                {
                    return;
                }

                if (e.Frame == null || e.Frame.IsDisposed)
                {
                    return;
                }

                if(m_parent.Dispatcher == null)
                {
                    return;
                }

                // Only non-200 main-frame statuses are stored. For example, a 404 followed by a
                // 200 within the same navigation still leaves 404, until SetAdress resets it.
                if (e.Frame.IsMain && e.HttpStatusCode != HTTP_OK_CODE)
                {
                    m_httpStatus = e.HttpStatusCode;
                }
            };

            // The outcome is decided only when IsLoading turns false. Success needs both a
            // main-frame URL free of "chrome-error" and a recorded status of 200. For example, a
            // page returning 404 leaves m_httpStatus at 404, so success is false. The error page
            // is then loaded and NavigationCompleted(false, 404) is raised.
            m_cefBrowser.LoadingStateChanged += (s, e) =>
            {
                if (m_parent.Dispatcher == null)
                {
                    return;
                }

                // During the loading process FrameLoadEnd can be called twice 
                // and IsLoading set to false both time.
                // For this reason we use a flag to detect first call.
                if (m_inErrorState)
                {
                    return;
                }

                if (e.Browser == null || e.Browser.IsDisposed)
                {
                    return;
                }

                if (e.IsLoading)
                    return;

                IFrame mainFrame = e.Browser.MainFrame;
                if (mainFrame == null || mainFrame.IsDisposed)
                {
                    return;
                }

                // The success flag is computed on the callback thread before dispatching.
                // m_httpStatus is read again inside the queued action.
                bool success = !mainFrame.Url.Contains("chrome-error") &&
                    m_httpStatus == HTTP_OK_CODE;

                // chromium callbacks are not running on the main dispatcher causing access
                // violations when is is running too long
                m_parent.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (!success)
                    {
                        // The flag is set before the error page load starts, so that load's own
                        // events are ignored. With no ErrorPageAddress, only the flag is set, and
                        // the failure is still reported below.
                        m_inErrorState = true;
                        if (!String.IsNullOrEmpty(ErrorPageAddress))
                        {
                            m_cefBrowser.Load(ErrorPageAddress);
                        }
                    }

                    m_parent.RaiseNavigationCompleted(
                            new NavigationCompletedEventArgs(success, m_httpStatus));
                }));
            };
        }

        /// <summary>
        /// Forwards the close request to the underlying CefSharp browser host, passing forceClose
        /// through.
        /// </summary>
        public void CloseBrowser(bool forceClose)
        {
            m_cefBrowser.GetBrowser().CloseBrowser(forceClose);
        }
    }
}
