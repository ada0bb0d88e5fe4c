/*
 * Code-behind for a Blazor form that shows, creates or edits a process. On initialization it loads
 * the root categories for the category picker. Both the form's own buttons (HandleChangeMode) and
 * the parent (ChangeMode, called through a component reference) go through ChangeFormMode, which
 * prepares EditorDataItem for the new mode and then tells the parent. Edits happen on that working
 * copy, and the parent receives it on a valid submit.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
//---------------------Reference----------------------

namespace ObraZo.Orca.Client.Component.WorkFlow.Process
{
    public partial class ProcessForm1
    {
        #region [- Injection -]

        [Inject] RoleService RoleService { get; set; }
        [Inject] IToastService ToastService { get; set; }
        [Inject] CategoryService CategoryService { get; set; }

        #endregion

        #region [- Variable & Properties -]

        /// <summary>
        /// Root categories of the workflow-activation part type; stays null until the load in
        /// OnInitializedAsync completes.
        /// </summary>
        private IList<CategoryViewModel> categories;

        [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
        [Parameter] public ProcessViewModel DataItem { get; set; }
        /// <summary>
        /// Working copy that the editor binds to, kept apart from DataItem so edits don't touch the
        /// parent's item until submit; null in View mode.
        /// </summary>
        private ProcessViewModel EditorDataItem { get; set; } = null;
        [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
        [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter] public EventCallback<ProcessViewModel> DataItemChanged { get; set; }
        [Parameter] public EventCallback<ProcessViewModel> OnValidSubmit { get; set; }
        private IList<OrcaRoleViewModel> ownerRoleList { get; set; }
        private IList<OrcaRoleViewModel> manegerRoleList { get; set; }
        #endregion

        #region [- Load -]
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            categories = await CategoryService.GetRootCategoriesAsync(Helpers.Enum.General.CategoryPartTypeEnum.WorkFlowActivation);

        }

        #endregion

        #region [- Event -]
        #region [- Dtail -]
        /// <summary>
        /// Pushes null through DataItemChanged so a parent using two-way binding also drops its
        /// selected item.
        /// </summary>
        protected async Task ResetDataItem()
        {
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        /// <summary>
        /// Clears only the local item; the parent receives the id through OnItemDeleting, and
        /// DataItemChanged is not raised.
        /// </summary>
        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await this.OnItemDeleting.InvokeAsync(selectedId);
        }
        #endregion

        #region [- Editor -]
        private async Task HandleValidSubmit()
        {
            // Sends the working copy, not DataItem, so the parent decides what to store.
            await this.OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        #endregion
        #endregion

        #region [- Mange Mode -]
        #region [- Editor -]
        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }
        #endregion

        #region [- Parent Request -]
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }
        #endregion

        #region [- Logic -]
        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            this.FormMode = newMode;

            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    EditorDataItem = null;
                    break;

                case FormEditorModeEnum.Insert:
                    // Each Insert starts from a blank item with a fresh HelpId.
                    EditorDataItem = new() {
                        HelpId = Guid.NewGuid()
                    };
                    break;

                case FormEditorModeEnum.Edit:
                    // Needs a non-null DataItem; cloning means that returning to View discards
                    // unsaved edits.
                    this.EditorDataItem = this.DataItem.Clone();
                    break;
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is notified only after the editor state is already set for the new mode.
            await this.OnModeChanged.InvokeAsync(newMode);
        }
        #endregion
        #endregion



        protected void HandleChangeCategory(Guid e)
        {
            // Writes to the working copy, so it assumes Insert or Edit mode; in View mode
            // EditorDataItem is null and this throws.
            EditorDataItem.CategoryId = e;
        }
    }
}
