// Injected into each main frame before the page's own script. It lets the host raise events on
// page elements found by their XPath (WebBrowserControl.SendElementEvent), and reports what the
// user does on page elements to the host object __automationClient (AutomationHost), which raises
// DomElementEvent.
(function () {
    function hasValue(element) {
        return /^(INPUT|SELECT|TEXTAREA)$/.test(element.tagName);
    }

    // A path of positions among same-named siblings, from the root down, so that it resolves
    // back to this element alone.
    function getXPath(element) {
        let path = '';
        for (; element && element.nodeType === Node.ELEMENT_NODE; element = element.parentNode) {
            let index = 1;
            for (let sibling = element.previousElementSibling; sibling; sibling = sibling.previousElementSibling) {
                if (sibling.localName === element.localName) {
                    index++;
                }
            }
            path = '/' + element.localName + '[' + index + ']' + path;
        }
        return path;
    }

    window.__automationHooks = {
        // The value is set first, so that a change event sent with data sees the new value.
        sendEventToElement: function (type, elementXPath, data) {
            const element = document.evaluate(elementXPath, document, null,
                XPathResult.FIRST_ORDERED_NODE_TYPE, null).singleNodeValue;
            if (!element) {
                return 'No element matches ' + elementXPath;
            }
            if (data && hasValue(element)) {
                element.value = data;
            }
            if (type === 'click') {
                element.click();
            } else {
                element.dispatchEvent(new Event(type, { bubbles: true, cancelable: true }));
            }
            return type + ' sent to ' + elementXPath;
        }
    };

    // The host object is looked up when the event happens: under CefSharp, chrome.webview comes
    // from the compatibility script that runs after this one.
    function reportElementAction(event) {
        const webview = window.chrome && window.chrome.webview;
        if (!webview) {
            return;
        }
        const element = event.target;
        const data = hasValue(element) ? String(element.value) : '';
        webview.hostObjects.__automationClient.reportElementAction(event.type, getXPath(element), data);
    }

    document.addEventListener('click', reportElementAction, true);
    document.addEventListener('change', reportElementAction, true);
})();
