/*
 * Implements the browser interface with a WPF WebView2. CreateControl only stores the parent, and
 * the view is built when the parent is loaded. CreateWebView adds a WebView2 to the parent's main
 * panel, and InitWebView creates an environment using the parent's arguments and data folder. When
 * initialization completes, settings, handlers, host objects and scripts are installed, and
 * navigation to the stored address comes last. Address and ErrorPageAddress are only stored until
 * then, because NavigateToCurrentAddress does nothing without a ready CoreWebView2. A failed
 * setup, an unload or a WM_DESTROY disposes the view, and a browser process failure rebuilds it.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2
{
    using Controls;
    using Microsoft.Web.WebView2.Core;
    using Microsoft.Web.WebView2.Wpf;
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Interop;

    class WebView2BrowserImplementation : IBrowserImplementation
    {
        private WebBrowserControl m_parent;
        private WebView2 m_webView;

        private string m_address;
        private string m_errorPageAddress;
        /// <summary>
        /// Set by a failed navigation. While it is true, NavigateToCurrentAddress targets the error
        /// page and NavigationCompleted events are not reported. Only setting Address clears it.
        /// </summary>
        private bool m_inErrorState;

        public bool IsRuntimeAvailable
        {
            get
            {
                try
                {
                    // Passing null asks for the installed runtime. A missing runtime throws and
                    // yields false, and an empty version string also yields false.
                    return !String.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString(null));
                }
                catch (WebView2RuntimeNotFoundException)
                {
                    return false;
                }
            }
        }

        public void CreateControl(WebBrowserControl parent)
        {
            m_parent = parent;

            // Nothing is created before the first Loaded event. A later Loaded builds a new view
            // only if the previous one has been disposed.
            m_parent.Loaded += (s, e) => 
            {
                CreateWebView();
            };
        }

        public string Address 
        { 
            get => m_address;
            set
            {
                // The address is stored first. If the view is not ready yet, the navigation below
                // does nothing, and the address is used when initialization finishes.
                m_address = value;
                m_inErrorState = false;
                NavigateToCurrentAddress();
            }
        }

        public string ErrorPageAddress
        {
            get => m_errorPageAddress;
            set
            {
                m_errorPageAddress = value;
                // When an error is already shown, the new error page is navigated to at once.
                if (m_inErrorState)
                {
                    NavigateToCurrentAddress();
                }
            }
        }

        public Task<string> ExecuteJavascript(string script)
        {
            // Unlike the CefSharp variant, this throws rather than returning null. WebView2
            // returns the result as JSON, so "1+1" gives "2" and "'a'" gives "\"a\"".
            if (!ValidateWebView())
            {
                throw new InvalidOperationException("Web browser not initialized.");
            }

            return m_webView.CoreWebView2.ExecuteScriptAsync(script);
        }

        public void PostWebMessage(string message)
        {
            if (!ValidateWebView())
            {
                throw new InvalidOperationException("Web browser not initialized.");
            }

            // The page receives the text as the string data of a message event on
            // window.chrome.webview.
            m_webView.CoreWebView2.PostWebMessageAsString(message);
        }

        private void CreateWebView()
        {
            // The null check makes repeated calls do nothing while a view exists.
            if (m_webView == null)
            {
                m_webView = new WebView2();
                m_parent.m_mainPanel.Children.Add(m_webView);

                InitWebView();
            }
        }

        private void DisposeWebView()
        {
            if (m_webView != null)
            {
                // The view is removed from the panel before disposal. The field is then cleared,
                // so CreateWebView can build a fresh one.
                m_parent.m_mainPanel.Children.Remove(m_webView);
                m_webView.Dispose();
                m_webView = null;
            }
        }

        private async void InitWebView()
        {
            bool success = true;

            // The handler is attached before EnsureCoreWebView2Async starts, so completion cannot
            // be missed. The setup order matters: host objects come before the compatibility
            // script, and navigation comes last, so the first page loads with every handler and
            // script in place.
            m_webView.CoreWebView2InitializationCompleted += (s, e) =>
            {
                if (!e.IsSuccess)
                {
                    success = false;
                    return;
                }

                try
                {
                    ApplyBrowserSettings();

                    SetupErrorHandlers();
                    SetupNavigationHandlers();
                    SetupDownloadHandlers();
                    SetupAutomation();

                    RegisterDotNetHostObjects();

                    SetupContextMenuHandler();
                    SetupCloseEventHandler();
                    SetupMessageHandlers();

                    SetupCefSharpCompatibility();

                    NavigateToCurrentAddress();
                }
                catch (Exception)
                {
                    success = false;
                }
            };

            try
            {
                var options = new CoreWebView2EnvironmentOptions(
                       $"{m_parent.AdditionalBrowserArguments} --disable-features=msSmartScreenProtection",
                       null,
                       null,
                       false);
                // The parent's user folder becomes the WebView2 user data folder. Passing null as
                // the browser folder selects the installed runtime.
                string webviewDataFolder = m_parent.GetUserFolderPath();

                CoreWebView2Environment webView2Environment = await
                    CoreWebView2Environment.CreateAsync(null, webviewDataFolder, options);
                await m_webView.EnsureCoreWebView2Async(webView2Environment);
            }
            catch (Exception)
            {
                success = false;
            }


            // On failure the panel is left without a view until the parent is loaded again.
            if (!success)
            {
                DisposeWebView();
            }
        }

        private void SetupCloseEventHandler()
        {
            if (!ValidateWebView()) return;

            // Added once however often the web view is recreated.
            m_parent.Unloaded -= OnParentUnloaded;
            m_parent.Unloaded += OnParentUnloaded;
            // WM_DESTROY of the view's window disposes the view. Leaving handled false lets the
            // message still be processed normally.
            m_webView.MessageHook += (IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) => {
                const int WM_DESTROY = 0x0002;
                if (msg == WM_DESTROY)
                {
                    DisposeWebView();
                }
                handled = false;
                return IntPtr.Zero;
            };
        }

        private void OnParentUnloaded(object sender, RoutedEventArgs e)
        {
            DisposeWebView();
        }

        private void SetupContextMenuHandler()
        {
            if (!ValidateWebView()) return;

            // Listen for web2view Context Menu Requests
            m_webView.CoreWebView2.ContextMenuRequested += (s, e) =>
            {
                // The parent may mark the request handled. The menu is suppressed when the parent
                // handled it or when dev tools are disabled, so the default menu shows only when
                // dev tools are enabled and nobody handled the request.
                ContextMenuRequestedEventArgs eventArgs = new ContextMenuRequestedEventArgs();
                m_parent.RaiseContextMenuRequested(eventArgs);

                // Just disable the context menu all together
                if (eventArgs.Handled || !WebBrowserControl.EnableDevTools)
                {
                    e.Handled = true;
                }
            };
        }

        private async void SetupAutomation()
        {
            if (!ValidateWebView()) return;

            // The automation host object is added at once, and the automation script is registered
            // to run on every new document. The caller does not wait for that registration.
            m_webView.CoreWebView2.AddHostObjectToScript(
                "__automationClient", new AutomationHost(m_parent));

            string autoScript = ResourceUtils.LoadEmbededResource(
                "Autodesk.UI.Windows.WebOnDesktop.Controls.AutomationScript.js");
            await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(autoScript);
        }

        private void SetupErrorHandlers()
        {
            if (!ValidateWebView()) return;

            // Any kind of process failure triggers a rebuild. CreateWebView sees the cleared field
            // and initializes again, which ends by navigating to the current address, or to the
            // error page when in error state.
            m_webView.CoreWebView2.ProcessFailed += (s, e) =>
            {
                // Recreate the web view when the browser process is lost
                DisposeWebView();
                CreateWebView();
            };
        }

        private void SetupDownloadHandlers()
        {
            if (!ValidateWebView()) return;

            m_webView.CoreWebView2.DownloadStarting += (s, e) =>
            {
                DownloadStartingEventArgs eventArgs = new DownloadStartingEventArgs();
                // The proposed path is split for the parent, which may rename the file, move it or
                // cancel the download. For example, C:\Downloads\a.pdf becomes FileName a.pdf and
                // FolderName C:\Downloads, and a rename to b.pdf produces C:\Downloads\b.pdf.
                eventArgs.FileName = System.IO.Path.GetFileName(e.ResultFilePath);
                eventArgs.FolderName = System.IO.Path.GetDirectoryName(e.ResultFilePath);
                m_parent.RaiseDownloadStarting(eventArgs);

                e.Cancel = eventArgs.Cancel;
                e.ResultFilePath = System.IO.Path.Combine(eventArgs.FolderName, eventArgs.FileName);
                // Setting Handled hides WebView2's default download UI.
                e.Handled = true;

                // Raise finished event
                CoreWebView2DownloadOperation currentDownload = e.DownloadOperation;
                // Only the Completed state raises the finished event, so interrupted downloads
                // raise nothing. The name and folder come from the operation's final path.
                currentDownload.StateChanged += (o, x) =>
                {
                    if (currentDownload.State == CoreWebView2DownloadState.Completed)
                    {
                        string fileName = System.IO.Path.GetFileName(currentDownload.ResultFilePath);
                        string folder = System.IO.Path.GetDirectoryName(currentDownload.ResultFilePath);
                        DownloadFinishedEventArgs finishedEventArgs =
                            new DownloadFinishedEventArgs(fileName, folder);
                        m_parent.RaiseDownloadFinished(finishedEventArgs);
                    }
                };
            };
        }

        private void SetupNavigationHandlers()
        {
            if (!ValidateWebView()) return;

            m_webView.CoreWebView2.NavigationStarting += (s, e) =>
            {
                NavigationStartingEventArgs eventArgs =
                    new NavigationStartingEventArgs(e.Uri);
                m_parent.RaiseNavigationStarting(eventArgs);

                e.Cancel = eventArgs.Cancel;
            };

            m_webView.CoreWebView2.NavigationCompleted += (s, e) =>
            {
                // While in error state, completions are not reported, including the error page's
                // own.
                if (m_inErrorState)
                {
                    return;
                }

                // A navigation that the host cancelled, or that a newer one replaced, is no load error.
                if (!e.IsSuccess && e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled)
                {
                    // The flag is set before navigating, so the error page is chosen. The failed
                    // original navigation is still reported below with its success flag and
                    // status.
                    m_inErrorState = true;
                    NavigateToCurrentAddress();
                }

                NavigationCompletedEventArgs eventArgs =
                    new NavigationCompletedEventArgs(e.IsSuccess, e.HttpStatusCode);
                m_parent.RaiseNavigationCompleted(eventArgs);
            };

            m_webView.CoreWebView2.NewWindowRequested += (s, e) =>
            {
                NewWindowRequestedEventArgs eventArgs =
                    new NewWindowRequestedEventArgs(e.Uri);
                m_parent.RaiseNewWindowRequested(eventArgs);

                // When the parent does not handle it, WebView2 applies its default new-window
                // behaviour.
                e.Handled = eventArgs.Handled;
            };
        }

        private void RegisterDotNetHostObjects()
        {
            // Setup root object needed by Javascript
            if (!ValidateWebView()) return;

            // The parent is asked for host objects on each initialization, so a rebuilt view
            // registers them again.
            RegisterHostObjectsEventArgs args = new RegisterHostObjectsEventArgs();
            m_parent.RaiseRegisterHostObjects(args);

            if (args.HostObjects.Count > 0)
            {
                foreach(var host in args.HostObjects)
                {
                    m_webView.CoreWebView2.AddHostObjectToScript(host.Key, host.Value);
                }
            }
        }

        private void SetupMessageHandlers()
        {
            if (!ValidateWebView()) return;

            m_webView.WebMessageReceived += (s, e) =>
            {
                m_parent?.RaiseWebMessageReceived(
                    new WebMessageReceivedEventArgs(e?.TryGetWebMessageAsString()));
            };
        }

        private async void SetupCefSharpCompatibility()
        {
            // Note: This needs to be added after registering native host objects -
            // since in Core2 we'll check whether a host object exists before creating a legacy bound one.
            string cefSharpCompatibilityScript = ResourceUtils.LoadEmbededResource(
                "Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2.CefSharpCompatibilityScript.js");
            await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(cefSharpCompatibilityScript);
        }

        private void ApplyBrowserSettings()
        {
            if (!ValidateWebView()) return;

            // UI settings
            m_webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;

            m_webView.CoreWebView2.Settings.IsStatusBarEnabled = false;

            // PI-specific settings
            m_webView.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
            m_webView.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
            m_webView.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;

            // Disable zoom control
            m_webView.CoreWebView2.Settings.IsZoomControlEnabled = false;
            m_webView.CoreWebView2.Settings.IsPinchZoomEnabled = false;

            // Enable hosted objects for automation
            m_webView.CoreWebView2.Settings.AreHostObjectsAllowed = true;

            // Enable web messages
            m_webView.CoreWebView2.Settings.IsWebMessageEnabled = true;

            // Context menu and dev tools
            m_webView.CoreWebView2.Settings.AreDevToolsEnabled = WebBrowserControl.EnableDevTools;
            m_webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
            m_webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled =
                WebBrowserControl.EnableDevTools;

            // User agent
            m_webView.CoreWebView2.Settings.UserAgent = m_parent.UserAgent;
        }

        private void NavigateToCurrentAddress()
        {
            if (!ValidateWebView()) return;

            if (m_inErrorState)
            {
                if(String.IsNullOrEmpty(m_errorPageAddress))
                {
                    // With no error page address set, a short inline text page is shown instead.
                    m_webView.CoreWebView2.NavigateToString("Unable to load the requested page.");
                }
                else
                {
                    m_webView.CoreWebView2.Navigate(m_errorPageAddress);
                }
            }
            else
            {
                // An empty address causes no navigation.
                if (!String.IsNullOrEmpty(m_address))
                {
                    m_webView.CoreWebView2.Navigate(m_address);
                }
            }
        }

        private bool ValidateWebView()
        {
            // CoreWebView2 stays null until initialization completes, so every setup and
            // navigation method silently does nothing before then.
            return m_webView != null && m_webView.CoreWebView2 != null;
        }

        public void CloseBrowser(bool forceClose)
        {
            // Closing is not supported by this implementation, and any call throws.
            throw new NotSupportedException();
        }
    }
}
