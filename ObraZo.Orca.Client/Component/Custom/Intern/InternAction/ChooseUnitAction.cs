/*
 * Shows a form with one required dropdown for choosing the unit category an intern record
 * requests, with options fetched from CategoryService for the record's office and the Unit part
 * type. Initialization copies the record's current UnitRequestedId into a local field and loads
 * the options, and the dropdown reads that field as its selected value. A selection runs
 * HandleUnitsRequestChanged, which writes the id to both the field and the record and raises
 * DataItemChanged so a parent can bind the record two-way.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Custom.Intern.InternAction;

public class ChooseUnitAction : ComponentBase
{
    [Inject] private Services.General.CategoryService CategoryService { get; set; }

    [Parameter] public InternViewModel DataItem { get; set; }

    [Parameter] public EventCallback<InternViewModel> DataItemChanged { get; set; }

    private IList<CategoryViewModel> unitsRequest;
    /// <summary>
    /// Starts at Guid.Empty, which matches FirstItemValue, and is seeded from DataItem on
    /// initialization. HandleUnitsRequestChanged writes to both DataItem and this field.
    /// </summary>
    private Guid UnitRequestedId = Guid.Empty;

    /// <summary>
    /// Requires DataItem to be set before initialization, because it reads the office and the
    /// current selection without a null check. Until the await finishes, unitsRequest stays null,
    /// and Blazor's first render passes that null to the dropdown.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        UnitRequestedId = DataItem.UnitRequestedId;
        unitsRequest =
            await CategoryService.GetSubCategoriesByPartTypeAsync(DataItem.OfficeId,
                CategoryItemPartTypeEnum.Unit);
    }

    protected async void HandleUnitsRequestChanged(Guid e)
    {
        // Updating the local field as well as the record keeps SelectedValue and the per-option
        // selected flags in step on the next render.
        UnitRequestedId = e;
        DataItem.UnitRequestedId = e;
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DataItem == null)
        {
            return;
        }

        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "Model", DataItem);
        builder.AddAttribute(2, "enctype", "multipart/form-data");
        // Sequence numbers are fixed literals so the renderer can match elements between renders,
        // and they must stay unique and increasing when markup is added.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            formBuilder.OpenComponent<DataAnnotationsValidator>(4);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(5, "\r\n        ");

            formBuilder.OpenElement(6, "div");
            formBuilder.AddAttribute(7, "class", "row");
            formBuilder.OpenElement(8, "div");
            formBuilder.AddAttribute(9, "class", "col-12 col-sm-6");
            formBuilder.OpenElement(10, "div");
            formBuilder.AddAttribute(11, "class", "mb-3");

            formBuilder.OpenElement(12, "label");
            formBuilder.AddAttribute(13, "for", "UnitRequested");
            formBuilder.AddContent(14, DataDictionary.RequestedIndustrialUnitForInternship);
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(15, "\r\n                    ");

            formBuilder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(16);
            formBuilder.AddAttribute(17, "Id", "UnitRequested");
            formBuilder.AddAttribute(18, "IsRequired", true);
            formBuilder.AddAttribute(19, "DataItems", unitsRequest);
            formBuilder.AddAttribute(20, "SelectedValue", UnitRequestedId);
            formBuilder.AddAttribute(21, "SelectedValueChanged",
                EventCallback.Factory.Create<Guid>(this, HandleUnitsRequestChanged));
            formBuilder.AddAttribute(22, "FirstItemText", DataDictionary.Choose);
            // The placeholder's value is the string form of Guid.Empty, the same value the field
            // holds for a record with no unit, so such a record shows the Choose prompt.
            formBuilder.AddAttribute(23, "FirstItemValue", Guid.Empty.ToString());
            formBuilder.AddAttribute(24, "ItemTemplate", (RenderFragment<CategoryViewModel>)(Unit => itemBuilder =>
            {
                itemBuilder.OpenElement(25, "option");
                itemBuilder.AddAttribute(26, "value", Unit.Id);
                // Only the option whose Id equals the current selection is marked selected, and
                // while the field is Guid.Empty no option is.
                itemBuilder.AddAttribute(27, "selected", Unit.Id == UnitRequestedId);
                itemBuilder.AddContent(28, Unit.Title);
                itemBuilder.CloseElement();
            }));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(29, "\r\n                    ");

            formBuilder.OpenElement(30, "div");
            formBuilder.AddAttribute(31, "class", "form-control-validation");
            formBuilder.OpenComponent<ValidationMessage<Guid>>(32);
            // The expression points at the same DataItem given as the form Model, so the message
            // shows errors the data-annotations validator raises for UnitRequestedId.
            formBuilder.AddAttribute(33, "For", (Expression<Func<Guid>>)(() => DataItem.UnitRequestedId));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();

            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
