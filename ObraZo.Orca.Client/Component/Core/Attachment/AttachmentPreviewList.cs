/*
 * Renders a list of attachments as one AttachmentPreviewItem per entry, preceded by an optional
 * label row, or NoData when the list itself is null. Slim mode follows the SlimDesign parameter
 * when given, otherwise the app-wide attachment view setting. The resolved value is passed to
 * every item, so items do not read the setting themselves.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Attachment;
public class AttachmentPreviewList : ComponentBase
{
    #region Parameters
    private bool slimDesign;
    /// <summary>
    /// Marks that the parent passed SlimDesign, so OnInitialized keeps that value instead of the
    /// app setting.
    /// </summary>
    private bool slimPropertySet;

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public bool SlimDesign
    {
        get { return slimDesign; }
        set
        {
            slimPropertySet = true;
            slimDesign = value;
        }
    }

    [Parameter]
    public List<AttachmentData> DataItems { get; set; }

    [Parameter]
    public string ItemCssClass { get; set; } = "col-12 col-sm-6";

    [Parameter]
    public string AttachmentLabel { get; set; }

    [Parameter]
    public RenderFragment NoData { get; set; }

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    #endregion Parameters

    #region Methods
    protected override void OnInitialized()
    {
        if (!slimPropertySet)
        {
            slimDesign = WebAppSetting.GeneralAttachment.AttachmentView == EnumDefintion.AttachmentViewEnum.Slim;
        }
    }
    #endregion Methods


    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // A non-null but empty list still renders the label, if any, and no items; NoData appears
        // only for null.
        if (DataItems != null)
        {
            if (!string.IsNullOrEmpty(AttachmentLabel))
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "col-12");
                __builder.OpenElement(2, "label");
                __builder.AddContent(3, AttachmentLabel);
                __builder.CloseElement();
                __builder.CloseElement();
            }

            foreach (var c in DataItems)
            {
                __builder.OpenComponent<AttachmentPreviewItem>(4);
                __builder.AddAttribute(5, "DataItem", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ObraZo.Orca.ViewModels.General.Attachment.AttachmentData>(c));
                __builder.AddAttribute(6, "ItemCssClass", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(ItemCssClass));
                // Passing SlimDesign runs the item's setter, which marks it as explicitly set, so
                // the item follows this list's decision.
                __builder.AddAttribute(7, "SlimDesign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(SlimDesign));
                __builder.CloseComponent();
            }
        }
        else
        {
            __builder.AddContent(8, NoData);
        }
    }

}
