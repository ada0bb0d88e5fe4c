/*
 * Admin page for editing one guest message, for example to write a reply, using the shared form
 * editor in edit mode. The message id comes from the route and can be replaced by an "id"
 * query-string value in OnInitialized, which runs before OnParametersSetAsync loads the message.
 * On a valid submit the edited model is saved through the service. On success the page shows a
 * success notice and returns to the list page.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.General.GuestMessage;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;

namespace ObraZo.Orca.Client.Pages.Admin.General.GuestMessage;

[Route("/admin/guest-message/reply/{id:guid}")]
[Roles(true, "GuestMessageRole")]
[Layout(typeof(AdminLayout))]
public class Reply: AdminPage
{
    [Inject] public GuestMessageService GuestMessageService { get; set; }
    [Parameter] public Guid id { get; set; }
    private GuestMessageViewModel guestMessageViewModel { get; set; }
    protected override void OnInitialized()
    {
        // A query-string "id" overrides the route value. Guid.Parse throws a FormatException if
        // that value is not a valid GUID.
        if (QueryHelpers.ParseQuery(NavigationManager.ToAbsoluteUri(NavigationManager.Uri).Query).TryGetValue("id", out var id))
        {
            this.id = Guid.Parse(id);
        }
    }
    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter change, so moving to another id reloads the form. Until the call
        // returns, the editor receives a null DataItem.
        guestMessageViewModel = await GuestMessageService.GetByIdAsync(id);
    }
    private async Task Submit()
    {
        var result = await GuestMessageService.EditAsync(guestMessageViewModel);
        // A null result means the save failed. The page stays open with the user's edits, and no
        // notice is shown.
        if (result == null)
        {
            return;
        }
        guestMessageViewModel = result;
        ShowSuccessInsert();
        // Passing false navigates inside the running app without forcing a full page reload.
        NavigationManager.NavigateTo("/admin/guest-message", false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.GuestMessage);
        builder.AddAttribute(4, "PageDescription", DataDictionary.GuestMessageDesc);
        builder.CloseComponent();

        builder.OpenComponent<GuestMessageFormEditor1>(6);
        builder.AddAttribute(7, "FormMode", FormEditorModeEnum.Edit);
        builder.AddAttribute(8, "DataItem", guestMessageViewModel);
        // Submit is called only after the form editor reports a valid submit.
        builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create(this, Submit));
        builder.AddAttribute(10, "IndexNavigateUrl", "/admin/guest-message");
        builder.CloseComponent();

        builder.CloseElement();
    }
}
