// The client's page helpers that the components call by name through IJSRuntime.
(function () {
    "use strict";

    var loadedScripts = {};

    // Loads a script once; later calls for the same URL wait for the same load.
    window.loadScript = function (url) {
        if (!loadedScripts[url]) {
            loadedScripts[url] = new Promise(function (resolve, reject) {
                var script = document.createElement("script");
                script.src = url;
                script.onload = function () { resolve(); };
                script.onerror = function () {
                    delete loadedScripts[url];
                    reject(new Error("Could not load " + url));
                };
                document.body.appendChild(script);
            });
        }
        return loadedScripts[url];
    };

    // Adds a stylesheet link once.
    window.loadCss = function (url) {
        var links = document.querySelectorAll("link[rel=stylesheet]");
        for (var i = 0; i < links.length; i++) {
            if (links[i].getAttribute("href") === url) {
                return;
            }
        }
        var link = document.createElement("link");
        link.rel = "stylesheet";
        link.href = url;
        document.head.appendChild(link);
    };

    // Marks each required form field "required" while empty and "required-filled" once filled.
    window.initRequired = function () {
        var fields = document.querySelectorAll("input[required], select[required], textarea[required]");
        fields.forEach(function (field) {
            var mark = function () {
                var filled = field.type === "checkbox" ? field.checked : field.value.trim() !== "";
                field.classList.toggle("required", !filled);
                field.classList.toggle("required-filled", filled);
            };
            if (!field.dataset.requiredInit) {
                field.dataset.requiredInit = "true";
                field.addEventListener("input", mark);
                field.addEventListener("change", mark);
            }
            mark();
        });
    };

    window.removeChilds = function (id) {
        var element = document.getElementById(id);
        if (element) {
            while (element.firstChild) {
                element.removeChild(element.firstChild);
            }
        }
    };

    // Clears a file input so the same file can be picked again.
    window.resetElemet = function (id) {
        var element = document.getElementById(id);
        if (element) {
            element.value = "";
        }
    };

    // The right-to-left layout turns the whole document's direction.
    window.setRtl = function () {
        document.documentElement.dir = "rtl";
    };

    // Scrolls to the element a "#id" link names.
    window.gotoBookmark = function (hash) {
        var element = document.getElementById(String(hash).replace(/^#/, ""));
        if (element) {
            element.scrollIntoView({ behavior: "smooth" });
        }
    };

    // Starts (or restarts) the Bootstrap carousel under selector with the given interval.
    window.initCarousel = function (selector, interval) {
        var element = document.querySelector(selector);
        if (element && window.bootstrap) {
            var carousel = bootstrap.Carousel.getInstance(element);
            if (carousel) {
                carousel.dispose();
            }
            new bootstrap.Carousel(element, { interval: interval, ride: "carousel" });
        }
    };

    // slick needs jQuery; the slider components load slick itself before calling this.
    window.InitSlick = function (selector, slidesToScroll, dots, autoplay, autoplaySpeed, arrows, centerMode,
        slidesToShowXL, slidesToShowLg, slidesToShowMd, slidesToShowSm, slidesToShow, rtl) {
        var $element = window.jQuery(selector);
        if ($element.hasClass("slick-initialized")) {
            $element.slick("unslick");
        }
        $element.slick({
            slidesToScroll: slidesToScroll,
            dots: dots,
            autoplay: autoplay,
            autoplaySpeed: autoplaySpeed,
            arrows: arrows,
            centerMode: centerMode,
            rtl: rtl,
            slidesToShow: slidesToShowXL,
            responsive: [
                { breakpoint: 1400, settings: { slidesToShow: slidesToShowLg } },
                { breakpoint: 1200, settings: { slidesToShow: slidesToShowMd } },
                { breakpoint: 992, settings: { slidesToShow: slidesToShowSm } },
                { breakpoint: 768, settings: { slidesToShow: slidesToShow } }
            ]
        });
    };

    // Opens links marked data-fancybox in a lightbox; jQuery and fancybox load on first use.
    window.initFancybox = function () {
        window.loadCss("lib/fancybox/jquery.fancybox.min.css");
        return window.loadScript("_content/ObraZo.Orca.UI.Components/js/jquery/jquery.min.js")
            .then(function () { return window.loadScript("lib/fancybox/jquery.fancybox.min.js"); })
            .then(function () { window.jQuery("[data-fancybox]").fancybox(); });
    };

    window.getFromLocalStorage = function (key) {
        return window.localStorage.getItem(key);
    };

    window.setInLocalStorage = function (key, value) {
        window.localStorage.setItem(key, value);
    };
})();
