/*
 * A Blazor form for a single city record, run in None, Insert or Edit mode. Mode changes all go
 * through ChangeFormMode, which sets EditorDataItem for the new mode and then tells the parent
 * through OnModeChanged. Submit hands the editor copy to the parent. Reset and delete clear
 * DataItem before notifying the parent. Countries load once at start, and provinces are fetched
 * for a chosen country id.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.Lookup.City;

public partial class CityForm1 : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] public CountryService CountryService { get; set; } = default!;
    [Inject] private IToastService ToastService { get; set; } = default!;

    [Parameter] public string selectedValue { get; set; }

    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.None;
    [Parameter] public CityViewModel DataItem { get; set; }
    [Parameter] public CityViewModel EditorDataItem { get; set; }

    [Parameter] public IList<ProvinceViewModel> ProvinceList { get; set; }
    [Parameter] public IList<CountryViewModel> CountryList { get; set; }

    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<CityViewModel> DataItemChanged { get; set; }
    [Parameter] public EventCallback<CityViewModel> OnValidSubmit { get; set; }
    [Parameter] public string IndexNavigateUrl { get; set; } = "";

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // The fetched list replaces any CountryList the parent passed in.
        CountryList = await CountryService.GetAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render, not only the first, because firstRender is never checked, so
        // the script function is called again on each redraw.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    protected async Task ResetDataItem()
    {
        // DataItem is cleared first so the parent receives null through the two-way binding
        // callback.
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        // The parent gets only the id; the local item is already cleared.
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    private async Task HandleValidSubmit()
    {
        // The callback's task is awaited, so errors raised by the parent's save handler are
        // observed here.
        await OnValidSubmit.InvokeAsync(EditorDataItem);
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Public entry for the parent to call through a component reference; it shares ChangeFormMode
    /// with HandleChangeMode.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                // None shows DataItem, so the editor copy is dropped.
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new CityViewModel();
                break;
            case FormEditorModeEnum.Edit:
                // The editor works on the result of Clone rather than on DataItem itself.
                EditorDataItem = DataItem.Clone();
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        await OnModeChanged.InvokeAsync(newMode);
    }

    private async Task UpdateProvinceList(Guid id)
    {
        // ProvinceList is replaced wholesale with the provinces returned for the given country id.
        ProvinceList = await CountryService.GetCountryProvinces(id);
    }
}
