/*
 * Blazor form code-behind for creating or editing a slide show item. A mode change sets the
 * working item (a new SlideShowViewModel for Insert, DataItem.Clone() for Edit) and binds a fresh
 * EditContext to it. HandleSubmit attaches a changed photo, validates that context and hands the
 * working item to OnValidSubmit. Insert or Edit mode must be set before submitting, since only
 * those modes create editContext.
 */
using System;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.DatePicker;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.SlideShow;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.SlideShow
{
    public partial class SlideShowForm1
    {
        [Inject] IJSRuntime JSRuntime { get; set; } = default!;

        [Inject] WebAppSetting WebAppSetting { get; set; } = default!;
        [Inject] IToastService ToastService { get; set; } = default!;

        /// <summary>
        /// Rebuilt on each switch to Insert or Edit; switching to None leaves the previous context
        /// in place.
        /// </summary>
        private EditContext editContext;


        [Parameter] public FormEditorModeEnum FormMode { set; get; }
        [Parameter] public SlideShowViewModel DataItem { set; get; }
        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { set; get; }
        [Parameter] public EventCallback<Guid> OnItemDeleting { set; get; }

        [Parameter] public EventCallback<SlideShowViewModel> DataItemChanged { set; get; }
        [Parameter] public EventCallback<SlideShowViewModel> OnValidSubmit { set; get; }



        /// <summary>
        /// Working item the form edits, so DataItem stays as it was until the parent handles
        /// OnValidSubmit; it is default! in None mode.
        /// </summary>
        private SlideShowViewModel EditorDataItem { set; get; } = default!;

        private AttachmentData? PhotoAttachment { set; get; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, so the script is invoked on each
            // redraw.
            await JSRuntime.InvokeVoidAsync("initRequired");

        }


        protected async Task ResetDataItem()
        {
            DataItem = null;
            // Raises the two-way binding callback so the parent also sees the item cleared.
            await DataItemChanged.InvokeAsync(DataItem);
        }
        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleSubmit()
        {

            // A photo whose Status is Unchanged is skipped, leaving the working item's existing
            // PhotoAttachment as it is.
            if (PhotoAttachment != null && PhotoAttachment.Status != AttachmentStatusEnum.Unchanged)
            {
                EditorDataItem.PhotoAttachment = PhotoAttachment;
            }

            if (editContext.Validate())
            {
                await OnValidSubmit.InvokeAsync(EditorDataItem);
                // Cleared here only after a valid submit, so a failed validation keeps the picked
                // photo for the next try.
                PhotoAttachment = null;
            }
            else
            {
                ToastService.ShowError(SystemMessages.Message9004);
            }
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            FormMode = newMode;
            // Drops any photo picked in the previous mode so it can't be attached to the new item.
            PhotoAttachment = null;
            switch (newMode)
            {
                case FormEditorModeEnum.None:
                    EditorDataItem = default!;
                    break;
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new SlideShowViewModel();
                    editContext = new(EditorDataItem);
                    break;
                case FormEditorModeEnum.Edit:
                    // Edits go to the Clone() result rather than DataItem itself; DataItem must be
                    // non-null here or the call throws.
                    EditorDataItem = DataItem.Clone();
                    editContext = new(EditorDataItem);
                    break;
                default:
                    break;
            }
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // Notifies the parent after the form has updated its own state.
            await OnModeChanged.InvokeAsync(newMode);
        }
    }
}
