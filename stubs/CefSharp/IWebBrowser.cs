// Stand-in for CefSharp: the browser, frame and event types the library uses. No engine runs
// behind them.
using System;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }

        void Load(string url);

        IDownloadHandler DownloadHandler { get; set; }
        IKeyboardHandler KeyboardHandler { get; set; }
        IContextMenuHandler MenuHandler { get; set; }
        IRequestHandler RequestHandler { get; set; }
        IDragHandler DragHandler { get; set; }

        event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;
        event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        bool CanExecuteJavascriptInMainFrame { get; }

        Task<JavascriptResponse> EvaluateScriptAsync(string script);

        JavascriptObjectRepository JavascriptObjectRepository { get; }

        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        bool IsDisposed { get; }
        IFrame MainFrame { get; }

        IBrowserHost GetHost();
        void Reload(bool ignoreCache);
        void CloseBrowser(bool forceClose);
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
    }

    public interface IBrowserHost
    {
        void ShowDevTools();
        void CloseDevTools();
        void SendKeyEvent(int message, int wParam, int lParam);
    }

    public interface IFrame
    {
        bool IsMain { get; }
        bool IsDisposed { get; }
        string Url { get; }
    }

    /// <summary>
    /// Only Success and Result are carried here, whereas CefSharp's response also carries a Message
    /// with the error text.
    /// </summary>
    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public object Result { get; set; }
    }

    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public object Message { get; set; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public IBrowser Browser { get; set; }
        public IFrame Frame { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public IBrowser Browser { get; set; }
        public IFrame Frame { get; set; }
        public int HttpStatusCode { get; set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public IBrowser Browser { get; set; }
        public bool IsLoading { get; set; }
    }
}
