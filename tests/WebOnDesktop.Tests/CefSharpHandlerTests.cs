/*
 * Tests three behaviours of the CefSharp layer against fakes: F5 handling in the keyboard handler,
 * how the resource request handler rewrites a request from host-supplied arguments, and script
 * that arrives before the main frame can run it. The handlers are called directly, with null
 * passed for the arguments these paths do not read.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp;
using CefSharp;
using Xunit;

namespace WebOnDesktop.Tests
{
    public class CefSharpHandlerTests
    {
        const int F5 = 0x74;

        /// <summary>
        /// Puts a browser in the inherited m_cefBrowser field that reports its main frame as not
        /// ready and throws if asked to evaluate script, so the test passes only if
        /// ExecuteJavascript never calls it.
        /// </summary>
        class NotReadyImplementation : CefSharpBrowserImplementationBase
        {
            public NotReadyImplementation()
            {
                m_cefBrowser = new FakeWebBrowser();
            }
        }

        /// <summary>
        /// Sends one pre-key event with no native code, no modifiers and no system-key flag.
        /// isShortcut exists only to fill the ref parameter.
        /// </summary>
        static bool PreKey(IKeyboardHandler handler, IBrowser browser, KeyType type, int key)
        {
            bool isShortcut = false;
            return handler.OnPreKeyEvent(null, browser, type, key, 0, default, false, ref isShortcut);
        }

        [Fact]
        public void F5ReloadsKeepingTheCacheAndIsSwallowedWhileOtherKeysPass()
        {
            var handler = new KeyboardHandler();
            var browser = new FakeBrowser();

            Assert.True(PreKey(handler, browser, KeyType.RawKeyDown, F5));
            Assert.True(PreKey(handler, null, KeyType.RawKeyDown, F5));
            Assert.False(PreKey(handler, browser, KeyType.Char, F5));
            Assert.False(PreKey(handler, browser, KeyType.RawKeyDown, 0x41));
            // Only the first event reached the fake browser, and it asked for a reload with
            // ignoreCache false, so the cache is kept.
            Assert.Equal(new[] { "Reload(False)" }, browser.Calls);
        }

        [Fact]
        public void ResourceLoadTakesTheHostsHeadersMethodAndPostData()
        {
            // The request arrives as a GET with no body. After the handler runs, it must carry
            // POST, the X-Test header and one element holding bytes 1 and 2.
            var args = new CustomizeRequestEventArgs("https://example.test/") { Method = "POST", PostData = new byte[] { 1, 2 } };
            args.Headers.Add("X-Test", "1");
            IResourceRequestHandler handler = new ResourceRequestHandler(args);
            var request = new FakeRequest { Method = "GET", Headers = new NameValueCollection() };

            Assert.Equal(CefReturnValue.Continue, handler.OnBeforeResourceLoad(null, null, null, request, null));
            Assert.Equal("1", request.Headers["X-Test"]);
            Assert.Equal("POST", request.Method);
            Assert.Equal(new[] { new byte[] { 1, 2 } }, request.PostData.Elements);

            var original = new PostData();
            var withoutBody = new FakeRequest { PostData = original };
            // When the arguments carry no body, the handler must leave the request's existing post
            // data object in place.
            args.PostData = null;
            handler.OnBeforeResourceLoad(null, null, null, withoutBody, null);
            Assert.Same(original, withoutBody.PostData);
        }

        [Fact]
        public async Task ScriptBeforeTheMainFrameIsReadyCompletesWithNoResult()
        {
            Assert.Null(await new NotReadyImplementation().ExecuteJavascript("1 + 1"));
        }
    }
}
