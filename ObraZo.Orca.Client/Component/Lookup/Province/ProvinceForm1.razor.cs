/*
 * Blazor form component that shows, inserts or edits one province, switching between View, Insert
 * and Edit modes. On init it loads the country list from CountryService, and after each render it
 * calls the JavaScript function "initRequired". Entering Insert or Edit mode sets up an editor
 * model and its EditContext. Submitting validates that context, then either hands the editor model
 * to the parent through OnValidSubmit or shows an error toast. Every mode change is reported back
 * through OnModeChanged.
 */
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Lookup.Province;
using ObraZo.Orca.ViewModels.Lookup.Country;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using ObraZo.Orca.Client.Infrastructure.Toast;

namespace ObraZo.Orca.Client.Component.Lookup.Province
{
    public partial class ProvinceForm1
    {
        private EditContext editContext;
        /// <summary>
        /// Working model bound to editContext: null in View mode, a new ProvinceViewModel in
        /// Insert, and a Clone of DataItem in Edit.
        /// </summary>
        private ProvinceViewModel? EditorDataItem;
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        [Inject]
        public LanguageService LanguageService { get; set; }

        [Inject]
        public CountryService CountryService { get; set; }

        [Inject]
        private IToastService ToastService { get; set; }

        [Parameter]
        public ProvinceViewModel? DataItem { get; set; }

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<ProvinceViewModel> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<ProvinceViewModel> OnValidSubmit { get; set; }

        [Parameter]
        public IList<CountryViewModel>? CountryList { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Replaces any CountryList the parent passed in with the list returned by
            // CountryService.
            this.CountryList = await this.CountryService.GetAsync();
        } 

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not just the first, so "initRequired" is called again each
            // time the markup updates.
            await JSRuntime.InvokeVoidAsync("initRequired");
        }

        protected async Task ResetDataItem()
        {
            this.DataItem = null;
            // Raises DataItemChanged with null, so a parent bound to DataItem also clears its
            // selection.
            await DataItemChanged.InvokeAsync(this.DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            this.DataItem = null;
            // Clears the local item first, then passes the id to the parent, which carries out the
            // delete.
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        private async Task HandleSubmit()
        {
            // Validates against the EditContext built by the most recent switch to Insert or Edit
            // mode.
            if (this.editContext.Validate())
            {
                // Hands the parent the editor model, not DataItem.
                await OnValidSubmit.InvokeAsync(this.EditorDataItem);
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
        /// Public so a parent holding a component reference can switch modes; it shares
        /// ChangeFormMode with the markup handler.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            // FormMode is set before the switch, so any mode without a case changes only FormMode
            // and leaves the editor model as it was.
            this.FormMode = newMode;
            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    {
                        this.EditorDataItem = null;
                        break;
                    }

                case FormEditorModeEnum.Insert:
                    {
                        this.EditorDataItem = new ProvinceViewModel();
                        this.editContext = new EditContext(this.EditorDataItem);
                        break;
                    }
                case FormEditorModeEnum.Edit:
                    {
                        this.EditorDataItem = this.DataItem.Clone();
                        this.editContext = new EditContext(this.EditorDataItem);
                        break;
                    }
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is notified only after the form has queued its own redraw.
            await OnModeChanged.InvokeAsync(newMode);
        }      
    }
}
