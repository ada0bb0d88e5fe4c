/*
 * Runs a Blazor form for a city sector record that switches between view, insert and edit modes.
 * The parent supplies the record, the lookup lists and the callbacks. Insert and Edit each build a
 * separate editor object with its own EditContext, and submit validates that context before
 * handing the editor object back through OnValidSubmit. Countries load on init, and
 * UpdateProvinceList and UpdateCityList refetch the next list down for a given parent id.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.Lookup.CitySector;
public partial class CitySectorForm1
{
    /// <summary>
    /// HandleSubmit validates this context, so an Insert or Edit mode change must have created it
    /// first.
    /// </summary>
    private EditContext editContext;
    private CitySectorViewModel EditorDataItem;


    [Inject] IJSRuntime JSRuntime { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] public LanguageService LanguageService { get; set; }
    [Inject] public ProvinceService ProvinceService { get; set; }
    [Inject] public CountryService CountryService { get; set; }

    [Parameter] public CitySectorViewModel DataItem { get; set; }
    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<CitySectorViewModel> DataItemChanged { get; set; }
    [Parameter] public EventCallback<CitySectorViewModel> OnValidSubmit { get; set; }
    [Inject] private IToastService ToastService { get; set; } = null!;

    #region LOV parameters

    [Parameter] public IList<CityViewModel> CityList { get; set; }

    [Parameter] public IList<ProvinceViewModel> ProvinceList { get; set; }


    [Parameter] public IList<CountryViewModel> CountryList { get; set; }

    #endregion 

    #region Event Handler

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Replaces any CountryList the parent passed in with the fetched list.
        CountryList = await CountryService.GetAsync();

    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // firstRender is not checked, so initRequired is invoked after every render.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    protected async Task ResetDataItem()
    {
        // Passes null to DataItemChanged, so a parent bound two-way sees the item cleared.
        DataItem = null!;

        await DataItemChanged.InvokeAsync(DataItem);
    }
    protected async Task DeleteData(Guid selectedId)
    {
        // The id to delete comes from the caller, not from DataItem, which is already cleared
        // here.
        DataItem = null!;

        await OnItemDeleting.InvokeAsync(selectedId);
    }

    private async Task HandleSubmit()
    {
        // Only a valid model reaches the parent, and it is the editor copy (a clone in Edit mode),
        // so the parent has to apply it to its own data.
        if (editContext.Validate())
        {
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message9004);
        }
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Both entry points share ChangeFormMode: HandleChangeMode is for the component's own markup,
    /// while ChangeMode is public for a parent holding a reference.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        // A mode other than View, Insert or Edit sets FormMode but leaves the editor and context
        // as they were.
        FormMode = newMode;

        switch (newMode)
        {
            case FormEditorModeEnum.View:
                // View mode drops the editor copy; the markup then renders DataItem alone, so it
                // must be set.
                EditorDataItem = null!;
                break;
            case FormEditorModeEnum.Insert:
                // Insert starts from an empty model that has no link to DataItem.
                EditorDataItem = new CitySectorViewModel();
                editContext = new EditContext(EditorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // Edit works on a clone of DataItem, so cancelling back to View leaves the bound
                // DataItem unchanged. DataItem must be non-null here or Clone throws.
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;
        }
        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        await OnModeChanged.InvokeAsync(newMode);
    }
    #endregion
    #region LOV Action

    private async Task UpdateProvinceList(Guid id)
    {
        // Refetches provinces for the given country id; CityList keeps its previous contents.
        ProvinceList = await CountryService.GetCountryProvinces(id);
    }
  private async Task UpdateCityList(Guid id)
    {
        CityList = await ProvinceService.GetProvinceCites(id);
    }

    #endregion
}
