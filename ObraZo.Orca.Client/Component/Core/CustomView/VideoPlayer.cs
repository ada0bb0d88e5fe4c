/*
 * Plays a video from VideoUrl with an HTML5 player from BlazoredVideo. When no URL is set, it
 * embeds the Aparat player for AparatVideoId in an iframe instead. VideoUrl takes precedence, and
 * with neither value nothing is rendered.
 */
using Blazored.Video;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;


namespace ObraZo.Orca.Client.Component.Core.CustomView;
public class VideoPlayer : ComponentBase
{
    [Parameter]
    public string VideoUrl
    {
        get { return videoUrl; }
        set
        {
            videoUrl = value;
            // Requests a re-render whenever the parameter is assigned, on top of ComponentBase's
            // normal render after parameters are set.
            StateHasChanged();
        }
    }
    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string AparatVideoId { get; set; }

    [Parameter]
    public bool AutoPlay { get; set; }

    string videoUrl;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (!String.IsNullOrEmpty(VideoUrl))
        {
            __builder.OpenComponent<BlazoredVideo>(0);
            __builder.AddAttribute(1, "class", "w-100");
            __builder.AddAttribute(2, "Autoplay", AutoPlay);
            __builder.AddAttribute(3, "controls", "controls");

            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(5, "source");
                __builder2.AddAttribute(6, "src", VideoUrl);
                // The source is always declared as MP4, whatever file VideoUrl points to.
                __builder2.AddAttribute(7, "type", "video/mp4");
                __builder2.CloseElement();
            }));

            __builder.CloseComponent();
            // Returning here keeps the iframe from also rendering when both values are set.
            return;
        }

        if (!String.IsNullOrEmpty(AparatVideoId))
        {
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "h_iframe-aparat_embed_frame");
            // Percentage padding is relative to width, so this span reserves a height of 57% of
            // the container's width.
            __builder.AddMarkupContent(10, "<span style=\"display: block;padding-top: 57%\"></span>\r\n        ");
            __builder.OpenElement(11, "iframe");
            __builder.AddAttribute(12, "src", "https://www.aparat.com/video/video/embed/videohash/" + AparatVideoId + "/vt/frame");
            __builder.AddAttribute(13, "title", Title);
            __builder.AddAttribute(14, "allowFullScreen", "true");
            __builder.AddAttribute(15, "webkitallowfullscreen", "true");
            __builder.AddAttribute(16, "mozallowfullscreen", "true");

            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
