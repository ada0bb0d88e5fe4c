/*
 * Shows one free comment for moderation as a Blazor component whose markup is built by hand in
 * BuildRenderTree, and lets the moderator accept, reject, delete or reply to it. The parent passes
 * the comment through DataItem. Its setter caches the first reply, whether to show it and a link
 * to the commented page, and it leaves reply mode. ReplyDataItem builds a separate EditorDataItem
 * with an EditContext, and reply mode swaps the command bar for Save and Cancel. SaveReply
 * validates that context before HandleValidSubmit hands the editor item to the parent. Accept,
 * reject, delete, cancel and a valid save each clear DataItem before raising their callback, so
 * the panel renders nothing until the parent supplies a new comment.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.FreeComment;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;


namespace ObraZo.Orca.Client.Component.General.FreeComment;

public class FreeCommentResponseForm1 : ComponentBase
{
    /// <summary>
    /// Link to the page the comment belongs to. It is set only when a non-null item is assigned,
    /// and RenderSubjectLink uses it as both the href and the visible text.
    /// </summary>
    string subjectUrl;

    [Parameter]
    public Guid SourceId { get; set; }

    [Parameter]
    public FreeCommentPartTypeEnum PartType { get; set; }

    /// <summary>
    /// Chooses between the read-only command bar and the reply editor with Save and Cancel. Only
    /// ReplyDataItem sets it to true, and every assignment of DataItem sets it back to false.
    /// </summary>
    private bool ReplyMode = false;

    private FreeCommentViewModel dataItem;
    [Parameter]
    public FreeCommentViewModel DataItem
    {
        get { return dataItem; }
        // Runs when the parent passes an item and also when this component assigns DataItem
        // itself, so every assignment leaves reply mode. For a null value, reply, showReply and
        // subjectUrl keep their previous values, and BuildRenderTree renders nothing.
        set
        {
            dataItem = value;
            if (value != null)
            {
                if (value.Replies.Count > 0)
                {
                    reply = value.Replies.First();
                }
                showReply = value.Replies.Count>0;

                subjectUrl = getSubjectUrlByCommentPartType(value.PartType, value.SourceID);
            }

            ReplyMode = false;
        }
    }

    /// <summary>
    /// Maps the part type to the detail page of the news item, article or knowledge base entry with
    /// that id. Any other part type yields an empty string, which renders as an empty link.
    /// </summary>
    private string getSubjectUrlByCommentPartType(FreeCommentPartTypeEnum partType, Guid id)
    {
        string subjectUrl = "";

        switch (partType)
        {
            case FreeCommentPartTypeEnum.NewsTable:
                subjectUrl = PageUrlConstants.GetSectionNewsDetail(id);
                break;
            case FreeCommentPartTypeEnum.ArticleTable:
                subjectUrl = PageUrlConstants.GetSectionArticleDetail(id);
                break;
            case FreeCommentPartTypeEnum.KnowlegeBaseTable:
                subjectUrl = PageUrlConstants.GetSectionKnowledgeBaseDetail(id);
                break;
            default:
                break;
        }

        return subjectUrl;
    }

    /// <summary>
    /// Working copy that the reply editor binds to. ReplyDataItem replaces it on every click, so
    /// typing does not touch DataItem.
    /// </summary>
    [Parameter]
    public FreeCommentViewModel EditorDataItem { get; set; }


    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }

    [Parameter]
    public EventCallback<bool> OnConfirmed { get; set; }

    [Parameter]
    public EventCallback<FreeCommentViewModel> DataItemChanged { get; set; }

    [Parameter]
    public EventCallback<FreeCommentViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// Reply shown under the comment, taken from the first entry of DataItem.Replies in the setter.
    /// showReply is true when there is at least one reply.
    /// </summary>
    FreeCommentData reply = new FreeCommentData();
    bool showReply = false;

    /// <summary>
    /// Created only in ReplyDataItem over EditorDataItem. The Save button that reads it renders
    /// only in reply mode, and only ReplyDataItem turns reply mode on.
    /// </summary>
    EditContext editContext;

    protected void ReplyDataItem()
    {

            // With no replies yet, the editor starts a new reply linked to this comment by
            // ParentID and carrying its SourceID and PartType, with Id left at its default.
            if (DataItem.Replies?.Count == 0)
            {
            EditorDataItem = new FreeCommentViewModel();
            EditorDataItem.ParentID = DataItem.Id;
            EditorDataItem.SourceID = DataItem.SourceID;
            EditorDataItem.PartType = DataItem.PartType;
        }
            else
            {
                // This local shadows the reply field. The editor is filled from the first reply,
                // keeping its Id and author fields, with ParentID pointing back at this comment
                // and the status set to Confirm.
                var reply = DataItem.Replies.First();
                EditorDataItem = new FreeCommentViewModel()
                {
                    Id = reply.Id,
                    ParentID = DataItem.Id,
                    SourceID = reply.SourceID,
                    Comment = reply.Comment,
                    PartType = reply.PartType,
                    CreateDatePersian = reply.CreateDatePersian,
                    CreateTime = reply.CreateTime,
                    PersonalName = reply.PersonalName,
                    MobileNo = reply.MobileNo,
                    ConfirmStatus = FreeCommentConfirmStatus.Confirm,
                };

                StateHasChanged();
            }

            if (DataItem.Replies?.Count > 0)
            {
                EditorDataItem.Comment = DataItem.Replies.FirstOrDefault().Comment;
            }
            


            // A fresh context per click carries no messages from an earlier edit. ReplyMode then
            // makes RenderContent show the EditForm bound to it.
            editContext = new EditContext(EditorDataItem);
            ReplyMode = true;
    }

    private async Task SaveReply()
    {
        // Validate runs the validators attached to this context, here the DataAnnotationsValidator
        // inside the form, and shows their messages. Only a valid reply reaches HandleValidSubmit.
        if (editContext.Validate())
        {
            await HandleValidSubmit();
        }
    }

    protected async Task ResetDataItem()
	{
		// Assigning null goes through the setter, which also resets reply mode. A parent bound
		// through DataItemChanged then receives the null.
		DataItem = null;
        ReplyMode = false;

        await DataItemChanged.InvokeAsync(DataItem);
	}

	protected async Task ConfirmDataItem(bool confirm)
	{
		// The callback carries only the accept or reject flag, so the parent has to know which
		// comment was shown.
		DataItem = null;

		await OnConfirmed.InvokeAsync(confirm);
	}

	protected async Task DeleteData(Guid selectedId)
	{
		// The delete button's lambda read the id from DataItem before this call, so clearing
		// DataItem here does not change the value passed on.
		DataItem = null;
		await OnItemDeleting.InvokeAsync(selectedId);
	}

	/// <summary>
	/// The view closes before the callback, which is awaited, so the parent has finished handling
	/// the submit when this method completes.
	/// </summary>
	protected async Task HandleValidSubmit()
	{
        // The save button calls this only after the reply editor's form validates.
		DataItem = null;
        ReplyMode = false;
        // EditorDataItem is not cleared, so the parent receives the edited reply even though
        // DataItem is now null.
        await OnValidSubmit.InvokeAsync(EditorDataItem);
	}

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null item renders nothing at all, which is how the actions above close the view.
        if (DataItem == null)
            return;

        builder.OpenComponent<AvContainer>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays the comment out in rows of two half-width fields, then the reply, the editor and the
    /// command bar. Sequence numbers are fixed per call site so Blazor's diff can match elements
    /// between renders.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        RenderField(builder, 2, "PersonalName", DataDictionary.PersonalName, DataItem.PersonalName);
        RenderField(builder, 3, "Email", DataDictionary.Email, DataItem.Email);
        builder.CloseElement();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row");
        RenderField(builder, 6, "Website", DataDictionary.Website, DataItem.Website);
        RenderField(builder, 7, "MobileNo", DataDictionary.MobileNo, DataItem.MobileNo);
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "row");
        RenderField(builder, 10, "createDate", DataDictionary.Comment, DataItem.Comment);
        RenderField(builder, 11, "createDate", DataDictionary.CreateDate, DataItem.CreateDatePersian);
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "row");
        // These two values are fragments, so RenderField renders them as markup instead of text,
        // and they get no for attribute.
        RenderField(builder, 14, null, DataDictionary.ConfirmStatus, (RenderFragment)RenderConfirmStatus);
        RenderField(builder, 15, null, DataDictionary.SubjectUrl, (RenderFragment)RenderSubjectLink);
        builder.CloseElement();

        // The saved reply stays visible in reply mode, above the editor that is prefilled with the
        // same text.
        if (showReply)
        {
            RenderReply(builder, 16);
        }

        if (ReplyMode)
        {
            builder.OpenComponent<EditForm>(17);
            builder.AddAttribute(18, "EditContext", editContext);
            builder.AddAttribute(19, "enctype", "multipart/form-data");
            // EditForm's ChildContent takes the EditContext as a parameter. The lambda ignores it
            // and returns RenderReplyEditor, which works on EditorDataItem directly.
            builder.AddAttribute(20, "ChildContent", (RenderFragment<EditContext>)(context => RenderReplyEditor));
            builder.CloseComponent();
        }

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "box-command");
        if (!ReplyMode)
        {
            // Accept is hidden once the comment is confirmed, and Reject once it is unconfirmed,
            // so a NotSet comment shows both.
            if (DataItem.ConfirmStatus != FreeCommentConfirmStatus.Confirm)
            {
                builder.OpenComponent<AvButton>(23);
                builder.AddAttribute(24, "Type", ButtonTypeEnum.Button);
                builder.AddAttribute(25, "Text", Buttons.Accept);
                builder.AddAttribute(26, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                builder.AddAttribute(27, "IconCssClass", "bi-check-square-fill");
                builder.AddAttribute(28, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ConfirmDataItem(true)));
                builder.CloseComponent();
            }

            if (DataItem.ConfirmStatus != FreeCommentConfirmStatus.UnConfirm)
            {
                builder.OpenComponent<AvButton>(29);
                builder.AddAttribute(30, "Type", ButtonTypeEnum.Button);
                builder.AddAttribute(31, "Text", Buttons.Reject);
                builder.AddAttribute(32, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                builder.AddAttribute(33, "IconCssClass", "bi-x-square-fill");
                builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ConfirmDataItem(false)));
                builder.CloseComponent();
            }

            builder.OpenComponent<AvButton>(35);
            builder.AddAttribute(36, "Type", ButtonTypeEnum.Button);
            builder.AddAttribute(37, "Text", Buttons.Reply);
            builder.AddAttribute(38, "IconCssClass", "bi-reply-fill");
            builder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ReplyDataItem));
            builder.CloseComponent();

            builder.OpenComponent<AvDeleteButton>(40);
            builder.AddAttribute(41, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
            builder.CloseComponent();

            builder.OpenComponent<AvCancelButton>(42);
            // Cancel closes the whole panel through ResetDataItem, not only the editor. The Cancel
            // shown in reply mode does the same.
            builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ResetDataItem));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvSaveButton>(44);
            builder.AddAttribute(45, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SaveReply));
            builder.CloseComponent();

            builder.OpenComponent<AvCancelButton>(46);
            builder.AddAttribute(47, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ResetDataItem));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Opens a region at the caller's sequence, so the numbers 0 to 10 inside restart for each
    /// call. For example, the calls at sequence 2 and 3 both emit their label at 4 without
    /// clashing.
    /// </summary>
    private static void RenderField(RenderTreeBuilder builder, int sequence, string labelFor, string label, object value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");

        builder.OpenElement(4, "label");
        if (labelFor != null)
        {
            builder.AddAttribute(5, "for", labelFor);
        }
        builder.AddContent(6, label);
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "form-control");
        // A RenderFragment is rendered as child content. Any other value goes through AddContent
        // with an object, which renders it as text.
        if (value is RenderFragment fragment)
        {
            builder.AddContent(9, fragment);
        }
        else
        {
            builder.AddContent(10, value);
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Each case has its own sequence numbers, so changing the status replaces the icon and text. A
    /// status outside these three renders nothing.
    /// </summary>
    private void RenderConfirmStatus(RenderTreeBuilder builder)
    {
        switch (DataItem.ConfirmStatus)
        {
            case FreeCommentConfirmStatus.NotSet:
                builder.AddMarkupContent(0, "<i class=\"bi bi-circle me-2\"></i>");
                builder.AddContent(1, EnumDescription.NotSet);
                break;
            case FreeCommentConfirmStatus.UnConfirm:
                builder.AddMarkupContent(2, "<i class=\"bi bi-dash-circle text-warning me-2\"></i>");
                builder.AddContent(3, EnumDescription.UnConfirm);
                break;
            case FreeCommentConfirmStatus.Confirm:
                builder.AddMarkupContent(4, "<i class=\"bi bi-check-circle text-success me-2\"></i>");
                builder.AddContent(5, EnumDescription.Confirm);
                break;
        }
    }

    private void RenderSubjectLink(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", subjectUrl);
        builder.AddContent(2, subjectUrl);
        builder.CloseElement();
    }

    /// <summary>
    /// Shows the cached first reply as a box with author, date and time, then its text. The region
    /// keeps its sequence numbers apart from RenderContent's.
    /// </summary>
    private void RenderReply(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "label");
        builder.AddContent(1, DataDictionary.Reply);
        builder.CloseElement();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "box");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row bg-light mx-0");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-12 col-sm-10");
        builder.AddMarkupContent(8, "<i class=\"bi-person ml-2\"></i>");
        builder.AddContent(9, reply.PersonalName);
        builder.AddMarkupContent(10, "<i class=\"bi-clock mx-2\"></i>");
        builder.AddContent(11, reply.CreateDatePersian);
        builder.AddMarkupContent(12, "<i class=\"bi-calendar mx-2\"></i>");
        builder.AddContent(13, reply.CreateTime);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "p-2 mr-1");
        builder.AddMarkupContent(16, "<i class=\"bi-chat-fill ml-2\"></i>");
        builder.AddContent(17, reply.Comment);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    private void RenderReplyEditor(RenderTreeBuilder builder)
    {
        // Attaches data annotation validation to the form's EditContext. Without it, Validate in
        // SaveReply would find no messages and let any reply through.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "mb-3");

        builder.OpenElement(3, "label");
        builder.AddAttribute(4, "for", "Reply");
        builder.AddMarkupContent(5, "<i class=\"bi bi-reply\"></i>");
        builder.AddContent(6, DataDictionary.Reply);
        builder.CloseElement();

        builder.OpenComponent<AvInputTextArea>(7);
        builder.AddAttribute(8, "Id", "Comment");
        // The required flag is looked up on DataItem rather than EditorDataItem. Both are
        // FreeCommentViewModel, so the lookup concerns the same Comment property.
        builder.AddAttribute(9, "IsRequired", DataAnnotationExtension.GetRequiredFrom(DataItem, "Comment"));
        builder.AddAttribute(10, "MaxLength", 1000);
        builder.AddAttribute(11, "Value", EditorDataItem.Comment);
        // Typing writes straight into EditorDataItem.Comment, the model of editContext, which is
        // what Validate checks.
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, value => EditorDataItem.Comment = value));
        builder.CloseComponent();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(15);
        // The expression points at EditorDataItem.Comment, so only messages for that field of the
        // editor model appear here.
        builder.AddAttribute(16, "For", (Expression<Func<string>>)(() => EditorDataItem.Comment));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
