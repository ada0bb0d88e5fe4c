/*
 * Renders a linked thumbnail: an anchor to the full image wrapping an img whose source is the
 * thumbnail. OnParametersSet uses ImageThumbUrl when it has non-whitespace text, and otherwise
 * derives a URL from ImageUrl through WebAssistant.GetThumbnailUrl. Rendering then reads that
 * chosen value.
 */
using ObraZo.Orca.UI.Common.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvImageView : ComponentBase
{
    #region Private Var
    private string thumbUrl;
    #endregion

    #region Parameter
    [Parameter] public string ImageUrl { get; set; }
    [Parameter] public string ImageThumbUrl { get;set; }
    [Parameter] public string ImageTitle { get; set; }
    [Parameter] public string ImageCssClass { get; set;}
    [Parameter] public string CssClass { get; set; }
    [Parameter] public string GroupName { get; set; } = "photos";
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        int sequence = 0;

        builder.OpenElement(++sequence, "a");
        builder.AddAttribute(++sequence, "href", ImageUrl);
        // The class and caption attributes are emitted only when non-empty, so the anchor never
        // carries an empty class or data-caption.
        if(!string.IsNullOrEmpty(CssClass))
        {
            builder.AddAttribute(++sequence, "class", CssClass);
        }
        // Unless GroupName is set, every instance writes the same "photos" value into
        // data-fancybox and so shares one group.
        builder.AddAttribute(++sequence, "data-fancybox", GroupName);

        if (!string.IsNullOrEmpty(ImageTitle))
        {
            builder.AddAttribute(++sequence, "data-caption", ImageTitle);
        }
        builder.OpenElement(++sequence, "img");
        builder.AddAttribute(++sequence, "src", thumbUrl);
        if(!string.IsNullOrEmpty(ImageCssClass))
        {
            builder.AddAttribute(++sequence, "class", ImageCssClass);
        }
        builder.AddAttribute(sequence, "alt", ImageTitle);
        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion

    #region OnParametersSet
    protected override void OnParametersSet()
    {
        if(string.IsNullOrWhiteSpace(ImageThumbUrl))
        {
            thumbUrl = WebAssistant.GetThumbnailUrl(ImageUrl);
        }
        else
        {
            thumbUrl = ImageThumbUrl;
        }
    }
    #endregion
}
