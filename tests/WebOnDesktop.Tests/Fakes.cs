using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using CefSharp;

namespace WebOnDesktop.Tests
{
    /// <summary>
    /// The browser that the engine hands to the handlers; it records what they ask of it.
    /// </summary>
    class FakeBrowser : IBrowser, IBrowserHost
    {
        public List<string> Calls { get; } = new List<string>();

        public bool IsDisposed => false;
        public IFrame MainFrame => null;

        public IBrowserHost GetHost() => this;
        public void Reload(bool ignoreCache) => Calls.Add($"Reload({ignoreCache})");
        public void CloseBrowser(bool forceClose) => Calls.Add($"CloseBrowser({forceClose})");
        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => Task.FromResult<JavascriptResponse>(null);

        public void ShowDevTools() => Calls.Add("ShowDevTools");
        public void CloseDevTools() => Calls.Add("CloseDevTools");
        public void SendKeyEvent(int message, int wParam, int lParam) => Calls.Add("SendKeyEvent");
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
