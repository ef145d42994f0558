const test = require('node:test');
const assert = require('node:assert');
const { loadPage, webView2, cefSharp } = require('./page');

const html = '<body></body>';

// The script that CefSharpBrowserImplementationBase.PostWebMessage runs for a message.
function postWebMessageScript(message) {
    return "window.chrome.webview.dispatchEvent(new MessageEvent('message', { data:" + JSON.stringify(message) + " }));";
}

test('messages both ways: chrome.webview under CefSharp, CefSharp under WebView2', () => {
    const cefPosted = [];
    const underCef = loadPage(html, cefSharp({}, cefPosted), 'webView2Compatibility');
    const received = [];
    const listener = e => received.push(e.data);
    underCef.chrome.webview.addEventListener('message', listener);
    underCef.eval(postWebMessageScript('from host'));
    underCef.chrome.webview.removeEventListener('message', listener);
    underCef.eval(postWebMessageScript('not heard'));
    underCef.chrome.webview.postMessage('from page');
    assert.deepStrictEqual(received, ['from host']);
    assert.deepStrictEqual(cefPosted, ['from page']);

    const webView2Posted = [];
    const underWebView2 = loadPage(html, webView2({}, webView2Posted), 'cefSharpCompatibility');
    underWebView2.CefSharp.PostMessage('text');
    underWebView2.CefSharp.PostMessage({ answer: 42 });
    assert.deepStrictEqual(webView2Posted, ['text', '{"answer":42}']);
});

test('host objects under CefSharp through chrome.webview.hostObjects, awaited or sync', async () => {
    const bridge = { name: () => 'bridge' };
    const window = loadPage(html, cefSharp({ bridge }, []), 'webView2Compatibility');
    assert.strictEqual(await window.chrome.webview.hostObjects.bridge, bridge);
    assert.strictEqual(window.chrome.webview.hostObjects.sync.bridge, bridge);
});

test('BindObjectAsync under WebView2 binds a registered name and skips one the host did not add', async () => {
    const bridge = { name: () => 'bridge' };
    const window = loadPage(html, webView2({ bridge }, []), 'cefSharpCompatibility');
    const result = await window.CefSharp.BindObjectAsync('bridge', 'missing');
    assert.strictEqual(result.Count, 1);
    assert.strictEqual(window.bridge, bridge);
    assert.strictEqual(window.missing, undefined);
});
