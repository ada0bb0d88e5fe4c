/*
 * STAND-IN for Google's reCAPTCHA v2 script (https://www.google.com/recaptcha/api.js), which cannot
 * be reached here. It is not Google's code and checks nothing: it offers the part of the widget API
 * that the component library's wrapper (obrazo.recaptcha.min.js) uses - grecaptcha.render, reset,
 * getResponse and the onload callback named in the script URL - drawing an "I'm not a robot"
 * checkbox that, when ticked, hands the success callback a made-up token. Like Google's, the token
 * expires after two minutes: the box is cleared and the expired callback runs.
 * Load it with a plain script tag before the wrapper runs; the wrapper then uses it instead of Google.
 */
(function () {
    var TOKEN_LIFETIME_MS = 120000;
    var widgets = [];

    function newToken() {
        var bytes = new Uint8Array(24);
        crypto.getRandomValues(bytes);
        return 'standin-' + Array.prototype.map.call(bytes, function (b) {
            return ('0' + b.toString(16)).slice(-2);
        }).join('');
    }

    function widgetAt(id) {
        var widget = widgets[id === undefined ? 0 : id];
        if (!widget) {
            throw new Error('Invalid reCAPTCHA client id: ' + id);
        }
        return widget;
    }

    function clear(widget) {
        clearTimeout(widget.timer);
        widget.response = '';
        widget.checkbox.checked = false;
        widget.checkbox.disabled = false;
    }

    function render(container, parameters) {
        var element = typeof container === 'string' ? document.getElementById(container) : container;
        if (!element) {
            throw new Error('reCAPTCHA placeholder element must be an element or id');
        }
        parameters = parameters || {};

        var box = document.createElement('label');
        box.style.cssText = 'display:flex;align-items:center;gap:12px;width:302px;height:76px;box-sizing:border-box;' +
            'padding:0 12px;border:1px solid #d3d3d3;border-radius:3px;background:#f9f9f9;' +
            'font:14px Roboto,Arial,sans-serif;color:#000;cursor:pointer;direction:ltr;';
        var checkbox = document.createElement('input');
        checkbox.type = 'checkbox';
        checkbox.style.cssText = 'width:24px;height:24px;margin:0;cursor:pointer;';
        box.appendChild(checkbox);
        box.appendChild(document.createTextNode("I'm not a robot"));
        element.innerHTML = '';
        element.appendChild(box);

        var widget = { checkbox: checkbox, response: '', timer: null };
        var id = widgets.push(widget) - 1;

        checkbox.addEventListener('change', function () {
            if (!checkbox.checked) {
                return;
            }
            // As on Google's widget, a ticked box stays ticked until it expires or is reset.
            checkbox.disabled = true;
            widget.response = newToken();
            widget.timer = setTimeout(function () {
                clear(widget);
                if (typeof parameters['expired-callback'] === 'function') {
                    parameters['expired-callback']();
                }
            }, TOKEN_LIFETIME_MS);
            if (typeof parameters.callback === 'function') {
                parameters.callback(widget.response);
            }
        });

        return id;
    }

    window.grecaptcha = {
        render: render,
        reset: function (id) {
            clear(widgetAt(id));
        },
        getResponse: function (id) {
            return widgetAt(id).response;
        }
    };

    // Google's script calls the function named by its onload parameter once it is ready.
    var script = document.currentScript;
    var onload = script && new URL(script.src, location.href).searchParams.get('onload');
    if (onload) {
        setTimeout(function () {
            if (typeof window[onload] === 'function') {
                window[onload]();
            }
        }, 0);
    }
})();
