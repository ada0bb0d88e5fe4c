/*
 * Blazor code-behind for a form that views, inserts or edits a photo gallery item and reports
 * results to its parent through callbacks. ChangeFormMode drives its state: each switch drops
 * pending attachments and either clears the working copy (View) or builds a new one (Insert: empty
 * model, Edit: DataItem.Clone()) with its own EditContext. HandleSubmit copies only changed photos
 * and cover onto that copy, validates it, and then either passes it to OnValidSubmit or shows an
 * error toast. Submitting and cover changes assume Insert or Edit mode has already set the copy.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace ObraZo.Orca.Client.Component.General.PhotoGallery
{
    public partial class PhotoGalleryForm1
    {
        [Inject]
        CategoryService CategoryService { get; set; }


        [Inject]
        WebAppSetting WebAppSetting { get; set; }

        [Inject]
        IToastService ToastService { get; set; }

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        [Parameter]
        public PhotoGalleryViewModel DataItem { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<PhotoGalleryViewModel> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<PhotoGalleryViewModel> OnValidSubmit { get; set; }

        /// <summary>
        /// Working copy the form edits. It is null in View mode, so HandleSubmit and
        /// HandleCoverAttachmentChanged need a prior switch to Insert or Edit.
        /// </summary>
        PhotoGalleryViewModel EditorDataItem { get; set; }
        /// <summary>
        /// Rebuilt with every new EditorDataItem so validation always targets the current copy;
        /// View mode leaves the previous instance in place.
        /// </summary>
        EditContext editContext;

        IList<CategoryViewModel> categoryList { get; set; }
        IList<AttachmentData> photoAttachments { get; set; }
        AttachmentData coverAttachment { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Loaded once: a new list instance puts the dropdown back on its placeholder, so
            // reloading it on each parameter change hid the chosen category.
            categoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Photo);
        }

        protected async Task ResetDataItem()
        {
            // Clearing the field locally and raising DataItemChanged with null lets a two-way
            // binding clear the parent's selected item as well.
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleSubmit()
        {
            // When photoAttachments is null, the copy's PhotoAttachments is left untouched.
            // Example: with three photos where only one is not Unchanged, the list sent holds that
            // one photo; with all three Unchanged it is null.
            if (photoAttachments != null)
            {
                IList<AttachmentData> changedAttachments = new List<AttachmentData>();
                foreach (AttachmentData photoAttachment in photoAttachments)
                {
                    if (photoAttachment.Status != AttachmentStatusEnum.Unchanged)
                    {
                        changedAttachments.Add(photoAttachment);
                    }
                }

                // Only photos whose status is not Unchanged are sent; when none changed, the list
                // becomes null rather than empty.
                EditorDataItem.PhotoAttachments = null;
                if (changedAttachments.Count > 0)
                {
                    EditorDataItem.PhotoAttachments = new List<AttachmentData>();
                }


                foreach (AttachmentData attachmentData in changedAttachments)
                {
                    EditorDataItem.PhotoAttachments.Add(attachmentData);
                }
            }

            // An unchanged or absent cover leaves whatever cover the copy already holds.
            if (coverAttachment != null && coverAttachment.Status != AttachmentStatusEnum.Unchanged)
            {
                EditorDataItem.CoverAttachment = coverAttachment;
            }

            // Only an item that passes validation reaches the parent; on failure the form stays
            // open with the user's input intact.
            if (editContext.Validate())
            {
                await OnValidSubmit.InvokeAsync(EditorDataItem);
            }
            else
            {
                ToastService.ShowError(SystemMessages.Message9004);
            }


        }

        /// <summary>
        /// Puts a changed cover on the copy right away rather than waiting for submit. HandleSubmit
        /// repeats the same check, so applying it twice gives the same result.
        /// </summary>
        protected void HandleCoverAttachmentChanged(AttachmentData e)
        {
            coverAttachment = e;
            if (coverAttachment != null && coverAttachment.Status != AttachmentStatusEnum.Unchanged)
            {
                EditorDataItem.CoverAttachment = coverAttachment;
            }
        }



        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }


        /// <summary>
        /// Entry point for a parent holding a component reference; HandleChangeMode is the in-form
        /// counterpart, and both share ChangeFormMode.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        async Task ChangeFormMode(FormEditorModeEnum newMode)
        {

            FormMode = newMode;
            // Files picked for the previous item must not be saved onto the next one.
            coverAttachment = null;
            photoAttachments = null;
            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    {
                        EditorDataItem = null;
                        break;
                    }
                case FormEditorModeEnum.Insert:
                    {
                        EditorDataItem = new PhotoGalleryViewModel();
                        editContext = new EditContext(EditorDataItem);
                        break;
                    }
                case FormEditorModeEnum.Edit:
                    {
                        // Requires a non-null DataItem. Edits are made on the copy returned by
                        // Clone, not on DataItem itself.
                        EditorDataItem = DataItem.Clone();
                        editContext = new EditContext(EditorDataItem);

                        break;
                    }
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is told about the new mode only after local state has been reset and a
            // redraw requested.
            await OnModeChanged.InvokeAsync(newMode);
        }
    }
}
