/*
 * Client for the individual tasks that make up a workflow process. Besides the standard insert,
 * edit, delete, by-id and paged calls forwarded to BaseService, it reads the navigation around a
 * task: the tasks reached by moving forward from it, those reached by rejecting it, and the single
 * task at a numbered step under a given id. These three build a route from the id and pass it to
 * the base GetAsync without a query string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.WorkFlow.Process
{
    public class ProcessTaskService : Infrastructure.BaseService
    {

        public ProcessTaskService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }
        protected override string GetApiUrl()
        {
            return "processtasks";
        }
        public async Task<ProcessTaskViewModel> InsertAsync(ProcessTaskViewModel viewModel)
        {
            return await this.PostAsync<ProcessTaskViewModel, ProcessTaskViewModel>(viewModel);
        }
        public async Task<ProcessTaskViewModel> EditAsync(ProcessTaskViewModel viewModel)
        {
            return await this.PutAsync<ProcessTaskViewModel, ProcessTaskViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await this.DeleteByIdAsync(Id);
        }
        public async Task<ProcessTaskViewModel> GetByIdAsync(Guid Id)
        {
            return await this.GetByIdAsync<ProcessTaskViewModel>(Id);
        }
        public async Task<PaginatedResponse<IList<ProcessTaskViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            // This paged overload is the only list call here; there is no unpaged GetAsync for
            // tasks.
            return await this.GetAsync<IList<ProcessTaskViewModel>>(pagination);
        }
        public async Task<IList<ProcessTaskViewModel>> GetNextStepByIdAsync(Guid Id)
        {
            // Next and reject both return lists, so a task may lead to several tasks or none; the
            // route is the id followed by the direction word.
            var route = $"{Id}/next";
            return await this.GetAsync<IList<ProcessTaskViewModel>>(route);
        }
        public async Task<IList<ProcessTaskViewModel>> GetRejectStepByIdAsync(Guid Id)
        {
            var route = $"{Id}/reject";
            return await this.GetAsync<IList<ProcessTaskViewModel>>(route);
        }
        public async Task<ProcessTaskViewModel> GetByStepAsync(Guid Id ,int step)
        {
            // Both values go into the path, e.g. step 2 yields {Id}/step/2, and the result is a
            // single task rather than a list.
            var route = $"{Id}/step/{step}";
            return await this.GetAsync<ProcessTaskViewModel>(route);
        }

    }
}
