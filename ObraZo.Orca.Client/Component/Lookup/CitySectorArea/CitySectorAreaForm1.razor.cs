using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using ObraZo.Orca.ViewModels.Lookup.CitySectorArea;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Lookup.CitySectorArea
{
    public partial class CitySectorAreaForm1
    {
        /// <summary>
        /// Null until the form first enters Insert or Edit mode; switching to None leaves the last
        /// context in place.
        /// </summary>
        private EditContext editContext;
        /// <summary>
        /// The working copy that the editor binds to and submits, kept apart from DataItem so that
        /// edits stay local until a valid submit.
        /// </summary>
        private CitySectorAreaViewModel EditorDataItem;

        #region Injectable Service
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        [Inject] public LanguageService LanguageService { get; set; }
        [Inject] public ProvinceService ProvinceService { get; set; }
        [Inject] public CityService CityService { get; set; }
        [Inject] public CountryService CountryService { get; set; }
        [Inject] private IToastService ToastService { get; set; }

        #endregion

        #region Component Input/Output Declaration

        [Parameter] public CitySectorAreaViewModel DataItem { get; set; }
        [Parameter] public FormEditorModeEnum FormMode { get; set; }
        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter] public EventCallback<CitySectorAreaViewModel> DataItemChanged { get; set; }
        [Parameter] public EventCallback<CitySectorAreaViewModel> OnValidSubmit { get; set; }

        #endregion

        #region Combobox Declaration 

        /// <summary>
        /// Cascading lookup sources: Country, then Province, then City, then CitySector, each
        /// narrowed by the selection above it.
        /// </summary>
        IList<CountryViewModel> CountryList { get; set; }
        IList<ProvinceViewModel> ProvinceList { get; set; }
        IList<CityViewModel> CityList { get; set; }
        IList<CitySectorViewModel> CitySectorList { get; set; }

        #endregion
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Only countries are fetched up front; the lower lists start empty so the comboboxes
            // have non-null sources before any selection is made.
            CountryList = await CountryService.GetAsync();
            ProvinceList = new List<ProvinceViewModel>();
            CityList = new List<CityViewModel>();
            CitySectorList = new List<CitySectorViewModel>();

        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The firstRender flag is not checked, so the script call repeats after every render,
            // including those triggered by StateHasChanged.
            await JSRuntime.InvokeVoidAsync("initRequired");
        }

        #region Command Button Actions 
        protected async Task ResetDataItem()
        {
            // Clears the bound item and reports null through DataItemChanged, so a parent bound to
            // DataItem also drops its selection.
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            // The item is cleared locally, and only the id goes to the parent, which handles the
            // actual deletion.
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }
        private async Task HandleSubmit()
        {
            // Validates against the EditContext built in ChangeFormMode, so submitting before
            // entering Insert or Edit mode would fail on a null context.
            bool isValid = editContext.Validate();
            if (isValid)
                await OnValidSubmit.InvokeAsync(EditorDataItem);
            else
                ToastService.ShowError(SystemMessages.Message9004);
        }
        

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            // Entry point for the component's own markup; ChangeMode below is the public route for
            // a parent holding a reference. Both share ChangeFormMode.
            await ChangeFormMode(newMode);
        }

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
                    // Only the editor item is dropped here; the last EditContext is kept.
                    EditorDataItem = null;

                    break;
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new CitySectorAreaViewModel();
                    editContext = new EditContext(EditorDataItem);
                    break;
                case FormEditorModeEnum.Edit:
                    // Edits a clone so that cancelling leaves DataItem untouched. Edit mode
                    // requires DataItem to be non-null.
                    EditorDataItem = DataItem.Clone();
                    editContext = new EditContext(EditorDataItem);
                    break;
            }
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is notified after the local mode and editor item are set, so it sees the
            // form already in the new state.
            await OnModeChanged.InvokeAsync(newMode);
        }

        private async Task UpdateProvinceList(Guid id)
        {
            // Only the province list is replaced; CityList and CitySectorList keep their current
            // contents until their own update runs.
            ProvinceList = await CountryService.GetCountryProvinces(id);
        }

        private async Task UpdateCityList(Guid id)
        {
            // Loads the cities of the given province id, replacing the previous list.
            CityList = await ProvinceService.GetProvinceCites(id);
        }

        private async Task UpdateCitySectorList(Guid id)
        {
            // Loads the sectors of the given city id, the last level of the cascade.
            CitySectorList = await CityService.GetCityCitySectors(id);
        }
        #endregion

    }
}
