/*
 * Renders the same filter state as ContentFilter1 in a responsive row, with the category dropdown,
 * the search text box and a full-width button each in its own column. Unlike ContentFilter1 it has
 * no control for Filter, so the FilterDto always carries the Filter value the parent passed in.
 * Category and expression edits write back into the parameter properties. The button calls
 * FilterData, which forwards the current values through Filtring.
 */
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.Client.Component.General.Content;

/// <summary>
/// Row layout variant of the search panel; like ContentFilter1, it loads root categories for the
/// PartType parameter.
/// </summary>
public class ContentFilter2 : ComponentBase
{
    [Inject]
    public CategoryService CategoryService { get; set; }

    [Parameter]
    public Guid SelectedCategory { get; set; }

    [Parameter]
    public string? Expression { get; set; }

    [Parameter]
    public ContentPartTypeEnum PartType { get; set; }

    [Parameter]
    public FilterDetailEnum Filter { get; set; }

    [Parameter]
    public EventCallback<FilterDto> Filtring { get; set; }

    /// <summary>
    /// Null until the category request completes, so the dropdown can first render with no items
    /// source.
    /// </summary>
    IList<CategoryViewModel> CategoryList { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        CategoryList = await CategoryService.GetRootCategoriesAsync(PartType.ContentPartTypeToCategoryPartType());
    }

    /// <summary>
    /// Reads the properties at click time. Invoking an unbound Filtring callback completes without
    /// effect.
    /// </summary>
    public async Task FilterData()
    {
        await Filtring.InvokeAsync(new ()
        {
            CategoryId = SelectedCategory, 
            Expression = Expression,
            Filter = Filter
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The three columns are col-md-5, col-md-5 and col-md-2, which together fill the
        // twelve-column grid on medium screens and wider. Below that width, col-12 stacks each
        // column at full width.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row mt-2");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-12 col-md-5");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "mb-3");
        builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(6);
        builder.AddAttribute(7, "Id", "countryid");
        builder.AddAttribute(8, "DataItems", CategoryList);
        // Guid.Empty marks the leading "choose group" entry and matches SelectedCategory's
        // default, so an untouched dropdown filters with an empty CategoryId.
        builder.AddAttribute(9, "FirstItemValue", Guid.Empty.ToString());
        builder.AddAttribute(10, "FirstItemText", DataDictionary.ChooseGroup);
        builder.AddAttribute(11, "SelectedValue", SelectedCategory);
        builder.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid value) => SelectedCategory = value));
        builder.AddAttribute(13, "PrependTemplate", (RenderFragment)(prependBuilder =>
        {
            // AddMarkupContent inserts this string as raw HTML, so it is not encoded.
            prependBuilder.AddMarkupContent(14, "<i class=\"bi-filter\"></i>");
        }));
        builder.AddAttribute(15, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => itemBuilder =>
        {
            itemBuilder.OpenElement(16, "option");
            itemBuilder.AddAttribute(17, "value", category.Id);
            itemBuilder.AddContent(18, category.Title);
            itemBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "col-12 col-md-5");
        builder.OpenElement(22, "input");
        builder.AddAttribute(23, "type", "text");
        builder.AddAttribute(24, "class", "form-control");
        builder.AddAttribute(25, "placeholder", DataDictionary.SearchExpression);
        builder.AddAttribute(26, "value", BindConverter.FormatValue(Expression));
        // Updates Expression on the change event rather than per keystroke.
        // SetUpdatesAttributeName below tells the renderer that this handler changes the value
        // attribute, which keeps its diff consistent with the DOM.
        builder.AddAttribute(27, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Expression = value, Expression));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "col-12 col-md-2");
        builder.OpenElement(31, "button");
        // The MouseEventArgs overload discards the event data and just awaits FilterData. Because
        // this component is the receiver, it re-renders after the call.
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FilterData));
        builder.AddAttribute(33, "class", "btn btn-dark w-100");
        builder.AddMarkupContent(34, "<i class=\"bi-funnel-fill\"></i>");
        builder.AddContent(35, Buttons.Filter);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
