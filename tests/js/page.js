// Loads the library's page scripts into a jsdom window, the way the engines inject them: after
// what the engine itself provides, before the page's own script.
const fs = require('node:fs');
const path = require('node:path');
const { JSDOM } = require('jsdom');

const src = path.join(__dirname, '..', '..', 'src');

const scripts = {
    automation: path.join(src, 'Controls', 'AutomationScript.js'),
    webView2Compatibility: path.join(src, 'Implementation', 'CefSharp', 'WebView2CompatibilityScript.js'),
    cefSharpCompatibility: path.join(src, 'Implementation', 'WV2', 'CefSharpCompatibilityScript.js')
};

// engine(window) sets up the engine's own globals; names lists the scripts to inject, in order.
// What a listener throws is kept in window.pageErrors, as a browser would report it.
function loadPage(html, engine, ...names) {
    const { window } = new JSDOM(html, { runScripts: 'outside-only' });
    window.pageErrors = [];
    window.addEventListener('error', e => window.pageErrors.push(e.error));
    engine(window);
    for (const name of names) {
        window.eval(fs.readFileSync(scripts[name], 'utf8'));
    }
    return window;
}

// What WebView2 provides: postMessage, and hostObjects whose members can be called or awaited;
// awaiting a name the host did not add fails.
function webView2(hostObjects, posted) {
    return window => {
        const sync = new Proxy({}, { get: (target, name) => hostObjects[name] });
        window.chrome = {
            webview: {
                postMessage: message => posted.push(message),
                hostObjects: new Proxy({}, {
                    get: (target, name) => name === 'sync' ? sync
                        : name in hostObjects ? hostObjects[name]
                        : Promise.reject(new Error(`${String(name)} is not a host object`))
                })
            }
        };
    };
}

// What CefSharp provides: CefSharp.PostMessage, and each legacy-bound host object on window.
function cefSharp(hostObjects, posted) {
    return window => {
        window.CefSharp = { PostMessage: message => posted.push(message) };
        Object.assign(window, hostObjects);
    };
}

module.exports = { loadPage, webView2, cefSharp };
