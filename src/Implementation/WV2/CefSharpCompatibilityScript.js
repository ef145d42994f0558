// Injected into each document under WebView2: gives page code written for CefSharp the
// window.CefSharp it uses. An existing CefSharp is left alone.
(function () {
    if (window.CefSharp) {
        return;
    }

    window.CefSharp = {
        // The control reads messages as strings, so anything else goes as its JSON text.
        PostMessage: function (message) {
            window.chrome.webview.postMessage(typeof message === 'string' ? message : JSON.stringify(message));
        },

        // Binds each name the host registered as a host object to window, as CefSharp's legacy
        // binding does, through the synchronous proxy. Awaiting a host object that the host did
        // not add fails, so such a name is skipped.
        BindObjectAsync: async function (...names) {
            const hostObjects = window.chrome.webview.hostObjects;
            let count = 0;
            for (const name of names) {
                try {
                    await hostObjects[name];
                } catch (e) {
                    continue;
                }
                window[name] = hostObjects.sync[name];
                count++;
            }
            return { Count: count };
        }
    };
})();
