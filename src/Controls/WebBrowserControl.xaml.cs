using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autodesk.UI.Windows.WebOnDesktop.Implementation;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public enum BrowserImplementation
    {
        CefSharp,
        WebView2
    }

    /// <summary>
    /// Interaction logic for WebBrowserControl.xaml
    /// </summary>
    public partial class WebBrowserControl : UserControl
    {
        /// <summary>
        /// Gets or sets the web browser implementation used.
        /// Either CefSharp or WebView2 (the default).
        /// </summary>
        public static BrowserImplementation Implementation { get; set; } = BrowserImplementation.WebView2;

        /// <summary>
        /// Profile folder name used when ProfileName is null.
        /// </summary>
        private readonly string defaultProfileName = "WebBrowserControl";
        private IBrowserImplementation m_implementation;
        public WebBrowserControlSettings Settings { get; }

        public WebBrowserControl() : this(new WebBrowserControlSettings())
        {
        }

        /// <summary>
        /// User agent string to be supplied to all requests.
        /// To be set before the browser is created, changing it afterwards has no effect.
        /// </summary>
        public string UserAgent { get; set; } = "";


        /// <summary>
        /// Additional browser argument to be supplied when the browser is created.
        /// To be set before the browser is created, changing it afterwards has no effect.
        /// </summary>
        public string AdditionalBrowserArguments { get; set; } = "";
 
        /// <summary>
        /// Indicates whether the automation hook for raising element events is enabled.
        /// </summary>
        public bool EnableDomElementEvents { get; set; } = true;

        /// <summary>
        /// The engine is chosen and its control built right here, so Implementation and Settings
        /// must already be set.
        /// </summary>
        public WebBrowserControl(WebBrowserControlSettings settings)
        {
            InitializeComponent();
            Settings = settings;
            if (Implementation == BrowserImplementation.CefSharp)
            {
                m_implementation = GetCefSharpImplementation(Settings.UseHwndHostCefSharp);
            }
            else
            {
                m_implementation = new Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2.WebView2BrowserImplementation();
            }
            m_implementation.CreateControl(this);
        }

        #region Public API

        public string Address
        {
            get => m_implementation.Address;
            set => m_implementation.Address = value;
        }

        /// <summary>
        /// Error page address to navigate the browser to when the one given 
        /// by Address could not be reached or did not exist.
        /// </summary>
        public string ErrorPageAddress
        {
            get => m_implementation.ErrorPageAddress;
            set => m_implementation.ErrorPageAddress = value;
        }

        /// <summary>
        /// Path where user data like cache or cookies are stored.
        /// This needs to be set before the browser is created and it can no 
        /// longer be changed afterwards.
        /// </summary>
        public static string UserDataFolderRoot { get; set; }

        /// <summary>
        /// Web browser profile name to share cookies, login infos within webpages
        /// </summary>
        public string ProfileName { get; set; }

        public Task<string> ExecuteJavascript(string script)
        {
            return m_implementation.ExecuteJavascript(script);
        }

        public void PostWebMessage(string message)
        {
            m_implementation.PostWebMessage(message);
        }

        /// <summary>
        /// Static; the CefSharp context menu offers reload and DevTools items only when this is
        /// enabled.
        /// </summary>
        public static bool EnableDevTools { get; set; }

        public void CloseBrowser(bool forceClose) => m_implementation.CloseBrowser(forceClose);

        #endregion

        #region Events

        public event EventHandler<RegisterHostObjectsEventArgs> RegisterHostObjects;

        internal void RaiseRegisterHostObjects(RegisterHostObjectsEventArgs args) => RegisterHostObjects?.Invoke(this, args);

        public event EventHandler<CustomizeRequestEventArgs> CustomizeRequest;

        internal void RaiseCustomizeRequest(CustomizeRequestEventArgs args) => CustomizeRequest?.Invoke(this, args);

        public event EventHandler<DownloadStartingEventArgs> DownloadStarting;

        internal void RaiseDownloadStarting(DownloadStartingEventArgs args) => DownloadStarting?.Invoke(this, args);

        public event EventHandler<DownloadFinishedEventArgs> DownloadFinished;

        internal void RaiseDownloadFinished(DownloadFinishedEventArgs args) => DownloadFinished?.Invoke(this, args);

        public event EventHandler<NewWindowRequestedEventArgs> NewWindowRequested;

        internal void RaiseNewWindowRequested(NewWindowRequestedEventArgs args) => NewWindowRequested?.Invoke(this, args);

        public event EventHandler<NavigationStartingEventArgs> NavigationStarting;

        internal void RaiseNavigationStarting(NavigationStartingEventArgs args) => NavigationStarting?.Invoke(this, args);


        public event EventHandler<NavigationCompletedEventArgs> NavigationCompleted;


        internal void RaiseNavigationCompleted(NavigationCompletedEventArgs args) => NavigationCompleted?.Invoke(this, args);

        public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;

        internal void RaiseContextMenuRequested(ContextMenuRequestedEventArgs args) => ContextMenuRequested?.Invoke(this, args);

        public event EventHandler<WebMessageReceivedEventArgs> WebMessageReceived;

        internal void RaiseWebMessageReceived(WebMessageReceivedEventArgs args) => WebMessageReceived?.Invoke(this, args);

        public event EventHandler<DragEnterEventArgs> OnDragEntered;

        internal void RaiseOnDragEnter(DragEnterEventArgs args) => OnDragEntered?.Invoke(this, args);

        public event RoutedEventHandler DomElementEvent
        {
            add { AddHandler(DomElementEventEvent, value); }
            remove { RemoveHandler(DomElementEventEvent, value); }
        }
        /// <summary>
        /// Bubble strategy lets ancestor elements handle DOM element events coming from this
        /// control.
        /// </summary>
        public static readonly RoutedEvent DomElementEventEvent = EventManager.RegisterRoutedEvent("DomElementEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WebBrowserControl));

        /// <summary>
        /// Root and profile name fall back to defaults separately; for example, a null root for
        /// process "App" gives LocalApplicationData\App\WebBrowserControl.
        /// </summary>
        internal string GetUserFolderPath()
        {
            var rootPath = UserDataFolderRoot ?? GetDefaultUserDataRoot();
            var profileName = ProfileName ?? defaultProfileName;
            return $"{rootPath}\\{profileName}";
        }

        #region Element automation behavior

        /// <summary>
        /// Send a raised element event from host to browser.
        /// </summary>
        /// <param name="type">Type of element event.</param>
        /// <param name="elementXPath">xPath for the relevant element.</param>
        /// <param name="data">Event data</param>
        /// <returns>Task with the result of the element action.</returns>
        public Task<string> SendElementEvent(string type, string elementXPath, string data)
        {
            // Each argument goes inside a single-quoted JavaScript string, so it is escaped first;
            // the page must define window.__automationHooks.
            return ExecuteJavascript($"window.__automationHooks.sendEventToElement('{EscapeJavascriptString(type)}', '{EscapeJavascriptString(elementXPath)}', '{EscapeJavascriptString(data)}');");
        }

        #endregion

        #endregion

        #region Private Methods

        private string GetDefaultUserDataRoot()
        {
            var processName = Process.GetCurrentProcess().ProcessName;
            var localAppDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            return $"{localAppDataDir}\\{processName}";
        }


        private IBrowserImplementation GetCefSharpImplementation(bool useHwndHostCefSharp)
        {
            if (useHwndHostCefSharp)
            {
                return new Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp.HwndHostCefSharpBrowserImplementation();
            }
            else
            {
                return new Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp.CefSharpBrowserImplementation();
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the added escapes are not escaped
        /// again; a null value stays null.
        /// </summary>
        private static string EscapeJavascriptString(string value)
        {
            if (value == null)
                return null;
            // For example, it's becomes it\'s, and a line break becomes \n.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        #endregion
    }
}
