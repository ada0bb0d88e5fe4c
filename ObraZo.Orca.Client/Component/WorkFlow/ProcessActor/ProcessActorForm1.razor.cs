/*
 * Backs a Blazor form for a process actor: on initialization it loads roles and users and fills
 * dictionaries that map each id to a role title or a personal name, and it switches the form among
 * view, insert and edit modes. Each mode change sets EditorDataItem, which is the object the
 * submit handler passes up, so a submit sends that object rather than DataItem. Parent components
 * learn of changes only through the event callbacks for mode changes, clearing, deletion and valid
 * submits.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Component.WorkFlow.ProcessActor
{
    public partial class ProcessActorForm1
    {
        [Inject] private RoleService RoleService { get; set; } = default!;

        [Inject] private UserService UserService { get; set; } = default!;

        [Inject] private IToastService ToastService { get; set; } = default!;

        private IList<OrcaRoleViewModel> roleList;

        /// <summary>
        /// Filled once in OnInitializedAsync; Dictionary.Add throws ArgumentException if two roles
        /// share an Id, so the role list must have distinct ids.
        /// </summary>
        private Dictionary<Guid, string> roleDictionary = new Dictionary<Guid, string>();


        private IList<ProfileSummeryViewModel> userList;

        private Dictionary<Guid, string> userDictionary = new Dictionary<Guid, string>();


        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        [Parameter]
        public ProcessActorViewModel DataItem { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<ProcessActorViewModel> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<ProcessActorViewModel> OnValidSubmit { get; set; }

        private ProcessActorViewModel EditorDataItem { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            roleList = await RoleService.GetAsync();
            if (roleList != null)
            {
                foreach (var item in roleList)
                {
                    roleDictionary.Add(item.Id, item.Title);
                }
            }

            // Only the response's Data is kept, and as with roles, a repeated UserId makes Add
            // throw.
            var userListPaginatedResponse = await UserService.GetAsync();
            userList = userListPaginatedResponse.Data;
            if (userList != null)
            {
                foreach (var item in userList)
                {
                    userDictionary.Add(item.UserId, item.GetPersonalName());
                }
            }

        }

        protected async Task ResetDataItem()
        {
            DataItem = null;
            // Passing null through DataItemChanged clears the value the parent holds for DataItem,
            // not only this component's parameter.
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            // The parent receives only the id, and DataItem is cleared here without raising
            // DataItemChanged.
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        private async Task HandleValidSubmit()
        {
            // The returned task is awaited, so the caller proceeds after the parent's handler
            // finishes and any exception it raises is observed here.
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            FormMode = newMode;
            // Switching to Insert gives a new model, Edit takes EditorDataItem from
            // DataItem.Clone(), and View sets the editor item to null so there is nothing to
            // submit. Any other enum value keeps the previous EditorDataItem while FormMode still
            // changes.
            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    EditorDataItem = null;
                    break;
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new ProcessActorViewModel();
                    break;
                case FormEditorModeEnum.Edit:
                    EditorDataItem = DataItem.Clone();
                    break;
            }
            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is notified after the redraw is requested, so its handler sees FormMode
            // and EditorDataItem already set.
            await OnModeChanged.InvokeAsync(newMode);
        }
    }
}
