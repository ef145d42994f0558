const test = require('node:test');
const assert = require('node:assert');
const { loadPage, webView2, cefSharp } = require('./page');

const html = '<body><div><button>Go</button></div><div><input><select><option>a</option><option>b</option></select></div></body>';

function resolve(window, xpath) {
    return window.document.evaluate(xpath, window.document, null,
        window.XPathResult.FIRST_ORDERED_NODE_TYPE, null).singleNodeValue;
}

test('sendEventToElement clicks, sets a value before its change, and names an XPath that matches nothing', () => {
    const window = loadPage(html, webView2({ __automationClient: { reportElementAction() {} } }, []), 'automation');
    const { document } = window;
    const seen = [];
    document.querySelector('button').addEventListener('click', () => seen.push('click'));
    document.querySelector('input').addEventListener('change', e => seen.push('change ' + e.target.value));

    const hooks = window.__automationHooks;
    const clicked = hooks.sendEventToElement('click', '/html/body/div[1]/button', '');
    const changed = hooks.sendEventToElement('change', '//input', 'typed');
    const missing = hooks.sendEventToElement('click', '//table', '');

    assert.deepStrictEqual(seen, ['click', 'change typed']);
    assert.match(clicked, /click/);
    assert.match(changed, /change/);
    assert.match(missing, /\/\/table/);
    assert.notStrictEqual(missing, clicked);
});

test('a user click and change are reported to __automationClient with an XPath that resolves back', () => {
    const reports = [];
    const client = { __automationClient: { reportElementAction: (...args) => reports.push(args) } };
    const window = loadPage(html, webView2(client, []), 'automation');
    const { document } = window;
    const button = document.querySelector('button');
    const select = document.querySelector('select');

    button.click();
    select.value = 'b';
    select.dispatchEvent(new window.Event('change', { bubbles: true }));

    assert.strictEqual(reports.length, 2);
    assert.deepStrictEqual([reports[0][0], reports[0][2]], ['click', '']);
    assert.deepStrictEqual([reports[1][0], reports[1][2]], ['change', 'b']);
    assert.strictEqual(resolve(window, reports[0][1]), button);
    assert.strictEqual(resolve(window, reports[1][1]), select);
});

test('under CefSharp reports reach the legacy-bound client through the compatibility script; without chrome.webview none is sent', () => {
    const reports = [];
    const client = { __automationClient: { reportElementAction: (...args) => reports.push(args) } };
    const window = loadPage(html, cefSharp(client, []), 'automation', 'webView2Compatibility');
    window.document.querySelector('button').click();
    assert.strictEqual(reports.length, 1);
    assert.deepStrictEqual(window.pageErrors, []);

    const bare = loadPage(html, () => {}, 'automation');
    bare.document.querySelector('button').click();
    assert.deepStrictEqual(bare.pageErrors, []);
});
