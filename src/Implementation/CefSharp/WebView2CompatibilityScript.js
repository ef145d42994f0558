// Injected into each main frame under CefSharp: gives page code written for WebView2 the
// window.chrome.webview it uses. An existing chrome.webview is left alone.
(function () {
    window.chrome = window.chrome || {};
    if (window.chrome.webview) {
        return;
    }

    // Host objects are registered with legacy binding, which puts each on window under its name.
    const sync = new Proxy({}, { get: (target, name) => window[name] });

    // An event target, so that the host's PostWebMessage reaches the page's 'message' listeners.
    const webview = new EventTarget();
    webview.postMessage = message => CefSharp.PostMessage(message);
    webview.hostObjects = new Proxy(sync, { get: (target, name) => name === 'sync' ? sync : target[name] });
    window.chrome.webview = webview;
})();
