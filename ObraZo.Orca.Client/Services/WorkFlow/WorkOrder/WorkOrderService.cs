using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.WorkFlow.WorkOrder
{
    /// <summary>
    /// Typed client for the "workorders" resource: the open work orders of a process part type,
    /// one work order, the history of the item a work order is about, and a new work order that
    /// carries an item on to its next step.
    /// </summary>
    public class WorkOrderService : Infrastructure.BaseService
    {

        public WorkOrderService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "workorders";
        }

        public async Task<WorkOrderViewModel> InsertAsync(WorkOrderViewModel viewModel, bool isAuthorize = true)
        {
            return await this.PostAsync<WorkOrderViewModel, WorkOrderViewModel>(viewModel, "", isAuthorize);
        }
        public async Task<WorkOrderViewModel> GetByIdAsync(Guid Id)
        {
            return await this.GetByIdAsync<WorkOrderViewModel>(Id);
        }
        /// <summary>
        /// The work orders of this part type still waiting for their next step, read from
        /// "parttype/{number}".
        /// </summary>
        public async Task<IList<WorkOrderViewModel>> GetAllByPartTypeAsync(ProcessPartTypeEnum partType)
        {
            var route = $"parttype/{(int)partType}";
            return await this.GetAsync<IList<WorkOrderViewModel>>(route);
        }
        /// <summary>
        /// Every work order about one item (an intern, a member's profile), oldest first, read from
        /// "{sourceId}/history".
        /// </summary>
        public async Task<IList<WorkOrderViewModel>> GetHistoryAsync(Guid sourceId)
        {
            var route = $"{sourceId}/history";
            return await this.GetAsync<IList<WorkOrderViewModel>>(route);
        }

    }
}
