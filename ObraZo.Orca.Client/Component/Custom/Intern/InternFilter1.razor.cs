/*
 * Renders a two-field filter form for student number and national code with a filter button, all
 * inside an AvContainer. Each input writes its value into a private field through its ValueChanged
 * callback. When the button is clicked, Filter copies both fields into a new InternFilterDto and
 * passes it to the parent through OnFilteredData.
 */
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
 
namespace ObraZo.Orca.Client.Component.Custom.Intern;

public class InternFilter1 : ComponentBase
{
    /// <summary>
    /// The parent receives the filter values here. If the parent binds no handler, invoking the
    /// empty callback does nothing.
    /// </summary>
    [Parameter]  public  EventCallback<InternFilterDto>  OnFilteredData { get; set; }
    
    /// <summary>
    /// Both fields start as null and stay null until the user types in the matching input. Nothing
    /// in this component resets them.
    /// </summary>
    private string nationalCode;
    private string studentNumber;
    

    /// <summary>
    /// Each click builds a fresh DTO, so the parent gets the values as they were at that moment.
    /// Empty inputs arrive as null.
    /// </summary>
    protected async Task Filter()
    {
        InternFilterDto internFilterDto =new() {  NationalCode = nationalCode,StudentNumber = studentNumber};
        await OnFilteredData.InvokeAsync(internFilterDto);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvContainer>(0);
        // Sequence numbers are fixed literals so the renderer can match frames between renders.
        // Any new frame needs its own unused number.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "av-form-content");
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "row");

            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "col-12 col-sm-6 col-xl-4");
            content.OpenElement(8, "label");
            content.AddAttribute(9, "for", "StudentNumber");
            content.AddContent(10, DataDictionary.StudentNumber);
            content.CloseElement();
            content.OpenComponent<AvInputText>(12);
            content.AddAttribute(13, "Id", "StudentNumber");
            content.AddAttribute(14, "CssClass", "form-control ltrtext");
            content.AddAttribute(15, "Value", studentNumber);
            // The field is written by hand instead of using @bind. Creating the callback with this
            // as receiver re-renders this component after each change.
            content.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => studentNumber = value));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(18, "div");
            content.AddAttribute(19, "class", "col-12 col-sm-6 col-xl-4");
            content.OpenElement(20, "label");
            content.AddAttribute(21, "for", "NationalCode");
            content.AddContent(22, DataDictionary.NationalCode);
            content.CloseElement();
            content.OpenComponent<AvInputText>(24);
            content.AddAttribute(25, "Id", "NationalCode");
            content.AddAttribute(26, "CssClass", "form-control ltrtext");
            content.AddAttribute(27, "Value", nationalCode);
            content.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => nationalCode = value));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(30, "div");
            content.AddAttribute(31, "class", "col-12 col-sm-6 col-xl-2 offset-xl-2");
            // The blank label gives the button column the same height above it as the labelled
            // input columns.
            content.AddMarkupContent(32, "<label>&nbsp;</label>");
            content.OpenComponent<AvFilterButton>(33);
            content.AddAttribute(34, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Filter));
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
