/*
 * Renders one blocked IP address range by building the render tree by hand, choosing between a
 * read-only layout and an EditForm based on FormMode. ChangeFormMode is the one place that moves
 * between modes: it sets FormMode, prepares the EditorDataItem working copy, redraws, and then
 * tells the parent through OnModeChanged. Editing only ever writes to the working copy, and the
 * parent receives it through OnValidSubmit and decides whether to save. Clearing and deleting go
 * the other way: they null DataItem locally and report to the parent through DataItemChanged or
 * OnItemDeleting. A JavaScript function named initRequired is invoked after each render.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Security.BlockIP;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.Helpers.Enum.Security;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Components.RichText;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Button;

namespace ObraZo.Orca.Client.Component.Security.BlockIP
{
    /// <summary>
    /// Shows one blocked IP range read-only in View mode, or an EditForm over a working copy in
    /// Insert and Edit modes. Nothing renders while both DataItem and EditorDataItem are null.
    /// </summary>
    public class BlockIPForm1 : ComponentBase
    {

        #region inject

        /// <summary>
        /// Used only by OnAfterRenderAsync to call initRequired.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// Used only to show the error toast when the editor is submitted with invalid fields.
        /// </summary>
        [Inject]
        private IToastService ToastService { get; set; }

        #endregion

        #region parameters

        /// <summary>
        /// Starts in View and is set both by the parent as a parameter and locally by
        /// ChangeFormMode. A parent that passes FormMode should keep its own value in step through
        /// OnModeChanged, because its next render hands the parameter back and overwrites the local
        /// value.
        /// </summary>
        [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
        /// <summary>
        /// The saved item that View mode shows and Edit mode clones. Together with DataItemChanged
        /// it forms the Name/NameChanged pair that Blazor two-way binding uses, and ResetDataItem
        /// reports its null value through that callback.
        /// </summary>
        [Parameter] public BlockIPViewModel DataItem { get; set; }
        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        /// <summary>
        /// Receives the Id of the item to delete; the form itself deletes nothing.
        /// </summary>
        [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter] public EventCallback<BlockIPViewModel> DataItemChanged { get; set; }
        /// <summary>
        /// Receives EditorDataItem, the working copy, not DataItem, so copying values back or
        /// saving them is left to the handler.
        /// </summary>
        [Parameter] public EventCallback<BlockIPViewModel> OnValidSubmit { get; set; }

        #endregion

        #region properties

        /// <summary>
        /// Working copy bound to the editor. It is null in View mode, a new model in Insert mode,
        /// and a clone of DataItem in Edit mode, so typing never touches DataItem until the parent
        /// handles OnValidSubmit.
        /// </summary>
        private BlockIPViewModel EditorDataItem { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Runs after every render, not only the first, so elements that appear when the form
        /// switches from View to an editor also get the initRequired call. A failing JavaScript
        /// call surfaces as an exception from this override.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await JSRuntime.InvokeVoidAsync("initRequired");
        }

        /// <summary>
        /// Handles the View-mode Cancel button. With DataItem null, and EditorDataItem already null
        /// in View mode, BuildRenderTree returns early and the form draws nothing until the parent
        /// supplies another item.
        /// </summary>
        protected async Task ResetDataItem()
        {
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }
        /// <summary>
        /// The Delete button's lambda reads DataItem.Id before this method runs, so the parent
        /// still receives the shown range's Id even though DataItem is cleared first.
        /// </summary>
        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }
        /// <summary>
        /// OnValidSubmit is awaited, so this handler completes after the parent finishes saving,
        /// and any exception in that callback is observed here.
        /// </summary>
        protected async Task HandleValidSubmit()
        {
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        /// <summary>
        /// Used by the View-mode Edit button, while ChangeMode below is the public entry for a
        /// parent that holds a component reference. Both go through ChangeFormMode, so the working
        /// copy is prepared the same way whichever side starts the switch.
        /// </summary>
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
            // Assigned before the switch so that the redraw below already renders the new mode.
            FormMode = newMode;
            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    EditorDataItem = null;
                    break;
                // Insert always starts from an empty model, so a new range never inherits values
                // from the item on display.
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new BlockIPViewModel();
                    break;
                // Edit clones DataItem so that typing and Cancel leave the shown item untouched.
                // This case requires DataItem to be set when it is reached.
                case FormEditorModeEnum.Edit:
                    EditorDataItem = DataItem.Clone();
                    break;
                // Any other mode value changes FormMode but keeps whatever working copy already
                // exists.
                default:
                    break;
            }
            // Raised after EditorDataItem is set, so a parent that re-renders in response sees the
            // prepared working copy.
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is told last and the call is awaited, so a caller of ChangeMode resumes
            // only after the parent's handler has completed.
            await OnModeChanged.InvokeAsync(newMode);


        }
        #endregion

        #region render

        /// <summary>
        /// Builds one of two trees from FormMode: View reads DataItem, and every other mode edits
        /// EditorDataItem inside an EditForm. Sequence numbers are fixed literals, 0 to 63 for View
        /// and 64 to 162 for the editor, so the renderer's diff matches the same frames across
        /// renders. A new frame needs its own unused literal, not a computed one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Example: after the View-mode Cancel calls ResetDataItem, both values are null and
            // nothing is drawn. In Insert mode with no DataItem, EditorDataItem holds a new model
            // and the editor is drawn.
            if (DataItem == null && EditorDataItem == null)
                return;

            // View mode reads DataItem directly. It relies on DataItem being non-null whenever
            // FormMode is View and EditorDataItem is null.
            if (FormMode == FormEditorModeEnum.View)
            {
                // Each field is shown as a label plus a div with the form-control class that holds
                // DataItem's value as text rather than an input.
                builder.OpenComponent<AvContainer>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(view =>
                {
                    // first row: address range
                    view.OpenElement(2, "div");
                    view.AddAttribute(3, "class", "row");

                    view.OpenElement(4, "div");
                    view.AddAttribute(5, "class", "col-12 col-sm-6");
                    view.OpenElement(6, "div");
                    view.AddAttribute(7, "class", "mb-3");
                    view.OpenElement(8, "label");
                    view.AddAttribute(9, "for", "StartIPAddress");
                    view.AddContent(10, DataDictionary.StartIPAddress);
                    view.CloseElement();
                    // These markup frames add the whitespace text between sibling elements that
                    // Razor markup would emit.
                    view.AddMarkupContent(11, "\r\n");
                    view.OpenElement(12, "div");
                    view.AddAttribute(13, "class", "form-control");
                    view.AddContent(14, DataItem.StartIPAddress);
                    view.CloseElement();
                    view.CloseElement();
                    view.CloseElement();

                    view.AddMarkupContent(15, "\r\n");

                    view.OpenElement(16, "div");
                    view.AddAttribute(17, "class", "col-12 col-sm-6");
                    view.OpenElement(18, "div");
                    view.AddAttribute(19, "class", "mb-3");
                    view.OpenElement(20, "label");
                    view.AddAttribute(21, "for", "EndIPAddress");
                    view.AddContent(22, DataDictionary.EndIPAddress);
                    view.CloseElement();
                    view.AddMarkupContent(23, "\r\n");
                    view.OpenElement(24, "div");
                    view.AddAttribute(25, "class", "form-control");
                    view.AddContent(26, DataItem.EndIPAddress);
                    view.CloseElement();
                    view.CloseElement();
                    view.CloseElement();

                    view.CloseElement();

                    view.AddMarkupContent(27, "\r\n");

                    // second row: reason and note
                    view.OpenElement(28, "div");
                    view.AddAttribute(29, "class", "row");

                    view.OpenElement(30, "div");
                    view.AddAttribute(31, "class", "col-12 col-sm-6");
                    view.OpenElement(32, "div");
                    view.AddAttribute(33, "class", "mb-3");
                    view.OpenElement(34, "label");
                    view.AddAttribute(35, "for", "BlockedReason");
                    view.AddContent(36, DataDictionary.BlockedReason);
                    view.CloseElement();
                    view.AddMarkupContent(37, "\r\n");
                    view.OpenElement(38, "div");
                    view.AddAttribute(39, "class", "form-control");
                    // AddContent renders the enum through ToString, so the member name appears
                    // rather than a caption from DataDictionary.
                    view.AddContent(40, DataItem.BlockedReason);
                    view.CloseElement();
                    view.CloseElement();
                    view.CloseElement();

                    view.AddMarkupContent(41, "\r\n");

                    view.OpenElement(42, "div");
                    view.AddAttribute(43, "class", "col-12 col-sm-6");
                    view.OpenElement(44, "div");
                    view.AddAttribute(45, "class", "mb-3");
                    view.OpenElement(46, "label");
                    view.AddAttribute(47, "for", "Note");
                    view.AddContent(48, DataDictionary.Note);
                    view.CloseElement();
                    view.AddMarkupContent(49, "\r\n");
                    view.OpenElement(50, "div");
                    view.AddAttribute(51, "class", "form-control");
                    // Note is added as text content, so any markup the rich-text editor stored is
                    // shown escaped, not rendered as HTML.
                    view.AddContent(52, DataItem.Note);
                    view.CloseElement();
                    view.CloseElement();
                    view.CloseElement();

                    view.CloseElement();

                    view.AddMarkupContent(53, "\r\n");

                    // commands
                    view.OpenElement(54, "div");
                    view.AddAttribute(55, "class", "box-command");
                    view.OpenComponent<AvEditButton>(56);
                    // Created with this component as receiver, so this component re-renders after
                    // each handler finishes.
                    view.AddAttribute(57, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
                    view.CloseComponent();
                    view.AddMarkupContent(58, "\r\n");
                    view.OpenComponent<AvDeleteButton>(59);
                    // The lambda reads DataItem.Id at click time, not when the tree is built.
                    view.AddAttribute(60, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
                    view.CloseComponent();
                    view.AddMarkupContent(61, "\r\n");
                    view.OpenComponent<AvCancelButton>(62);
                    view.AddAttribute(63, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
                    view.CloseComponent();
                    view.CloseElement();
                }));
                builder.CloseComponent();
                return;
            }

            // EditForm builds its EditContext from Model and makes a new one whenever a different
            // instance is passed. Insert therefore starts with fresh validation state, because it
            // assigns a new object.
            builder.OpenComponent<EditForm>(64);
            builder.AddAttribute(65, "Model", EditorDataItem);
            builder.AddAttribute(66, "enctype", "multipart/form-data");
            // Called only when DataAnnotationsValidator finds no errors on the working copy.
            builder.AddAttribute(67, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(68, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            {
                // An invalid submit shows only this toast; the per-field messages come from the
                // ValidationMessage components below.
                ToastService.ShowError(SystemMessages.Message9004, "", null);
            }));
            // The EditContext argument is not used, because the fields bind directly to
            // EditorDataItem, which is the same object as the form's Model.
            builder.AddAttribute(69, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(70);
                form.CloseComponent();
                form.AddMarkupContent(71, "\r\n");
                form.OpenComponent<AvContainer>(72);
                form.AddAttribute(73, "ChildContent", (RenderFragment)(editor =>
                {
                    // title
                    editor.OpenElement(74, "div");
                    editor.AddAttribute(75, "class", "brand-color-set1 p-1");
                    editor.OpenElement(76, "h3");
                    editor.AddAttribute(77, "class", "h4");
                    // Edit gets the edit caption, and any other editor mode, Insert included, gets
                    // the insert caption.
                    editor.AddContent(78, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
                    editor.CloseElement();
                    editor.CloseElement();

                    editor.AddMarkupContent(79, "\r\n");

                    editor.OpenElement(80, "div");
                    editor.AddAttribute(81, "class", "p-2");
                    editor.OpenElement(82, "div");
                    editor.AddAttribute(83, "class", "row");

                    // left column: address range
                    editor.OpenElement(84, "div");
                    editor.AddAttribute(85, "class", "col-12 col-sm-6");

                    editor.OpenElement(86, "div");
                    editor.AddAttribute(87, "class", "mb-3");
                    editor.OpenElement(88, "label");
                    editor.AddAttribute(89, "for", "StartIPAddress");
                    editor.AddContent(90, DataDictionary.StartIPAddress);
                    editor.CloseElement();
                    editor.AddMarkupContent(91, "\r\n");
                    editor.OpenComponent<AvInputText>(92);
                    editor.AddAttribute(93, "Id", "StartIPAddress");
                    // IsRequired is computed from the working copy and the property name on every
                    // render rather than being hard-coded here.
                    editor.AddAttribute(94, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "StartIPAddress"));
                    editor.AddAttribute(95, "MaxLength", 15);
                    editor.AddAttribute(96, "Value", EditorDataItem.StartIPAddress);
                    // ValueChanged writes only to the working copy. The EventCallback then
                    // re-renders this component, so Value shows the new text on the next pass.
                    editor.AddAttribute(97, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.StartIPAddress = value; }));
                    editor.CloseComponent();
                    editor.AddMarkupContent(98, "\r\n");
                    editor.OpenElement(99, "div");
                    editor.AddAttribute(100, "class", "form-control-validation");
                    editor.OpenComponent<ValidationMessage<string>>(101);
                    // The For expression names a property of EditorDataItem, the same object
                    // EditForm validates, so errors for that property appear in this block.
                    editor.AddAttribute(102, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => EditorDataItem.StartIPAddress));
                    editor.CloseComponent();
                    editor.CloseElement();
                    editor.CloseElement();

                    editor.AddMarkupContent(103, "\r\n");

                    editor.OpenElement(104, "div");
                    editor.AddAttribute(105, "class", "mb-3");
                    editor.OpenElement(106, "label");
                    editor.AddAttribute(107, "for", "EndIPAddress");
                    editor.AddContent(108, DataDictionary.EndIPAddress);
                    editor.CloseElement();
                    editor.AddMarkupContent(109, "\r\n");
                    editor.OpenComponent<AvInputText>(110);
                    editor.AddAttribute(111, "Id", "EndIPAddress");
                    editor.AddAttribute(112, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "EndIPAddress"));
                    editor.AddAttribute(113, "MaxLength", 15);
                    editor.AddAttribute(114, "Value", EditorDataItem.EndIPAddress);
                    editor.AddAttribute(115, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.EndIPAddress = value; }));
                    editor.CloseComponent();
                    editor.AddMarkupContent(116, "\r\n");
                    editor.OpenElement(117, "div");
                    editor.AddAttribute(118, "class", "form-control-validation");
                    editor.OpenComponent<ValidationMessage<string>>(119);
                    editor.AddAttribute(120, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => EditorDataItem.EndIPAddress));
                    editor.CloseComponent();
                    editor.CloseElement();
                    editor.CloseElement();

                    editor.CloseElement();

                    editor.AddMarkupContent(121, "\r\n");

                    // right column: reason and note
                    editor.OpenElement(122, "div");
                    editor.AddAttribute(123, "class", "col-12 col-sm-6");

                    editor.OpenElement(124, "div");
                    editor.AddAttribute(125, "class", "mb-3");
                    editor.OpenElement(126, "label");
                    editor.AddAttribute(127, "for", "BlockedReason");
                    editor.AddContent(128, DataDictionary.BlockedReason);
                    editor.CloseElement();
                    editor.AddMarkupContent(129, "\r\n");
                    // The dropdown lists BlockedReasonEnum with byte as its underlying type.
                    // DataBound also writes to the working copy, so the dropdown's initial
                    // selection can fill in a BlockedReason not chosen yet; an edited range
                    // keeps its own.
                    editor.OpenComponent<AvEnumDropdown<BlockedReasonEnum, byte>>(130);
                    editor.AddAttribute(131, "DataBound", EventCallback.Factory.Create<BlockedReasonEnum>(this, reason => { if (EditorDataItem.BlockedReason == 0) EditorDataItem.BlockedReason = reason; }));
                    editor.AddAttribute(132, "SelectedValue", EditorDataItem.BlockedReason);
                    editor.AddAttribute(133, "SelectedValueChanged", EventCallback.Factory.Create<BlockedReasonEnum>(this, value => { EditorDataItem.BlockedReason = value; }));
                    editor.CloseComponent();
                    editor.AddMarkupContent(134, "\r\n");
                    editor.OpenElement(135, "div");
                    editor.AddAttribute(136, "class", "form-control-validation");
                    editor.OpenComponent<ValidationMessage<BlockedReasonEnum>>(137);
                    editor.AddAttribute(138, "For", (System.Linq.Expressions.Expression<Func<BlockedReasonEnum>>)(() => EditorDataItem.BlockedReason));
                    editor.CloseComponent();
                    editor.CloseElement();
                    editor.CloseElement();

                    editor.AddMarkupContent(139, "\r\n");

                    editor.OpenElement(140, "div");
                    editor.AddAttribute(141, "class", "mb-3");
                    editor.OpenElement(142, "label");
                    editor.AddAttribute(143, "for", "Note");
                    editor.AddContent(144, DataDictionary.Note);
                    editor.CloseElement();
                    editor.AddMarkupContent(145, "\r\n");
                    // Unlike the two address fields, Note uses the rich-text input and passes no
                    // IsRequired or MaxLength.
                    editor.OpenComponent<AvInputRichText>(146);
                    editor.AddAttribute(147, "Id", "Note");
                    editor.AddAttribute(148, "Value", EditorDataItem.Note);
                    editor.AddAttribute(149, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.Note = value; }));
                    editor.CloseComponent();
                    editor.AddMarkupContent(150, "\r\n");
                    editor.OpenElement(151, "div");
                    editor.AddAttribute(152, "class", "form-control-validation");
                    editor.OpenComponent<ValidationMessage<string>>(153);
                    editor.AddAttribute(154, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => EditorDataItem.Note));
                    editor.CloseComponent();
                    editor.CloseElement();
                    editor.CloseElement();

                    editor.CloseElement();

                    editor.CloseElement();

                    editor.AddMarkupContent(155, "\r\n");

                    // commands
                    editor.OpenElement(156, "div");
                    editor.AddAttribute(157, "class", "box-command");
                    // The button receives FormMode as SaveMode; this component handles saving only
                    // through the EditForm's OnValidSubmit handler.
                    editor.OpenComponent<AvSaveButton>(158);
                    editor.AddAttribute(159, "SaveMode", FormMode);
                    editor.CloseComponent();
                    editor.AddMarkupContent(160, "\r\n");
                    editor.OpenComponent<AvCancelButton>(161);
                    // Cancel goes back to View and drops EditorDataItem without saving. DataItem
                    // was never changed, because Edit worked on a clone.
                    editor.AddAttribute(162, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.View)));
                    editor.CloseComponent();
                    editor.CloseElement();

                    editor.CloseElement();
                }));
                form.CloseComponent();
            }));
            // Closes the EditForm; nothing follows it, so in editor modes the form is the whole
            // output.
            builder.CloseComponent();
        }

        #endregion
    }
}
