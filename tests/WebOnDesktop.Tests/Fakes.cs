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
