/*
 * A Blazor component that shows one FAQ item either as a read-only panel or as an insert/edit
 * form. The parent passes the item in DataItem and the starting FormMode. The mode changes through
 * the view panel's buttons or through the public ChangeMode, which a parent can call on a
 * component reference. Each mode change goes through ChangeFormMode, which sets EditorDataItem
 * (null, a new model, or a clone of DataItem), redraws the form and reports the new mode through
 * OnModeChanged. A valid submit passes EditorDataItem to OnValidSubmit, and the delete and cancel
 * buttons clear DataItem and notify the parent.
 */
using System.Collections.Generic;
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ObraZo.Orca.ViewModels.General.FAQ;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Authorization;
using ObraZo.Orca.Client.Infrastructure.Toast;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.Client.Component.General.FAQ;
/// <summary>
/// Two models are held side by side: DataItem is the item the parent shows, and EditorDataItem is
/// the working copy that the form binds to. The form's inputs write only to EditorDataItem, so the
/// read-only values stay unchanged until the parent supplies a new DataItem.
/// </summary>
public class FAQForm2: ComponentBase
{

    #region Input Dependency Injection

    /// <summary>
    /// Used only in OnAfterRenderAsync, to call the page script function "initRequired" after each
    /// render.
    /// </summary>
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Loads the root FAQ categories once, during initialization, for the category dropdown in the
    /// edit form.
    /// </summary>
    [Inject]
    private CategoryService CategoryService { get; set; }

    #endregion

    #region Component Parameters

    /// <summary>
    /// Used only by the form's invalid-submit handler to show an error toast.
    /// </summary>
    [Inject]
    private IToastService ToastService { get; set; }

    /// <summary>
    /// Starts in View. ChangeFormMode also assigns it, so the component changes its own mode
    /// without the parent. When the parent re-renders and passes this parameter again, Blazor
    /// overwrites the internal value with the parent's.
    /// </summary>
    [Parameter]
    public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

    /// <summary>
    /// The item shown in View mode and the source that Edit mode clones. When both this and
    /// EditorDataItem are null, the component renders nothing.
    /// </summary>
    [Parameter]
    public FAQViewModel DataItem { get; set; } = null;

    /// <summary>
    /// Raised at the end of every ChangeFormMode call with the mode just applied, after the local
    /// state and the redraw request.
    /// </summary>
    [Parameter]
    public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    /// <summary>
    /// Receives only the Id of the item to delete. The component does no deletion itself.
    /// </summary>
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }

    /// <summary>
    /// Raised by ResetDataItem with null. It is the change half of a two-way binding on DataItem,
    /// so the parent can clear its own copy as well.
    /// </summary>
    [Parameter]
    public EventCallback<FAQViewModel> DataItemChanged { get; set; }


    /// <summary>
    /// لیست گروه بندی ها
    /// </summary>
    [Parameter]
    public IList<CategoryViewModel> CategoryList { get; set; }


    [Parameter]
    public ContentPartTypeEnum PartType { get; set; }

    /// <summary>
    /// callback process for Valid Form Submission
    /// </summary>
    [Parameter]
    public EventCallback<FAQViewModel> OnValidSubmit { get; set; }


    #endregion

    #region Properties

    /// <summary>
    ///مدل اطلاعاتی که جهت ویرایش استفاده خواهد شد
    /// </summary>
    private FAQViewModel EditorDataItem { get; set; } = null;

    #endregion

    #region OnInitializedAsync

    /// <summary>
    /// Runs once per component instance, before the first render that has data.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Replaces whatever CategoryList the parent passed with the root categories of the Faq
        // part type. A later parent re-render that supplies CategoryList again would overwrite
        // this list, because parameters are reapplied then.
        CategoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Faq);
    }

    #endregion

    #region OnAfterRenderAsync

    /// <summary>
    /// firstRender is not checked, so "initRequired" runs after every render, including each redraw
    /// caused by typing in the form or by a mode change.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    #endregion

    #region Method


    /// <summary>
    /// Bound to the cancel button of the read-only panel. It clears the local item and passes null
    /// to the parent through DataItemChanged. With EditorDataItem already null in View mode, the
    /// next render outputs nothing.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }

    /// <summary>
    /// The delete button's lambda reads DataItem.Id at click time, before this method runs, so the
    /// Id is captured before the next line clears DataItem.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;

        // The parent owns the actual removal. This component only hides the item and reports which
        // Id was chosen.
        await OnItemDeleting.InvokeAsync(selectedId);
    }


    /// <summary>
    /// Called by EditForm only after the DataAnnotationsValidator finds no errors.
    /// </summary>
    protected async Task HandleValidSubmit()
    {

        // Passes the working copy, not DataItem: a new model in Insert mode, or the edited clone
        // in Edit mode. The form mode is left as it is, so the parent decides whether to switch
        // back to View.
        await OnValidSubmit.InvokeAsync(EditorDataItem);

    }


    /// <summary>
    /// Private entry point bound to the view panel's Edit button. It shares ChangeFormMode with the
    /// public ChangeMode, so both paths prepare the editor model the same way.
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }


    /// <summary>
    /// Public, so a parent holding a component reference can start insert or edit, or return to
    /// view. The form's own cancel button also uses it to go back to View.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Sets the mode first so the redraw below picks the matching branch of BuildRenderTree. For
    /// example, clicking Edit gives FormMode = Edit, EditorDataItem = a clone of DataItem, then a
    /// redraw that shows the EditForm bound to the clone, then OnModeChanged(Edit).
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        switch (newMode)
        {
            case FormEditorModeEnum.View:

                // Drops the working copy, so any unsaved edits are discarded. The read-only panel
                // reads DataItem only.
                EditorDataItem = null;

                break;
            case FormEditorModeEnum.Insert:

                // Insert starts from an empty model, so earlier field values never carry over.
                EditorDataItem = new FAQViewModel();

                break;
            case FormEditorModeEnum.Edit:

                // Edit works on a clone, so the form's bindings and its EditContext change the
                // copy and leave DataItem as it was until the parent applies the submitted result.
                // Any mode value not listed here leaves EditorDataItem unchanged.
                EditorDataItem = DataItem.Clone();

                break;
        }
        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // The parent is told only after the local state is set, so a handler that reads the
        // component already sees the new mode.
        await OnModeChanged.InvokeAsync(newMode);

    }
    #endregion

    #region Method render tree

    /// <summary>
    /// The integer first argument of each builder call is a sequence number the renderer uses to
    /// match output between renders. Each must stay unique and fixed at its position in the code,
    /// never computed or reused.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Outputs nothing when there is neither an item to show nor a working copy to edit. Any
        // non-null model falls through to the mode check.
        if (DataItem != null || EditorDataItem != null)
        {
            // The read-only branch reads only DataItem. Every other mode falls through to the
            // EditForm below, which binds to EditorDataItem.
            if (FormMode == FormEditorModeEnum.View)
            {
                // The read-only panel is wrapped in AvContainer and its markup is passed as
                // ChildContent.
                __builder.OpenComponent<ObraZo.Orca.UI.Components.Container.AvContainer>(0);
                __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) => {
                    __builder2.OpenElement(2, "div");
                    __builder2.AddAttribute(3, "class", "row");
                    __builder2.OpenElement(4, "div");
                    __builder2.AddAttribute(5, "class", "col-12 col-sm-6");
                    __builder2.OpenElement(6, "div");
                    __builder2.AddAttribute(7, "class", "mb-3");
                    __builder2.OpenElement(8, "label");
                    __builder2.AddAttribute(9, "for", "PartType");
                    __builder2.AddContent(10, ObraZo.Orca.Translation.DataDictionary.PartType);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(11, "\r\n                        ");
                    __builder2.OpenElement(12, "div");
                    __builder2.AddAttribute(13, "class", "form-control");
                    // Shows the enum's display name rather than its raw value, using the
                    // FAQPartTypeEnum type that the edit form's dropdown also uses.
                    __builder2.AddContent(14, ObraZo.Orca.Assistant.EnumUtility.GetDisplayName<ObraZo.Orca.Helpers.Enum.General.FAQPartTypeEnum>(DataItem.@PartType));
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(15, "\r\n            ");
                    __builder2.OpenElement(16, "div");
                    __builder2.AddAttribute(17, "class", "row");
                    __builder2.OpenElement(18, "div");
                    __builder2.AddAttribute(19, "class", "col-12 col-sm-6");
                    __builder2.OpenElement(20, "div");
                    __builder2.AddAttribute(21, "class", "mb-3");
                    __builder2.OpenElement(22, "label");
                    __builder2.AddAttribute(23, "for", "Title");
                    __builder2.AddContent(24, ObraZo.Orca.Translation.DataDictionary.Title);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(25, "\r\n                        ");
                    __builder2.OpenElement(26, "div");
                    __builder2.AddAttribute(27, "class", "form-control");
                    __builder2.AddContent(28, DataItem.Title);
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(29, "\r\n                ");
                    __builder2.OpenElement(30, "div");
                    __builder2.AddAttribute(31, "class", "col-12 col-sm-6");
                    __builder2.OpenElement(32, "div");
                    __builder2.AddAttribute(33, "class", "mb-3");
                    __builder2.OpenElement(34, "label");
                    __builder2.AddAttribute(35, "for", "name");
                    __builder2.AddContent(36, ObraZo.Orca.Translation.DataDictionary.Category);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(37, "\r\n                        ");
                    __builder2.OpenElement(38, "div");
                    __builder2.AddAttribute(39, "class", "form-control");
                    // Reads the nested Category object of the item, not CategoryId, so the panel
                    // shows the category title that came with the loaded item.
                    __builder2.AddContent(40, DataItem.Category.Title);
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(41, "\r\n            ");
                    __builder2.OpenElement(42, "div");
                    __builder2.AddAttribute(43, "class", "mb-3");
                    __builder2.OpenElement(44, "label");
                    __builder2.AddAttribute(45, "for", "Body");
                    __builder2.AddContent(46, ObraZo.Orca.Translation.DataDictionary.Body);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(47, "\r\n                ");
                    __builder2.OpenElement(48, "div");
                    __builder2.AddAttribute(49, "class", "form-control");
                    // The cast to MarkupString makes Body render as raw HTML instead of encoded
                    // text, so the rich text from the editor shows with its formatting.
                    __builder2.AddContent(50, (Microsoft.AspNetCore.Components.MarkupString) DataItem.Body );
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(51, "\r\n            ");
                    __builder2.OpenElement(52, "div");
                    __builder2.AddAttribute(53, "class", "mb-3");
                    __builder2.OpenElement(54, "label");
                    __builder2.AddAttribute(55, "for", "name");
                    __builder2.AddContent(56, ObraZo.Orca.Translation.DataDictionary.Tags);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(57, "\r\n                ");
                    // Tags are passed as the item's stored string and shown by AvTagView. The edit
                    // form uses AvTagEditor on the same field.
                    __builder2.OpenComponent<ObraZo.Orca.UI.Components.Tag.AvTagView>(58);
                    __builder2.AddAttribute(59, "DataItem", DataItem.Tags);
                    __builder2.AddAttribute(60, "CssClass", "form-control");
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(61, "\r\n            ");
                    __builder2.OpenElement(62, "div");
                    __builder2.AddAttribute(63, "class", "row");
                    __builder2.OpenElement(64, "div");
                    __builder2.AddAttribute(65, "class", "col-12 col-sm-6");
                    __builder2.OpenElement(66, "div");
                    __builder2.AddAttribute(67, "class", "mb-3");
                    __builder2.OpenElement(68, "label");
                    __builder2.AddAttribute(69, "for", "ViewingPriority");
                    __builder2.AddContent(70, ObraZo.Orca.Translation.DataDictionary.ViewingPriority);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(71, "\r\n                        ");
                    __builder2.OpenElement(72, "div");
                    __builder2.AddAttribute(73, "class", "form-control");
                    __builder2.AddContent(74, DataItem.ViewingPriority);
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(75, "\r\n            ");
                    __builder2.OpenElement(76, "div");
                    __builder2.AddAttribute(77, "class", "row");
                    __builder2.OpenElement(78, "div");
                    __builder2.AddAttribute(79, "class", "col-12 col-sm-6");
                    __builder2.OpenElement(80, "div");
                    __builder2.AddAttribute(81, "class", "mb-3");
                    __builder2.OpenElement(82, "label");
                    __builder2.AddContent(83, ObraZo.Orca.Translation.DataDictionary.IsActive);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(84, "\r\n                        ");
                    __builder2.OpenElement(85, "div");
                    __builder2.AddAttribute(86, "class", "form-control");
                    __builder2.OpenComponent<ObraZo.Orca.UI.Components.Input.AvInputCheckToggle>(87);
                    // The toggle is given only a Value with Disabled set and no change callback,
                    // so it displays IsActive and cannot change it.
                    __builder2.AddAttribute(88, "Value", DataItem.IsActive);
                    __builder2.AddAttribute(89, "Disabled", true);
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(90, "\r\n            ");
                    __builder2.OpenElement(91, "div");
                    __builder2.AddAttribute(92, "class", "box-command");
                    __builder2.OpenComponent<ObraZo.Orca.UI.Components.Button.AvEditButton>(93);
                    // Leads to ChangeFormMode(Edit), which clones DataItem before the form
                    // appears.
                    __builder2.AddAttribute(94, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, () => HandleChangeMode(ObraZo.Orca.UI.Common.EnumDefintion.FormEditorModeEnum.Edit)));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(95, "\r\n                ");
                    __builder2.OpenComponent<ObraZo.Orca.UI.Components.Button.AvDeleteButton>(96);
                    __builder2.AddAttribute(97, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, () => DeleteData(DataItem.Id)));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(98, "\r\n                ");
                    __builder2.OpenComponent<ObraZo.Orca.UI.Components.Button.AvCancelButton>(99);
                    // Clears the item entirely (see ResetDataItem). It does not only switch modes.
                    __builder2.AddAttribute(100, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, () => ResetDataItem()));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
                ));
                __builder.CloseComponent();
                // Returning here keeps the EditForm below from also being built in View mode.
                return;
            }

            // The insert and edit modes share this one form. The header text is the only part that
            // differs between them.
            __builder.OpenComponent<EditForm>(101);
            // EditForm builds its EditContext from this model. Because every mode change assigns a
            // new EditorDataItem instance, each insert or edit session gets a fresh validation
            // state.
            __builder.AddAttribute(102, "Model", EditorDataItem);
            __builder.AddAttribute(103, "enctype", "multipart/form-data");
            // On a valid submit, EditorDataItem is sent to the parent through HandleValidSubmit.
            __builder.AddAttribute(104, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            // On an invalid submit, a general error toast appears. Field-level messages come from
            // the ValidationMessage components.
            __builder.AddAttribute(105, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            {
                ToastService.ShowError(ObraZo.Orca.Translation.SystemMessages.Message9004, "", null);
            }));
            // The context argument is the form's EditContext. The fields bind directly to
            // EditorDataItem instead of using it.
            __builder.AddAttribute(106, "ChildContent", (RenderFragment<EditContext>)(context => (__builder2) => {
                // Checks the data annotation attributes on EditorDataItem, which feed both the
                // submit decision and the ValidationMessage outputs below.
                __builder2.OpenComponent<DataAnnotationsValidator>(107);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(108, "\r\n            ");
                __builder2.OpenComponent<ObraZo.Orca.UI.Components.Container.AvContainer>(109);
                __builder2.AddAttribute(110, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenElement(111, "div");
                    __builder3.AddAttribute(112, "class", "brand-color-set1 p-1");
                    __builder3.OpenElement(113, "h3");
                    __builder3.AddAttribute(114, "class", "h4");
                    // Shows the edit title only in Edit mode. Insert mode, and any other mode that
                    // reaches this branch, shows the insert title.
                    __builder3.AddContent(115, FormMode == FormEditorModeEnum.Edit ? ObraZo.Orca.Translation.DataDictionary.ComponentModeEdit : ObraZo.Orca.Translation.DataDictionary.ComponentModeInsert);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(116, "\r\n                ");
                    __builder3.OpenElement(117, "div");
                    __builder3.AddAttribute(118, "class", "p-2");
                    __builder3.OpenElement(119, "div");
                    __builder3.AddAttribute(120, "class", "row");
                    __builder3.OpenElement(121, "div");
                    __builder3.AddAttribute(122, "class", "col-12 col-md-6");
                    __builder3.OpenElement(123, "div");
                    __builder3.AddAttribute(124, "class", "mb-3");
                    __builder3.OpenElement(125, "label");
                    __builder3.AddAttribute(126, "for", "Category");
                    __builder3.AddContent(127, ObraZo.Orca.Translation.DataDictionary.Category);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(128, "\r\n                                ");
                    // Category picker filled from the CategoryList loaded in OnInitializedAsync,
                    // with a placeholder first option. The value type is the category Guid.
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.DropDown.AvDropdown<CategoryViewModel, Guid>>(129);
                    __builder3.AddAttribute(130, "Id", "Category");
                    __builder3.AddAttribute(131, "DataItems", CategoryList);
                    __builder3.AddAttribute(132, "FirstItemText", ObraZo.Orca.Translation.DataDictionary.SelectCategory);
                    __builder3.AddAttribute(133, "IsRequired", true);
                    __builder3.AddAttribute(134, "SelectedValue", EditorDataItem.CategoryId);
                    // A manual two-way binding: each selection writes the chosen Guid into the
                    // working copy's CategoryId.
                    __builder3.AddAttribute(135, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid __value) => { EditorDataItem.CategoryId = __value; }));
                    __builder3.AddAttribute(136, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => (__builder4) => {
                        __builder4.OpenElement(137, "option");
                        __builder4.AddAttribute(138, "value", category.Id);
                        // Marks the option matching the current CategoryId as selected. A new
                        // Insert model matches none, so the placeholder shows until a category is
                        // chosen.
                        __builder4.AddAttribute(139, "selected", category.Id == EditorDataItem.CategoryId);
                        __builder4.AddContent(140, category.Title);
                        __builder4.CloseElement();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(141, "\r\n                                ");
                    __builder3.OpenElement(142, "div");
                    __builder3.AddAttribute(143, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<Guid>>(144);
                    // The For expression points at EditorDataItem.CategoryId, so this message
                    // shows the validator's errors for that field of the working copy.
                    __builder3.AddAttribute(145, "For", (Expression<Func<Guid>>)(() => EditorDataItem.CategoryId));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(146, "\r\n                        ");
                    __builder3.OpenElement(147, "div");
                    __builder3.AddAttribute(148, "class", "col-12 col-md-6");
                    __builder3.OpenElement(149, "div");
                    __builder3.AddAttribute(150, "class", "mb-3");
                    __builder3.OpenElement(151, "label");
                    __builder3.AddAttribute(152, "for", "Gender");
                    __builder3.AddContent(153, ObraZo.Orca.Translation.DataDictionary.FAQType);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(154, "\r\n                                ");
                    // Enum picker for PartType. The binding writes the selected FAQPartTypeEnum
                    // value straight into the working copy.
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.DropDown.AvEnumDropdown<FAQPartTypeEnum, byte>>(155);
                    __builder3.AddAttribute(156, "SelectedValue", EditorDataItem.PartType);
                    __builder3.AddAttribute(157, "SelectedValueChanged", EventCallback.Factory.Create<FAQPartTypeEnum>(this, (FAQPartTypeEnum __value) => { EditorDataItem.PartType = __value; }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(158, "\r\n                                ");
                    __builder3.OpenElement(159, "div");
                    __builder3.AddAttribute(160, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<FAQPartTypeEnum>>(161);
                    __builder3.AddAttribute(162, "For", (Expression<Func<FAQPartTypeEnum>>)(() => EditorDataItem.PartType));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(163, "\r\n                        ");
                    __builder3.OpenElement(164, "div");
                    __builder3.AddAttribute(165, "class", "col-12 col-md-6");
                    __builder3.OpenElement(166, "div");
                    __builder3.AddAttribute(167, "class", "mb-3");
                    __builder3.OpenElement(168, "label");
                    __builder3.AddAttribute(169, "for", "Title");
                    __builder3.AddContent(170, ObraZo.Orca.Translation.DataDictionary.Title);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(171, "\r\n                                ");
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Input.AvInputText>(172);
                    __builder3.AddAttribute(173, "Id", "Title");
                    // Whether Title is required is read from the model's data annotations, not
                    // hard-coded. That keeps the input's required marker in line with what
                    // DataAnnotationsValidator enforces.
                    __builder3.AddAttribute(174, "IsRequired", ObraZo.Orca.Assistant.DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Title"));
                    // Caps input length at the input level. The validator checks only the
                    // annotations on the model.
                    __builder3.AddAttribute(175, "MaxLength", 64);
                    __builder3.AddAttribute(176, "Value", EditorDataItem.Title);
                    __builder3.AddAttribute(177, "ValueChanged", EventCallback.Factory.Create<string>(this, (string __value) => { EditorDataItem.Title = __value; }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(178, "\r\n                                ");
                    __builder3.OpenElement(179, "div");
                    __builder3.AddAttribute(180, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<string>>(181);
                    __builder3.AddAttribute(182, "For", (Expression<Func<string>>)(() => EditorDataItem.Title));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(183, "\r\n                    ");
                    __builder3.OpenElement(184, "div");
                    __builder3.AddAttribute(185, "class", "mb-3");
                    __builder3.OpenElement(186, "label");
                    __builder3.AddAttribute(187, "for", "Body");
                    __builder3.AddContent(188, ObraZo.Orca.Translation.DataDictionary.Body);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(189, "\r\n                        ");
                    // Rich text editor for Body. The HTML it produces is what the read-only panel
                    // later renders as markup.
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.RichText.AvInputRichText>(190);
                    __builder3.AddAttribute(191, "Id", "Body");
                    __builder3.AddAttribute(192, "Value", EditorDataItem.Body);
                    __builder3.AddAttribute(193, "ValueChanged", EventCallback.Factory.Create<string>(this, (string __value) => { EditorDataItem.Body = __value; }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(194, "\r\n                        ");
                    __builder3.OpenElement(195, "div");
                    __builder3.AddAttribute(196, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<string>>(197);
                    __builder3.AddAttribute(198, "For", (Expression<Func<string>>)(() => EditorDataItem.Body));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(199, "\r\n                    ");
                    __builder3.OpenElement(200, "div");
                    __builder3.AddAttribute(201, "class", "mb-3");
                    // The tag editor reads and writes Tags as a single string, the same form that
                    // AvTagView displays.
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Tag.AvTagEditor>(202);
                    __builder3.AddAttribute(203, "TagsData", EditorDataItem.Tags);
                    __builder3.AddAttribute(204, "TagsDataChanged", EventCallback.Factory.Create<string>(this, (string __value) => { EditorDataItem.Tags = __value; }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(205, "\r\n                        ");
                    __builder3.OpenElement(206, "div");
                    __builder3.AddAttribute(207, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<string>>(208);
                    __builder3.AddAttribute(209, "For", (Expression<Func<string>>)(() => EditorDataItem.Tags));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(210, "\r\n                    ");
                    __builder3.OpenElement(211, "div");
                    __builder3.AddAttribute(212, "class", "row");
                    __builder3.OpenElement(213, "div");
                    __builder3.AddAttribute(214, "class", "col-12 col-sm-6");
                    __builder3.OpenElement(215, "div");
                    __builder3.AddAttribute(216, "class", "mb-3");
                    __builder3.OpenElement(217, "label");
                    __builder3.AddAttribute(218, "for", "ViewingPriority");
                    __builder3.AddContent(219, ObraZo.Orca.Translation.DataDictionary.ViewingPriority);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(220, "\r\n                                ");
                    // Integer input for ViewingPriority with the word form of the number turned
                    // off.
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Input.AvInputNumber<int>>(221);
                    __builder3.AddAttribute(222, "IsShowWordNumber", false);
                    __builder3.AddAttribute(223, "Value", EditorDataItem.ViewingPriority);
                    __builder3.AddAttribute(224, "ValueChanged", EventCallback.Factory.Create<int>(this, (int __value) => { EditorDataItem.ViewingPriority = __value; }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(225, "\r\n                                ");
                    __builder3.OpenElement(226, "div");
                    __builder3.AddAttribute(227, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<int>>(228);
                    __builder3.AddAttribute(229, "For", (Expression<Func<int>>)(() => EditorDataItem.ViewingPriority));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(230, "\r\n                    ");
                    __builder3.OpenElement(231, "div");
                    __builder3.AddAttribute(232, "class", "row");
                    __builder3.OpenElement(233, "div");
                    __builder3.AddAttribute(234, "class", "col-12 col-md-6");
                    __builder3.OpenElement(235, "div");
                    __builder3.AddAttribute(236, "class", "mb-3");
                    __builder3.OpenElement(237, "label");
                    __builder3.AddContent(238, ObraZo.Orca.Translation.DataDictionary.IsActive);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(239, "\r\n                                ");
                    __builder3.OpenElement(240, "div");
                    __builder3.AddAttribute(241, "class", "form-control");
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Input.AvInputCheckToggle>(242);
                    // Unlike the read-only toggle, this one has a change callback, so switching it
                    // updates IsActive on the working copy.
                    __builder3.AddAttribute(243, "Value", EditorDataItem.IsActive);
                    __builder3.AddAttribute(244, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool __value) => { EditorDataItem.IsActive = __value; }));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(245, "\r\n                                ");
                    __builder3.OpenElement(246, "div");
                    __builder3.AddAttribute(247, "class", "form-control-validation");
                    __builder3.OpenComponent<ValidationMessage<bool>>(248);
                    __builder3.AddAttribute(249, "For", (Expression<Func<bool>>)(() => EditorDataItem.IsActive));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(250, "\r\n                    ");
                    __builder3.OpenElement(251, "div");
                    __builder3.AddAttribute(252, "class", "box-command");
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Button.AvSaveButton>(253);
                    // Receives the current mode, so the same save button serves both insert and
                    // edit. The submit goes through EditForm's valid and invalid handlers, not
                    // through a click callback here.
                    __builder3.AddAttribute(254, "SaveMode", FormMode);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(255, "\r\n                        ");
                    __builder3.OpenComponent<ObraZo.Orca.UI.Components.Button.AvCancelButton>(256);
                    // Cancel returns to View through ChangeMode, which drops the working copy and
                    // notifies the parent. DataItem, if set, is shown again unchanged.
                    __builder3.AddAttribute(257, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.View)));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
            }));
            // Closes the EditForm. When both models are null the component adds no output at all.
            __builder.CloseComponent();
        }
    }

    #endregion


}
