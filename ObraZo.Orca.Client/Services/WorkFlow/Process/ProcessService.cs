/*
 * Client for workflow process definitions: the usual create, edit, delete, lookup and list calls
 * forward to generic BaseService helpers, while two extra lookups build a sub-route and query
 * string by hand. GetProcessTasksAsync reads the tasks of one process at a given step, and
 * GetByPartType fetches the process matching a part type. Each method awaits a single helper call
 * and returns its result unchanged, and the class holds no state beyond what the base constructor
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.WorkFlow.Process
{
    public class ProcessService : Infrastructure.BaseService
    {

        public ProcessService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "processes";
        }

        public async Task<ProcessViewModel> InsertAsync(ProcessViewModel viewModel)
        {
            return await this.PostAsync<ProcessViewModel, ProcessViewModel>(viewModel);
        }
        public async Task<ProcessViewModel> EditAsync(ProcessViewModel viewModel)
        {
            return await this.PutAsync<ProcessViewModel, ProcessViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await this.DeleteByIdAsync(Id);
        }
        public async Task<ProcessViewModel> GetByIdAsync(Guid Id)
        {
            return await this.GetByIdAsync<ProcessViewModel>(Id);
        }
        public async Task<IList<ProcessViewModel>> GetAsync()
        {
            return await this.GetAsync<IList<ProcessViewModel>>();
        }
        public async Task<PaginatedResponse<IList<ProcessViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await this.GetAsync<IList<ProcessViewModel>>(pagination);
        }
        public async Task<IList<ProcessTaskViewModel>> GetProcessTasksAsync(Guid id,int step)
        {
            // The Guid interpolates in its default hyphenated form, so the id plus the fixed
            // suffix forms the sub-route passed to the base GetAsync; the step travels separately
            // as a query value, e.g. step 3 gives step=3.
            var route = $"{id}/process-tasks";
            var queryStrings = $"step={step}";
            return await this.GetAsync<IList<ProcessTaskViewModel>>(route, queryStrings);
        }
        public async Task<ProcessViewModel> GetByPartType(ProcessPartTypeEnum partType)
        {
            // Interpolating the enum writes its member name rather than its numeric value, so the
            // query carries the name; the fixed route partType is sent alongside it.
            var queryStrings = $"partType={partType}";
            return await this.GetAsync<ProcessViewModel>("partType", queryStrings);
        }
    }
}
