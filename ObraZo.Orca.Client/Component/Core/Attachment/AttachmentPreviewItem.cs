/*
 * Renders one attachment as a tile that links to the file and opens it in a new tab. Image files
 * appear as their own cover-sized background; every other extension gets an icon built from the
 * configured icon path template. Slim styling comes from the SlimDesign parameter when the parent
 * passes it. Otherwise OnInitialized, which Blazor runs after the first parameters are applied,
 * takes it from the app-wide attachment view setting. OnParametersSet recomputes fileUrl and
 * bgSize whenever parameters arrive, BuildRenderTree reads them with slimCss, and null DataItem or
 * Data renders NoData instead.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.ViewModels.General.Attachment;
using Blazored.Video;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Attachment;
public class AttachmentPreviewItem : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Set by the SlimDesign setter, so OnInitialized can tell a value the parent supplied, even
    /// false, from no value and leave slimCss alone.
    /// </summary>
    private bool slimPropertySet;
    private bool slimDesign;

    [Parameter]
    public string ItemCssClass { get; set; } = "col-12 col-sm-6";

    [Parameter]
    public bool SlimDesign
    {
        get { return slimDesign; }
        set
        {
            slimPropertySet = true;
            slimDesign = value;
            // The CSS class is derived here, so an explicit value takes effect without consulting
            // the app setting.
            slimCss = value
                ? "slim"
                : "";
        }
    }

    [Parameter]
    public AttachmentData DataItem { get; set; }

    [Parameter]
    public string AttachmentLabel { get; set; }

    [Parameter]
    public string AttachmentDescription { get; set; }
    [Parameter]
    public RenderFragment NoData { get; set; }

    #endregion Parameters

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    #region Methods
    protected override void OnInitialized()
    {
        if (!slimPropertySet)
        {
            var attachmentView = WebAppSetting.GeneralAttachment.AttachmentView;
            // Of the view values, only Slim adds the slim class; Normal and any other value leave
            // slimCss empty.
            if (attachmentView != EnumDefintion.AttachmentViewEnum.Normal)
            {
                if (attachmentView == EnumDefintion.AttachmentViewEnum.Slim)
                {
                    slimCss = "slim";
                }
            }
        }
    }

    protected override void OnParametersSet()
    {
        // SetUI parses the extension only when Data is non-null; with null Data the fields keep
        // earlier values, but BuildRenderTree shows NoData anyway.
        if (DataItem?.Data != null)
        {
            SetUI();
        }
    }

    private string slimCss = "";
    private string fileUrl = "";
    private string bgSize = "";

    private void SetUI()
    {
        // Example: "files/Report.PDF" gives ".PDF", then "PDF", then "pdf", which matches the pdf
        // case; a name with no extension yields an empty string and falls to the default icon.
        var extension = Path.GetExtension(DataItem.Data).TrimStart('.').ToLowerInvariant();

        switch (extension)
        {
            case "jpg":
            case "gif":
            case "bmp":
            case "png":
            case "ico":
            case "jpeg":
                // Image types use the attachment itself as the preview, scaled to cover the tile.
                fileUrl = DataItem.Data;
                bgSize = "bg-cover";
                break;
            case "htm":
            case "html":
                // "[TYPE]" in IconPath is replaced by an icon name, and bg-contain fits the icon
                // inside the tile without cropping.
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "html");
                bgSize = "bg-contain";
                break;
            case "xml":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "xml");
                bgSize = "bg-contain";
                break;
            case "txt":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "text");
                bgSize = "bg-contain";
                break;
            case "pdf":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "pdf");
                bgSize = "bg-contain";
                break;
            case "doc":
            case "docx":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "word");
                bgSize = "bg-contain";
                break;
            case "xls":
            case "xlsx":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "excel");
                bgSize = "bg-contain";
                break;
            case "ppt":
            case "pps":
            case "pptx":
            case "ppsx":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "powerpoint");
                bgSize = "bg-contain";
                break;
            case "mdb":
            case "accdb":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "access");
                bgSize = "bg-contain";
                break;
            case "vsd":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "visio");
                bgSize = "bg-contain";
                break;
            case "zip":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "zip");
                bgSize = "bg-contain";
                break;
            case "mp4":
            case "mov":
            case "wmv":
            case "avi":
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "video");
                bgSize = "bg-contain";
                break;
            default:
                // Any extension not listed above, including an empty one, uses the "unknown" icon.
                fileUrl = (WebAppSetting.GeneralSettings.IconPath).Replace("[TYPE]", "unknown");
                bgSize = "bg-contain";
                break;
        }
    }
    #endregion Methods

    /// <summary>
    /// Produces an outer div with ItemCssClass that holds two things: an mb-3 div containing the
    /// optional label and the link-wrapped preview, then the optional description.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (DataItem?.Data != null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", ItemCssClass);
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "mb-3");

            if (!string.IsNullOrEmpty(AttachmentLabel))
            {
                __builder.OpenElement(4, "label");
                __builder.AddContent(5, AttachmentLabel);
                __builder.CloseElement();
            }

            __builder.OpenElement(6, "a");
            __builder.AddAttribute(7, "href", DataItem.Data);
            __builder.AddAttribute(8, "target", "_blank");

            __builder.OpenElement(9, "div");
            // For example, an image in slim mode gets "img-preview1 bg-cover slim"; with no slim
            // class the string ends in a space.
            __builder.AddAttribute(10, "class", "img-preview1 " + bgSize + " " + slimCss);
            __builder.AddAttribute(11, "style", "background-image:url('" + fileUrl + "')");
            __builder.CloseElement();

            __builder.CloseElement();

            __builder.CloseElement();

            if (!string.IsNullOrEmpty(AttachmentDescription))
            {
                // Casting to MarkupString inserts the description as raw HTML instead of encoded
                // text.
                __builder.AddContent(12, (MarkupString)AttachmentDescription);
            }

            __builder.CloseElement();

        }
        else
        {
            __builder.AddContent(13, NoData);
        }
    }

}
