/*
 * Drives an editor form for a portal landing item through three modes. Switching to Insert or Edit
 * builds a working item and an EditContext bound to it. Submitting applies any pending background
 * photo, then validates and passes the working item to the parent. Reset and delete clear the
 * shown item and tell the parent through their callbacks.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.PortalLanding;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Component.General.PortalLanding
{
    public partial class PortalLandingForm1 : ComponentBase
    {


        #region Inject Parameters Properties 

        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] IToastService ToastService { get; set; }
        [Inject] Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }

        #endregion

        #region  Public Parameters Properties 

        [Parameter] public FormEditorModeEnum FormMode { get; set; } = 0;
        [Parameter] public PortalLandingViewModel DataItem { get; set; }
        [Parameter] public PortalLandingViewModel EditorDataItem { get; set; }

        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter] public EventCallback<PortalLandingViewModel> DataItemChanged { get; set; }
        [Parameter] public EventCallback<PortalLandingViewModel> OnValidSubmit { get; set; }

        #endregion

        #region Variables

    

        /// <summary>
        /// Created only when entering Insert or Edit mode, so HandleSubmit needs one of those modes
        /// to have been entered first.
        /// </summary>
        private EditContext editContext;

        /// <summary>
        /// Pending background photo for the item being edited; it is cleared on every mode change.
        /// </summary>
        private AttachmentData backgroundAttachment = null;

        #endregion

        #region  Private Method 


        /// <summary>
        /// Echoing null through DataItemChanged lets a parent bound to DataItem drop its selection
        /// as well.
        /// </summary>
        protected async Task ResetDataItem()
        {
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }
        /// <summary>
        /// The local item is cleared before the parent is handed the id to delete.
        /// </summary>
        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleSubmit()
        {
            // An attachment with Unchanged status is ignored, so the item keeps its existing
            // photo; a changed one is set even if validation then fails.
            if (backgroundAttachment != null && backgroundAttachment.Status != AttachmentStatusEnum.Unchanged)
                EditorDataItem.PhotoAttachment = backgroundAttachment;

            if (editContext.Validate())
                await OnValidSubmit.InvokeAsync(EditorDataItem);
            else
                ToastService.ShowError(Translation.SystemMessages.Message9004);
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// Public entry for a parent holding a component reference; HandleChangeMode serves the
        /// form's own markup, and both share one path.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }
        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            FormMode = newMode;
            backgroundAttachment = null;

            switch (FormMode)
            {
                case FormEditorModeEnum.None:
                    // None drops the working item but leaves editContext as last built.
                    EditorDataItem = null;
                    break;
                case FormEditorModeEnum.Insert:
                    {
                        EditorDataItem = new PortalLandingViewModel();
                        editContext = new EditContext(EditorDataItem);
                        break;
                    }
                case FormEditorModeEnum.Edit:
                    {
                        // Edit needs a non-null DataItem; the form edits what Clone returns rather
                        // than DataItem itself.
                        EditorDataItem = DataItem.Clone();
                        editContext = new EditContext(EditorDataItem);
                        break;
                    }
                default: break;
            }
            // The parent is told only after the editor item and context are in place.
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            await OnModeChanged.InvokeAsync(newMode);
        }
        #endregion

    }
}
