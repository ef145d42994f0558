using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using CefSharp;

namespace WebOnDesktop.Tests
{
    /// <summary>
    /// The browser that the engine hands to the handlers; it records the reloads asked of it.
    /// </summary>
    class FakeBrowser : IBrowser
    {
        public List<string> Calls { get; } = new List<string>();

        public bool IsDisposed => false;
        public IFrame MainFrame => null;

        public IBrowserHost GetHost() => null;
        public void Reload(bool ignoreCache) => Calls.Add($"Reload({ignoreCache})");
        public void CloseBrowser(bool forceClose) { }
        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => Task.FromResult<JavascriptResponse>(null);
    }

    /// <summary>
    /// The browser control whose main frame is not yet ready for script.
    /// </summary>
    class FakeWebBrowser : IWebBrowser
    {
        public string Address => null;
        public void Load(string url) { }
        public IDownloadHandler DownloadHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
#pragma warning disable CS0067
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
#pragma warning restore CS0067
        public bool CanExecuteJavascriptInMainFrame => false;
        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => throw new InvalidOperationException();
        public JavascriptObjectRepository JavascriptObjectRepository => null;
        public IBrowser GetBrowser() => null;
    }

    /// <summary>
    /// The request that the engine hands to the handlers.
    /// </summary>
    class FakeRequest : IRequest
    {
        public string Url { get; set; }
        public string Method { get; set; }
        public NameValueCollection Headers { get; set; }
        public PostData PostData { get; set; }
    }
}
