/*
 * Code-behind for a Blazor form that shows, creates or edits one ContentViewModel. Each time
 * parameters are set, it loads the root categories for the current PartType. A mode change goes
 * through ChangeFormMode, which builds the working copy EditorDataItem (new for Insert, a clone of
 * DataItem for Edit) and a fresh EditContext. HandleSubmit relies on that earlier switch to Insert
 * or Edit: it copies changed attachments onto the copy, validates it, stamps the part types and
 * passes it to the parent. Reset and delete clear DataItem and tell the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.General;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Forms;
using System.Diagnostics.Contracts;
using System.Reflection.Metadata;

namespace ObraZo.Orca.Client.Component.General.Content
{ 
    public partial class ContentForm2
    {
        #region Injections

        [Inject]
        CategoryService CategoryService { get; set; }

        [Inject]
        WebAppSetting WebAppSetting { get; set; }

        [Inject]
        public LanguageService LanguageService { get; set; }

        [Inject]
        IToastService ToastService { get; set; }

        #endregion

        #region Parameters

        [Parameter]
        public ContentViewModel? DataItem { get; set; }

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        [Parameter]
        public ContentPartTypeEnum PartType { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<ContentViewModel?> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<ContentViewModel> OnValidSubmit { get; set; }

        #endregion  

        #region Local Variable
        /// <summary>
        /// Bound to EditorDataItem and recreated on each switch to Insert or Edit, so validation
        /// state from an earlier item is not carried over.
        /// </summary>
        private EditContext editContext;

        private IList<CategoryViewModel> categoryList { get; set; }

        /// ViewModel for editor
        private ContentViewModel? EditorDataItem;

        /// <summary>
        /// HandleSubmit reads these working attachments, forwards only entries whose Status is not
        /// Unchanged, and clears them after a valid submit.
        /// </summary>
        private IList<AttachmentData>? photoAttachments { get; set; }

        private IList<AttachmentData>? fileAttachments { get; set; }

        private AttachmentData? coverAttachment { get; set; }

        private AttachmentData? mediaAttachment { get; set; }


        #endregion

        #region Life Cycle

        /// <summary>
        /// This runs on every parameter update from the parent, so the category list is fetched
        /// again each time; PartType is first mapped to the matching category part type.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            categoryList = await CategoryService.GetRootCategoriesAsync(EnumConverter.ContentPartTypeToCategoryPartType(PartType));
        }

        #endregion

        #region Local Methods

        protected async Task ResetDataItem()
        {
            // Clearing the local value and then raising DataItemChanged lets a parent bound
            // two-way to DataItem clear its own copy too.
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)          
        {
            // DataItem is cleared before the parent receives the id of the item being deleted.
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        private async Task HandleSubmit()
        {
            // For example, three photos of which two are Unchanged leave PhotoAttachments with one
            // entry. If all three are Unchanged, it is set to null rather than an empty list. When
            // photoAttachments is null, the value from the cloned item stays untouched.
            if(photoAttachments is not null)
            {
                IList<AttachmentData> photos = new List<AttachmentData>();
                foreach (AttachmentData item in photoAttachments)
                {
                    if (item.Status != AttachmentStatusEnum.Unchanged)
                    {
                        photos.Add(item);
                    }
                }
                EditorDataItem.PhotoAttachments = null;
                if (photos.Count > 0)
                {
                    EditorDataItem.PhotoAttachments = new List<AttachmentData>();
                }
                foreach (AttachmentData item in photos)
                {
                    EditorDataItem.PhotoAttachments.Add(item);
                }
            }

            // Same filtering as for photos: only non-Unchanged files are kept, and an empty result
            // leaves FileAttachments null.
            if (fileAttachments is not null)
            {
                IList<AttachmentData> files = new List<AttachmentData>();
                foreach (AttachmentData item in fileAttachments)
                {
                    if (item.Status != AttachmentStatusEnum.Unchanged)
                    {
                        files.Add(item);
                    }
                }
                EditorDataItem.FileAttachments = null;
                if (files.Count > 0)
                {
                    EditorDataItem.FileAttachments = new List<AttachmentData>();
                }
                foreach (AttachmentData item in files)
                {
                    EditorDataItem.FileAttachments.Add(item);
                }
            }

            // Cover and media replace the item's value only when changed; otherwise the value
            // already on EditorDataItem stays.
            if (coverAttachment is not null)
            {
                if(coverAttachment.Status != AttachmentStatusEnum.Unchanged)
                {
                    EditorDataItem.CoverAttachment = coverAttachment;
                }
            }

            if (mediaAttachment is not null)
            {
                if (mediaAttachment.Status != AttachmentStatusEnum.Unchanged)
                {
                    EditorDataItem.MediaAttachment = mediaAttachment;
                }
            }



            // Attachments are copied onto EditorDataItem before this point, so they are already on
            // the model when validation runs.
            if (editContext.Validate())
            {
                EditorDataItem.PartType = PartType;
                EditorDataItem.AttachmentPartType = EnumConverter.ContentPartTypeToAttachmentPartType(PartType);
                await OnValidSubmit.InvokeAsync(EditorDataItem);

                // The working attachments are cleared only after a valid submit; after a failed
                // one they stay for the next attempt.
                photoAttachments = null;
                fileAttachments = null;
                coverAttachment = null;
                mediaAttachment = null;
            }
            else
            {
                // On failure EditorDataItem is not sent, and the user gets only this error toast.
                ToastService.ShowError(SystemMessages.Message9004, "", null);
            }
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            // Both this handler and the public ChangeMode go through ChangeFormMode, so either
            // route gives the same mode behaviour.
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// Change for by user to open to work
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            // Each mode change resets fileAttachments and mediaAttachment, while photoAttachments
            // and coverAttachment are kept.
            FormMode = newMode;
            fileAttachments = null;
            mediaAttachment = null;

            switch (newMode)
            {
                case FormEditorModeEnum.View:
                        // Leaving for View drops the working copy, and any unsubmitted edits are
                        // lost.
                        EditorDataItem = null;

                    break;

                case FormEditorModeEnum.Insert:
                    EditorDataItem = new ContentViewModel();
                    editContext = new EditContext(EditorDataItem);
      
                    break;

                case FormEditorModeEnum.Edit:
                    // Edit works on DataItem.Clone() rather than DataItem, so the parent's item is
                    // not edited in place; DataItem must be non-null here.
                    EditorDataItem = DataItem.Clone();  
                    editContext = new EditContext(EditorDataItem);

                    break;

                default:
                    break;
            }
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent hears about the new mode only after the form has asked to redraw for it.
            await OnModeChanged.InvokeAsync(newMode); 
        }
        #endregion
    }
}
