/*
 * Drives an SMS template form that switches between view, insert and edit modes and reports each
 * action to its parent through callbacks. The parent's item arrives in DataItem, while edits go
 * into a separate EditorDataItem that ChangeFormMode creates or clones when entering insert or
 * edit mode. A valid submit hands the editor copy to OnValidSubmit, and reset or delete clear
 * DataItem before raising DataItemChanged or OnItemDeleting.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Common;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Common.SMSTemplate;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.Common.SMSTemplate
{
    #region Class Definition  
    public partial class SMSTemplateForm1 : ComponentBase
    {
        #region Fields
        public SMSTemplateViewModel? dataItem;
        #endregion

        #region DependencyInjections
        [Inject] private IJSRuntime? JSRuntime { get; set; }
        [Inject] private WebAppSetting? WebAppSetting { get; set; }
        [Inject] private IToastService ToastService { get; set; } = null!;
        #endregion

        #region Parameters
        [Parameter] public string IndexNavigateUrl { get; set; } = "";
        [Parameter] public SMSTemplateViewModel? DataItem { get; set; }
        [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter] public EventCallback<SMSTemplateViewModel> DataItemChanged { get; set; }
        [Parameter] public EventCallback<SMSTemplateViewModel> OnValidSubmit { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Working copy bound to the editor: null in view mode, a fresh item in insert mode and a
        /// clone of DataItem in edit mode, so DataItem stays untouched until the parent saves.
        /// </summary>
        private SMSTemplateViewModel? EditorDataItem { get; set; }
        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, so the script call repeats whenever the
            // form redraws, for instance after a mode change.
            await JSRuntime!.InvokeVoidAsync("initRequired");
        }

        protected async Task ResetDataItem()
        {
            DataItem = null;
            // Raising DataItemChanged with null lets a parent that binds DataItem two-way clear
            // its own value, since the local assignment alone does not reach the parent.
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            // The local item is cleared before the parent's delete handler runs, and only the id
            // is passed on.
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        private async Task HandleValidSubmit()
        {
            // The returned task is awaited, so the parent's save handler has finished
            // when this method completes.
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }
        /// <summary>
        /// Public counterpart of HandleChangeMode, callable through a component reference; both run
        /// ChangeFormMode.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            // FormMode is set before the editor copy changes, and any mode the switch does not
            // handle keeps the previous EditorDataItem.
            FormMode = newMode;
            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    // View mode drops the editor copy, so cancelling an edit discards unsaved
                    // changes.
                    EditorDataItem = null;
                    break;

                case FormEditorModeEnum.Insert:
                    EditorDataItem = new SMSTemplateViewModel();
                    // A new template starts in the configured default language; WebAppSetting and
                    // its GeneralSettings must be present or this throws.
                    EditorDataItem.LanguageId = WebAppSetting!.GeneralSettings!.DefaultLanguageId;
                    break;


                case FormEditorModeEnum.Edit:
                    // Edit mode needs DataItem to be set, otherwise this throws.
                    EditorDataItem = DataItem!.Clone();
                    break;

            }
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent hears of the new mode only after the form has queued its own redraw.
            await OnModeChanged.InvokeAsync(newMode);
        }


        #endregion
    }
    #endregion
}
