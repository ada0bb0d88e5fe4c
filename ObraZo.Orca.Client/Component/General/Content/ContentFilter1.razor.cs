/*
 * Renders a search panel with a text box, a category dropdown filled from root categories loaded
 * once at initialization, a dropdown over FilterDetailEnum values and a filter button. Edits in
 * the text box and both dropdowns write straight back into the SelectedCategory, Expression and
 * Filter parameter properties, so the component keeps its own copy of the filter state. A parent
 * re-render that supplies these parameters again replaces that copy. The button calls FilterData,
 * which packs the three values into a FilterDto and passes it to the Filtring callback.
 */
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentFilter1 : ComponentBase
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
    /// Stays null until the awaited category request in OnInitializedAsync finishes, so the first
    /// render can pass null as the dropdown's DataItems.
    /// </summary>
    IList<CategoryViewModel> CategoryList { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // PartType is read only here, at initialization, so a later change to it does not reload
        // the list.
        CategoryList = await CategoryService.GetRootCategoriesAsync(PartType.ContentPartTypeToCategoryPartType());
    }

    public async Task FilterData()
    {
        // The DTO is built at click time, so it holds whatever the inputs last wrote. When no
        // delegate is bound to Filtring, the call completes without effect.
        await Filtring.InvokeAsync(new ()
        {
            CategoryId = SelectedCategory, 
            Expression = Expression,
            Filter = Filter
        });
    }

    void PartTypeChanged(FilterDetailEnum e)
    {
        Filter = e;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each builder call carries a sequence number that Blazor's diff uses to match frames
        // between renders, so every call site keeps its own fixed value.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "box box-round box-hoverable mb-5");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "input");
        builder.AddAttribute(5, "type", "text");
        builder.AddAttribute(6, "class", "form-control");
        builder.AddAttribute(7, "placeholder", DataDictionary.SearchExpression);
        builder.AddAttribute(8, "value", BindConverter.FormatValue(Expression));
        // Binding to onchange rather than oninput means Expression changes when the box commits
        // its value, not on every keystroke.
        builder.AddAttribute(9, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Expression = value, Expression));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "mb-2");
        builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(13);
        builder.AddAttribute(14, "Id", "countryid");
        builder.AddAttribute(15, "DataItems", CategoryList);
        // The leading entry carries Guid.Empty, which is also SelectedCategory's default, so
        // picking it or never touching the dropdown leaves CategoryId as Guid.Empty.
        builder.AddAttribute(16, "FirstItemValue", Guid.Empty.ToString());
        builder.AddAttribute(17, "FirstItemText", DataDictionary.All);
        builder.AddAttribute(18, "SelectedValue", SelectedCategory);
        builder.AddAttribute(19, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid value) => SelectedCategory = value));
        builder.AddAttribute(20, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => itemBuilder =>
        {
            itemBuilder.OpenElement(21, "option");
            itemBuilder.AddAttribute(22, "value", category.Id);
            itemBuilder.AddContent(23, category.Title);
            itemBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "mb-3");
        builder.OpenComponent<AvEnumDropdown<FilterDetailEnum, byte>>(27);
        builder.AddAttribute(28, "SelectedValue", Filter);
        builder.AddAttribute(29, "FirstItemValue", "0");
        builder.AddAttribute(30, "SelectedValueChanged", EventCallback.Factory.Create<FilterDetailEnum>(this, PartTypeChanged));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<AvFilterButton>(32);
        builder.AddAttribute(33, "OnClick", EventCallback.Factory.Create<EventArgs>(this, FilterData));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
