/*
 * Renders a reCAPTCHA v2 widget through JavaScript interop and hands its token to the parent
 * through the Response/ResponseChanged binding pair. After the first render it loads a script,
 * initialises it with the current two-letter language code, then asks it to render into an empty
 * div whose id is a generated unique value, keeping the returned widget id. The script calls back
 * into the JSInvokable methods on success, load and expiry, and these forward the token, the
 * widget id or null to the parent's callbacks. A placeholder image or spinner is shown while
 * isWaiting is set.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Components.Waiting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Captcha;
public class AvGoogleReCaptchaV2 : ComponentBase
{
    /// <summary>
    /// Starts true so the first render shows the placeholder; it is cleared after the render call
    /// returns, when the script reports load, or on a later render.
    /// </summary>
    private bool isWaiting = true;
    private int WidgetId;

    private readonly string UniqueId = Utilities.GetSmallUniqueId();

    [Inject]
    private IJSRuntime JsRuntime { get; set; }


    [Parameter] public string SiteKey { get; set; }
    [Parameter] public string WaitingImageUrl { get; set; }
    [Parameter]
    public string Response { get; set; }
    [Parameter]
    public EventCallback<string> ResponseChanged { get; set; }

    [Parameter]
    public EventCallback OnExpired { get; set; }
    [Parameter]
    public EventCallback<int> OnLoad { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            if (firstRender)
            {
                // The script must be loaded before reCAPTCHA.init and reCAPTCHA.render can be
                // called, and render needs the div carrying UniqueId, which is already in the DOM
                // because this runs after the first render.
                await JsRuntime.InvokeVoidAsync("loadScript", $"./_content/ObraZo.Orca.UI.Components/js/reCAPTCHA/obrazo.recaptcha.min.js");

                var currentLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                // init the script
                await JsRuntime.InvokeAsync<object>("reCAPTCHA.init", DotNetObjectReference.Create(this), currentLang);

                // render the component
                WidgetId = await JsRuntime.InvokeAsync<int>("reCAPTCHA.render", DotNetObjectReference.Create(this), UniqueId, SiteKey);

                isWaiting = false;
            }

            // On a later render that still finds the flag set, for example when a call above threw
            // before clearing it, clearing it and requesting a re-render removes the placeholder.
            if (isWaiting)
            {
                isWaiting = false;
                StateHasChanged();
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// No widget id is passed to the script's reset call.
    /// </summary>
    public async Task Refresh()
    {
        // reset the component
        await JsRuntime.InvokeAsync<object>("reCAPTCHA.reset");
    }

    [JSInvokable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public async Task CallbackOnSuccess(string response)
    {
        Response = response;
        await ResponseChanged.InvokeAsync(Response);
    }

    [JSInvokable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public async Task CallbackOnLoad()
    {
        isWaiting = false;
        await OnLoad.InvokeAsync(WidgetId);

        StateHasChanged();
    }

    [JSInvokable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public async Task CallbackOnExpired()
    {
        // Null goes to the parent first, so a bound value is cleared before OnExpired fires.
        await ResponseChanged.InvokeAsync(null);
        await OnExpired.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (isWaiting)
        {
            if (!string.IsNullOrWhiteSpace(WaitingImageUrl))
            {
                __builder.OpenElement(0, "img");
                __builder.AddAttribute(1, "src", WaitingImageUrl);
                __builder.AddAttribute(2, "class", "mt-2");
                __builder.AddAttribute(3, "alt", "waiting...");
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "style", "width:302px;height:78px;border:1px solid #d3d3d3;background:#f9f9f9;border-radius:3px;padding-top:10px;");
                __builder.AddAttribute(6, "aria-hidden", "true");
                __builder.OpenComponent<AvSpinner>(7);
                __builder.AddAttribute(8, "SpinnerType", SpinnerTypeEnum.Ring);
                __builder.AddAttribute(9, "Size", SpinnerSizeEnum.M);
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }
        // Rendered in every state, even while waiting, because the script draws the widget into
        // the element with this id.
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "id", UniqueId);
        __builder.CloseElement();
    }
}
