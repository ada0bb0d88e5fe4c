/*
 * Shows one category either as a read-only view or as an insert/edit form, built by hand in
 * BuildRenderTree. The parent drives it through parameters, and also calls ChangeMode on a
 * component reference. ChangeFormMode prepares EditorDataItem, the working part type and the
 * parent id for the chosen mode. The edit fields write straight into EditorDataItem, and the photo
 * picker reports its list into photoAttachments. On a valid submit, HandleValidSubmit copies the
 * changed attachments, the parent id and the part type onto EditorDataItem and passes it to
 * OnValidSubmit; deleting, cancelling and mode changes are reported through the other callbacks.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.RichText;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.Category
{
    /// <summary>
    /// Renders nothing until DataItem or EditorDataItem is set. FormMode None gives the read-only
    /// view of DataItem, and any other mode gives an EditForm bound to EditorDataItem.
    /// </summary>
    public class CategoryForm2 : ComponentBase
    {
        #region Injection

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        [Inject]
        private IToastService ToastService { get; set; }

        #endregion Injection

        #region Parameters

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; }

        [Parameter]
        public CategoryViewModel? DataItem { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<CategoryViewModel?> DataItemChanged { get; set; }

        [Parameter]
        public IList<CategoryViewModel>? CategoryList { get; set; }

        [Parameter]
        public CategoryPartTypeEnum PartType { get; set; }

        [Parameter]
        public EventCallback<CategoryPartTypeEnum> PartTypeChanged { get; set; }

        [Parameter]
        public Guid ParentId { get; set; }

        [Parameter]
        public EventCallback<CategoryViewModel> OnValidSubmit { get; set; }

        #endregion Parameters

        #region Properties

        /// <summary>
        /// It is using for editing, inserting when data view component is under inserting, editing a category
        /// </summary>
        private CategoryViewModel? EditorDataItem { get; set; }

        /// <summary>
        /// Store Id for select in modal
        /// </summary>
        private Guid selectedParentId = Guid.Empty;

        /// <summary>
        /// Working part type. It is seeded from DataItem on init, from PartType on insert, and from
        /// the dropdown after that. It decides whether the photo picker is shown and is written to
        /// EditorDataItem.PartType on submit.
        /// </summary>
        private CategoryPartTypeEnum selectedPartType;

        #endregion Properties

        #region File Upload Properties

        /// <summary>
        /// Last list reported by the photo picker, or null if the picker has not reported since the
        /// last mode change. ChangeFormMode clears it, so attachments picked in an earlier session
        /// are not submitted.
        /// </summary>
        private IList<AttachmentData>? photoAttachments { get; set; }

        #endregion File Upload Properties

        #region Override Methods

        #region Load Form

        /// <summary>
        /// Seeds the working part type and parent id from DataItem once, when the component is
        /// created; later changes to the DataItem parameter do not update them here.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (DataItem != null)
            {
                this.selectedPartType = DataItem.PartType;
                // A null ParentID leaves selectedParentId at Guid.Empty, which HandleValidSubmit
                // turns back into null.
                if (DataItem.ParentID.HasValue)
                {
                    this.selectedParentId = DataItem.ParentID.Value;
                }
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, because firstRender is ignored; fields
            // added by a mode change therefore get the script applied too.
            await JSRuntime.InvokeVoidAsync("initRequired");
        }

        #endregion Load Form

        #endregion Override Methods

        #region Methods

        /// <summary>
        /// Public entry point for a parent holding a reference to this component; it takes the same
        /// path as the form's own buttons.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await this.ChangeFormMode(newMode);
        }

        /// <summary>
        /// Reset current data item
        /// </summary>
        protected async Task ResetDataItem()
        {
            // Clears the local parameter and pushes null back through DataItemChanged so the
            // parent's bound value matches. With EditorDataItem also null, the next render outputs
            // nothing.
            this.DataItem = null;
            await this.DataItemChanged.InvokeAsync(DataItem);
        }

        /// <summary>
        /// Delete a item
        /// </summary>
        /// <param name="selectedId"></param>
        protected async Task DeleteData(Guid selectedId)
        {
            // Only the id goes to the parent through OnItemDeleting; DataItemChanged is not raised
            // here, so the parent is expected to handle the removal itself.
            this.DataItem = null;
            await this.OnItemDeleting.InvokeAsync(selectedId);
        }

        /// <summary>
        /// Called by the EditForm after validation passes. The data the parent receives is the
        /// EditorDataItem object itself, after the picker, parent and part type state have been
        /// folded into it.
        /// </summary>
        protected async Task HandleValidSubmit()
        {
            //Attachment
            if (photoAttachments != null)
            {
                IList<AttachmentData> changedAttachments = new List<AttachmentData>();
                foreach (var attachment in photoAttachments)
                {
                    // Keeps only attachments whose status is not Unchanged. For example, from
                    // three attachments with one Unchanged, two are kept; if all three are
                    // Unchanged, none are kept.
                    if (attachment.Status != AttachmentStatusEnum.Unchanged)
                    {
                        changedAttachments.Add(attachment);
                    }
                }

                // Null when nothing changed and a fresh list when something did, so the submitted
                // item never carries an empty list.
                EditorDataItem.PhotoAttachments = null;
                if (changedAttachments.Count > 0)
                {
                    EditorDataItem.PhotoAttachments = new List<AttachmentData>();
                }

                foreach (var newItem in changedAttachments)
                {
                    EditorDataItem.PhotoAttachments.Add(newItem);
                }
            }

            //Set Parent Id
            EditorDataItem.ParentID = selectedParentId == Guid.Empty ? null : selectedParentId;
            EditorDataItem.PartType = this.selectedPartType;

            await this.OnValidSubmit.InvokeAsync(EditorDataItem);
        }

        #endregion Methods

        #region Editor form Methods

        /// <summary>
        /// Change Mode
        /// </summary>
        /// <param name="newMode"></param>
        /// <returns></returns>
        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// Handles a dropdown change and is also used by ChangeFormMode for Edit. In Insert mode
        /// the chosen parent is cleared to Guid.Empty when the part type changes; in Edit mode the
        /// parent is kept. The parent component is always notified through PartTypeChanged.
        /// </summary>
        protected async Task HandlePartTypeChanged(CategoryPartTypeEnum e)
        {
            this.selectedPartType = e;
            EditorDataItem.PartType = selectedPartType;
            if (this.FormMode == FormEditorModeEnum.Insert)
            {
                this.selectedParentId = Guid.Empty;
            }

            await this.PartTypeChanged.InvokeAsync(this.selectedPartType);
        }

        /// <summary>
        /// FormMode is assigned before the switch and before the attachment check below, so both
        /// see the new mode. Leaving a mode always drops the picker's pending list.
        /// </summary>
        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            this.FormMode = newMode;
            this.photoAttachments = null;
            switch (newMode)
            {
                case FormEditorModeEnum.None:
                    // Clearing the editor copy makes BuildRenderTree fall back to the read-only
                    // view of DataItem, or to nothing if DataItem is null.
                    this.EditorDataItem = null;
                    break;

                case FormEditorModeEnum.Insert:
                    // A new item takes its part type and parent from the PartType and ParentId
                    // parameters. ParentID is assigned only for a non-empty ParentId, so
                    // Guid.Empty leaves the new item's default in place.
                    this.EditorDataItem = new CategoryViewModel();
                    this.selectedPartType = this.PartType;
                    this.selectedParentId = ParentId;
                    this.EditorDataItem.PartType = this.PartType;
                    if (ParentId != Guid.Empty)
                    {
                        EditorDataItem.ParentID = ParentId;
                    }
                    break;

                case FormEditorModeEnum.Edit:
                    // The form edits the object returned by DataItem.Clone(), not DataItem
                    // directly. Running HandlePartTypeChanged with the item's own type syncs
                    // selectedPartType, keeps the parent because FormMode is already Edit, and
                    // notifies PartTypeChanged.
                    this.EditorDataItem = this.DataItem.Clone();
                    this.selectedParentId = this.EditorDataItem!.ParentID ?? Guid.Empty;
                    await this.HandlePartTypeChanged(this.EditorDataItem!.PartType);
                    break;
            }

            // FormMode already equals newMode at this point, so this condition holds only when
            // entering Insert; edited items keep whatever AttachmentPartType they already had.
            if ((newMode == FormEditorModeEnum.Insert || newMode == FormEditorModeEnum.Edit) && this.FormMode == FormEditorModeEnum.Insert)
            {
                this.EditorDataItem.AttachmentPartType = AttachmentPartTypeEnum.Category;
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent hears about the mode after this component has queued its own re-render.
            await this.OnModeChanged.InvokeAsync(newMode);
        }

        #endregion Editor form Methods

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Stops rendering when there is nothing to show. This check must come first, because
            // both the view and the form dereference one of these items.
            if (DataItem == null && EditorDataItem == null)
            {
                return;
            }

            if (FormMode == FormEditorModeEnum.None)
            {
                builder.OpenComponent<AvContainer>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildViewContent);
                builder.CloseComponent();
                return;
            }

            // The EditForm validates EditorDataItem. OnValidSubmit leads to HandleValidSubmit, and
            // OnInvalidSubmit only shows an error toast taken from SystemMessages.
            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "Model", EditorDataItem);
            builder.AddAttribute(4, "enctype", "multipart/form-data");
            builder.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(6, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            {
                ToastService.ShowError(SystemMessages.Message9004, "", null);
            }));
            // The child content ignores the EditContext it is given and always renders
            // BuildEditorContent.
            builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditorContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Read-only view of the current category
        /// </summary>
        private void BuildViewContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            // BuildDisplayField wraps each field in its own region, so the single sequence number
            // given here is all the caller uses for each field.
            BuildDisplayField(builder, 2, "PartType", DataDictionary.PartType, EnumUtility.GetDisplayName<CategoryPartTypeEnum>(DataItem.PartType));
            builder.CloseElement();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");
            BuildDisplayField(builder, 5, "Title", DataDictionary.Title, DataItem.Title);
            BuildDisplayField(builder, 6, "ViewingPriority", DataDictionary.ViewingPriority, DataItem.ViewingPriority);
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mb-3");
            builder.OpenElement(9, "label");
            builder.AddAttribute(10, "for", "Description");
            builder.AddContent(11, DataDictionary.Description);
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "form-control");
            // The description is cast to MarkupString, so it is output as HTML rather than escaped
            // text, matching what the rich text editor produces.
            builder.AddContent(14, (MarkupString)DataItem.Description);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row");
            builder.OpenComponent<AttachmentPreviewList>(17);
            // Shows the saved attachments of DataItem, not the pending picker list.
            builder.AddAttribute(18, "DataItems", DataItem.PhotoAttachments);
            builder.AddAttribute(19, "ItemCssClass", "col-4 col-sm-2");
            builder.AddAttribute(20, "AttachmentLabel", DataDictionary.PhotosLabel);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-12 col-sm-6");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "mb-3");
            builder.OpenElement(27, "label");
            builder.AddContent(28, DataDictionary.IsActive);
            builder.CloseElement();
            builder.OpenComponent<AvInputCheckToggle>(29);
            // The toggle is disabled, so in view mode it only reflects IsActive and has no
            // ValueChanged handler.
            builder.AddAttribute(30, "Value", DataItem.IsActive);
            builder.AddAttribute(31, "Disabled", true);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "box-command");
            builder.OpenComponent<AvEditButton>(34);
            // The switch to Edit clones the current DataItem; the delete lambda reads DataItem.Id
            // when clicked, not when rendered.
            builder.AddAttribute(35, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
            builder.CloseComponent();
            builder.OpenComponent<AvDeleteButton>(36);
            builder.AddAttribute(37, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(38);
            builder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Content of the insert / edit form
        /// </summary>
        private void BuildEditorContent(RenderTreeBuilder builder)
        {
            // Lets the EditForm validate with EditorDataItem's data annotations; the
            // ValidationMessage components added by BuildValidationMessage display the results.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenComponent<AvContainer>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildEditorFields);
            builder.CloseComponent();
        }

        private void BuildEditorFields(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "brand-color-set1 p-1");
            builder.OpenElement(2, "h3");
            builder.AddAttribute(3, "class", "h4");
            // Edit shows the edit heading, and every other mode reaching this form, in practice
            // Insert, shows the insert heading.
            builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "p-2");

            //Part type
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12 col-md-6");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "mb-3");
            builder.OpenElement(13, "label");
            builder.AddAttribute(14, "for", "Language");
            builder.AddContent(15, DataDictionary.PartType);
            builder.CloseElement();
            // Shows EditorDataItem.PartType. A selection goes through HandlePartTypeChanged, which
            // also updates selectedPartType and can clear the chosen parent.
            builder.OpenComponent<AvEnumDropdown<CategoryPartTypeEnum, int>>(16);
            builder.AddAttribute(17, "SelectedValue", EditorDataItem.PartType);
            builder.AddAttribute(18, "ShowDefaultFirstItem", true);
            builder.AddAttribute(19, "RemoveValue", (int?)0);
            builder.AddAttribute(20, "SelectedValueChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, HandlePartTypeChanged));
            builder.CloseComponent();
            BuildValidationMessage(builder, 21, () => EditorDataItem.PartType);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Title
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-12 col-md-6");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "mb-3");
            builder.OpenElement(28, "label");
            builder.AddAttribute(29, "for", "Title");
            builder.AddContent(30, DataDictionary.Title);
            builder.CloseElement();
            builder.OpenComponent<AvInputText>(31);
            builder.AddAttribute(32, "Id", "Title");
            // Whether the input is marked required is asked of DataAnnotationExtension for the
            // Title property of EditorDataItem, not fixed here.
            builder.AddAttribute(33, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Title"));
            builder.AddAttribute(34, "MaxLength", 128);
            builder.AddAttribute(35, "Value", EditorDataItem.Title);
            // Each value change is written straight into EditorDataItem, which is the model the
            // EditForm validates.
            builder.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                EditorDataItem.Title = value;
            }));
            builder.CloseComponent();
            BuildValidationMessage(builder, 37, () => EditorDataItem.Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Description
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "mb-3");
            builder.OpenElement(40, "label");
            builder.AddAttribute(41, "for", "Description");
            builder.AddContent(42, DataDictionary.Description);
            builder.CloseElement();
            builder.OpenComponent<AvInputRichText>(43);
            builder.AddAttribute(44, "Id", "Description");
            builder.AddAttribute(45, "Value", EditorDataItem.Description);
            builder.AddAttribute(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                EditorDataItem.Description = value;
            }));
            builder.CloseComponent();
            BuildValidationMessage(builder, 47, () => EditorDataItem.Description);
            builder.CloseElement();

            //Photos
            if ((int)selectedPartType > 1000)
            {
                builder.OpenComponent<InputListAttachment>(48);
                builder.AddAttribute(49, "CssClass", "col-12 col-sm-6");
                builder.AddAttribute(50, "DataItems", EditorDataItem?.PhotoAttachments);
                builder.AddAttribute(51, "Label", DataDictionary.PhotoAttachmentLabel);
                builder.AddAttribute(52, "SelectMessage", DataDictionary.SelectPhoto);
                builder.AddAttribute(53, "AttachmentSettings", WebAppSetting.CategorySettings.PhotoAttachment);
                builder.AddAttribute(54, "AttachmentType", AttachmentFileTypeEnum.Image);
                builder.AddAttribute(55, "AttachmentListChanged", EventCallback.Factory.Create<List<AttachmentData>>(this, list =>
                {
                    photoAttachments = list;
                }));
                // Keying on the attachment list reference makes Blazor build a new picker instance
                // whenever EditorDataItem gets a different PhotoAttachments list.
                builder.SetKey(EditorDataItem?.PhotoAttachments);
                builder.CloseComponent();
            }

            //Is active
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "row");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "col-12 col-md-6");
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "mb-3");
            builder.OpenElement(62, "label");
            builder.AddContent(63, DataDictionary.IsActive);
            builder.CloseElement();
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "form-control");
            builder.OpenComponent<AvInputCheckToggle>(66);
            builder.AddAttribute(67, "Value", EditorDataItem.IsActive);
            builder.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                EditorDataItem.IsActive = value;
            }));
            builder.CloseComponent();
            builder.CloseElement();
            // The message sits outside the form-control wrapper, one level up from the toggle.
            BuildValidationMessage(builder, 69, () => EditorDataItem.IsActive);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Commands
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "box-command");
            builder.OpenComponent<AvSaveButton>(72);
            // The save button receives the current mode; submitting the EditForm is what leads to
            // HandleValidSubmit.
            builder.AddAttribute(73, "SaveMode", FormMode);
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(74);
            // Cancel returns to None, which drops the editor copy and the pending attachments and
            // shows DataItem read-only again, if it is set.
            builder.AddAttribute(75, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.None)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Label and read-only value in a half-width column
        /// </summary>
        private static void BuildDisplayField(RenderTreeBuilder builder, int sequence, string forId, string label, object? value)
        {
            // The region gives the nested elements their own sequence numbers 0 to 9, so they
            // cannot clash with the caller's numbering; the caller uses only the sequence
            // argument.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12 col-sm-6");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-3");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", forId);
            builder.AddContent(6, label);
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-control");
            // The value is added as an object, so strings, numbers and other values render through
            // their text form.
            builder.AddContent(9, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Validation message of a field
        /// </summary>
        private static void BuildValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            // Same region technique as BuildDisplayField. The expression identifies the model
            // field whose validation errors this ValidationMessage shows.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-control-validation");
            builder.OpenComponent<ValidationMessage<TValue>>(2);
            builder.AddAttribute(3, "For", field);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        #endregion Render
    }
}
