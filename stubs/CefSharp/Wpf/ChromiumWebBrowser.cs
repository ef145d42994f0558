// Stand-in for CefSharp.Wpf: the browser as a WPF element. No engine runs behind it, so it keeps
// what it is given, loads nothing and raises none of its events.
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        public BrowserSettings BrowserSettings { get; set; }

        public string Address { get; private set; }

        public void Load(string url)
        {
            Address = url;
        }

        public IDownloadHandler DownloadHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDragHandler DragHandler { get; set; }

#pragma warning disable CS0067 // Only the engine would raise these.
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
#pragma warning restore CS0067

        /// <summary>
        /// False: without the engine there is no main frame to run script in.
        /// </summary>
        public bool CanExecuteJavascriptInMainFrame => false;

        /// <summary>
        /// Runs nothing and answers with no response.
        /// </summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult<JavascriptResponse>(null);
        }

        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>
        /// Null: without the engine no browser is ever created.
        /// </summary>
        public IBrowser GetBrowser()
        {
            return null;
        }
    }
}
