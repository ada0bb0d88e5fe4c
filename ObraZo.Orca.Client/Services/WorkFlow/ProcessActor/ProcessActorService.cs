/*
 * Client for process actors with standard create, edit, delete, by-id, full list and paged list
 * calls, each forwarding to a generic BaseService helper under the processactors segment. One
 * extra call lists the users linked to a given actor by building a sub-route from its id. None of
 * the methods add checks or state of their own, so failures surface however the base helpers
 * report them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.WorkFlow.ProcessActor
{
    public class ProcessActorService : Infrastructure.BaseService
    {

        public ProcessActorService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }
        protected override string GetApiUrl()
        {
            return "processactors";
        }



        public async Task<ProcessActorViewModel> InsertAsync(ProcessActorViewModel viewModel)
        {
            return await this.PostAsync<ProcessActorViewModel, ProcessActorViewModel>(viewModel);
        }
        public async Task<ProcessActorViewModel> EditAsync(ProcessActorViewModel viewModel)
        {
            return await this.PutAsync<ProcessActorViewModel, ProcessActorViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await this.DeleteByIdAsync(Id);
        }
        public async Task<ProcessActorViewModel> GetByIdAsync(Guid Id)
        {
            return await this.GetByIdAsync<ProcessActorViewModel>(Id);
        }
        public async Task<IList<ProcessActorViewModel>> GetAsync()
        {
            return await this.GetAsync<IList<ProcessActorViewModel>>();
        }
        public async Task<PaginatedResponse<IList<ProcessActorViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            // The Pagination overload returns a PaginatedResponse wrapper around the list, unlike
            // GetAsync above, which returns the bare list.
            return await this.GetAsync<IList<ProcessActorViewModel>>(pagination);
        }
        public async Task<IList<MembershipInfoViewModel>> GetUsersByProcessActorIdAsync(Guid processActorId)
        {
            // Users come back as MembershipInfoViewModel from the auth view models, not as actor
            // records; the route is the actor id followed by users.
            var route = $"{processActorId}/users";
            return await this.GetAsync<IList<MembershipInfoViewModel>>(route);
        }

    }
}
