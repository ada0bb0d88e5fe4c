/*
 * Renders a country dropdown from DataItems and reports the chosen country's Guid through
 * SelectedItemChanged whenever the selection changes.
 */
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Lookup.Country;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Lookup.Country;

public class CountryList1 : ComponentBase
{
    [Parameter] public IList<CountryViewModel> DataItems { get; set; }

    [Parameter] public EventCallback<Guid> SelectedItemChanged { get; set; }

    protected async Task ItemSelected(ChangeEventArgs e)
    {
        // The placeholder option's value "0" is not a Guid, so choosing it reports Guid.Empty; a
        // null or unparseable value does the same.
        if (!Guid.TryParse(e.Value?.ToString(), out var d))
            d = Guid.Empty;
        await SelectedItemChanged.InvokeAsync(d);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "select");
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ItemSelected));
        // With null DataItems the select renders empty, without even the placeholder option.
        if (DataItems != null)
        {
            builder.OpenElement(3, "option");
            builder.AddAttribute(4, "value", "0");
            builder.AddContent(5, DataDictionary.Choose);
            builder.CloseElement();
            foreach (var country in DataItems)
            {
                builder.OpenElement(6, "option");
                // Each option's value carries the country Id, which ItemSelected parses back into
                // a Guid.
                builder.AddAttribute(7, "value", country.Id);
                builder.AddContent(8, country.Name);
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }
}
