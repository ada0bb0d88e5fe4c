/*
 * Shows the comment list and the posting form for one source item together inside an AvContainer.
 * Both children receive the same SourceId and PartType. When the form reports an insert,
 * HandleInserted asks the captured list component to load its data again, so the list reflects the
 * new post.
 */
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Container;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
#pragma warning disable S4487
#pragma warning disable CS8618
#pragma warning disable CS1998

namespace ObraZo.Orca.Client.Component.General.FreeComment;

public class FreeCommentRegisterViewer1 : ComponentBase
{
    #region Properties

    private FreeCommentViewer1 Viewer;

    #endregion

    #region Parameter

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public Guid SourceId { set; get; }

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public FreeCommentPartTypeEnum PartType { set; get; }

    #endregion

    #region Event Methods

    protected async Task HandleInserted()
    {
        await Viewer.RefreshData();
    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvContainer>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<FreeCommentViewer1>(2);
            content.AddAttribute(3, "SourceId", SourceId);
            content.AddAttribute(4, "PartType", PartType);
            // HandleInserted uses this captured reference to refresh the list. It is reassigned
            // each time this fragment renders.
            content.AddComponentReferenceCapture(5, reference => Viewer = (FreeCommentViewer1)reference);
            content.CloseComponent();

            content.OpenComponent<FreeCommentRegister1>(6);
            content.AddAttribute(7, "SourceId", SourceId);
            content.AddAttribute(8, "PartType", PartType);
            content.AddAttribute(9, "OnInserted", EventCallback.Factory.Create(this, HandleInserted));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
