/*
 * Shows a two-field evaluation form, evaluator name and description, that edits a new
 * InternViewModel built at initialization rather than the DataItem parameter. An EditContext wraps
 * that new object, each input writes straight into its property, and the validation messages watch
 * the same properties. On submit, HandleSubmit runs data-annotation validation through the
 * EditContext and hands the edited object to DataItemChanged only when it passes. Whether each
 * field is marked required is read from the model through DataAnnotationExtension.GetRequiredFrom,
 * while the length limits of 64 and 4000 characters are set here.
 */
#nullable disable

using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Custom.Intern;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Custom.Intern.InternAction;

public class EvaluationFormAction : ComponentBase
{
    [Parameter] public InternViewModel DataItem { get; set; }
    [Parameter] public EventCallback<InternViewModel> DataItemChanged { get; set; }


    EditContext editContext { get; set; }

    InternViewModel EditorDataItem { get; set; }
    string evaluatorName { get; set; }
    string evaluateDesc { get; set; }
    bool isEvaluateConfirmed { get; set; }

    protected override Task OnInitializedAsync()
    {
        // The EditContext must wrap the very instance the inputs write to and the
        // ValidationMessage expressions read, or validation would check a different object.
        EditorDataItem = new InternViewModel();
        editContext = new EditContext(EditorDataItem);
        return base.OnInitializedAsync();
    }

    protected async Task HandleSubmit()
    {
        // Because the form uses OnSubmit instead of OnValidSubmit, EditForm does not validate on
        // its own; this call runs the DataAnnotationsValidator rules and shows their messages, and
        // an invalid form raises nothing.
        if (editContext.Validate())
        {
            // The parent receives EditorDataItem, not DataItem, so only the two properties set
            // here carry entered values, and every other property holds whatever the parameterless
            // constructor gave it.
            await DataItemChanged.InvokeAsync(EditorDataItem);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returns without markup until initialization has created the editor object.
        if (EditorDataItem == null)
        {
            return;
        }

        builder.OpenComponent<EditForm>(0);
        // EditContext is passed instead of Model because EditForm accepts only one of the two, and
        // HandleSubmit needs this same context to validate.
        builder.AddAttribute(1, "EditContext", editContext);
        builder.AddAttribute(2, "enctype", "multipart/form-data");
        builder.AddAttribute(3, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSubmit));
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            formBuilder.OpenComponent<DataAnnotationsValidator>(5);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(6, "\r\n        ");

            formBuilder.OpenElement(7, "div");
            formBuilder.AddAttribute(8, "class", "row");
            formBuilder.OpenElement(9, "div");
            formBuilder.AddAttribute(10, "class", "col-12 col-md-6");
            formBuilder.OpenElement(11, "div");
            formBuilder.AddAttribute(12, "class", "mb-3");

            formBuilder.OpenElement(13, "label");
            formBuilder.AddAttribute(14, "for", "EvaluatorName");
            formBuilder.AddContent(15, DataDictionary.EvaluatorName);
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(16, "\r\n                    ");

            formBuilder.OpenComponent<AvInputText>(17);
            formBuilder.AddAttribute(18, "Id", "EvaluatorName");
            formBuilder.AddAttribute(19, "IsRequired",
                DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "EvaluatorName"));
            formBuilder.AddAttribute(20, "MaxLength", 64);
            formBuilder.AddAttribute(21, "Value", EditorDataItem.EvaluatorName);
            formBuilder.AddAttribute(22, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => EditorDataItem.EvaluatorName = value));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(23, "\r\n                    ");

            formBuilder.OpenElement(24, "div");
            formBuilder.AddAttribute(25, "class", "form-control-validation");
            formBuilder.OpenComponent<ValidationMessage<string>>(26);
            formBuilder.AddAttribute(27, "For", (Expression<Func<string>>)(() => EditorDataItem.EvaluatorName));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();

            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(28, "\r\n        ");

            formBuilder.OpenElement(29, "div");
            formBuilder.AddAttribute(30, "class", "row");
            formBuilder.OpenElement(31, "div");
            formBuilder.AddAttribute(32, "class", "col-12");
            formBuilder.OpenElement(33, "div");
            formBuilder.AddAttribute(34, "class", "mb-3");

            formBuilder.OpenElement(35, "label");
            formBuilder.AddAttribute(36, "for", "EvaluateDesc");
            formBuilder.AddContent(37, DataDictionary.EvaluateDesc);
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(38, "\r\n                    ");

            formBuilder.OpenComponent<AvInputTextArea>(39);
            formBuilder.AddAttribute(40, "Id", "EvaluateDesc");
            formBuilder.AddAttribute(41, "IsRequired",
                DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "EvaluateDesc"));
            // Limits the description to 4000 characters at the input, against 64 for the evaluator
            // name.
            formBuilder.AddAttribute(42, "MaxLength", 4000);
            formBuilder.AddAttribute(43, "Value", EditorDataItem.EvaluateDesc);
            formBuilder.AddAttribute(44, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => EditorDataItem.EvaluateDesc = value));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(45, "\r\n                    ");

            formBuilder.OpenElement(46, "div");
            formBuilder.AddAttribute(47, "class", "form-control-validation");
            formBuilder.OpenComponent<ValidationMessage<string>>(48);
            formBuilder.AddAttribute(49, "For", (Expression<Func<string>>)(() => EditorDataItem.EvaluateDesc));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();

            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
